using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hub between the views and the models, a behaviour of the HUD scene. Calls from a view go to the
/// Model (or the manager holding the state); On... calls from a model go to every view with the
/// matching handler. State lives in the classes that own it; this class only forwards.
/// </summary>
public class Proxy : IxdeniaBehaviour
{
	public static Proxy instance;

	void Awake()
	{
		instance = this;
	}

	#region money, gems and prisoners
	public IxdeniaNumber GetMoney()
	{
		return Model.instance.GetMoney();
	}

	/// <summary>
	/// Model.AddMoney does not report the change, so the new balance is reported here.
	/// </summary>
	public void AddMoney(IxdeniaNumber money)
	{
		Model.instance.AddMoney(money);
		OnMoneyChange(Model.instance.GetMoney());
	}

	/// <summary>
	/// The upgrade buttons and the first tutorial read the balance themselves, so they only need
	/// to be told to look again.
	/// </summary>
	public void OnMoneyChange(IxdeniaNumber money)
	{
		MoneyBar.instance.SetValue(money);
		MainWeaponsMenu.instance.UpdatePanels(true);
		WeaponsMenuForSlots.instance.UpdatePanels(true);
		WeaponMenu.instance.OnMoneyChange();
		FirstTutorial.instance.OnMoneyChange();
	}

	public void OnMoneyAddedStatTracker(IxdeniaNumber money)
	{
		StatsTracker.GetData().moneyEarned += money;
	}

	public void OnMoneyRemovedStatTracker(IxdeniaNumber money)
	{
		StatsTracker.GetData().moneySpent += money;
	}

	public void AddGems(int gems, bool showReward)
	{
		Model.instance.AddGems(gems, showReward);
	}

	public void OnGemsChange(int gems)
	{
		GemsBar.instance.SetGems(gems);
	}

	/// <summary>
	/// Shows the earned gems in the reward popup when the caller asked for it.
	/// </summary>
	public void OnGemsAdded(int gems, int addedGems, bool showEarnGemsMenu)
	{
		OnGemsChange(gems);

		if (showEarnGemsMenu)
		{
			var replacements = new Dictionary<string, string>();
			replacements["GEMS"] = "" + addedGems;
			NotificationMenu.instance.SetText(Localization.GetText("EARN_GEMS", replacements));
			NotificationMenu.instance.ShowWithRaysBackground();
			AudioManager.PlaySound(SoundEffectName.reward);
		}
	}

	public void OnPrisonersChange(IxdeniaNumber prisoners)
	{
		PrisonersBar.instance.SetPrisonersText(prisoners);
		FreedomFightersMenu.instance.OnPrisonersChange();
	}

	public bool CanAffordDoublePrestigeReward()
	{
		return Model.instance.CanAffordDoublePrestigeReward();
	}

	public IxdeniaNumber GetPrestigeReward()
	{
		return Model.instance.GetPrestigeReward();
	}

	public bool CanEarnPrisoners()
	{
		return Model.instance.CanEarnPrisoners();
	}

	/// <summary>
	/// The model resets first, while the old weapons are still in their slots (taking their modules
	/// off looks up the slot trios); then the field and the menus are reset.
	/// </summary>
	public void PrestigeReset(bool doubleReward)
	{
		Model.instance.PrestigeReset(doubleReward);
		// The turret stays bought at level 1, so its damage is recomputed for the new level.
		Model.instance.GetWeaponsModel().UpdatePrimaryTurretTotalDamage();

		WeaponSlotsManager.instance.PrestigeReset();
		WeaponManager.instance.PrestigeReset();
		foreach (Drone drone in DroneManager.instance.GetDrones())
		{
			drone.GetShooterComponent().PrestigeReset();
		}

		MainWeaponsMenu.instance.PrestigeReset();
		FeedbackMenu.instance.PrestigeReset();
		Model.instance.GetWeaponsModel().OnTotalDpsChange();
	}

	public void OnReassembliesReset()
	{
		MainWeaponsMenu.instance.ResetReassemblies();
		MainWeaponsMenu.instance.UpdateBuyMultipliers();
		WeaponsMenuForSlots.instance.UpdateReassemblies();
		WeaponMenu.instance.OnReassembliesLoaded();
	}
	#endregion

	#region weapons
	public WeaponModel GetWeaponModel(WeaponType weaponType)
	{
		return Model.instance.GetWeaponModel(weaponType);
	}

