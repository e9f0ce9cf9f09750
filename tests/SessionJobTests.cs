/*
 * Plays whole sessions through the host: offline earnings and the welcome back menu, the first and
 * the modules tutorials, prestige unlock, sound, music and language settings, the feedback prompt,
 * the GDPR disclaimer, the cheats bar, quit and restart, and notifications on pause. Saved writes
 * a tailored save and returns its folder for Play.Start, and starting again on the same folder
 * checks what survives a restart. SavedData reloads the save from disk, so its checks see what was
 * stored rather than only what is in memory.
 */
using System;
using System.Collections.Generic;
using Unity.Notifications.Android;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Tests around a play session: offline earnings and welcome back, tutorials, settings and language,
/// feedback prompt, GDPR disclaimer, cheats bar, save and load, notifications on pause.
/// </summary>
public class SessionJobTests
{
	/// <summary>
	/// Taps on the field advance the first tutorial; 150 of them bring up the buy step.
	/// </summary>
	const string TAP = "tap Field/TapAreas/TapArea1";
	const string WELCOME = "HUD/WelcomeBackMenu/";

	/// <summary>A game just quit with a machine gun on the first slot and the first tutorial done, changed by edit.</summary>
	static string Saved(Action<StorageData> edit)
	{
		Application.dataPath = Play.AssetsFolder();
		Application.persistentDataPath = Play.NewSaveFolder();
		// Clear resets the static data left by earlier tests before this save is built.
		StorageManager.Clear();
		StorageData data = StorageManager.data;
		data.tutorialState = TutorialStorageState.WaitingToUnlockModules;
		// These are four empty module slots, numbered 0 to 3.
		Dictionary<int, Module> modules = new Dictionary<int, Module> { { 0, null }, { 1, null }, { 2, null }, { 3, null } };
		data.weaponStorablesByType[WeaponType.MachineGun] = new WeaponStorable(1, modules, "WeaponSlot (0)", false, 0, 0);
		data.money = 17;
		// Quitting just now gives no offline time unless edit moves this back.
		data.lastQuitDateTime = DateTime.Now;
		edit(data);
		StorageManager.Store();
		return Application.persistentDataPath;
	}

	static string Text(string path)
	{
		return Engine.Find(path).GetComponent<Text>().text;
	}

	static bool Shown(string path)
	{
		return Engine.Find(path).activeInHierarchy;
	}

	static bool Interactable(string path)
	{
		// The Selectable is asked directly, so a button that is shown but disabled reads false.
		return Engine.Find(path).GetComponent<Selectable>().IsInteractable();
	}

	static StorageData SavedData()
	{
		// The save is reloaded from disk before it is read, so tests see the stored values.
		StorageManager.Load();
		return StorageManager.data;
	}

	static void Taps(int count)
	{
		for (int i = 0; i < count; i++)
		{
			// A few frames after each tap let the game take it in before the next one.
			Play.Do(TAP, "frames 3");
		}
	}

	[Fact]
	public void WelcomeBackCollectGivesTheOfflineEarnings()
	{
		Play.Start(Saved(data => data.lastQuitDateTime = DateTime.Now.AddHours(-1)));
		Assert.True(Shown(WELCOME));
		// Money stays at the saved 17 until the welcome back menu is collected.
		Assert.True(Model.instance.GetMoney() == 17);
		string earnings = Text(WELCOME + "CommonParts/EarningsText");

		Play.Do("click " + WELCOME + "AdsEnabledParts/CollectButton");
		Assert.False(Shown(WELCOME));
		IxdeniaNumber earned = Model.instance.GetMoney() - 17;
		Assert.True(earned > 0);
		// The menu's text is the formatted money gained, prefixed with $.
		Assert.Equal(earnings, "$" + earned.ToFormattedString());
		Play.NoErrors();

		// Offline, the placed weapons kill: the epic pack's cash factor counts once, not again for the turret.
		Play.Start(Saved(data => data.hasEpicPack = true));
		Assert.Equal(ModelConfiguration.data.EPIC_PACK_CASH_PER_KILL_MULTIPLIER, Model.instance.GetWeaponsModel().CalculateModuleCashFactor());
	}

