/*
 * Round-trips a game through StorageManager's save and load, checks what a new or cleared save
 * holds, and checks Localization lookups. Both StorageManager and Localization are static. Each
 * test therefore first moves Application.persistentDataPath to a new temp folder, and the
 * localization test returns the language to English at its end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

/// <summary>
/// The save (StorageManager) and the texts (Localization).
/// </summary>
public class StorageTests
{
	/// <summary>
	/// CallerFilePath gives the compile-time path of this source file, so Assets is found beside
	/// the tests folder whatever the working directory. The GUID save folder means no earlier save
	/// is found.
	/// </summary>
	static string UseNewSaveFolder([CallerFilePath] string thisFile = "")
	{
		Application.dataPath = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(thisFile), "..", "Assets"));
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "storage-tests-" + Guid.NewGuid().ToString("N"));
		return Application.persistentDataPath;
	}

	[Fact]
	public void AGameInProgressComesBackFromTheSave()
	{
		UseNewSaveFolder();
		StorageData data = StorageManager.data;
		// Every kind of saved value is set: a large IxdeniaNumber from a string, a module
		// dictionary with a null slot, an achievement tier flag, a nullable DateTime, enum-keyed
		// dictionaries and stats.
		data.money = new IxdeniaNumber("2.5e300");
		data.gems = 40;
		Module module = new Module { BUFF = ModuleBuff.Money, SCOPE = ModuleScope.Adjacent, TIER = 3, VALUE = 1.5f };
		Dictionary<int, Module> modulesBySlotIndex = new Dictionary<int, Module> { { 0, module }, { 1, null } };
		// WeaponStorable arguments, as read back below: level 12, the modules, the slot name,
		// reassembly bought, 80 kills and 5000 damage since the beginning.
		data.weaponStorablesByType[WeaponType.MachineGun] = new WeaponStorable(12, modulesBySlotIndex, "WeaponSlot (2)", true, 80, new IxdeniaNumber(5000));
		data.modules.Add(new Module { BUFF = ModuleBuff.Speed, SCOPE = ModuleScope.Universal, TIER = 5, VALUE = 2f });
		data.achievementStorablesByType[AchievementType.EnemiesDestroyed].countInt = 80;
		data.achievementStorablesByType[AchievementType.MoneyEarned].hasCollectedTierReward[1] = true;
		data.lastQuitDateTime = new DateTime(2026, 12, 1, 10, 30, 0);
		data.isStoreItemBought[StoreItemType.DisableAds] = true;
		data.boostTimesLeft[BoostType.FiringSquad] = 42.5f;
		StatsTracker.GetData().moneyEarned += 7;
		// No Store call comes before Load, so the test expects StoreTutorialState to write the
		// whole data, including every change above.
		StorageManager.StoreTutorialState(TutorialStorageState.WaitingToUnlockPrestige);

		StorageManager.Load();
		StorageData loaded = StorageManager.data;
		// NotSame shows that Load replaced the edited instance with data read from disk.
		Assert.NotSame(data, loaded);
		Assert.True(loaded.money == new IxdeniaNumber("2.5e300"));
		Assert.Equal(40, loaded.gems);
		WeaponStorable machineGun = loaded.weaponStorablesByType[WeaponType.MachineGun];
		Assert.Equal(12, machineGun.level);
		Assert.Equal("WeaponSlot (2)", machineGun.slotName);
		Assert.True(machineGun.isCurrentReassemblyBought);
		Assert.Equal(80, machineGun.kills);
		Assert.True(machineGun.damageDealtSinceBeginning == 5000);
		Assert.Equal(ModuleBuff.Money, machineGun.modulesBySlotIndex[0].BUFF);
		Assert.Equal(ModuleScope.Adjacent, machineGun.modulesBySlotIndex[0].SCOPE);
		Assert.Equal(1.5f, machineGun.modulesBySlotIndex[0].VALUE);
		// A slot that held null must come back as null.
		Assert.Null(machineGun.modulesBySlotIndex[1]);
		Assert.Equal(5, Assert.Single(loaded.modules).TIER);
		Assert.Equal(80, loaded.achievementStorablesByType[AchievementType.EnemiesDestroyed].countInt);
		Assert.True(loaded.achievementStorablesByType[AchievementType.MoneyEarned].hasCollectedTierReward[1]);
		Assert.Equal(new DateTime(2026, 12, 1, 10, 30, 0), loaded.lastQuitDateTime);
		Assert.True(loaded.isStoreItemBought[StoreItemType.DisableAds]);
		Assert.Equal(42.5f, loaded.boostTimesLeft[BoostType.FiringSquad]);
		Assert.Equal(TutorialStorageState.WaitingToUnlockPrestige, loaded.tutorialState);
		Assert.True(loaded.stats.moneyEarned == 7);
	}

	[Fact]
	public void NoSaveOrAClearedSaveIsANewGame()
	{
		string saveFolder = UseNewSaveFolder();
		StorageData data = StorageManager.data;
		// A new game's defaults: no money, sector and helicarrier level 1, the primary turret
		// owned at level 1, one weapon and one achievement entry per enum value, gift index -1 and
		// no quit time.
		Assert.True(data.money == 0);
		Assert.Equal(1, data.sector);
		Assert.Equal(1, data.helicarrierLevel);
		Assert.Equal(1, data.weaponStorablesByType[WeaponType.PrimaryTurret].level);
		Assert.Equal(0, data.weaponStorablesByType[WeaponType.EyeOfGod].level);
		Assert.Equal(Enum.GetValues(typeof(WeaponType)).Length, data.weaponStorablesByType.Count);
		Assert.Equal(Enum.GetValues(typeof(AchievementType)).Length, data.achievementStorablesByType.Count);
		Assert.Equal(-1, data.lastClaimedDailyGiftIndex);
		Assert.Null(data.lastQuitDateTime);

		data.gems = 40;
		data.lastQuitDateTime = DateTime.Now;
		// Store writes save.json, and Clear must then delete it. Load with no file gives the
		// defaults back, so the 40 gems and the quit time are gone.
		StorageManager.Store();
		StorageManager.Clear();
		Assert.False(File.Exists(Path.Combine(saveFolder, "save.json")));
		StorageManager.Load();
		Assert.Equal(0, StorageManager.data.gems);
		Assert.Null(StorageManager.data.lastQuitDateTime);
	}

	[Fact]
	public void TextsReplaceMarksInTheLanguageAndAMissingKeyShowsItself()
	{
		UseNewSaveFolder();
		Localization.SetLanguage(Lang.en);
		Dictionary<string, string> replacements = new Dictionary<string, string> { { "DAY", "3" } };
		// DAY in the replacements fills the text's mark, and an unknown key comes back as the key
		// itself.
		Assert.Equal("Day 3", Localization.GetText("DAILY_GIFT_DAY", replacements));
		Assert.Equal("NO_SUCH_KEY", Localization.GetText("NO_SUCH_KEY"));

		int changes = 0;
		Action onChange = () => changes++;
		Localization.onLanguageChange += onChange;
		// onLanguageChange must fire once for this one SetLanguage. The handler is removed before
		// the assertion so it counts nothing later.
		Localization.SetLanguage(Lang.es);
		Localization.onLanguageChange -= onChange;
		Assert.Equal(1, changes);
		Assert.Equal("Día 3", Localization.GetText("DAILY_GIFT_DAY", replacements));
		// Language is static state, and setting English again keeps the other tests' texts in
		// English.
		Localization.SetLanguage(Lang.en);
	}
}