	public bool IsWeaponBought(WeaponType weaponType)
	{
		return GetWeaponModel(weaponType).GetLevel() > 0;
	}

	/// <summary>
	/// The first unbought weapon, if the player can pay for it; null otherwise or when every
	/// weapon is bought.
	/// </summary>
	public WeaponType? GetFirstUnboughtAffordableWeaponType()
	{
		foreach (WeaponType weaponType in WeaponsModel.GetWeaponTypesArray())
		{
			if (Model.instance.IsWeaponFirstUnbought(weaponType))
			{
				if (Model.instance.IsWeaponAffordable(weaponType))
				{
					return weaponType;
				}
				return null;
			}
		}
		return null;
	}

	/// <summary>
	/// Index in WeaponType order of the furthest bought weapon; -1 when none is bought.
	/// </summary>
	public int GetLastUnlockedWeaponIndex()
	{
		int lastIndex = -1;
		foreach (WeaponModel weaponModel in Model.instance.GetBoughtWeapons())
		{
			int index = WeaponsModel.GetWeaponIndex(weaponModel.TYPE);
			if (index > lastIndex)
			{
				lastIndex = index;
			}
		}
		return lastIndex;
	}

	public void SelectWeaponForCreationIfEnoughMoney(WeaponType weaponType)
	{
		Model.instance.SelectWeaponForCreationIfEnoughMoney(weaponType);
	}

	/// <summary>
	/// The next tap on an empty slot buys and places the weapon.
	/// </summary>
	public void SelectWeaponForCreation(WeaponType weaponType)
	{
		WeaponSlotsManager.instance.SetWeaponToCreate(weaponType);
		InstructionsSign.instance.ShowWithTapASlotText();
	}

	public void SelectWeaponForMoving(WeaponType weaponType)
	{
		WeaponSlotsManager.instance.SetWeaponToMove(weaponType);
		InstructionsSign.instance.ShowWithTapASlotText();
	}

	public void CancelWeaponPlacement()
	{
		WeaponSlotsManager.instance.StopWaitingToPlaceWeapon();
	}

	/// <summary>
	/// After a create, move or swap the slot trios hold other weapons, so adjacent modules are
	/// applied again.
	/// </summary>
	public void WeaponPlaced()
	{
		Model.instance.GetWeaponsModel().OnAnyWeaponModuleChange();
		Model.instance.GetWeaponsModel().OnTotalDpsChange();
	}

	public void OnWeaponPlaced(WeaponType weaponType)
	{
		FirstTutorial.instance.OnWeaponPlaced(weaponType);
	}

	public void OnCreateWeapon(WeaponType weaponType)
	{
		WeaponManager.instance.CreateWeapon(weaponType);
	}

	public void OnLoadWeaponSlot(WeaponType weaponType, string slotName)
	{
		WeaponManager.instance.PutWeaponInSlot(weaponType, slotName);
	}

	public string GetWeaponSlotName(WeaponType weaponType)
	{
		return WeaponManager.instance.GetWeaponSlotName(weaponType);
	}

	public bool IsThereAnyEmptyWeaponSlot()
	{
		return HelicarrierManager.instance.IsThereAnyEmptyWeaponSlot();
	}

	public void LockAllWeaponSlots()
	{
		WeaponSlotsManager.instance.LockAllSlots();
	}

	public void UnlockAllWeaponSlots()
	{
		WeaponSlotsManager.instance.UnlockAllSlots();
	}

	public void UpgradeOrReassembleWeaponIfEnoughMoney(WeaponType weaponType, bool individual)
	{
		Model.instance.BuyWeaponUpgradeOrReassemblyIfEnoughMoney(weaponType, individual);
	}

	public bool IsReassemblyBuyable(WeaponType weaponType)
	{
		return Model.instance.IsReassemblyBuyable(weaponType);
	}

	public bool HasReassembly(WeaponType weaponType, int reassemblyNumber)
	{
		return Model.instance.GetReassembliesModel().HasReassembly(weaponType, reassemblyNumber);
	}

	public string GetReassemblyDescription(WeaponType weaponType, int reassemblyNumber)
	{
		return Model.instance.GetReassemblyDescription(weaponType, reassemblyNumber);
	}

	public string GetBuyableReassemblyDescription(WeaponType weaponType)
	{
		return Model.instance.GetBuyableReassemblyDescription(weaponType);
	}

