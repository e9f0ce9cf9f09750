/*
 * Plays the real game scene through Play command strings (click, tap, wait, frames, show, pause,
 * resume, quit). It checks the store, video ads, offer wall, boosts, daily gifts and achievements
 * through the model, the HUD text and the save. StartGame writes a prepared save and starts the
 * game on it, and passing a folder back in continues that save, which is how the daily gift test
 * restarts the game. Billing never answers as paid here, so a granted purchase is made by calling
 * the store panel's PurchaseCallback directly.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Drones, the store's in-app purchases, video ads, the offer wall, boosts, daily gifts and
/// achievements.
/// </summary>
public class StoreJobTests
{
	/// <summary>
	/// Scene paths of the store menu and of the item panels in its scroll view.
	/// </summary>
	const string STORE = "HUD/SlideUpPanel/StoreMenu/";
	const string ITEMS = STORE + "ScrollView/ScrollContent/";

	/// <summary>A game past the first tutorial on a new save folder (or the game kept in folder), its save first changed by prepare.</summary>
	static string StartGame(Action<StorageData> prepare = null, string folder = null)
	{
		Application.dataPath = Play.AssetsFolder();
		Application.persistentDataPath = folder ?? Play.NewSaveFolder();
		// Only a new folder gets a cleared save with the tutorial finished and GDPR agreed. A kept
		// folder keeps its save as the earlier run left it.
		if (folder == null)
		{
			StorageManager.Clear();
			StorageManager.data.tutorialState = TutorialStorageState.AllDone;
			StorageManager.data.gdprAgreed = true;
		}
		if (prepare != null)
		{
			prepare(StorageManager.data);
		}
		// The save is written before Play.Start so the started game reads prepare's changes. The
		// folder is returned for a later restart.
		StorageManager.Store();
		return Play.Start(Application.persistentDataPath);
	}

	/// <summary>Runs the commands; each must find what it clicks.</summary>
	static void Do(params string[] commands)
	{
		// Play.Do returns what it printed, and an empty string means no command failed, for
		// example on a button that is not interactable.
		Assert.Equal("", Play.Do(commands));
	}

	static int Gems()
	{
		return Model.instance.GetStoreModel().GetGems();
	}

	static void PlaceMachineGun(StorageData data)
	{
		// Level 10 in slot 0 with empty modules, no reassembly bought, no kills and no damage, so
		// the game has a second weapon that shoots.
		data.weaponStorablesByType[WeaponType.MachineGun] = new WeaponStorable(10, WeaponModel.GetEmptyModulesBySlotIndex(), "WeaponSlot (0)", false, 0, 0);
	}

	/// <summary>What a paid answer of the billing would call: the panel's purchase callback.</summary>
	static void GrantPurchase(string panel, StoreItemType type)
	{
		// true is passed as the success flag, with the store model's item for that type.
		Engine.Find(ITEMS + panel).GetComponent<StoreItemPanel>().PurchaseCallback(true, Model.instance.GetStoreModel().itemsByType[type]);
	}

	[Fact]
	public void ADroneBoughtInTheStoreFliesFiresAndShowsItsDetails()
	{
		StartGame();
		Do("click HUD/MenusBar/StoreButton", "wait 1", "click " + STORE + "Bar/DronesButton", "frames 2",
			"click " + ITEMS + "DroneItemPanel(Clone)#1/PlusButton", "frames 2");
		Assert.Contains("REAPER DRONE", Play.Do("show HUD/BuyDroneMenu"));
		// Pressing Buy only asks the billing, which never answers paid here, so no drone exists
		// yet.
		Do("click HUD/BuyDroneMenu/BuyButton", "wait 1");
		Assert.Empty(DroneManager.instance.GetDrones());

		// Granting the purchase must add the drone and mark it bought in the save. Within three
		// seconds, shots must have been fired and the wave's HP text must have changed.
		GrantPurchase("DroneItemPanel(Clone)#1", StoreItemType.ReaperDrone);
		Do("wait 3");
		Drone drone = Assert.Single(DroneManager.instance.GetDrones());
		Assert.Equal(DroneType.ReaperDrone, drone.GetDroneType());
		Assert.True(StorageManager.data.isStoreItemBought[StoreItemType.ReaperDrone]);
		Assert.True(StatsTracker.GetData().projectilesShot > 0);
		Assert.DoesNotContain("\"30 HP\"", Play.Do("show HUD/WaveHPBar"));

		// Tapping the drone's GameObject opens its detail menu with its name and DPS.
		Engine.Tap(drone.gameObject);
		string detail = Play.Do("frames 2", "show HUD/DroneDetailMenu");
		Assert.Contains("Reaper drone", detail);
		Assert.Contains("DPS", detail);
		Play.NoErrors();
	}

	[Fact]
	public void UnpaidPurchasesChangeNothingAndGrantedOnesGiveGemsPacksAndNoAds()
	{
		StartGame();
		Do("click HUD/MenusBar/StoreButton", "wait 1", "click " + STORE + "Bar/GemsButton", "frames 2",
			"click " + ITEMS + "GemPackItemPanel(Clone)#0/BuyButton", "wait 1",
			"click " + STORE + "Bar/BundlesButton", "frames 2", "click " + ITEMS + "StarterPackItemPanel(Clone)/BuyButton", "wait 1");
		// Both buy buttons were pressed, but with no paid answer there are no gems and no flags,
		// and the starter pack panel is still offered.
		Assert.Equal(0, Gems());
		Assert.False(StorageManager.data.isStoreItemBought[StoreItemType.SmallGemPack]);
		Assert.False(StorageManager.data.hasStarterPack);
		Assert.NotNull(Engine.Find(ITEMS + "StarterPackItemPanel(Clone)"));

		GrantPurchase("GemPackItemPanel(Clone)#0", StoreItemType.SmallGemPack);
		// The small gem pack gives 100 gems on a save that had 0.
		Assert.Equal(100, Gems());
		GrantPurchase("StarterPackItemPanel(Clone)", StoreItemType.StarterPack);
		GrantPurchase("PackItemPanel(Clone)", StoreItemType.DisableAds);
		Do("wait 1");
		// The starter pack adds STARTER_PACK_GEMS to the 100, removes its own panel and turns on
		// the weapons boost. The gems bar must show the new total.
		Assert.Equal(100 + ModelConfiguration.data.STARTER_PACK_GEMS, Gems());
		Assert.Contains("\"" + Gems() + "\"", Play.Do("show HUD/GemsBar"));
		Assert.Null(Engine.Find(ITEMS + "StarterPackItemPanel(Clone)"));
		Assert.True(Model.instance.IsBoostActivated(BoostType.WeaponsBoost));
		// Reloading from disk proves both flags were saved, not only set in memory.
		StorageManager.Load();
		Assert.True(StorageManager.data.hasStarterPack);
		Assert.True(StorageManager.data.disableAds);
		Play.NoErrors();
	}

	[Fact]
	public void AWatchedVideoAdGivesItsReward()
	{
		StartGame(data =>
		{
			// The ad button starts out visible and a machine gun earns money. A 600-second
			// FiringSquad boost is running, so the money branch can check its timer.
			data.videoAdButtonState = VideoAdButtonState.ShowingButton;
			data.weaponStorablesByType[WeaponType.MachineGun] = new WeaponStorable(10, WeaponModel.GetEmptyModulesBySlotIndex(), "WeaponSlot (0)", false, 0, 0);
			data.boostTimesLeft[BoostType.FiringSquad] = 600;
		});
		Do("wait 1");
		IxdeniaNumber money = Model.instance.GetMoney();
		Engine.Click(Engine.Find("HUD/VideoAdButton"));
		// The click moves the state to ShowingAd at once, and the reward arrives in the following
		// frames.
		Assert.Equal(VideoAdButtonState.ShowingAd, StorageManager.data.videoAdButtonState);
		Do("frames 2");
		// Gems, or else a minute of earnings; a popup tells which.
		string text = Play.Do("show HUD/NotificationMenu/Text");
		if (Gems() == 0)
		{
			Assert.Contains("You got $", text);
			Assert.DoesNotContain("You got $0!", text);
			Assert.True(Model.instance.GetMoney() > money);
			// Working out that minute of earnings takes no time off a running boost.
			Do("click HUD/MenusBar/BoostsButton", "wait 1");
			// 600 seconds is 10:00, and about two seconds of waits give 9:58. So working out a
			// minute of earnings did not take 60 seconds off the boost.
			Assert.Contains("ActiveText \"9:58\"", Play.Do("show HUD/SlideUpPanel/BoostsMenu/ScrollView/ScrollContent/FiringSquad"));
		}
		else
		{
			Assert.Equal(ModelConfiguration.data.VIDEO_AD_GEMS_REWARD, Gems());
			Assert.Contains("You earned " + Gems() + " gems!", text);
		}
		// Whichever reward came, the button then waits for its next turn.
		Assert.Equal(VideoAdButtonState.WaitingTime, StorageManager.data.videoAdButtonState);
		Play.NoErrors();
	}

	[Fact]
	public void GemsEarnedOnTheOfferWallAreCreditedWhenTheGameComesBack()
	{
		StartGame();
		// The offer wall is asked for, and the game restarts (cheats bar) before it answers.
		Do("click HUD/MenusBar/StoreButton", "wait 1", "click " + STORE + "Bar/GemsButton", "frames 2");
		// The offer wall request gets no answer before the game restarts from the cheats bar. The
		// new run asks again and must still credit the gems.
		Engine.Click(Engine.Find(ITEMS + "TapjoyItemPanel(Clone)/BuyButton"));
		CheatsBar.instance.Show();
		Do("click HUD/CheatsBar/RestartGameButton", "wait 1");
		Do("click HUD/MenusBar/StoreButton", "wait 1", "click " + STORE + "Bar/GemsButton", "frames 2",
			"click " + ITEMS + "TapjoyItemPanel(Clone)/BuyButton", "frames 3");
		TapjoyUnity.Tapjoy.AwardCurrency(30);
		Do("wait 1");
		// While the game keeps running, the award is not credited yet.
		Assert.Equal(0, Gems());
		// Pause and resume bring the 30 gems in. Four more seconds leave them at 30, so they are
		// counted once, and gemsBought counts them too.
		Do("pause", "resume", "wait 1");
		Assert.Equal(30, Gems());
		Do("wait 4");
		Assert.Equal(30, Gems());
		Assert.Equal(30, StatsTracker.GetData().gemsBought);
		Play.NoErrors();
	}

	[Fact]
	public void AGemBoostRunsForItsTimeAndIsRefusedWithoutGems()
	{
		int price = ModelConfiguration.data.BOOST_PRICE_FiringSquad;
		// Gems are set to the price plus 10, so after one purchase exactly 10 remain.
		StartGame(data => { data.gems = price + 10; PlaceMachineGun(data); });
		const string ROWS = "HUD/SlideUpPanel/BoostsMenu/ScrollView/ScrollContent/";
		string totalDps = Play.Do("show HUD/TotalDPSBar");
		Do("click HUD/MenusBar/BoostsButton", "wait 1", "click " + ROWS + "FiringSquad/BuyButton", "frames 2");
		Assert.Equal(10, Gems());
		Assert.NotEqual(totalDps, Play.Do("show HUD/TotalDPSBar"));
		// The fire-rate factor must equal the configured one, and the total DPS text changes with
		// it.
		Assert.Equal(ModelConfiguration.data.BOOST_FACTOR_FiringSquad, Model.instance.GetBoostsModel().GetFireRateFactor());
		// The timer starts at the full duration and, two seconds later, reads 59:58.
		Assert.Contains("ActiveText \"60:00\"", Play.Do("show " + ROWS + "FiringSquad"));
		Do("wait 2");
		Assert.Contains("ActiveText \"59:58\"", Play.Do("show " + ROWS + "FiringSquad"));

		Do("click " + ROWS + "ValuableMetal/BuyButton", "frames 2");
		Assert.Equal(10, Gems());
		// ValuableMetal is refused with 10 gems: nothing is spent, no boost starts, and the store
		// opens instead.
		Assert.False(Model.instance.IsBoostActivated(BoostType.ValuableMetal));
		// The store opens on the gems section, with the offer wall as the Gems tab lists it.
		Assert.True(Engine.Find(ITEMS + "TapjoyItemPanel(Clone)").activeInHierarchy);

		// Away for the rest of its time: the timer runs out while the game is paused.
		Do("pause");
		// Moving the quit time back by the whole boost duration while paused makes resume count
		// that time as spent away. The boost ends, the factor returns to 1 and the DPS text is
		// back to its starting value.
		StorageManager.data.lastQuitDateTime = DateTime.Now.AddSeconds(-ModelConfiguration.data.BOOST_DURATION_FiringSquad);
		Do("resume", "frames 2");
		Assert.False(Model.instance.IsBoostActivated(BoostType.FiringSquad));
		Assert.Equal(1f, Model.instance.GetBoostsModel().GetFireRateFactor());
		Assert.Equal(totalDps, Play.Do("show HUD/TotalDPSBar"));
		Play.NoErrors();
	}

	[Fact]
	public void DailyGiftsComeOnceADayInASevenDayCycle()
	{
		// A quit time one day back makes a gift due at start, and claiming the first gives 10
		// gems.
		string folder = StartGame(data => data.lastQuitDateTime = DateTime.Now.AddDays(-1));
		Assert.True(DailyGiftsMenu.instance.IsOn());
		Do("click HUD/DailyGiftsMenu/ClaimButton", "frames 2");
		Assert.Equal(10, Gems());
		Play.Do("quit");
		// Restarting on the same folder without moving the clock offers nothing, since today's
		// gift is taken.
		StartGame(null, folder);
		Assert.False(DailyGiftsMenu.instance.IsOn());

		StartGame(data => data.lastQuitDateTime = DateTime.Now.AddDays(-1), folder);
		Do("click HUD/DailyGiftsMenu/ClaimButton", "frames 2");
		// On the second day the gift adds 20 more gems.
		Assert.Equal(10 + 20, Gems());
		Play.Do("quit");

		// With index 5 as the last claimed, the next claim is the cycle's last gift, worth 50. The
		// index then goes back to -1 so the cycle starts over.
		StartGame(data => { data.lastQuitDateTime = DateTime.Now.AddDays(-1); data.lastClaimedDailyGiftIndex = 5; }, folder);
		Do("click HUD/DailyGiftsMenu/ClaimButton", "frames 2");
		Assert.Equal(10 + 20 + 50, Gems());
		Assert.Equal(-1, StorageManager.data.lastClaimedDailyGiftIndex);
		Play.NoErrors();

		// A clock turned back since the quit offers no gift, and the game starts all the same.
		Play.Do("quit");
		// A quit time two hours in the future, as after a clock set back, must neither offer a
		// gift nor cause an error.
		StartGame(data => data.lastQuitDateTime = DateTime.Now.AddHours(2), folder);
		Assert.False(DailyGiftsMenu.instance.IsOn());
		Play.NoErrors();
	}

	[Fact]
	public void AReachedAchievementTierPaysItsGemsOnce()
	{
		StartGame(PlaceMachineGun);
		// The 10000 money added counts toward MoneyEarned, and the row below expects its first
		// tier reached.
		Model.instance.AddMoney(new IxdeniaNumber(10000));
		const string ROW = "HUD/AchievementsMenu/ScrollView/ScrollContent/MoneyEarned";
		Do("wait 10", "click HUD/AchievementsButton", "frames 2");
		// Each kill counts; the total DPS counts its highest value.
		int kills = Model.instance.GetWeaponModel(WeaponType.MachineGun).GetKills() + Model.instance.GetWeaponModel(WeaponType.PrimaryTurret).GetKills();
		// The kill count shown is the machine gun's and the primary turret's kills together, out
		// of 100.
		Assert.Contains("CountText \"" + kills + "/100\"", Play.Do("show HUD/AchievementsMenu/ScrollView/ScrollContent/EnemiesDestroyed"));
		// The total DPS is cut from the HUD text after "DPS: " without its closing quote, and the
		// achievement must show the same number.
		string totalDps = Play.Do("show HUD/TotalDPSBar").Split("DPS: ")[1].TrimEnd().TrimEnd('"');
		Assert.Contains("CountText \"" + totalDps + "/1K\"", Play.Do("show HUD/AchievementsMenu/ScrollView/ScrollContent/TotalDps"));
		Assert.Contains("TierText \"1/6\"", Play.Do("show " + ROW));
		// Collecting the tier gives 5 gems, and the button then stays not interactable so the tier
		// cannot pay twice.
		Do("click " + ROW + "/CollectButton", "frames 2");
		Assert.Equal(5, Gems());
		Assert.Contains("CollectButton [button, not interactable]", Play.Do("show " + ROW));
		Play.NoErrors();
	}
}