	[Fact]
	public void WelcomeBackVideoDoublesTheOfflineEarnings()
	{
		Play.Start(Saved(data => data.lastQuitDateTime = DateTime.Now.AddHours(-1)));
		string earnings = Text(WELCOME + "CommonParts/EarningsText");

		Play.Do("click " + WELCOME + "AdsEnabledParts/WatchAdButton", "wait 1");
		Assert.False(Shown(WELCOME));
		IxdeniaNumber earned = Model.instance.GetMoney() - 17;
		// The text showed the base earnings, and watching the ad credits twice that, so half the
		// gain matches it.
		Assert.Equal(earnings, "$" + (earned / 2).ToFormattedString());
		Play.NoErrors();
	}

	[Fact]
	public void OfflineTimeIsCappedAtTheMaxIdleTime()
	{
		float maxIdleTime = ModelConfiguration.data.MAX_IDLE_TIME;
		Play.Start(Saved(data => data.lastQuitDateTime = DateTime.Now.AddSeconds(-maxIdleTime)));
		string earningsForTheMax = Text(WELCOME + "CommonParts/EarningsText");

		Play.Start(Saved(data => data.lastQuitDateTime = DateTime.Now.AddDays(-10)));
		// Ten days away earn the same as exactly the max idle time, so offline time is capped.
		Assert.Equal(earningsForTheMax, Text(WELCOME + "CommonParts/EarningsText"));

		// Hole Worm lengthens the idle time to 4 hours: the "hangar full" notice comes then.
		Play.Start(Saved(data =>
		{
			data.lastQuitDateTime = DateTime.Now.AddDays(-10);
			data.freedomFighterLevelsByType[FreedomFighterType.HoleWorm] = 1;
		}));
		// One level of Hole Worm makes the cap 4 hours, and the max-idle notification is set 4
		// hours ahead. It is checked within a minute because the clock is read after the start.
		Assert.Contains("4.0 HOURS", Text(WELCOME + "CommonParts/TimeOfflineText"));
		DateTime inFourHours = DateTime.Now.AddHours(4);
		Assert.InRange(AndroidNotificationCenter.scheduled[(int)Notifications.NotificationType.MaxIdleTimeReached].FireTime, inFourHours.AddMinutes(-1), inFourHours);
		Play.NoErrors();
	}

	[Fact]
	public void FirstTutorialLeadsToBuyingAndPlacingTheFirstWeapon()
	{
		Play.Start();
		Assert.Equal(Localization.GetText("FIRST_TUTORIAL_TAP"), Text("HUD/TutorialSign/Text"));
		Assert.False(Interactable("HUD/MenusBar/MainWeaponsButton"));
		Assert.False(Interactable("HUD/AchievementsButton"));

		// 150 taps with frames between them move the sign to the buy step. The weapons and
		// achievements buttons stay disabled until the first weapon is placed.
		Taps(150);
		Assert.Equal(Localization.GetText("FIRST_TUTORIAL_BUY"), Text("HUD/TutorialSign/Text"));
		Play.Do("click HUD/MenusBar/MainWeaponsButton", "wait 1",
			"click HUD/SlideUpPanel/MainWeaponsMenu/ScrollView/ScrollContent/MachineGun/UnboughtPanel/BuyButton",
			"tap HelicarrierLevel1(Clone)/WeaponSlots/WeaponSlot (0)");

		Assert.Equal(Localization.GetText("FIRST_TUTORIAL_DONE"), Text("HUD/TutorialSign/Text"));
		// Placing the weapon stores the next tutorial state and enables both buttons.
		Assert.Equal(TutorialStorageState.WaitingToUnlockModules, SavedData().tutorialState);
		Assert.True(Interactable("HUD/MenusBar/MainWeaponsButton"));
		Assert.True(Interactable("HUD/AchievementsButton"));
		Play.NoErrors();
	}

	[Fact]
	public void ModulesTutorialAttachesAFreeModuleToAWeapon()
	{
		Play.Start(Saved(data => { data.tutorialState = TutorialStorageState.DoingModulesTutorial; data.gems = 100; }));
		const string PANEL = "HUD/SlideUpPanel/";
		string[] buy = { "click HUD/MenusBar/ModulesButton", "wait 1", "click " + PANEL + "ModulesMenu/BuyButton", "wait 1",
			"click " + PANEL + "ModulesStoreMenu/ScrollView/ScrollContent/ModuleItemPanel(Clone)/BuyButton", "wait 1" };
		Play.Do(buy);
		Play.Do("click HUD/NewModuleMenu/OkButton", "wait 1", "click HUD/MenusBar/ModulesButton", "wait 1");
		// This clicks the first module item found under the menu rather than one reached by path.
		Engine.Click(Engine.Find(PANEL + "ModulesMenu").GetComponentInChildren<ModuleItem>().gameObject);
		Play.Do("wait 1", "click HUD/MainModuleMenu/AttachToWeaponButton", "wait 1", "tap HelicarrierLevel1(Clone)/WeaponSlots/WeaponSlot (0)", "wait 1");

		StorageData saved = SavedData();
		Assert.Equal(TutorialStorageState.WaitingToUnlockPrestige, saved.tutorialState);
		// The tutorial's module costs nothing: the gems stay at 100 and one module sits on the
		// machine gun.
		Assert.Equal(100, saved.gems);
		Assert.Single(Model.instance.GetWeaponModel(WeaponType.MachineGun).GetModules(), module => module != null);
		// After the tutorial a small module takes its price once.
		Play.Do(buy);
		// The next small module costs 25 gems, taken once.
		Assert.Equal(75, StorageManager.data.gems);
		Assert.Single(StorageManager.data.modules);
		Play.NoErrors();
	}