	/// <summary>
	/// The weapon's stats change first, so the menus then show the reassembled values. The slots
	/// menu has no panel for the primary turret.
	/// </summary>
	public void OnWeaponReassembled(WeaponType weaponType, int reassemblyNumber)
	{
		Model.instance.GetWeaponsModel().OnWeaponReassembled(weaponType);

		MainWeaponsMenu.instance.OnWeaponReassembled(weaponType, reassemblyNumber);
		WeaponMenu.instance.OnWeaponReassembled(weaponType, reassemblyNumber);
		if (weaponType != WeaponType.PrimaryTurret)
		{
			WeaponsMenuForSlots.instance.OnWeaponReassembled(weaponType, reassemblyNumber);
		}
	}

	/// <summary>
	/// Raised once, when every saved weapon has been loaded; the total shown at PostInit counted no
	/// levels yet, so it is shown again.
	/// </summary>
	public void OnReassembliesLoaded()
	{
		Model.instance.GetWeaponsModel().OnTotalDpsChange();
		MainWeaponsMenu.instance.OnReassembliesLoaded();
		WeaponsMenuForSlots.instance.UpdateReassemblies();
		WeaponMenu.instance.OnReassembliesLoaded();
	}

	public void ChangeGeneralBuyMultiplier(int multiplier)
	{
		Model.instance.ChangeGeneralBuyMultiplier(multiplier);
	}

	public void ChangeIndividualBuyMultiplier(WeaponType weaponType, int multiplier)
	{
		Model.instance.ChangeIndividualBuyMultiplier(weaponType, multiplier);
	}

	public int GetGeneralMenuBuyMultiplier()
	{
		return MainWeaponsMenu.instance.GetBuyMultiplier();
	}

	public void OnGeneralWeaponBuyMultiplierChange(WeaponType weaponType, int multiplier)
	{
		MainWeaponsMenu.instance.OnWeaponBuyMultiplierChange(weaponType, multiplier);
	}

	public void OnIndividualWeaponBuyMultiplierChange(WeaponType weaponType, int multiplier)
	{
		if (IsWeaponMenuShowing(weaponType))
		{
			WeaponMenu.instance.OnWeaponBuyMultiplierChange(multiplier);
		}
	}

	/// <summary>
	/// WeaponsModel reports each weapon while it is being built, before Model holds it (the menus
	/// would ask Model for it); Show reports them all again once it does.
	/// </summary>
	public void OnWeaponNumbersChange(WeaponType weaponType)
	{
		if (Model.instance.GetWeaponsModel() == null)
		{
			return;
		}

		MainWeaponsMenu.instance.UpdatePanels();
		WeaponsMenuForSlots.instance.UpdatePanels();
		if (IsWeaponMenuShowing(weaponType))
		{
			WeaponMenu.instance.UpdateWeaponNumbers();
		}
	}

	public void OnWeaponDpsChange(WeaponType weaponType, IxdeniaNumber dps)
	{
		MainWeaponsMenu.instance.UpdatePanels();
		WeaponsMenuForSlots.instance.UpdatePanels();
		if (IsWeaponMenuShowing(weaponType))
		{
			WeaponMenu.instance.OnWeaponDpsChange(dps);
		}
	}

	public void OnPrimaryTurretDamageChange(IxdeniaNumber damage)
	{
		MainWeaponsMenu.instance.UpdatePanels();
		if (IsWeaponMenuShowing(WeaponType.PrimaryTurret))
		{
			WeaponMenu.instance.OnPrimaryTurretDamageChange(damage);
		}
	}

	/// <summary>
	/// Drone damage is derived from the weapons' DPS, so the drones take it again. Drones exist
	/// only once the field is loaded.
	/// </summary>
	public void OnTotalDpsChange(IxdeniaNumber totalDps)
	{
		TotalDPSBar.instance.SetValue(totalDps);
		Model.instance.GetAchievementsModel().NewHighestValueCandidate(AchievementType.TotalDps, totalDps);

		if (DroneManager.instance != null && DroneManager.instance.GetDrones() != null)
		{
			DroneManager.instance.UpdateDronesDamage();
		}
	}

	public IxdeniaNumber GetTotalDps()
	{
		return Model.instance.GetWeaponsModel().CalculateTotalDps();
	}

	public IxdeniaNumber GetEstimatedTurretDps()
	{
		return Model.instance.GetEstimatedPrimaryTurretDps();
	}

