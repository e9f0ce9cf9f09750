/*
 * Keeps the player's module list, shares it with the storage data, and tells Proxy after each
 * change it makes. New modules get a uniform random buff, a scope weighted 30/40/30 and a tier
 * drawn from configured chances. VALUE is looked up in ModulesConfiguration by tier row and
 * BUFF_SCOPE column. Combining builds a module one tier higher, with buff and scope drawn from the
 * inputs in proportion to how often each value occurs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ModulesModel {
	private List<Module> modules;

	public ModulesModel() {
    	// The same list object as the storage data, so adding to it changes what gets saved.
    	modules = StorageManager.data.modules;
	}

	public static List<ModuleBuff> GetBuffs() {
		return Enum.GetValues(typeof(ModuleBuff)).Cast<ModuleBuff>().ToList();
	}

	public static List<ModuleScope> GetScopes() {
		return Enum.GetValues(typeof(ModuleScope)).Cast<ModuleScope>().ToList();
	}

	public void PostInit() {
		Proxy.instance.OnModulesChange(modules);		
	}
	
	private string GetModuleDataDictionaryKey(ModuleBuff buff, ModuleScope scope, int tier) {
	    return buff.ToString() + scope.ToString() + tier;
	}

	public static float GetModuleValue(Module module) {
		return CalculateModuleValue(module.BUFF, module.SCOPE, module.TIER);
	}

	/// <summary>
	/// For example, Damage, Adjacent, tier 2 reads row "TIER_2", column "DAMAGE_ADJACENT".
	/// </summary>
	public static float CalculateModuleValue(ModuleBuff buff, ModuleScope scope, int tier) {
		string tierFieldName = "TIER_" + tier;
		string columnName = buff.ToString().ToUpper() + "_" + scope.ToString().ToUpper();
		return ModulesConfiguration.data.GetFloat(tierFieldName, columnName);
	}

	public Module BuyRandomModule(StoreItemType itemType) {
		Module module;
		// While the tutorial runs, every purchase yields the fixed tutorial module, whatever the
		// item type.
		if (ModulesTutorial.instance.IsRunning()) {
			module = GetTutorialModule();
		} else {
			int tier = CalculateRandomTier(itemType);
			module = GetRandomModule(tier);
		}
		AddModule(module);		
		return module;	
	}
	
	private Module GetRandomModule(int tier) {
		Module module = new Module();
		module.BUFF = CalculateRandomBuff();
		module.SCOPE = CalculateRandomScope();
		module.TIER = tier;
		module.VALUE = CalculateModuleValue(module.BUFF, module.SCOPE, module.TIER);
		return module;
	}

	public Module CalculateAndGiveCouponModule(Module module) {
		module.VALUE = CalculateModuleValue(module.BUFF, module.SCOPE, module.TIER);
		AddModule(module);
		return module;
	}

	public void AddModule(Module module) {
		modules.Add(module);
		Proxy.instance.OnModulesChange(modules);
		// Only additions made through AddModule count toward modulesUnlocked. PutModuleBack and
		// daily gifts add without counting.
		StatsTracker.GetData().modulesUnlocked += 1;		
	}

	public Module CombineModulesToCreateNew(List<Module> modules) {
		Module module = new Module();
		module.BUFF = GetRandomBuffFromModules(modules);
		module.SCOPE = GetRandomScopeFromModules(modules);
		// Tier is the first input's tier plus one; an empty list throws here.
		module.TIER = modules[0].TIER+1;
		module.VALUE = CalculateModuleValue(module.BUFF, module.SCOPE, module.TIER);
		return module;
	}

	private ModuleBuff GetRandomBuffFromModules(List<Module> modules) {
		return GetRandomFieldValueFromModules<ModuleBuff>(modules, "BUFF");
	}

	private ModuleScope GetRandomScopeFromModules(List<Module> modules) {
		return GetRandomFieldValueFromModules<ModuleScope>(modules, "SCOPE");				
	}

	private T GetModuleFieldValue<T>(Module module, string fieldName) {
		return IxdeniaUtils.GetFieldValue<T, Module>(module, fieldName);
	}
	
	/// <summary>
	/// Distinct values are collected first, then each gets a weight from its occurrences. With a
	/// slot count of 3 and inputs Damage, Damage, Speed, Damage weighs 2/3 and Speed 1/3.
	/// </summary>
	private T GetRandomFieldValueFromModules<T>(List<Module> modules, string fieldName) {
		List<T> fieldValues = new List<T>();
		foreach (Module module in modules) {
			T fieldValue = GetModuleFieldValue<T>(module, fieldName);
			if (!fieldValues.Exists(x => x.Equals(fieldValue))) {
				fieldValues.Add(fieldValue);		
			}			
		}
		List<float> chances = new List<float>();
		foreach (T fieldValue in fieldValues) {
			float chance = CalculateFieldChanceFromModules<T>(fieldValue, fieldName, modules);
			chances.Add(chance);
		}
		if (fieldValues.Count != chances.Count) {
			throw new UnityException();
		}
		T randomFieldValue = IxdeniaUtils.mGetRandomListElementFromFrequencies(fieldValues, chances);
		return randomFieldValue;
	}

	private float CalculateFieldChanceFromModules<T>(T fieldValue, string fieldName, List<Module> modules) {
		float chance = 0;
		foreach (Module module in modules) {
			if (GetModuleFieldValue<T>(module, fieldName).Equals(fieldValue)) {					
				// Each match adds 1/MODULE_COMBINING_SLOT_COUNT, so the weights sum to 1 only when
				// every slot is filled.
				chance += 1f / GlobalConstants.MODULE_COMBINING_SLOT_COUNT;					
			}			
		}
		return chance;
	}

	private ModuleBuff CalculateRandomBuff() {
		ModuleBuff buff = IxdeniaUtils.mGetRandomListElement(GetBuffs());
		return buff;
	}
	
	private ModuleScope CalculateRandomScope() {
		List<ModuleScope> scopes = new List<ModuleScope>() {ModuleScope.Solo, ModuleScope.Adjacent, ModuleScope.Universal};
		// Adjacent is weighted 40 against 30 each for Solo and Universal.
		List<float> chances = new List<float>() {30f, 40f, 30f};
		ModuleScope scope = IxdeniaUtils.mGetRandomListElementFromFrequencies(scopes, chances);
		return scope;	  
	}

	/// <summary>
	/// The store item type picks the chances row. Tiers 1 to 5 each read the column "TIER_n_CHANCE"
	/// from that row.
	/// </summary>
	private int CalculateRandomTier(StoreItemType itemType) {
		string configfieldItemType;
		if (itemType == StoreItemType.Tier1To3Module) {
			configfieldItemType = "TIER_1_3";	
		} else if (itemType == StoreItemType.Tier3To4Module) {			
			configfieldItemType = "TIER_3_4";
		} else if (itemType == StoreItemType.Tier4To5Module) {
			configfieldItemType = "TIER_4_5";
		} else {
			throw new UnityException("Only module items allowed");
		}

		List<int> tiers = new List<int>() {1, 2, 3, 4 ,5};
		List<float> chances = new List<float>();
		foreach (int tier in tiers) {
			float chance = ModuleChancesConfiguration.data.GetFloat(configfieldItemType, "TIER_" + tier + "_CHANCE");
			chances.Add(chance);			
		}
		int randomTier = IxdeniaUtils.mGetRandomListElementFromFrequencies(tiers, chances);		
		return randomTier;		
		
	}

	public void RemoveModule(Module module) {
		// Finds the first module equal in buff, scope, tier and VALUE. If none matches, the list
		// stays unchanged but Proxy is still notified.
		Module moduleToRemove = modules.Find(x => x.BUFF == module.BUFF
		&& x.SCOPE == module.SCOPE	
		&& x.TIER == module.TIER	
		&& x.VALUE == module.VALUE);		
		modules.Remove(moduleToRemove);
		Proxy.instance.OnModulesChange(modules);
	}

	public void SetStorageVariables() {
		StorageManager.data.modules = modules;
	}

	public void PutModuleBack(Module module) {
		if (module == null) {
			throw new UnityException();
		}
		modules.Add(module);
		Proxy.instance.OnModulesChange(modules);			
	}
		
	public static Module GetTutorialModule() {		
		Module module = new Module();
		module.BUFF = ModuleBuff.Damage;
		module.SCOPE = ModuleScope.Adjacent;
		module.TIER = 1;
		module.VALUE = GetModuleValue(module);
		return module;
	}
	
	/// <summary>
	/// Unlike AddModule, this does not raise modulesUnlocked.
	/// </summary>
	public Module GiveDailyGiftModule(ModuleDailyGift gift) {
		Module module = GetDailyGiftModule(gift);
		modules.Add(module);
		Proxy.instance.OnModulesChange(modules);	
		
		return module;	
	}
	
	private Module GetDailyGiftModule(ModuleDailyGift gift) {
		Module module = new Module();
		module.BUFF = CalculateRandomBuff();
		module.SCOPE = CalculateRandomScope();
		StoreItemType itemType;
		// Low gifts draw from the Tier1To3Module chances and Medium gifts from Tier3To4Module.
		if (gift.GetTier() == ModuleDailyGiftTier.Low) {
			itemType = StoreItemType.Tier1To3Module;						
		} else if (gift.GetTier() == ModuleDailyGiftTier.Medium) {
			itemType = StoreItemType.Tier3To4Module;						
		} else {
			// Only Low and Medium gifts exist; any other tier throws.
			throw new UnityException();
		}
		module.TIER = CalculateRandomTier(itemType);
		module.VALUE = GetModuleValue(module);
		return module;                                                 
	}
	
	public Module GiveRandomModule(int tier) {
		Module module = GetRandomModule(tier);
		AddModule(module);
		return module;
	}

	public void RemoveAllModulesAndStore() {
		// Replacing the list breaks the link to the storage data, so SetStorageVariables must
		// point storage at the new list before Store.
		modules = new List<Module>();
		Proxy.instance.OnModulesChange(modules);
		SetStorageVariables();
		StorageManager.Store();
	}
}