	[Fact]
	public void ReachingThePrestigeSectorUnlocksTheAllies()
	{
		int prestigeSector = ResetConfirmMenu.GetMinSectorToPrestige();
		Play.Start(Saved(data =>
		{
			data.tutorialState = TutorialStorageState.WaitingToUnlockPrestige;
			// The game starts one sector below the prestige sector, which is already unlocked, so
			// a single Next reaches it.
			data.sector = prestigeSector - 1;
			data.lastUnlockedSector = prestigeSector;
		}));
		Assert.False(Interactable("HUD/MenusBar/FreedomFightersButton"));

		Play.Do("click HUD/SectorsBar/NextButton", "wait 1");
		Assert.True(Interactable("HUD/MenusBar/FreedomFightersButton"));
		// Reaching it enables the freedom fighters button and stores AllDone.
		Assert.Equal(TutorialStorageState.AllDone, SavedData().tutorialState);
		Play.NoErrors();
	}

	[Fact]
	public void SoundAndMusicMutesAreKeptInTheSave()
	{
		string folder = Play.Start();
		Play.Do("click HUD/SettingsButton", "click HUD/SettingsMenu/SoundButton", "click HUD/SettingsMenu/MusicButton");
		// Both mutes are clicked on, and a start on the same folder must show them kept.
		Assert.True(AudioManager.IsSFXMuted() && AudioManager.IsMusicMuted());

		Play.Start(folder);
		Assert.True(AudioManager.IsSFXMuted());
		Assert.True(AudioManager.IsMusicMuted());
		Play.NoErrors();
	}

	[Fact]
	public void TheLanguageSwitchChangesTheTextsShown()
	{
		string folder = Play.Start();
		Assert.StartsWith("Waves left", Text("HUD/SectorsBar/WavesText"));
		// One press of the language button switches to Spanish, relabels the settings and is saved
		// as Lang.es, so the next start shows Spanish HUD text.
		Play.Do("click HUD/SettingsButton", "click HUD/SettingsMenu/LanguageButton");
		Assert.Equal("Música", Text("HUD/SettingsMenu/MusicButton/Text"));
		Assert.Equal("Sonido", Text("HUD/SettingsMenu/SoundButton/Text"));
		Assert.Equal(Lang.es, SavedData().language);

		Play.Start(folder);
		Assert.StartsWith("Oleadas restantes", Text("HUD/SectorsBar/WavesText"));
		Play.NoErrors();
	}

	[Fact]
	public void FeedbackPromptAtSector14SendsToTheStorePage()
	{
		Play.Start(Saved(data =>
		{
			data.sector = 13;
			// Next from sector 13 into 14 brings up the feedback prompt, which has no exit button.
			// Yes closes it and stores SentToPage with a show count of 1.
			data.lastUnlockedSector = 14;
		}));
		Assert.False(Shown("HUD/FeedbackMenu"));

		Play.Do("click HUD/SectorsBar/NextButton", "wait 1");
		Assert.True(Shown("HUD/FeedbackMenu"));
		Assert.Null(Engine.Find("HUD/FeedbackMenu/ExitButton"));
		Play.Do("click HUD/FeedbackMenu/YesButton");
		Assert.False(Shown("HUD/FeedbackMenu"));
		StorageData saved = SavedData();
		Assert.Equal(FeedbackMenuState.SentToPage, saved.feedbackMenuState);
		Assert.Equal(1, saved.feedbackMenuShowCount);
		Play.NoErrors();
	}

