using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Slide-up menu with a row per boost: name, description, price (gems, or a video) and whether it
/// is running. Rows come from the "BoostPanel" prefab and are named after their type.
/// </summary>
public class BoostsMenu : Menu
{
	public static BoostsMenu instance;

	private const string ROWS_PATH = "ScrollView/ScrollContent/";

	private Dictionary<BoostType, Boost> boostsByType;


	public override void Init()
	{
		base.Init();
		instance = this;
		// Time left is refreshed every second, but UpdateRows does nothing while the menu is off.
		InvokeRepeating(UpdateRows, 1f, 1f);
	}


	/// <summary>
	/// Called once the boosts model is set up after loading the field; the rows are made here.
	/// </summary>
	public void OnBoostsChange(Dictionary<BoostType, Boost> boostsByType)
	{
		this.boostsByType = boostsByType;
		foreach (BoostType type in IxdeniaUtils.GetEnumList<BoostType>()) {
			CreateRow(type);
			UpdateRow(boostsByType[type]);
		}
	}


	void CreateRow(BoostType type)
	{
		GameObject row = InstantiateFromPrefab("BoostPanel");
		row.transform.SetParent(GetScrollContentTransform(), false);
		row.name = type.ToString();
		AddButtonClickListener(GetRowPath(type) + "BuyButton", () => {
			OnBuyButtonClick(type);
		});
	}


	/// <summary>
	/// A video boost plays a rewarded ad first and is bought only if the ad is watched. A gem boost
	/// that can't be bought while not running lacks gems, so the store's gems section opens.
	/// </summary>
	void OnBuyButtonClick(BoostType type)
	{
		if (Model.instance.CanBuyBoost(type)) {
			if (boostsByType[type].PRICE_TYPE == BoostPriceType.Video) {
				IxdeniaAds.ShowRewardedAd(() => { BuyBoost(type); }, () => { }, () => { });
			}
			else {
				BuyBoost(type);
			}
		}
		else if (!Model.instance.IsBoostActivated(type)) {
			SlideUpPanel.instance.ToggleIfAble(StoreMenu.instance);
			StoreMenu.instance.ShowGemsSection();
		}
	}


	void BuyBoost(BoostType type)
	{
		Model.instance.BuyBoost(type);
		UpdateRow(boostsByType[type]);
	}


	public void OnBoostActivationChange(BoostType type, bool activated)
	{
		// Activations can arrive before the rows exist.
		if (boostsByType != null) {
			UpdateRow(boostsByType[type]);
		}
	}


	public override void Show()
	{
		base.Show();
		UpdateRows();
	}


	void UpdateRows()
	{
		if (IsOn() && boostsByType != null) {
			foreach (Boost boost in boostsByType.Values) {
				UpdateRow(boost);
			}
		}
	}


	string GetRowPath(BoostType type)
	{
		return ROWS_PATH + type + "/";
	}


	/// <summary>
	/// The buy button works only while the boost is not running; "ActiveText" shows the time left
	/// while it runs.
	/// </summary>
	void UpdateRow(Boost boost)
	{
		string rowPath = GetRowPath(boost.TYPE);
		bool isVideo = boost.PRICE_TYPE == BoostPriceType.Video;
		bool isActivated = boost.IsActivated();
		SetText(rowPath + "NameText", boost.NAME);
		SetText(rowPath + "DescriptionText", boost.GetDescriptionText());
		SetText(rowPath + "BuyButton/PriceText", isVideo ? string.Empty : boost.GEMS_PRICE.ToString());
		FindGameObject(rowPath + "BuyButton/GemIcon").SetActive(!isVideo);
		FindGameObject(rowPath + "BuyButton/VideoIcon").SetActive(isVideo);
		GetButton(rowPath + "BuyButton").interactable = !isActivated;
		FindGameObject(rowPath + "ActiveText").SetActive(isActivated);
		if (isActivated) {
			SetText(rowPath + "ActiveText", GetTimeLeftText(boost as NormalBoost));
		}
	}


	/// <summary>
	/// Minutes and seconds, e.g. 90.5 s gives "1:30"; a boost that never ends shows "∞".
	/// </summary>
	string GetTimeLeftText(NormalBoost boost)
	{
		if (boost.IsActivatedForever()) {
			return "∞";
		}
		TimeSpan timeLeft = TimeSpan.FromSeconds(boost.GetTimeLeft());
		return (int)timeLeft.TotalMinutes + ":" + timeLeft.Seconds.ToString("00");
	}
}
