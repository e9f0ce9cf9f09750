using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Holds one WeaponModel per WeaponType value, so the indexers below assume every key is present
/// after construction.
/// </summary>
public class WeaponsModel  {
	private Dictionary<WeaponType, WeaponModel> weaponModelsByType;

	//needs to be created twice (after stars activated and after storage deleted/corrupt file)
	public WeaponsModel() {
        weaponModelsByType = new Dictionary<WeaponType, WeaponModel>();

		foreach (WeaponType weaponType in GetWeaponTypesArray()) {
			WeaponModel weapon;
			// The CLASS entry in the weapon configuration picks the subclass, and any value other
			// than the four listed gets a plain WeaponModel.
			string stringWeaponClass = WeaponsConfiguration.data.GetString (weaponType.ToString (), "CLASS");
			WeaponClass weaponClass = IxdeniaUtils.GetEnumFromString<WeaponClass> (stringWeaponClass);
			if (weaponClass == WeaponClass.Spread) {
				weapon = new SpreadWeaponModel ();
			} else if (weaponClass == WeaponClass.Rocket) {
				weapon = new RocketWeaponModel ();
			} else if (weaponClass == WeaponClass.FlameThrower) {
				weapon = new FlameThrowerWeaponModel ();
			} else if (weaponClass == WeaponClass.LargeWave) {
				weapon = new LargeWaveWeaponModel ();
			} else {
				weapon = new WeaponModel ();
			}
            weapon.TYPE = weaponType;
			Proxy.instance.OnGeneralWeaponBuyMultiplierChange(weaponType, 1);
			weapon.FetchValues ();
			weapon.SetBaseValues ();

			weaponModelsByType [weaponType] = weapon;

			//needs to be done since this is the only time I know during loading lag screen that i have access to weapons
			Proxy.instance.OnWeaponNumbersChange (weaponType);
		}
	}

	public static Array GetWeaponTypesArray() {
		return IxdeniaUtils.GetEnumArray<WeaponType> ();
	}

	public static List<WeaponType> GetWeaponTypesList() {
		return IxdeniaUtils.GetEnumList<WeaponType> ();
	}

	/// <summary>
	/// Position in the WeaponType declaration order, the same order IsPreviousWeaponBought walks.
	/// </summary>
	public static int GetWeaponIndex(WeaponType weaponType) {
		return IxdeniaUtils.GetEnumIndex<WeaponType> (weaponType);
	}

	/// <summary>
	/// PostInit2 must run on every model before LoadWeapons, which relies on what PostInit2 set up.
	/// </summary>
	public void AfterLoadingField() {
		//needs to run after field is loaded and serialized
		foreach (WeaponModel weapon in weaponModelsByType.Values) {
			weapon.PostInit2 ();
		}
		//needs to be here to make sure all models have been defined in PostInit2
		LoadWeapons ();
	}

	/// <summary>
	/// Storables are rewritten from the current models first, so LoadWeapons reloads the models'
	/// own state.
	/// </summary>
	public void ReloadWeaponsInNewHelicarrier() { 
		//set weaponStorables
		SetStorageVariables ();
		//Load modules and reassemblies
		LoadWeapons ();
	}

