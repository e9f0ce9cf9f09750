/*
 * Freedom fighters screen: Init wires the prestige button and starts a half-second refresh, and
 * PostInit later builds a helicarrier panel plus one panel per fighter type in model order. A
 * refresh runs on Show, on the timer or on prisoner changes, but only while the menu is on. It
 * shows a row when its fighter is bought, is the first type, is affordable, or is first unenlisted
 * after an enlisted one, and hides the rest. Prestige with double reward either resets through the
 * proxy or, when unaffordable, opens the store's gems section.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class FreedomFightersMenu : Menu
{

	public static FreedomFightersMenu instance;

	private Dictionary<FreedomFighterType, FreedomFighterPanel> freedomFighterPanelsByType;
	private UpgradeHelicarrierPanel upgradeHelicarrierPanel;
	public List<Sprite> freedomFighterSprites;
	/// <summary>
	/// Set once PostInit has built the panels; prisoner change updates wait for it so the panel
	/// dictionary is filled.
	/// </summary>
	bool isPostInited;


	public FreedomFightersMenu()
	{
	}


	public override void Init()
	{
		base.Init();
		freedomFighterPanelsByType = new Dictionary<FreedomFighterType, FreedomFighterPanel>();
		AddButtonClickListener(
			"PrestigeButton",
			() => {
				ResetConfirmMenu.instance.Show();
			}
		);
		// First runs after half a second and repeats every half second; the on check inside
		// UpdatePanels keeps it idle while the menu is hidden.
		InvokeRepeating(UpdatePanels, 0.5f, 0.5f);
	}


	public void PostInit()
	{
		CreateFreedomFighterPanels();
		isPostInited = true;
	}


	void CreateFreedomFighterPanels()
	{
		Dictionary<FreedomFighterType, FreedomFighter> freedomFightersByType = Proxy.instance.GetFreedomFightersByType();
		// The helicarrier panel is created first, so it comes before the fighter rows in the
		// scroll content.
		CreateUpgradeHelicarrierPanel();
		foreach (FreedomFighterType type in FreedomFightersModel.GetFreedomFighterTypesList()) {
			// The dictionary has to hold every listed type, or the indexer throws.
			FreedomFighter freedomFighter = freedomFightersByType[type];
			CreateFreedomFighterPanel(freedomFighter);
		}
		UpdatePanels();
	}


	void CreateUpgradeHelicarrierPanel()
	{
		GameObject upgradeHelicarrierPanelObject = InstantiateFromPrefab("UpgradeHelicarrierPanel");
		// Passing false keeps the prefab's local layout instead of its world position under the
		// scroll content.
		upgradeHelicarrierPanelObject.transform.SetParent(GetScrollContentTransform(), false);
		upgradeHelicarrierPanel = upgradeHelicarrierPanelObject.GetComponent<UpgradeHelicarrierPanel>();
		upgradeHelicarrierPanel.PostInit();
	}


	void CreateFreedomFighterPanel(FreedomFighter freedomFighter)
	{
		GameObject freedomFighterPanelObject = InstantiateFromPrefab("FreedomFighterPanel");
		freedomFighterPanelObject.transform.SetParent(GetScrollContentTransform(), false);
		FreedomFighterPanel freedomFighterPanel = freedomFighterPanelObject.GetComponent<FreedomFighterPanel>();
		freedomFighterPanel.Init();
		freedomFighterPanel.ChangeFreedomFighter(freedomFighter);
		// Sprites are picked by the type's enum index, so the sprite list has to follow the enum
		// order.
		int spriteNumber = GetFreedomFighterSpriteNumber(freedomFighter.TYPE);
		freedomFighterPanel.SetSprite(freedomFighterSprites[spriteNumber]);
		// Keyed by type, so creating a panel for the same type again replaces the stored
		// reference.
		freedomFighterPanelsByType[freedomFighter.TYPE] = freedomFighterPanel;
	}


	public override void Show()
	{
		base.Show();
		UpdatePanels();
	}


	private int GetFreedomFighterSpriteNumber(FreedomFighterType type)
	{
		return IxdeniaUtils.GetEnumIndex(type);
	}


	private bool IsFirstFreedomFighter(FreedomFighterType type)
	{
		return IxdeniaUtils.GetEnumIndex(type) == 0;
	}


	private bool ShouldShowFreedomFighter(FreedomFighterType freedomFighterType) {
		FreedomFighter freedomFighter = Proxy.instance.GetFreedomFighter(freedomFighterType);
		if (freedomFighter.IsBought()
			|| IsFirstFreedomFighter(freedomFighterType)
			|| Proxy.instance.IsFreedomFighterAffordable(freedomFighterType)) {
			return true;
		}
		else {
			// Otherwise a row shows only when the proxy reports it as first unenlisted and its
			// predecessor as enlisted.
			bool isFirstUnenlisted = Proxy.instance.IsFreedomFighterFirstUnenlisted(freedomFighterType);
			return isFirstUnenlisted && Proxy.instance.IsPreviousFreedomFighterEnlisted(freedomFighterType);
		}
	}


	void UpdatePanels()
	{
		if (IsOn()) {
			upgradeHelicarrierPanel.UpdateUpgradeButtonEnabledStatus();
			foreach (FreedomFighterType freedomFighterType in FreedomFightersModel.GetFreedomFighterTypesList()) {
				FreedomFighterPanel freedomFighterPanel = freedomFighterPanelsByType[freedomFighterType];
				// Hidden rows are not redrawn, so their data is refreshed only when they next pass
				// this check.
				if (ShouldShowFreedomFighter(freedomFighterType)) {
					freedomFighterPanel.ChangeFreedomFighter(Proxy.instance.GetFreedomFighter(freedomFighterType));
					freedomFighterPanel.UpdateBuyAndUpgradeButtonsEnabledStatus();
					freedomFighterPanel.Show();
				}
				else {
					freedomFighterPanel.Hide();
				}
			}
		}
	}


	void HideUnaffordableNotEnlistedPanels()
	{
		foreach (FreedomFighterType freedomFighterType in FreedomFightersModel.GetFreedomFighterTypesList()) {
			FreedomFighter freedomFighter = Proxy.instance.GetFreedomFightersByType()[freedomFighterType];
			if (!Proxy.instance.IsFreedomFighterAffordable(freedomFighterType) && !freedomFighter.IsBought()) {
				HidePanel(freedomFighterType);
			}
		}
	}


	void ShowAffordableNotEnlistedPanels()
	{
		foreach (FreedomFighterType freedomFighterType in FreedomFightersModel.GetFreedomFighterTypesList()) {
			FreedomFighter freedomFighter = Proxy.instance.GetFreedomFightersByType()[freedomFighterType];
			if (Proxy.instance.IsFreedomFighterAffordable(freedomFighterType) && !freedomFighter.IsBought()) {
				ShowPanel(freedomFighterType);
			}
		}
	}


	void ShowNextAvailableFreedomFighter()
	{
		if (IsLastPanelEnlisted() || AreAllPanelsHidden()) {
			ShowNextUnshownPanel();
		}
	}


	bool AreAllPanelsHidden()
	{
		return freedomFighterPanelsByType.Values.All(x => !x.gameObject.activeSelf);
	}


	void ShowNextUnshownPanel()
	{
		List<FreedomFighterType> freedomFighterTypes = FreedomFightersModel.GetFreedomFighterTypesList();
		foreach(FreedomFighterType freedomFighterType in freedomFighterTypes) {
			FreedomFighter freedomFighter = Proxy.instance.GetFreedomFighter(freedomFighterType);
			if (!freedomFighter.IsBought()) {
				CreateFreedomFighterPanel(freedomFighter);
				break;
			}
		}
	}


	bool IsLastPanelEnlisted()
	{
		var freedomFighterTypes = FreedomFightersModel.GetFreedomFighterTypesArray();
		// Reversed so the loop finds the last type whose panel is active; with no active panel the
		// result is false.
		Array.Reverse(freedomFighterTypes);
		foreach (FreedomFighterType freedomFighterType in freedomFighterTypes) {
			if (HasPanel(freedomFighterType)) {
				return Proxy.instance.GetFreedomFighter(freedomFighterType).IsBought();
			}
		}
		return false;
	}


	bool HasPanel(FreedomFighterType type)
	{
		// Presence is decided by the panel object's active state, not by the dictionary key.
		return freedomFighterPanelsByType[type].gameObject.activeSelf;
	}


	void HidePanel(FreedomFighterType type)
	{
		FreedomFighterPanel panel = freedomFighterPanelsByType[type];
		panel.gameObject.SetActive(false);
	}


	void ShowPanel(FreedomFighterType type)
	{
		FreedomFighterPanel panel = freedomFighterPanelsByType[type];
		panel.gameObject.SetActive(true);
	}


	public void OnPrisonersChange()
	{
		if (isPostInited) {
			UpdatePanels();
		}
	}


	public void PrestigeResetWithDoubleReward()
	{
		if (Proxy.instance.CanAffordDoublePrestigeReward()) {
			// On success the reward notice is shown before the reset, then the menu hides and the
			// slide panel closes.
			ResetConfirmMenu.ShowRewardNotification(true);
			Proxy.instance.PrestigeReset(true);
			Hide();
			SlideUpPanel.instance.CloseAndMoveFieldDown();
		}
		else {
			SlideUpPanel.instance.ToggleIfAble(StoreMenu.instance);
			StoreMenu.instance.ShowGemsSection();
		}
	}


	public void ChangeFreedomFighter(FreedomFighter freedomFighter)
	{
		freedomFighterPanelsByType[freedomFighter.TYPE].ChangeFreedomFighter(freedomFighter);
	}

}
