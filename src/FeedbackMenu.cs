/*
 * Rating prompt driven by a saved state: a prestige moves WaitingToPrestige to WaitingForSector,
 * and reaching sector 14 or higher then shows the menu and counts the showing.
 */
using System;using UnityEngine;

public class FeedbackMenu : Menu
{

	const int MAX_SHOW_COUNT = 3;

	public static FeedbackMenu instance;


	public FeedbackMenu()
	{
	}


	void Start()
	{
		AddButtonClickListener(
			"NoButton",
			() => {
				Hide();
				// Declining on the third showing stops further prompts; an earlier decline waits
				// for the next prestige to start over.
				if (GetShowCount() == MAX_SHOW_COUNT) {
					SetState(FeedbackMenuState.GaveUp);
				}
				else {
					SetState(FeedbackMenuState.WaitingToPrestige);
				}
			}
		);
		AddButtonClickListener(
			"YesButton",
			() => {
				// Accepting saves SentToPage, which neither the sector nor the prestige transition
				// starts from, so the prompt does not return.
				SetState(FeedbackMenuState.SentToPage);
				Application.OpenURL("market://details?id=org.cytetec.powerforce");
				Hide();
			}
		);
	}


	void SetState(FeedbackMenuState state)
	{
		StorageManager.data.feedbackMenuState = state;
		StorageManager.Store();
	}


	FeedbackMenuState GetState()
	{
		return StorageManager.data.feedbackMenuState;
	}


	int GetShowCount()
	{
		return StorageManager.data.feedbackMenuShowCount;
	}


	void IncreaseShowCount()
	{
		StorageManager.data.feedbackMenuShowCount++;
		StorageManager.Store();
	}


	public void OnSectorChange(int sector)
	{
		if (GetState() == FeedbackMenuState.WaitingForSector && sector >= 14)
		{
			SetState(FeedbackMenuState.ShowingMenu);
			Show();
			IncreaseShowCount();
		}
	}


	public void PrestigeReset()
	{
		if (GetState() == FeedbackMenuState.WaitingToPrestige)
		{
			SetState(FeedbackMenuState.WaitingForSector);
		}
	}

}