	private void LoadWeapons() {
		foreach (WeaponType weaponType in GetWeaponTypesArray()) {
			// Saved data must already be deserialized, otherwise the whole load stops with a
			// UnityException.
			if (StorageManager.data.weaponStorablesByType == null) {
				throw new UnityException();
			}
			// Throws if the save has no entry for this type.
			WeaponStorable weaponStorable = StorageManager.data.weaponStorablesByType [weaponType];
			WeaponModel weaponModel = weaponModelsByType [weaponType];

			weaponModel.LoadLevel (weaponStorable.level);
			weaponModel.LoadKills (weaponStorable.kills);
			weaponModel.LoadDamageDealtSinceBeginning (weaponStorable.damageDealtSinceBeginning);
			// The primary turret gets reassemblies and damage even at level 0, but never a slot,
			// modules or OnCreateWeapon. Other weapons at level 0 only get level, kills and damage dealt.
			if (weaponType == WeaponType.PrimaryTurret) {
                //needs to happen before damage because will apply wingman multiplier if incorrect
                weaponModel.LoadReassemblies(weaponStorable);
                weaponModel.UpdateDamage ();
			} else if (weaponStorable.level > 0) {
				//needs to be done so i have access to weapons when serializing
				Proxy.instance.OnCreateWeapon (weaponType);

				weaponModel.LoadSlot (weaponStorable.slotName);
				weaponModel.LoadModules (weaponStorable.modulesBySlotIndex);
				weaponModel.LoadReassemblies (weaponStorable);
				weaponModel.UpdateDamage ();
			}
		}
		// Raised once, after every weapon has been loaded.
		Proxy.instance.OnReassembliesLoaded ();
	}

	private void SetAllWeaponBaseValues() {
		foreach (WeaponModel weaponModel in weaponModelsByType.Values) {
			weaponModel.SetBaseValues ();
		}
	}

	public void Show() {
		foreach (WeaponType type in GetWeaponTypesArray ()) {
			ShowWeaponNumbers (type);
		}
		OnTotalDpsChange ();
	}

	private void ShowWeaponNumbers(WeaponType weaponType) {
		if (!weaponModelsByType.ContainsKey (weaponType)) {
			throw new UnityException ("No weapon with type " + weaponType);
		}
		Proxy.instance.OnWeaponNumbersChange (weaponType);
	}

	//needed to show prices without having to buy an upgrade until want to
	public IxdeniaNumber CalculateWeaponNextUpgradePrice(WeaponType weaponType, bool individual) {
		return weaponModelsByType [weaponType].CalculateNextUpgradePrice (individual);
	}

	public void UpgradeOrReassembleWeapon(WeaponType weaponType, bool individual) {
		WeaponModel weapon = weaponModelsByType [weaponType];
		weapon.UpgradeOrReassemble (individual);
		ShowWeaponNumbers (weaponType);
		OnTotalDpsChange ();
	}
		
	/// <summary>
	/// The shown total includes drones, unlike the default of CalculateTotalDps.
	/// </summary>
	public void OnTotalDpsChange(){ 
		IxdeniaNumber totalDps = CalculateTotalDps (true);
		Proxy.instance.OnTotalDpsChange (totalDps);
	}

    //two diff kinds - for in game purposes and for printing so with or without drones
	public IxdeniaNumber CalculateTotalDps(bool includeDrones = false) {
        // Unbought weapons and the primary turret add nothing to this sum.
        IxdeniaNumber totalDps = 0;
        foreach (WeaponModel weapon in weaponModelsByType.Values) {
            //no need to print overall DPS or sum overall with primary turret overall DPS since will print primary turret dmg
            if (weapon.TYPE != WeaponType.PrimaryTurret) {
                if (weapon.GetLevel() > 0) {
                    totalDps += weapon.CalculateDps(false);
                }
            }
        }
        if (includeDrones) {
            // Drone DPS is derived from the weapon-only sum, so it has to be added after the loop.
            totalDps += Model.instance.GetTotalDronesDps(totalDps);
        }
        return totalDps;
    }

	/// <summary>
	/// Modules of bought weapons go back to the inventory, then base values are recalculated and
	/// every weapon is redisplayed.
	/// </summary>
	public void PrestigeReset() {
		foreach (WeaponType weaponType in weaponModelsByType.Keys) {
			if (GetWeaponModel (weaponType).GetLevel () > 0) {
				GetWeaponModel (weaponType).RemoveAllModulesAndPutThemInInventory ();
			}
		}

		//needed because upgrade in base increases
		SetAllWeaponBaseValues();
		//so everything in field is updated
		foreach (WeaponType weaponType in weaponModelsByType.Keys) {
			ShowWeaponNumbers (weaponType);
		}
	}

    public static string GetWeaponName(WeaponType type) {
        return IxdeniaUtils.GetSpaceSeparatedStringFromObject(type).ToUpper();
    }

