/*
 * Confirmation menu for the starter pack, wired like the other pack menus: buying hides the menu
 * and passes the purchase to the static item panel.
 */
using UnityEngine;
using System;
using UnityEngine.Events;

using UnityEngine.UI;

public class BuyStarterPackMenu : Menu
{

	public static BuyStarterPackMenu instance;
	public static StoreItemPanel starterPackItemPanel;
	Text buyButtonText;

	public BuyStarterPackMenu()
	{
	}


	public void Init()
	{
		AddButtonClickListener(
			"BuyButton",
			() => { Hide(); starterPackItemPanel.OnBuyButtonClick(); }
		);
		buyButtonText = Find("BuyButton/Text").GetComponent<Text>();
	}


	public void DestroyStarterPackItemPanel()
	{
		if (starterPackItemPanel != null) {
			UnityEngine.Object.Destroy(starterPackItemPanel.gameObject);
		}
	}


	/// <summary>
	/// Every hide also notifies the special button, including the hide done by the buy button.
	/// </summary>
	public override void Hide()
	{
		base.Hide();
		SpecialButton.instance.OnHideBuyStarterPackMenu();
	}


	public void SetPrice(float price)
	{
		buyButtonText.text = "$" + price;
	}

}