	public void UpdateWeaponUpgradePrice(WeaponType weaponType)
	{
		MainWeaponsMenu.instance.UpdateWeaponUpgradePrice(weaponType);
		if (IsWeaponMenuShowing(weaponType))
		{
			WeaponMenu.instance.UpdateWeaponNumbers();
		}
	}

	public void AddWeaponDamageSinceBeginning(WeaponType weaponType, IxdeniaNumber damage)
	{
		Model.instance.GetWeaponsModel().AddWeaponDamageSinceBeginning(weaponType, damage);
	}

	/// <summary>
	/// The primary turret stands on its spawn point, not in a slot.
	/// </summary>
	public void ShowWeaponBrackets(WeaponType weaponType)
	{
		if (weaponType == WeaponType.PrimaryTurret)
		{
			WeaponBrackets.instance.ShowOnPrimaryTurret(WeaponManager.instance.GetWeapon(weaponType).transform.position);
		}
		else
		{
			WeaponBrackets.instance.ShowOnWeaponSlot(WeaponSlotsManager.instance.GetWeaponSlot(weaponType));
		}
	}

	public void HideWeaponBrackets()
	{
		WeaponBrackets.instance.Hide();
	}

	public void ShowWeaponModulesInHelicarrier(WeaponModel weaponModel)
	{
		WeaponSlotsManager.instance.ShowWeaponModules(weaponModel);
	}

	public float GetOverdriveFactor()
	{
		return OverdriveBar.instance.GetOverdriveFactor();
	}

	public float GetOverdriveMaxFactor()
	{
		return Model.instance.GetOverdriveMaxFactor();
	}

	public float GetOverdriveFactorIcreasePerTap()
	{
		return Model.instance.GetOverdriveFactorIcreasePerTap();
	}

	public float GetOverdriveFactorDecreasePerSecond()
	{
		return Model.instance.GetOverdriveFactorDecreasePerSecond();
	}

	public void OnOverdriveFreedomFighterChange()
	{
		OverdriveBar.instance.OnOverdriveFreedomFighterChange();
	}

	/// <summary>
	/// The weapon menu's panel records the weapon it shows until the menu hides (as ModuleShipGraphic
	/// asks); the record is static, so a new game must not take it for an open menu.
	/// </summary>
	bool IsWeaponMenuShowing(WeaponType weaponType)
	{
		return WeaponMenu.instance.IsOn() && SingleBoughtWeaponPanel.GetCurrentWeaponType() == weaponType;
	}
	#endregion

	#region modules
	public void OnModulesChange(List<Module> modules)
	{
		ModulesMenu.instance.ShowModules(modules);
		WeaponModulesMenu.instance.ShowModules(modules);
	}

	public Module BuyRandomModule(StoreItemType itemType)
	{
		return Model.instance.BuyRandomModule(itemType);
	}

	public void BuyModule(Module module)
	{
		Model.instance.BuyModule(module);
	}

	public Module GiveModule(ModuleDailyGift gift)
	{
		return Model.instance.GiveModule(gift);
	}

	public Module CombineModulesToCreateNew(List<Module> modules)
	{
		return Model.instance.CombineModulesToCreateNew(modules);
	}

	public void RemoveModuleFromInventory(Module module)
	{
		Model.instance.RemoveModuleFromInventory(module);
	}

	public void PutModuleInInventory(Module module)
	{
		Model.instance.GetModulesModel().PutModuleBack(module);
	}

	public void PutModuleInWeapon(WeaponType weaponType, Module module, int slotIndex)
	{
		Model.instance.PutModuleInWeapon(weaponType, module, slotIndex);
		AudioManager.PlaySound(SoundEffectName.put_module);
	}

	/// <summary>
	/// Returns the module without putting it back in the inventory; the caller does that.
	/// </summary>
	public Module RemoveModuleFromWeapon(WeaponType weaponType, int slotIndex)
	{
		Module module = Model.instance.RemoveModuleFromWeapon(weaponType, slotIndex);
		Model.instance.GetWeaponsModel().OnTotalDpsChange();
		return module;
	}

	public bool DoesWeaponHaveModule(WeaponType weaponType, int slotIndex)
	{
		return Model.instance.DoesWeaponHaveModule(weaponType, slotIndex);
	}

	public bool DoesWeaponHaveMaxModules(WeaponType weaponType)
	{
		return Model.instance.DoesWeaponHaveMaxModules(weaponType);
	}