    public WeaponModel GetWeaponModel(WeaponType weaponType){
		WeaponModel weaponModel = weaponModelsByType [weaponType];
		return weaponModel;
	}

    #region modules stuff from controllers
    public void PutModuleInWeapon(WeaponType weaponType, Module module, int slotIndex){
		WeaponModel weapon = weaponModelsByType [weaponType];
		weapon.AddModule (module, slotIndex);
		OnTotalDpsChange (); 
	}

	/// <summary>
	/// Order: empty the slot, notify, return the module to the inventory, then refresh the total.
	/// </summary>
	public void RemoveModuleFromWeapon(WeaponType weaponType, Module module, int slotIndex){
		WeaponModel weapon = weaponModelsByType [weaponType];
		weapon.RemoveModule (slotIndex);
		Proxy.instance.OnWeaponModulesChange (weapon);
		Model.instance.GetModulesModel().PutModuleBack (module);	
		OnTotalDpsChange();
	}

	public bool DoesWeaponHaveMaxModules(WeaponType weaponType){
		// A weapon counts as full only at exactly 4 modules.
		return weaponModelsByType [weaponType].GetModulesCount () == GlobalConstants.MAX_MODULES_PER_WEAPON;
	}
	#endregion

	public List<WeaponModel> GetBoughtWeapons() {
        List<WeaponModel> allWeapons = weaponModelsByType.Values.ToList();
        return allWeapons.FindAll(x => x.GetLevel() > 0);
	}

	public List<Module> GetWeaponModules(WeaponType weaponType){
		return weaponModelsByType [weaponType].GetModules ();
	}

    #region change buy multipliers
		/// <summary>
		/// Applied to every weapon, bought or not.
		/// </summary>
		public void ChangeGeneralBuyMultiplier(int multiplier){
			foreach (WeaponModel weapon in weaponModelsByType.Values) {
				weapon.ChangeGeneralBuyMultiplier (multiplier);
			}
		}

		public void ChangeIndividualBuyMultiplier(WeaponType weaponType, int multiplier) {
			weaponModelsByType [weaponType].ChangeIndividualBuyMultiplier (multiplier);
		}
    #endregion

    #region needed for serialization
    public Dictionary<WeaponType, WeaponModel> GetWeaponModelsByType() {
        return weaponModelsByType;
    }

    /// <summary>
    /// Overwrites the entry for every type, so weaponStorablesByType must already exist.
    /// </summary>
    public void SetStorageVariables() {
        foreach (WeaponModel weapon in weaponModelsByType.Values) {
            StorageManager.data.weaponStorablesByType [weapon.TYPE] = weapon.GetStorable();
        }
    }
    #endregion

    #region for unlocked new weapon text
    public bool IsPreviousWeaponBought(WeaponType weaponType) {//not calling it IsPreviousWeaponUnlocked since need to make sure that it's unlocked only after it's bought for the first time
		List<WeaponType> allWeapons = GetWeaponTypesList ();
		int currentWeaponTypeIndex = allWeapons.IndexOf(weaponType);
		// The first declared weapon has no predecessor, so it is never reported as unlocked this
		// way.
		if (currentWeaponTypeIndex == 0) {
			return false;
		} else {
			WeaponType previousWeaponType = allWeapons[currentWeaponTypeIndex - 1];
			return GetWeaponModel (previousWeaponType).GetLevel() > 0;
        }
	}
    #endregion

    /// <summary>
    /// Unlike the other overload, this one returns the module without putting it back in the
    /// inventory or raising change events.
    /// </summary>
    public Module RemoveModuleFromWeapon(WeaponType weaponType, int moduleIndex) {
        return weaponModelsByType [weaponType].RemoveModule(moduleIndex);
    }

    public void AddKill(WeaponType weaponType) {
        weaponModelsByType [weaponType].AddKill ();
    }

