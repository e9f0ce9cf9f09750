/*
 * Holds seven fixed gifts indexed by day and shows the gift menu when a midnight has passed since
 * the last recorded quit. It also drives the first-gift state machine, whose state lives in
 * StorageManager and is saved on every change.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DailyGiftsModel : IxdeniaBehaviour {

	public const int DAY_COUNT = 7;

	List<DailyGift> dailyGifts;

	public DailyGiftsModel( ) {
		dailyGifts = new List<DailyGift>( );

		// Index order is day order, 0 through 6.
		dailyGifts.Add( new DailyGift( DailyGiftType.Gems, 10 ) );
		dailyGifts.Add( new DailyGift( DailyGiftType.Gems, 20 ) );
		dailyGifts.Add( new ModuleDailyGift( ModuleDailyGiftTier.Low ) );
		dailyGifts.Add( new DailyGift( DailyGiftType.Gems, 25 ) );
		dailyGifts.Add( new DailyGift( DailyGiftType.Gems, 30 ) );
		dailyGifts.Add( new ModuleDailyGift( ModuleDailyGiftTier.Medium ) );
		dailyGifts.Add( new DailyGift( DailyGiftType.Gems, 50 ) );
	}

	public void PostInit( ) {
		if ( HasPassedMidnightWhileOffline( DateTime.Now ) ) {
			Proxy.instance.ShowDailyGiftsMenu( );
		}
	}

	public void CheatPassDays( int days ) {
		// Records the quit as now, then checks as if days had passed. Any days of 1 or more always
		// crosses a midnight.
		StorageManager.data.lastQuitDateTime = DateTime.Now;
		StorageManager.Store( );
		DateTime dateNow = DateTime.Now.AddDays( days );
		if ( HasPassedMidnightWhileOffline( dateNow ) ) {
			Proxy.instance.ShowDailyGiftsMenu( );
		}
	}

	bool HasPassedMidnightWhileOffline( DateTime now ) {
		// With no recorded quit there is nothing to compare against, so the menu is not shown.
		if ( StorageManager.data.lastQuitDateTime == null ) {
			return false;
		} else {
			return IsThereAMidnightBetweenTwoDateTimes( StorageManager.data.lastQuitDateTime.Value, now );
		}
	}

	public static bool IsThereAMidnightBetweenTwoDateTimes( DateTime dateTime1, DateTime dateTime2 ) {
		// dateTime2 comes before dateTime1 when the device clock has been turned back: no midnight.
		if ( dateTime2 < dateTime1 ) {
			return false;
		}

		// Midnight at the start of the day after dateTime1. A quit at 23:30 with a return at 00:10
		// gives 40 min, which is at least the 30 min to midnight, so true. A quit at 08:00 with a
		// return at 22:00 the same day gives 14 h, under 16 h, so false.
		DateTime firstDateMidnight = new DateTime( dateTime1.Year, dateTime1.Month, dateTime1.Day, 0, 0, 0 );
		firstDateMidnight = firstDateMidnight.AddDays( 1 );
		TimeSpan dateRange = dateTime2 - dateTime1;
		TimeSpan timeUntilFirstMidnight = firstDateMidnight - dateTime1;

		if ( dateRange >= timeUntilFirstMidnight ) {
			return true;
		} else {
			return false;
		}
	}

	public DailyGift GetDailyGift( int index ) {
		return dailyGifts[index];
	}

	public void OnSectorChange( int sector ) {
		// The first gift is offered once the sector reaches the configured minimum. Pausing while
		// it is shown moves to the exited state, re-entering shows it again, and claiming ends the
		// cycle.
		if ( GetFirstGiftState( ) == FirstGiftState.WaitingForSector ) {
			if ( sector >= ModelConfiguration.data.MIN_SECTOR_TO_SHOW_FIRST_DAILY_GIFT ) {
				SetFirstGiftState( FirstGiftState.ShowingFirstGiftMenu );
				Proxy.instance.ShowDailyGiftsMenu( );
			}
		}
	}

	public void OnPauseGame( ) {
		if ( GetFirstGiftState( ) == FirstGiftState.ShowingFirstGiftMenu ) {
			SetFirstGiftState( FirstGiftState.ExitedWhileWaitingTimeOrShowingGiftsMenu );
		}
	}

	public void OnDailyGiftClaimed( ) {
		if ( GetFirstGiftState( ) == FirstGiftState.ShowingFirstGiftMenu ) {
			SetFirstGiftState( FirstGiftState.FirstGiftClaimed );
		}
	}

	public void OnEnterGame( ) {
		if ( GetFirstGiftState( ) == FirstGiftState.ExitedWhileWaitingTimeOrShowingGiftsMenu ) {
			SetFirstGiftState( FirstGiftState.ShowingFirstGiftMenu );
			Proxy.instance.ShowDailyGiftsMenu( );
		}
	}

	void SetFirstGiftState( FirstGiftState firstGiftState ) {
		StorageManager.data.firstGiftState = firstGiftState;
		StorageManager.Store( );
	}

	FirstGiftState GetFirstGiftState( ) {
		return StorageManager.data.firstGiftState;
	}

}
