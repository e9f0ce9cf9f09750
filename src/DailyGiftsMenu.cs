/*
 * Daily gift dialog: Show rebuilds every day tile and highlights the next unclaimed day, and the
 * claim button grants that day's gift, advances and saves the stored index, then notifies the
 * proxy.
 */
using UnityEngine;

public class DailyGiftsMenu : Menu
{

	public static DailyGiftsMenu instance;


	public DailyGiftsMenu()
	{
	}


	public override void Init()
	{
		base.Init();
		AddButtonClickListener(
			"ClaimButton",
			() => {
				Hide();
				// The next day comes from the stored index before it is advanced, so a stored -1
				// gives day 0.
				int nextIndex = GetNextDayIndex(StorageManager.data.lastClaimedDailyGiftIndex);
				DailyGift nextGift = Proxy.instance.GetDailyGift(nextIndex);
				GiveGift(nextGift);
				StorageManager.data.lastClaimedDailyGiftIndex++;
				// When the increment reaches 6, the index goes back to -1, so the following claim
				// is day 0 again.
				if (StorageManager.data.lastClaimedDailyGiftIndex == 6) {
					StorageManager.data.lastClaimedDailyGiftIndex = -1;
				}
				StorageManager.Store();
				Proxy.instance.OnDailyGiftClaimed();
			}
		);
	}


	protected override bool HasScroll()
	{
		return false;
	}


	public override void Show()
	{
		base.Show();
		for (int i = 0; i < DailyGiftsModel.DAY_COUNT; i++) {
			DailyGift gift = Proxy.instance.GetDailyGift(i);
			GetGiftView(i).Init();
			GetGiftView(i).Show(i, gift);
			if (IsToday(i)) {
				GetGiftView(i).Select();
			}
		}
		AudioManager.PlaySound(SoundEffectName.daily_gifts);
	}


	bool IsToday(int dayIndex)
	{
		return dayIndex == GetNextDayIndex(StorageManager.data.lastClaimedDailyGiftIndex);
	}


	int GetNextDayIndex(int dayIndex)
	{
		return (dayIndex + 1) % DailyGiftsModel.DAY_COUNT;
	}


	DailyGiftView GetGiftView(int index)
	{
		string rowName;
		// Days 0 to 3 are in the first row and later days in the second; the child name carries
		// the day index, for example SecondRow/Gift5.
		if (index <= 3) {
			rowName = "FirstRow";
		}
		else {
			rowName = "SecondRow";
		}
		return Find(rowName + "/Gift" + index).GetComponent<DailyGiftView>();
	}


	void GiveGift(DailyGift gift)
	{
		if (gift.GetType() == DailyGiftType.Gems) {
			Proxy.instance.AddGems(gift.GetCount(), showReward: true);
			AudioManager.PlaySound(SoundEffectName.reward);
		}
		else if (gift.GetType() == DailyGiftType.Module) {
			ModuleDailyGift moduleGift = (ModuleDailyGift) gift;
			Module module = Proxy.instance.GiveModule(moduleGift);
			NewModuleMenu.instance.SetModule(module);
			NewModuleMenu.instance.Show();
		}
	}

}
