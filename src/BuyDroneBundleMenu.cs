/*
 * Confirmation menu for the drone bundle: its buy button hides the menu and passes the purchase to
 * the static drone bundle item panel.
 */
using UnityEngine;
using UnityEngine.Events;

public class BuyDroneBundleMenu : Menu
{

	public static BuyDroneBundleMenu instance;
	public static StoreItemPanel droneBundleItemPanel;


	public BuyDroneBundleMenu()
	{
	}


	public void Init()
	{
		AddButtonClickListener(
			"BuyButton",
			() => { Hide(); droneBundleItemPanel.OnBuyButtonClick(); }
		);
	}


	public void SetPrice(float price)
	{
		SetText("BuyButton/Text", "$" + price);
	}

}
