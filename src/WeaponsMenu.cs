using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the weapon lists: one panel per weapon type, built from the prefab the subclass names.
/// Bought weapons show their bought panel; an unbought one shows only while it is the first
/// unbought weapon or affordable.
/// </summary>
public abstract class WeaponsMenu : Menu
{
	private Dictionary<WeaponType, WeaponPanel> weaponPanelsByType = new Dictionary<WeaponType, WeaponPanel>();


	protected abstract string GetWeaponPanelPrefabName();


	protected virtual List<WeaponType> GetWeaponTypes()
	{
		return WeaponsModel.GetWeaponTypesList();
	}


	/// <summary>
	/// Panels read their weapon model, so they are made on the first call after Model.PostInit has
	/// built the weapon models. Before that the dictionary stays empty: WeaponModel's constructor
	/// already reports buy multipliers, which MainWeaponsMenu skips with ContainsKey.
	/// </summary>
	public Dictionary<WeaponType, WeaponPanel> GetWeaponPanelsByType()
	{
		if (weaponPanelsByType.Count == 0 && Model.instance.GetWeaponsModel() != null) {
			CreateWeaponPanels();
		}
		return weaponPanelsByType;
	}


	/// <summary>
	/// Numbers are left to UpdatePanels: this can run while the field loads, before every weapon
	/// has computed its damage.
	/// </summary>
	void CreateWeaponPanels()
	{
		foreach (WeaponType weaponType in GetWeaponTypes()) {
			WeaponPanel panel = InstantiateWeaponPanel(weaponType, GetWeaponPanelPrefabName());
			panel.transform.SetParent(GetScrollContentTransform(), false);
			weaponPanelsByType[weaponType] = panel;
		}
	}


	/// <summary>
	/// A panel for the weapon, with its numbers filled in. The caller parents it.
	/// </summary>
	public static WeaponPanel CreateWeaponPanel(WeaponType weaponType, string prefabName)
	{
		WeaponPanel panel = InstantiateWeaponPanel(weaponType, prefabName);
		panel.FetchNumbers();
		return panel;
	}


	static WeaponPanel InstantiateWeaponPanel(WeaponType weaponType, string prefabName)
	{
		GameObject panelObject = InstantiateFromPrefab(prefabName);
		WeaponPanel panel = panelObject.GetComponent<WeaponPanel>();
		panelObject.name = weaponType.ToString();
		panel.Init();
		panel.SetWeaponType(weaponType);
		return panel;
	}


	public override void Show()
	{
		base.Show();
		UpdatePanels();
	}


	/// <summary>
	/// Does nothing while the menu is off; Show refreshes everything. With onlyAffordabilities only
	/// the buy and upgrade buttons are refreshed, otherwise which panels show and their numbers too.
	/// </summary>
	public virtual void UpdatePanels(bool onlyAffordabilities = false)
	{
		if (IsOn()) {
			foreach (KeyValuePair<WeaponType, WeaponPanel> entry in GetWeaponPanelsByType()) {
				if (!onlyAffordabilities) {
					ShowOrHidePanel(entry.Key, entry.Value);
					entry.Value.FetchNumbers();
				}
				entry.Value.UpdateEnabledStatus();
			}
		}
	}


	void ShowOrHidePanel(WeaponType weaponType, WeaponPanel panel)
	{
		if (Proxy.instance.GetWeaponModel(weaponType).GetLevel() > 0) {
			panel.ShowBought();
		}
		else if (Model.instance.IsWeaponFirstUnbought(weaponType) || Model.instance.IsWeaponAffordable(weaponType)) {
			panel.ShowUnbought();
		}
		else {
			panel.Hide();
		}
	}

}