	/// <summary>
	/// Modules on this weapon and on the weapons in the same slot trio.
	/// </summary>
	public List<Module> GetAdjacentAndSelfModules(WeaponType weaponType)
	{
		List<Module> modules = new List<Module>();
		foreach (WeaponType type in WeaponManager.instance.GetAdjacentAndSelfWeaponTypes(weaponType))
		{
			modules.AddRange(Model.instance.GetWeaponModules(type));
		}
		return modules;
	}

	/// <summary>
	/// Modules fitted on every bought weapon.
	/// </summary>
	public List<Module> GetAllModules()
	{
		List<Module> modules = new List<Module>();
		foreach (WeaponModel weaponModel in Model.instance.GetBoughtWeapons())
		{
			modules.AddRange(weaponModel.GetModules());
		}
		return modules;
	}

	/// <summary>
	/// The ship graphic of the weapon's slot (the primary turret has none), the numbers in the
	/// weapons menu with the weapon's module icons, and the weapon menu when it shows this weapon.
	/// </summary>
	public void OnWeaponModulesChange(WeaponModel weaponModel)
	{
		if (weaponModel.TYPE != WeaponType.PrimaryTurret)
		{
			WeaponSlotsManager.instance.ShowWeaponModules(weaponModel);
		}
		WeaponPanel panel;
		if (MainWeaponsMenu.instance.GetWeaponPanelsByType().TryGetValue(weaponModel.TYPE, out panel))
		{
			panel.GetBoughtPanel().ShowModules(weaponModel.GetModulesBySlotIndex());
		}
		MainWeaponsMenu.instance.UpdatePanels();
		if (IsWeaponMenuShowing(weaponModel.TYPE))
		{
			WeaponMenu.instance.ShowWeaponModules(weaponModel);
			WeaponMenu.instance.UpdateWeaponNumbers();
		}
	}

	/// <summary>
	/// A module waits to be attached after "Attach to weapon" in the module menu or in the new
	/// module popup; each menu holds its own module.
	/// </summary>
	public bool IsWaitingToAttachModule()
	{
		return MainModuleMenu.instance.IsWaitingToAttachModule() || NewModuleMenu.instance.IsWaitingToAttachModule();
	}

	/// <summary>
	/// Moves the waiting module from the inventory to the weapon's first free slot (-1).
	/// </summary>
	public void PutWaitingModuleInWeapon(WeaponType weaponType)
	{
		Module module;
		if (MainModuleMenu.instance.IsWaitingToAttachModule())
		{
			module = MainModuleMenu.instance.GetModule();
		}
		else
		{
			module = NewModuleMenu.instance.GetModule();
		}

		RemoveModuleFromInventory(module);
		PutModuleInWeapon(weaponType, module, GlobalConstants.FIRST_EMPTY_SLOT);
		ModulesTutorial.instance.OnModuleAttachedToWeaponInField();
	}

	public void StopWaitingToAttachModule()
	{
		MainModuleMenu.instance.StopWaitingToAttachModule();
		NewModuleMenu.instance.StopWaitingToAttachModule();
	}

	public void RemoveAllModulesFromInventoryAndStore()
	{
		Model.instance.GetModulesModel().RemoveAllModulesAndStore();
	}

	public void AddAndShowRestOfModuleItems()
	{
		Model.instance.AddAndShowRestOfModuleItems();
	}

	public void SetSmallModulePriceToZero()
	{
		Model.instance.GetStoreModel().SetSmallModulePriceToZero();
	}

	public void SetSmallModulePriceToNormal()
	{
		Model.instance.GetStoreModel().SetSmallModulePriceToNormal();
	}

	public void UpdateModuleItemPrice(StoreItem item)
	{
		ModulesStoreMenu.instance.UpdateItemPrice(item);
	}
	#endregion

	#region waves and sectors
	public void NextSector()
	{
		Model.instance.NextSector();
	}

	public void PreviousSector()
	{
		Model.instance.PreviousSector();
	}

	public void ToggleAutonext()
	{
		Model.instance.ToggleAutonext();
	}

	public int GetSector()
	{
		return Model.instance.GetSector();
	}

	public void OnSectorChange(int sector)
	{
		SectorsBar.instance.SetSector(sector);
		Map.instance.OnSectorChange(sector);
		Model.instance.GetDailyGiftsModel().OnSectorChange(sector);
		FeedbackMenu.instance.OnSectorChange(sector);
		SpecialButton.instance.OnSectorChange(sector);
		VideoAdButton.instance.OnSectorChange(sector);
		TutorialManager.instance.OnSectorChange(sector);
	}

