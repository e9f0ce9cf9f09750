/*
 * Confirmation menu for the epic pack: its buy button hides the menu and passes the purchase to
 * the static item panel, which can later be destroyed.
 */
using UnityEngine;
using System;
using UnityEngine.Events;
using UnityEngine.UI;

public class BuyEpicPackMenu : Menu
{

	public static BuyEpicPackMenu instance;
	public static StoreItemPanel epicPackItemPanel;
	Text buyButtonText;

	public BuyEpicPackMenu()
	{
	}


	public void Init()
	{
		AddButtonClickListener(
			"BuyButton",
			() => { Hide(); epicPackItemPanel.OnBuyButtonClick(); }
		);
		// Cached for SetPrice, so Init has to run before any price is set.
		buyButtonText = Find("BuyButton/Text").GetComponent<Text>();
	}


	public void DestroyEpicPackItemPanel()
	{
		if (epicPackItemPanel != null) {
			UnityEngine.Object.Destroy(epicPackItemPanel.gameObject);
		}
	}


	public void SetPrice(float price)
	{
		buyButtonText.text = "$" + price;
	}

}
