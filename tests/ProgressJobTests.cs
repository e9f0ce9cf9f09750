/*
 * Drives the progress features end to end through the host's typed commands: prestige reset,
 * freedom fighters, and buying, attaching, swapping, removing, discarding and combining modules.
 * Each fact writes a save with StartAt and starts the game on it. It then clicks through HUD paths
 * built from the constants and checks the model, the stored data and the shown texts, ending with
 * Play.NoErrors. Empty command output is asserted after clicks that must succeed, and output
 * starting with "not interactable" where a button must refuse the click.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Progress: prestige reset, freedom fighters, modules (buy, attach/swap/remove, discard, combine).
/// </summary>
public class ProgressJobTests
{
	/// <summary>
	/// These are path prefixes into the HUD hierarchy. PILOT is the cloned fighter panel the tests
	/// treat as PilotX, and MG is the machine gun's first module slot.
	/// </summary>
	const string FF = "HUD/SlideUpPanel/FreedomFightersMenu/";
	const string PILOT = FF + "ScrollView/ScrollContent/FreedomFighterPanel(Clone)/";
	const string RESET = "HUD/ResetConfirmMenu/";
	const string MG = "HUD/SlideUpPanel/MainWeaponsMenu/ScrollView/ScrollContent/MachineGun/BoughtPanel/ModuleSlots/Slot0/";
	const string SMALL_MODULE = "HUD/SlideUpPanel/ModulesStoreMenu/ScrollView/ScrollContent/ModuleItemPanel(Clone)/BuyButton";

	/// <summary>A game past the tutorials at the given sector, a level-10 machine gun on slot 0, then the setup's changes.</summary>
	static void StartAt(int sector, Action<StorageData> setup)
	{
		// The asset path and a new save folder are set before StorageManager.data is edited and
		// stored, so the save lands in this test's own folder.
		Application.dataPath = Play.AssetsFolder();
		string folder = Play.NewSaveFolder();
		Application.persistentDataPath = folder;
		StorageData data = StorageManager.data;
		data.tutorialState = TutorialStorageState.AllDone;
		data.modulesTutorialState = ModulesTutorialState.Done;
		data.sector = data.lastUnlockedSector = sector;
		data.weaponStorablesByType[WeaponType.MachineGun] = new WeaponStorable(10, WeaponModel.GetEmptyModulesBySlotIndex(), "WeaponSlot (0)", false, 0, 0);
		// Setup runs after the defaults so it can override them. Store comes before Play.Start so
		// that the start loads the edited save.
		setup(data);
		StorageManager.Store();
		Play.Start(folder);
	}

	static Module NewModule(ModuleBuff buff, int tier)
	{
		// VALUE comes from the model's own calculation, so the module matches one the game would
		// make for that buff and tier.
		return new Module { BUFF = buff, SCOPE = ModuleScope.Solo, TIER = tier, VALUE = ModulesModel.CalculateModuleValue(buff, ModuleScope.Solo, tier) };
	}

	static string ItemPath(string menu, ModuleBuff buff)
	{
		// Module items sit in one row per buff, named after the buff with a SoloRow suffix.
		return "HUD/" + menu + "/ScrollView/ScrollContent/" + buff + "SoloRow/ModuleItem(Clone)";
	}

	static WeaponModel MachineGun()
	{
		return Model.instance.GetWeaponModel(WeaponType.MachineGun);
	}

	[Fact]
	public void PrestigeResetGivesTheRewardShownAndStartsOverAtSectorOne()
	{
		StartAt(ResetConfirmMenu.GetMinSectorToPrestige(), data => data.weaponStorablesByType[WeaponType.MachineGun].modulesBySlotIndex[0] = NewModule(ModuleBuff.Damage, 1));
		Play.Do("click HUD/MenusBar/FreedomFightersButton", "wait 1", "click " + FF + "PrestigeButton");
		// The reward text is read while the confirm menu is still open.
		string reward = Engine.Find(RESET + "RewardText").GetComponent<UnityEngine.UI.Text>().text;
		Assert.Equal("", Play.Do("click " + RESET + "ConfirmButton", "wait 5"));

		// After the reset the prisoners equal the reward shown, and sector and weapon level start
		// over. The module that sat on the weapon is back in storage.
		Assert.Equal("25", reward);
		Assert.True(Model.instance.GetPrisonersModel().GetPrisoners() == 25);
		Assert.Contains("\"25\"", Play.Do("show HUD/PrisonersBar"));
		Assert.Equal(1, Model.instance.GetSector());
		Assert.Contains("\"Zone 1\"", Play.Do("show HUD/SectorsBar/SectorText"));
		Assert.Equal(0, MachineGun().GetLevel());
		Assert.Contains("\"DPS: 0\"", Play.Do("show HUD/TotalDPSBar"));
		Assert.Equal(ModuleBuff.Damage, Assert.Single(StorageManager.data.modules).BUFF);
		Play.NoErrors();
	}

	[Fact]
	public void PrestigeResetForGemsDoublesTheReward()
	{
		StartAt(ResetConfirmMenu.GetMinSectorToPrestige(), data => data.gems = 60);
		Assert.Equal("", Play.Do("click HUD/MenusBar/FreedomFightersButton", "wait 1", "click " + FF + "PrestigeButton", "click " + RESET + "DoubleButton", "wait 5"));

		Assert.True(Model.instance.GetPrisonersModel().GetPrisoners() == 50);
		// The gems bar shows 60 gems less the double price. The prisoners are 50, twice the 25 of
		// the plain reset.
		Assert.Contains("\"" + (60 - ModelConfiguration.data.DOUBLE_PRESTIGE_REWARD_PRICE) + "\"", Play.Do("show HUD/GemsBar"));
		Assert.Equal(1, Model.instance.GetSector());
		Play.NoErrors();
	}

	[Fact]
	public void FreedomFighterEnlistsAndUpgradesForPrisoners()
	{
		StartAt(5, data => data.prisoners = 100);
		string dpsBefore = Play.Do("show HUD/TotalDPSBar");
		FreedomFighter pilot = Model.instance.GetFreedomFightersModel().GetFreedomFightersByType()[FreedomFighterType.PilotX];

		Play.Do("click HUD/MenusBar/FreedomFightersButton", "wait 1", "click " + PILOT + "Unbought/BuyButton");
		Assert.Equal(1, pilot.GetLevel());
		// The price is read before the upgrade click, because after it the next price is for the
		// following level.
		IxdeniaNumber upgradePrice = pilot.GetNextUpgradePrice();
		Assert.Equal("", Play.Do("click " + PILOT + "Bought/UpgradeButton"));

		Assert.Equal(2, pilot.GetLevel());
		// The prisoners are 100 less the unlock price and the first upgrade price.
		Assert.True(Model.instance.GetPrisonersModel().GetPrisoners() == new IxdeniaNumber(100) - pilot.UNLOCK_PRICE - upgradePrice);
		Assert.NotEqual(dpsBefore, Play.Do("show HUD/TotalDPSBar"));
		Play.NoErrors();
	}

	[Fact]
	public void BuyingARandomModuleCostsGemsAndShowsIt()
	{
		StartAt(5, data => data.gems = 100);
		Play.Do("click HUD/MenusBar/ModulesButton", "wait 1", "click HUD/SlideUpPanel/ModulesMenu/BuyButton", "wait 1", "click " + SMALL_MODULE, "wait 1");

		// A small module takes 25 of the 100 gems and has a tier from 1 to 3.
		Assert.Equal(75, StorageManager.data.gems);
		Module module = Assert.Single(StorageManager.data.modules);
		Assert.InRange(module.TIER, 1, 3);
		Assert.Contains("\"" + module.GetName() + "\"", Play.Do("show HUD/NewModuleMenu"));
		Play.NoErrors();
	}

	[Fact]
	public void ModuleAttachesSwapsAndComesOffAWeapon()
	{
		StartAt(5, data => data.modules.AddRange(new[] { NewModule(ModuleBuff.Damage, 1), NewModule(ModuleBuff.Money, 1) }));
		// DPS is recorded before any module is attached, to show that the Damage module raises it.
		IxdeniaNumber dps = MachineGun().CalculateDps(false);

		Play.Do("click HUD/MenusBar/MainWeaponsButton", "wait 1", "click " + MG + "Background", "click " + ItemPath("WeaponModulesMenu", ModuleBuff.Damage));
		Assert.Equal(ModuleBuff.Damage, Assert.Single(MachineGun().GetModules()).BUFF);
		Assert.True(MachineGun().CalculateDps(false) > dps);
		Assert.Contains("TierText \"1\"", Play.Do("show " + MG + "ModuleIcon"));

		// Swapping puts Money on the slot and returns Damage to storage. Removing then returns
		// Money too, leaving two modules stored and the icon hidden.
		Play.Do("click " + MG + "ModuleIcon", "click HUD/WeaponModuleMenu/SwapButton", "click " + ItemPath("WeaponModulesMenu", ModuleBuff.Money));
		Assert.Equal(ModuleBuff.Money, Assert.Single(MachineGun().GetModules()).BUFF);
		Assert.Equal(ModuleBuff.Damage, Assert.Single(StorageManager.data.modules).BUFF);

		Play.Do("click " + MG + "ModuleIcon", "click HUD/WeaponModuleMenu/RemoveButton");
		Assert.Empty(MachineGun().GetModules());
		Assert.Equal(2, StorageManager.data.modules.Count);
		Assert.False(Engine.Find(MG + "ModuleIcon").activeSelf);
		Play.NoErrors();
	}

	[Fact]
	public void DiscardingAModuleGivesGems()
	{
		StartAt(5, data => data.modules.Add(NewModule(ModuleBuff.Speed, 2)));
		Play.Do("click HUD/MenusBar/ModulesButton", "wait 1", "click " + ItemPath("SlideUpPanel/ModulesMenu", ModuleBuff.Speed),
			"click HUD/MainModuleMenu/DiscardButton", "click HUD/ConfirmMenu/ConfirmButton");

		Assert.Empty(StorageManager.data.modules);
		// With no gems in the save, the gems bar shows exactly the tier 2 discard price.
		Assert.Contains("\"" + ModelConfiguration.data.TIER_2_MODULE_DISCARD_PRICE + "\"", Play.Do("show HUD/GemsBar"));
		Play.NoErrors();
	}

	[Fact]
	public void ThreeModulesCombineIntoOneOfTheNextTier()
	{
		StartAt(5, data => data.modules.AddRange(new[] { NewModule(ModuleBuff.Money, 2), NewModule(ModuleBuff.Money, 2), NewModule(ModuleBuff.Money, 2) }));
		string item = ItemPath("SlideUpPanel/ModulesMenu", ModuleBuff.Money);
		Play.Do("click HUD/MenusBar/ModulesButton", "wait 1", "click HUD/SlideUpPanel/ModulesMenu/CombineButton", "click " + item);
		// With only one of the three picked, combining is refused. Two more clicks on the same
		// item path complete the set.
		Assert.StartsWith("not interactable", Play.Do("click HUD/ModuleCombiningMenu/CombineButton"));
		Play.Do("click " + item, "click " + item);
		Play.Do("click HUD/ModuleCombiningMenu/CombineButton");

		Module module = Assert.Single(StorageManager.data.modules);
		// Three tier 2 Money modules become one tier 3 Money module.
		Assert.Equal(3, module.TIER);
		Assert.Equal(ModuleBuff.Money, module.BUFF);
		Assert.Contains("TierText \"3\"", Play.Do("show HUD/NewModuleMenu"));
		Play.NoErrors();
	}

	[Fact]
	public void ShortGemsOrPrisonersBuyNothing()
	{
		// 20 gems and 4 prisoners fall short of the pilot, the doubled reset and a small module.
		StartAt(ResetConfirmMenu.GetMinSectorToPrestige(), data => { data.gems = 20; data.prisoners = 4; });

		Play.Do("click HUD/MenusBar/FreedomFightersButton", "wait 1");
		Assert.StartsWith("not interactable", Play.Do("click " + PILOT + "Unbought/BuyButton"));
		// The doubled reset with too few gems opens the store instead of resetting, so the sector
		// stays at the prestige sector.
		Play.Do("click " + FF + "PrestigeButton", "click " + RESET + "DoubleButton", "wait 5");
		Assert.True(StoreMenu.instance.IsOn());
		Play.Do("click HUD/SlideUpPanel/ExitButton", "click HUD/MenusBar/ModulesButton", "wait 1", "click HUD/SlideUpPanel/ModulesMenu/BuyButton", "wait 1", "click " + SMALL_MODULE);

		// Nothing was spent: gems, prisoners, modules and pilot level are all unchanged.
		Assert.Contains("\"20\"", Play.Do("show HUD/GemsBar"));
		Assert.Empty(StorageManager.data.modules);
		Assert.True(Model.instance.GetPrisonersModel().GetPrisoners() == 4);
		Assert.Equal(0, Model.instance.GetFreedomFightersModel().GetFreedomFightersByType()[FreedomFighterType.PilotX].GetLevel());
		Assert.Equal(ResetConfirmMenu.GetMinSectorToPrestige(), Model.instance.GetSector());
		Play.NoErrors();
	}
}