	public void OnWavesUntilNextSectorChange(int waves)
	{
		SectorsBar.instance.SetWavesUntilNextSector(waves);
	}

	public void OnAutonextSectorChange(bool autonext)
	{
		SectorsBar.instance.SetAutonext(autonext);
	}

	public void SetNextSectorButtonInteractable(bool isInteractable)
	{
		SectorsBar.instance.SetNextButtonInteractable(isInteractable);
	}

	public void SetPreviousSectorButtonInteractable(bool isInteractable)
	{
		SectorsBar.instance.SetPreviousButtonInteractable(isInteractable);
	}

	public void NewWave(IxdeniaNumber maxWaveHP)
	{
		Model.instance.NewWave(maxWaveHP);
	}

	public void OnNewWave(IxdeniaNumber maxWaveHP)
	{
		WaveHPBar.instance.NewWave(maxWaveHP);
	}

	public void WaveHPChange(IxdeniaNumber waveHP)
	{
		Model.instance.WaveHPChange(waveHP);
	}

	public void OnWaveHPChange(IxdeniaNumber waveHP)
	{
		WaveHPBar.instance.ShowHP(waveHP);
	}

	public void AdvanceWave()
	{
		Model.instance.AdvanceWave();
	}

	/// <summary>
	/// The kill counts for the weapon that made it; drones have no weapon model of their own.
	/// </summary>
	public void EnemyDeath(Enemy enemy, WeaponType killerWeaponType, bool isDrone)
	{
		if (!isDrone)
		{
			Model.instance.GetWeaponsModel().AddKill(killerWeaponType);
		}
		if (enemy.IsBoss())
		{
			AudioManager.PlaySound(SoundEffectName.boss_defeated);
		}
		Model.instance.EnemyDeath(enemy, killerWeaponType, isDrone);
		Model.instance.GetAchievementsModel().IncreaseCountInt(AchievementType.EnemiesDestroyed, 1);
	}

	public void KillAllEnemies()
	{
		EnemyManager.instance.KillAllEnemies();
	}

	public void KillAllEnemiesAndCreateWave()
	{
		EnemyManager.instance.KillAllEnemies();
		EnemyManager.instance.CreateWave(Model.instance.GetNewWaveData());
	}

	public void StartBossCounter()
	{
		BossTimeBar.instance.StartCount();
	}

	public void StopBossCounter()
	{
		BossTimeBar.instance.StopCount();
	}

	/// <summary>
	/// The boss won: the counter stops (it would report every frame), the player drops back a
	/// sector with auto-next off, and the boss button offers a new try.
	/// </summary>
	public void BossTimeUp()
	{
		StopBossCounter();
		AudioManager.PlaySound(SoundEffectName.defeated_by_boss);
		Model.instance.PreviousSector();
		BossButton.instance.Show();
	}

	public void HideBossButton()
	{
		BossButton.instance.Hide();
	}

	public void PlayBossArrivingSound()
	{
		AudioManager.PlaySound(SoundEffectName.boss_arriving);
	}

	/// <summary>
	/// The clouds cover the zone change; the wave of the old zone leaves with them, and the new
	/// zone's wave comes when the change takes effect.
	/// </summary>
	public void OnBackgroundChanged(int oldBackgroundIndex, int targetBackgroundIndex)
	{
		if (oldBackgroundIndex != targetBackgroundIndex)
		{
			KillAllEnemies();
		}
	}

	public bool IsCloudsTransitionOn()
	{
		return CloudTransition.instance.IsOn();
	}

	public void CheatSkipSectors(int sectors)
	{
		Model.instance.GetWavesAndSectorsModel().CheatSkipSectors(sectors);
	}

	public void CheatSkipWave()
	{
		Model.instance.AdvanceWave();
	}

	/// <summary>
	/// Adds CHEAT_MONEY_FACTOR kills' worth of the turret's money per kill.
	/// </summary>
	public void CheatAddMoney()
	{
		AddMoney(Model.instance.CalculateMoneyPerKill(WeaponType.PrimaryTurret, false) * ModelConfiguration.data.CHEAT_MONEY_FACTOR);
	}

	public void CheatAddMoreMoney()
	{
		Model.instance.CheatAddMoreMoney();
	}

