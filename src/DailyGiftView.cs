/*
 * One tile of the daily gift grid: Init caches the child objects and hides the selection frame,
 * and Show then sets the gem or module icon, the count, the day label and the claimed overlay for
 * a day index.
 */
using System.Collections.Generic;
using UnityEngine;

public class DailyGiftView : IxdeniaBehaviour
{

	GameObject claimedForeground;
	GameObject gem;
	GameObject module;
	GameObject selectedFrame;


	public DailyGiftView()
	{
	}


	public void Init()
	{
		claimedForeground = FindGameObject("ClaimedForeground");
		gem = FindGameObject("Gem");
		module = FindGameObject("Module");
		selectedFrame = FindGameObject("SelectedFrame");
		selectedFrame.SetActive(false);
	}


	public void Show(int index, DailyGift gift)
	{
		if (gift.GetType() == DailyGiftType.Gems) {
			gem.SetActive(true);
			module.SetActive(false);
		}
		else if (gift.GetType() == DailyGiftType.Module) {
			gem.SetActive(false);
			module.SetActive(true);
		}
		SetText("NumberText", gift.GetCount().ToString());
		SetText("DayText", GetDayText(index));
		claimedForeground.SetActive(IsGiftClaimed(index));
	}


	bool IsGiftClaimed(int index)
	{
		// Covers every index up to the stored one, so a stored 2 marks days 0 to 2 and a stored -1
		// marks none.
		return index <= StorageManager.data.lastClaimedDailyGiftIndex;
	}


	string GetDayText(int index)
	{
		Dictionary<string, string> replacements = new Dictionary<string, string>();
		// The index is zero based, so index 0 is shown as day 1.
		replacements["DAY"] = (index + 1).ToString();
		return Localization.GetText("DAILY_GIFT_DAY", replacements);
	}


	public void Select()
	{
		selectedFrame.SetActive(true);
	}

}
