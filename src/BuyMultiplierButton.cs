/*
 * Button that steps a buy quantity through a shared list on each click, shows it as "x10" or as
 * the localized max label, and passes it to a subclass hook. StaticInit has to run before any
 * Init, because Init reads the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class BuyMultiplierButton : IxdeniaButton
{

	const int MAX_MULTIPLIER = 9999999;
	static List<int> multipliers;

	Text multiplierText;
	int currentMultiplierNumber;


	protected BuyMultiplierButton()
	{
	}


	public static void StaticInit()
	{
		multipliers = new List<int>();
		multipliers.Add (0);
		multipliers.Add (1);
		multipliers.Add (10);
		multipliers.Add (25);
		multipliers.Add (50);
		multipliers.Add (100);
		multipliers.Add (500);
		multipliers.Add (1000);
		multipliers.Add (MAX_MULTIPLIER);
	}


	public virtual void Init()
	{
		currentMultiplierNumber = 1;
		multiplierText = transform.Find("MultiplierText").GetComponent<Text>();
		ShowMultiplier(multipliers[1]);
		onClick.AddListener(IncreaseBuyMultiplier);
	}


	void IncreaseBuyMultiplier()
	{
		currentMultiplierNumber++;
		// Index 0 is never reached: the counter wraps from the last entry back to 1, so clicks go
		// 1, 10, 25, 50, 100, 500, 1000, max, then 1 again.
		if (currentMultiplierNumber == multipliers.Count) {
			currentMultiplierNumber = 1;
		}
		int multiplier = multipliers[currentMultiplierNumber];
		ShowMultiplier(multiplier);
		ChangeBuyMultiplier(multiplier);
	}


	protected abstract void ChangeBuyMultiplier(int multiplier);


	protected void ShowMultiplier(int multiplier)
	{
		if (multiplier == MAX_MULTIPLIER) {
			multiplierText.text = Localization.GetText("BUY_MAX");
		}
		else {
			multiplierText.text = "x" + multiplier;
		}
	}


	public int GetBuyMultiplier()
	{
		return multipliers[currentMultiplierNumber];
	}

}