	public void CheatAddPrisoners()
	{
		Model.instance.CheatAddPrisoners();
	}
	#endregion

	#region store
	public void RemoveAllStoreItemsFromMenu()
	{
		StoreMenu.instance.RemoveAllItems();
		ModulesStoreMenu.instance.RemoveAllItems();
	}

	public void ShowStoreItemInMenu(StoreItem item)
	{
		StoreMenu.instance.ShowItem(item);
	}

	public void ShowStoreItemInModulesMenu(StoreItem item)
	{
		ModulesStoreMenu.instance.ShowItem(item);
	}

	public void ShowStoreSectionInMenu(StoreSectionType sectionType)
	{
		StoreMenu.instance.ShowSection(sectionType);
	}

	public void ShowStoreSectionInModulesMenu(StoreSectionType sectionType)
	{
		ModulesStoreMenu.instance.ShowSection(sectionType);
	}

	public bool CanBuyStoreItem(StoreItemType type)
	{
		return Model.instance.CanBuyStoreItem(type);
	}

	public bool MustShowStoreItem(StoreItemType type)
	{
		return Model.instance.GetStoreModel().MustShowStoreItem(type);
	}

	/// <summary>
	/// The store model grants gems, packs and ad removal; a bought drone (or the whole bundle) is
	/// also launched into the field, as DroneManager launches the bought ones at load.
	/// </summary>
	public void BuyStoreItem(StoreItemType type)
	{
		Model.instance.BuyStoreItem(type);

		if (type == StoreItemType.StarterPack)
		{
			SpecialButton.instance.OnBuyStarterPack();
		}
		else if (type == StoreItemType.DroneBundle)
		{
			Model.instance.GetStoreModel().MarkAllDroneItemsAsPurchased();
		}
		foreach (DroneType droneType in IxdeniaUtils.GetEnumList<DroneType>())
		{
			if (StorageManager.data.isStoreItemBought[StoreModel.GetDroneStoreItemType(droneType)])
			{
				LaunchDroneIfNotFlying(droneType);
			}
		}
	}

	void LaunchDroneIfNotFlying(DroneType droneType)
	{
		if (!DroneManager.instance.GetDrones().Exists(x => x.GetDroneType() == droneType))
		{
			DroneManager.instance.CreateDrone(droneType);
		}
	}

	public void HideAllDroneItemPanels()
	{
		StoreMenu.instance.HideAllDroneItemPanels();
	}

	public void OnAdsDisabled()
	{
		Model.instance.GetBoostsModel().OnAdsDisabled();
	}

	public void ShowStarterBeaconMenu()
	{
		StarterBeaconMenu.instance.Show();
	}
	#endregion

	#region drones
	public IxdeniaNumber GetDroneDamage(DroneType droneType)
	{
		return Model.instance.GetDroneDamage(droneType);
	}

	public IxdeniaNumber GetDroneDps(DroneType droneType)
	{
		return Model.instance.GetDroneDps(droneType);
	}

	public float GetDroneTimeBetweenShots(DroneType droneType)
	{
		return Model.instance.GetDroneTimeBetweenShots(droneType);
	}

	public float GetDroneShotSpeed(DroneType droneType)
	{
		return Model.instance.GetDroneShotSpeed(droneType);
	}

	public float GetDroneMoveSpeed(DroneType droneType)
	{
		return Model.instance.GetDroneMoveSpeed(droneType);
	}

	public float GetBombardDroneExplosionRadius()
	{
		return Model.instance.GetBombardDroneExplosionRadius();
	}

	/// <summary>
	/// A flying drone adds to the total DPS, and the bundle is no longer offered.
	/// </summary>
	public void OnDroneBought()
	{
		Model.instance.GetWeaponsModel().OnTotalDpsChange();
		StoreMenu.instance.HideItem(StoreItemType.DroneBundle);
	}

	public void ShowDroneDetailMenu(DroneType droneType)
	{
		DroneDetailMenu.instance.SetInfo(droneType);
		DroneDetailMenu.instance.Show();
	}
	#endregion

	#region freedom fighters and helicarrier
	public void UpgradeFreedomFighter(FreedomFighterType type)
	{
		Model.instance.UpgradeFreedomFighter(type);
	}

	public FreedomFighter GetFreedomFighter(FreedomFighterType type)
	{
		return Model.instance.GetFreedomFightersModel().GetFreedomFighter(type);
	}