	[Fact]
	public void GdprDisclaimerPlaysOnlyAfterAgreeingAndIsNotShownAgain()
	{
		const string POPUP = "HUD/GDPRDisclaimer/PopUp";
		string folder = Play.Start();
		Assert.True(Shown(POPUP));
		// Play before Agree leaves the popup up. After agreeing, Play hides it, the agreement is
		// saved and the next start skips it.
		Play.Do("click " + POPUP + "/PlayButton");
		Assert.True(Shown(POPUP));

		Play.Do("click " + POPUP + "/AgreeButton", "click " + POPUP + "/PlayButton");
		Assert.False(Shown(POPUP));
		Assert.True(SavedData().gdprAgreed);

		Play.Start(folder);
		Assert.False(Shown(POPUP));
		Play.NoErrors();
	}

	[Fact]
	public void CheatsBarSkipsASectorAndRestartsWhereItWas()
	{
		Play.Start();
		Assert.False(Shown("HUD/CheatsButton"));
		// The cheats button is hidden, so the bar is shown directly.
		CheatsBar.instance.Show();
		Play.Do("click HUD/CheatsBar/SkipSectorButton", "click HUD/CheatsBar/AddMoneyButton", "wait 1");
		Assert.Equal(2, Model.instance.GetSector());
		string money = Text("HUD/MoneyBar/Text");

		// In the first tutorial: no offline step, the saved money comes back as it was.
		Play.Do("click HUD/CheatsBar/RestartGameButton", "wait 1");
		Assert.Equal(2, Model.instance.GetSector());
		Assert.Equal(money, Text("HUD/MoneyBar/Text"));
		Play.NoErrors();
	}

	[Fact]
	public void AGameQuitAndStartedAgainGoesOnWhereItWas()
	{
		string folder = Saved(data => data.boostTimesLeft[BoostType.ValuableMetal] = 30);
		Play.Start(folder);
		// Ten seconds of play earn money on top of the saved 17 before quitting.
		Play.Do("wait 10");
		Assert.NotEqual("17", Text("HUD/MoneyBar/Text"));
		Play.Do("quit");
		// Away 10 s, less than the welcome back needs: the earnings come without it, the boost runs on for the rest.
		StorageData saved = SavedData();
		// The quit time is moved back 10 s and stored again, so the start counts that much time
		// away.
		saved.lastQuitDateTime = DateTime.Now.AddSeconds(-10);
		StorageManager.Store();

		Play.Start(folder);
		Assert.True(Model.instance.GetMoney() > saved.money);
		// The boost had 30 s: 10 s played and 10 s away leave about 10. So it is still on after 9
		// s and off after 11.
		Play.Do("wait 9");
		Assert.True(Model.instance.IsBoostActivated(BoostType.ValuableMetal));
		Play.Do("wait 2");
		Assert.False(Model.instance.IsBoostActivated(BoostType.ValuableMetal));
		// The weapon level and the weapon on slot 0 survive the restart.
		Assert.Equal(1, Model.instance.GetWeaponModel(WeaponType.MachineGun).GetLevel());
		Assert.NotNull(Engine.Find("HelicarrierLevel1(Clone)/WeaponSlots/WeaponSlot (0)").GetComponent<WeaponSlot>().GetWeapon());
		Play.NoErrors();
	}

	[Fact]
	public void PauseSchedulesTheCallBackNotifications()
	{
		Play.Start();
		// A resume schedules nothing. A pause sets the max-idle reminder at MAX_IDLE_TIME from now
		// and the three-day reminder, each checked within a minute, and gives the max-idle
		// reminder its localized title.
		Play.Do("resume");
		Assert.Empty(AndroidNotificationCenter.scheduled);

		Play.Do("pause");
		DateTime inMaxIdleTime = DateTime.Now.AddSeconds(ModelConfiguration.data.MAX_IDLE_TIME);
		Assert.InRange(AndroidNotificationCenter.scheduled[(int)Notifications.NotificationType.MaxIdleTimeReached].FireTime, inMaxIdleTime.AddMinutes(-1), inMaxIdleTime);
		Assert.InRange(AndroidNotificationCenter.scheduled[(int)Notifications.NotificationType.GoneForThreeDays].FireTime, DateTime.Now.AddDays(3).AddMinutes(-1), DateTime.Now.AddDays(3));
		Assert.Equal(Localization.GetText("NOTIFICATION_TITLE_MaxIdleTimeReached"), AndroidNotificationCenter.scheduled[(int)Notifications.NotificationType.MaxIdleTimeReached].Title);
		Play.NoErrors();
	}
}