    #region cash modifier
    /// <summary>
    /// Starts at 1, and each bought weapon but the primary turret adds its DPS share times (its
    /// money-per-kill factor - 1). For example, A at 300 DPS with factor 1.5 and B at 100 DPS with
    /// factor 1 give 1 + 0.75*0.5 + 0.25*0 = 1.375.
    /// </summary>
    public float CalculateModuleCashFactor() {
        float moduleCashFactor = 1;
        foreach(WeaponModel weapon in weaponModelsByType.Values) {
            // The turret is left out of the shares, as it is of the total they divide.
            if (weapon.GetLevel() > 0 && weapon.TYPE != WeaponType.PrimaryTurret) {
                moduleCashFactor += CalculateWeaponDpsFactor(weapon) * (weapon.GetMoneyPerKillFactor() - 1);
            }
        }
        return moduleCashFactor;
    }

	private float CalculateWeaponDpsFactor(WeaponModel weapon) {
        // The denominator leaves out drones and the primary turret.
        return (weapon.CalculateDps(false) / CalculateTotalDps()).GetFloat();
	}
    #endregion

    #region freedom fighter boosts on weapons
    public void OnDamageFreedomFighterChange() {
        foreach (WeaponModel weapon in weaponModelsByType.Values) {
            weapon.OnDamageFreedomFighterChange();
        }
    }

    public void OnFiringSpeedFreedomFighterChange() {
        foreach (WeaponModel weapon in weaponModelsByType.Values) {
            weapon.OnFiringSpeedFreedomFighterChange();
        }
    }

    public void OnCriticalChanceFreedomFighterChange() {
        foreach (WeaponModel weapon in weaponModelsByType.Values) {
            weapon.OnCriticalChanceFreedomFighterChange();
        }
    }

    public void OnCriticalDamageFreedomFighterChange() {
        foreach (WeaponModel weapon in weaponModelsByType.Values) {
            weapon.OnCriticalDamageFreedomFighterChange();
        }
    }

    public void OnWeaponUpgradePriceFreedomFighterChange() {
        foreach (WeaponModel weapon in weaponModelsByType.Values) {
            weapon.OnWeaponUpgradePriceFreedomFighterChange();
        }
    }

    public void OnDamageBoostChange() {
        foreach (WeaponModel weapon in weaponModelsByType.Values) {
            weapon.OnDamageBoostChange();
        }
    }

    public void OnAttackSpeedBoostChange() {
        foreach (WeaponModel weapon in weaponModelsByType.Values) {
            weapon.OnAttackSpeedBoostChange();
        }
    }
    #endregion

    #region for Damage Facility Improvement
    public void UpdatePrimaryTurretTotalDamage() {
        weaponModelsByType[WeaponType.PrimaryTurret].UpdateDamage();
    }

    public IxdeniaNumber GetPrimaryTurretDamage() {
        return weaponModelsByType[WeaponType.PrimaryTurret].GetTotalDamage();
    }
    #endregion

    public void OnAnyWeaponModuleChange() {
        foreach (WeaponModel weapon in weaponModelsByType.Values) {
            weapon.OnAnyWeaponModuleChange();
        }
    }

    /// <summary>
    /// Refreshes only this weapon's damage, fire rate and shot speed.
    /// </summary>
    public void OnWeaponReassembled(WeaponType weaponType) {
        weaponModelsByType[weaponType].UpdateDamage();
        weaponModelsByType [weaponType].UpdateFireRate ();
        weaponModelsByType [weaponType].UpdateShotSpeed ();
    }

    public bool DoesWeaponHaveModule(WeaponType weaponType, int slotIndex) {
        return !weaponModelsByType[weaponType].IsModuleSlotEmpty(slotIndex);
    }

    public void OnPackBought() {
        foreach (WeaponModel weapon in weaponModelsByType.Values) {
            weapon.OnPackBought();
        }
    }

    #region primary turret damage is used for some upgrade prices
    public void AddWeaponDamageSinceBeginning(WeaponType weaponType, IxdeniaNumber damage) {
        weaponModelsByType[weaponType].AddDamageDealtSinceBeginning(damage);
    }
	#endregion
}