	public Dictionary<FreedomFighterType, FreedomFighter> GetFreedomFightersByType()
	{
		return Model.instance.GetFreedomFightersByType();
	}

	public bool IsFreedomFighterAffordable(FreedomFighterType type)
	{
		return Model.instance.IsFreedomFighterAffordable(type);
	}

	public bool IsFreedomFighterFirstUnenlisted(FreedomFighterType type)
	{
		return Model.instance.IsFreedomFighterFirstUnenlisted(type);
	}

	public bool IsPreviousFreedomFighterEnlisted(FreedomFighterType type)
	{
		return Model.instance.IsPreviousFreedomFighterEnlisted(type);
	}

	/// <summary>
	/// Its buff may have changed the weapons' damage, so the total is shown again.
	/// </summary>
	public void OnFreedomFighterChange(FreedomFighter freedomFighter)
	{
		FreedomFightersMenu.instance.ChangeFreedomFighter(freedomFighter);
		Model.instance.GetWeaponsModel().OnTotalDpsChange();
	}

	public void UpgradeHelicarrier()
	{
		Model.instance.UpgradeHelicarrier();
	}

	public bool IsHelicarrierUpgradeAffordable()
	{
		return Model.instance.IsHelicarrierUpgradeAffordable();
	}

	public IxdeniaNumber GetNextHelicarrierUpgradePrice()
	{
		return Model.instance.GetNextHelicarrierUpgradePrice();
	}

	/// <summary>
	/// The new helicarrier groups its slots in other trios, so adjacent modules are applied again.
	/// </summary>
	public void OnHelicarrierUpgraded(int helicarrierLevel)
	{
		HelicarrierManager.instance.UpgradeHelicarrier();
		Model.instance.GetWeaponsModel().OnAnyWeaponModuleChange();
		Model.instance.GetWeaponsModel().OnTotalDpsChange();
		HelicarrierUpgradedMenu.instance.Show(helicarrierLevel);
	}
	#endregion

	#region boosts and achievements
	public void OnBoostsChange(Dictionary<BoostType, Boost> boostsByType)
	{
		BoostsMenu.instance.OnBoostsChange(boostsByType);
	}

	public void OnBoostActivationChange(BoostType boostType, bool activated)
	{
		BoostsMenu.instance.OnBoostActivationChange(boostType, activated);
		Model.instance.GetWeaponsModel().OnTotalDpsChange();
	}

	public void OnAchievementsChange(Dictionary<AchievementType, Achievement> achievementsByType)
	{
		AchievementsMenu.instance.OnAchievementsChange(achievementsByType);
	}

	public void OnAchievementChange(Achievement achievement)
	{
		AchievementsMenu.instance.OnAchievementChange(achievement);
	}
	#endregion

	#region daily gifts and offline earnings
	public void ShowDailyGiftsMenu()
	{
		DailyGiftsMenu.instance.Show();
	}

	public DailyGift GetDailyGift(int index)
	{
		return Model.instance.GetDailyGift(index);
	}

	public void OnDailyGiftClaimed()
	{
		Model.instance.GetDailyGiftsModel().OnDailyGiftClaimed();
	}

	/// <summary>
	/// The buttons that wait out a time (the video-ad button's random wait, the starter pack
	/// button) take up their state again, counting the time away.
	/// </summary>
	public void OnOfflineTimeCalculated(float timeOffline)
	{
		VideoAdButton.instance.OnApplicationEnter();
		SpecialButton.instance.OnApplicationEnter();
	}

	public void AfterDoubleEarningsVideoOrClaimX2()
	{
		Model.instance.GetOfflineModel().AfterDoubleEarningsVideo();
	}

	public void OnNoDoubleEarnings()
	{
		Model.instance.GetOfflineModel().OnNoDoubleEarnings();
	}

	public void ShowMoneyRewardNotification(IxdeniaNumber money, Action okCallback)
	{
		NotificationMenu.instance.ShowMoneyRewardNotification(money, okCallback);
	}
	#endregion

	#region stats
	public void OnPauseGame()
	{
		StatsTracker.instance.OnPauseGame();
	}

	public void IncreaseAmountOfTapsStat()
	{
		StatsTracker.GetData().amountOfTaps++;
	}

	public void IncreaseProjectilesShotStat()
	{
		StatsTracker.GetData().projectilesShot++;
	}
	#endregion
}
