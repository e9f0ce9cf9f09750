/*
 * Holds one weapon's configuration, level, kills, module slots and cached combat stats, and
 * derives from them its damage, DPS, fire rate, shot speed, critical values, money per kill and
 * upgrade prices. FetchValues reads the weapon's row from WeaponsConfiguration and has to run
 * before SetBaseValues, PostInit2 or any upgrade, since it creates the upgradePrices object they
 * use. The Update methods recompute the cached fields from freedom fighters, reassemblies, boosts,
 * packs and modules, and each On... handler reruns just the Updates that its kind of change
 * affects. Level and module changes are also reported outward through Proxy and the weapons model,
 * while getters only return cached values.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponModel {

    /// <summary>
    /// Number of keys in every slot dictionary built by GetEmptyModulesBySlotIndex (slots 0 to 3);
    /// how many are usable depends on GetLastUnlockedModuleSlotIndex.
    /// </summary>
    public const int        MAX_MODULE_COUNT  = 4;

    public WeaponType       TYPE;
    public string           NAME;
    public IxdeniaNumber        DAMAGE_BIG_MULTIPLIER;
    public IxdeniaNumber        DAMAGE_BASE;
    public float            SHOT_SPEED;
    public float            FIRE_RATE;

    /// <summary>
    /// Buy multiplier requested in this weapon's own menu; CalculateMaxAfforableBuyMultiplier
    /// lowers it to what can be afforded, and it starts at 1, buying a single level.
    /// </summary>
    private int                             individualBuyMultiplier = 1;
    /// <summary>
    /// Level 0 means the weapon is locked: base damage then uses level 1, module factors are 1, DPS
    /// skips critical hits and the next price is the first upgrade price.
    /// </summary>
    private int                             level;
    private int kills;
    /// <summary>
    /// Keeps a key for each slot, with null marking an empty slot rather than a missing key;
    /// GetModules drops the nulls.
    /// </summary>
    private Dictionary<int, Module>         modulesBySlotIndex;

    /// <summary>
    /// These cached values stay null or zero until PostInit2 or a change handler has run the
    /// matching Update method.
    /// </summary>
    private IxdeniaNumber totalDamage;
    private IxdeniaNumber totalDamageWithoutModules;
    private IxdeniaNumber  firstLevelTotalDamage;
    private float                           fireRate;
    private float                           shotSpeed;
    private float                           timeBetweenShots;
    private float                           criticalChance;
    private IxdeniaNumber                       criticalDamage;
    private float                           moneyPerKillFactor;
    private WeaponUpgradePrices             upgradePrices;

    private IxdeniaNumber       damageDealtSinceBeginning;


    public WeaponModel() {

        // Every slot exists from the start, so indexers and the slot 0 checks in LoadModules and
        // GetModulesBySlotIndex succeed before any save is loaded.
        modulesBySlotIndex = GetEmptyModulesBySlotIndex();
    }

    // this class is build to work only with WeaponTypes which are numbered from 0 to n
    // the reason is you can't create a dynamic enum (or type i think)
    public static bool IsThirdOrLaterWeapon(WeaponType weaponType) {
        // Index 2 is the third enum value, so e.g. index 2 gives true and index 1 false.
        return IxdeniaUtils.GetEnumIndex(weaponType) >= 2;
    }

    // this class is build to work only with WeaponTypes which are numbered from 0 to n
    // the reason is you can't create a dynamic enum (or type i think)
    public static bool IsFourthOrLaterWeapon(WeaponType weaponType) {
        return IxdeniaUtils.GetEnumIndex(weaponType) >= 3;
    }

    public virtual void FetchValues() {

        // The localization key is built from the enum name, for example
        // "WEAPON_NAME_PrimaryTurret".
        NAME                    = Localization.GetText("WEAPON_NAME_" + TYPE);

        // Values are read from the configuration row named after the enum value, through the
        // helpers further down.
        SHOT_SPEED              = GetFloat("SHOT_SPEED");
        FIRE_RATE               = GetFloat("FIRE_RATE");

        IxdeniaNumber damageMultiplier   = new IxdeniaNumber(GetString("DAMAGE_MULTIPLIER"));
        IxdeniaNumber damagePowerOfTen = new IxdeniaNumber(GetString("DAMAGE_POWER_OF_TEN"));

        // The base damage is split into a mantissa and a power of ten, e.g. DAMAGE_MULTIPLIER 2.5
        // and DAMAGE_POWER_OF_TEN 3 give 2.5 × 10^3 = 2500.
        DAMAGE_BIG_MULTIPLIER   = damageMultiplier * new IxdeniaNumber(10).Pow(damagePowerOfTen);

        DAMAGE_BASE             = new IxdeniaNumber(GetString("DAMAGE_BASE"));

        upgradePrices = new WeaponUpgradePrices(TYPE);
    }

    public void PostInit2() {

        // UpdateDamage runs before UpdateCriticalDamage because critical damage is computed from
        // the cached totalDamage.
        UpdateDamage();
        UpdateFireRate();
        UpdateShotSpeed ();
        UpdateCriticalChance();
        UpdateCriticalDamage();
        UpdateMoneyPerKillFactor();
    }

    public void OnDamageFreedomFighterChange() {

        // Critical damage is refreshed after damage for the same reason as in PostInit2.
        UpdateDamage();
        UpdateCriticalDamage();
    }

    public void OnFiringSpeedFreedomFighterChange() {

        // Both freedom fighter firing speed buffs feed fire rate and shot speed, so both are
        // refreshed.
        UpdateFireRate();
        UpdateShotSpeed();
    }

    public void OnCriticalChanceFreedomFighterChange() {

        UpdateCriticalChance();
    }

    public void OnCriticalDamageFreedomFighterChange() {

        UpdateCriticalDamage();
    }

    public void OnWeaponUpgradePriceFreedomFighterChange() {

        UpdateUpgradePrice();
    }

    public void OnDamageBoostChange() {

        UpdateDamage();
        UpdateCriticalDamage();
    }

    public void OnAttackSpeedBoostChange() {

        UpdateFireRate();
        UpdateShotSpeed();
    }

    /// <summary>
    /// Money per kill depends on modules and packs, which a locked weapon (level 0) does not take,
    /// so it is refreshed too.
    /// </summary>
    private void OnLevelChange() {
        // Every stat is refreshed because base damage, module factors and the critical part of DPS
        // all depend on the level.
        UpdateDamage();
        UpdateFireRate();
        UpdateShotSpeed();
        UpdateCriticalChance();
        UpdateCriticalDamage();
        UpdateMoneyPerKillFactor();
    }

    private void OnModuleChange() {
        UpdateDamage();
        UpdateFireRate();
        UpdateShotSpeed ();
        UpdateCriticalChance();
        UpdateCriticalDamage();
        UpdateMoneyPerKillFactor ();

        // Adjacent and universal modules also change other weapons' factors, so after this
        // weapon's own stats the weapons model is told to refresh all weapons.
        Model.instance.GetWeaponsModel().OnAnyWeaponModuleChange();
        Proxy.instance.OnWeaponModulesChange(this);
    }

    public void OnPackBought() {
        // Packs change only the pack multipliers in total damage and money per kill, so just those
        // two are recomputed.
        UpdateDamage();
        UpdateMoneyPerKillFactor ();
    }

    public void OnAnyWeaponModuleChange() {
        UpdateDamage();
        UpdateFireRate();
        UpdateShotSpeed ();
        UpdateCriticalChance();
        UpdateCriticalDamage();
        UpdateMoneyPerKillFactor ();
    }

    public void UpdateDamage() {

        // totalDamage has to be set before CalculateDps reads it; the non-primary branch calls
        // CalculateDps(false), which does not need totalDamageWithoutModules, so that one can be
        // computed last.
        totalDamage = CalculateTotalDamage(true);

        // The primary turret reports raw damage, every other weapon reports DPS.
        if(TYPE == WeaponType.PrimaryTurret) {
            Proxy.instance.OnPrimaryTurretDamageChange(totalDamage);
        } else {
            Proxy.instance.OnWeaponDpsChange(TYPE, CalculateDps(false));
        }

        totalDamageWithoutModules = CalculateTotalDamage(false);
    }

    public void UpdateFireRate() {

        fireRate = CalculateFireRate();
        // Shots per second become seconds per shot, e.g. a fire rate of 4 gives 0.25; a fire rate
        // of 0 gives float infinity, not an exception.
        timeBetweenShots = 1.0f / fireRate;
    }

    public float GetTimeBetweenShots() {

        return timeBetweenShots;
    }

    public void UpdateShotSpeed() {

        shotSpeed = CalculateShotSpeed();
    }

    private void UpdateCriticalChance() {

        criticalChance = CalculateCriticalChance();
    }

    private void UpdateCriticalDamage() {

        criticalDamage = CalculateCriticalDamage();
    }

    private void UpdateUpgradePrice() {

        // The price sum depends on the level, so it is rebuilt for the current level before the UI
        // is told to refresh it.
        upgradePrices.RecalculateSumOfUpgradePrices(level);

        Proxy.instance.UpdateWeaponUpgradePrice(TYPE);
    }

    private void UpdateMoneyPerKillFactor() {

        moneyPerKillFactor = CalculateMoneyPerKillFactor();
    }

    protected string GetString(string columnName) {
        // Every lookup uses the enum name as the row key of WeaponsConfiguration.
        return WeaponsConfiguration.data.GetString(TYPE.ToString(), columnName);
    }

    protected int GetInt(string columnName) {
        return WeaponsConfiguration.data.GetInt(TYPE.ToString(), columnName);
    }

    protected float GetFloat(string columnName) {
        return WeaponsConfiguration.data.GetFloat(TYPE.ToString(), columnName);
    }

    public IxdeniaNumber CalculateDps(bool onlyModules=false) {

        IxdeniaNumber dps;

        if(onlyModules) {
            // With onlyModules the difference gives the part of damage that modules add, e.g. 150
            // total minus 100 without modules leaves 50.
            dps = totalDamage - totalDamageWithoutModules;
        } else {
            dps = totalDamage;
        }

        // Fire rate is recalculated here instead of using the cached fireRate, so the result is
        // current even if UpdateFireRate has not run yet.
        dps *= CalculateFireRate();

        if(GetLevel() > 0) {
            // Expected damage per shot with crits: 1 + (multiplier − 1) × chance, e.g. damage 100,
            // fire rate 2, multiplier 3 and chance 0.1 give 200 × 1.2 = 240.
            IxdeniaNumber criticalMultiplicator = 1.0f + (GetCriticalDamageMultiplier() - 1.0f) * CalculateCriticalChance();
            dps *= criticalMultiplicator;
        }

        return dps;
    }

    private float CalculateFireRate() {

        float fireRate;

        // Buffs are applied in sequence: freedom fighters, then the weapon's reassembly speed
        // buff, then the global boost factor.
        fireRate = Model.instance.GetFreedomFightersModel().Operate(FIRE_RATE, FreedomFighterBuffType.FiringSpeed).GetFloat();

        fireRate = Model.instance.GetReassembliesModel().Operate(fireRate, ReassemblyBuffType.Speed, TYPE).GetFloat();

        fireRate *= Model.instance.GetBoostsModel().GetFireRateFactor();

        return fireRate;
    }

    private float CalculateShotSpeed() {

        float shotSpeed;

        shotSpeed = Model.instance.GetFreedomFightersModel().Operate(SHOT_SPEED, FreedomFighterBuffType.FiringSpeed).GetFloat();

        // Shot speed takes the same freedom fighter and reassembly buffs as fire rate but no boost
        // factor, and is then capped.
        shotSpeed = Model.instance.GetReassembliesModel().Operate(shotSpeed, ReassemblyBuffType.Speed, TYPE).GetFloat();

        // shot speed can't be more than max speed
        if(shotSpeed > ModelConfiguration.data.MAX_SHOT_SPEED) {
            shotSpeed = ModelConfiguration.data.MAX_SHOT_SPEED;
        }

        return shotSpeed;
    }

    public int GetLevel() {
        return level;
    }

    public IxdeniaNumber CalculateNextUpgradePrice(bool isIndividual) {

        IxdeniaNumber price;

        // Unlocking costs the fixed first price no matter which buy multiplier is selected.
        if(level == 0) {
            price = upgradePrices.GetFirstUpgradePrice();
            return price;
        }

        int buyMultiplier = CalculateMaxAfforableBuyMultiplier(isIndividual);

        // A reassembly price replaces the normal price only when a single level is being bought
        // and the reassembly is not bought yet; for larger multipliers the sum of the level prices
        // is shown.
        if(buyMultiplier == 1 && Model.instance.IsReassemblyBuyable(TYPE)) {
            price = upgradePrices.CalculateReassemblyPrice(GetLevel());
        } else {
            // Sums the prices of the levels from the current level up to level + buyMultiplier,
            // e.g. level 10 with multiplier 5 reaches level 15.
            price = upgradePrices.GetSumOfUpgradePrices(level, level + buyMultiplier);
        }

        return price;
    }

    private float CalculateMoneyPerKillFactor() {

        // Starts from the product of the Money module values, which is 1 for the primary turret or
        // a locked weapon.
        float moneyPerKillFactor = CalculateModulesBuffFactor(ModuleBuff.Money);

        if(StorageManager.data.hasEpicPack) {
            moneyPerKillFactor *= ModelConfiguration.data.EPIC_PACK_CASH_PER_KILL_MULTIPLIER;
        }

        return moneyPerKillFactor;
    }

    public IxdeniaNumber CalculateCriticalDamage() {

        // Base critical damage is total damage scaled by the configured factor and then by the
        // module and freedom fighter multiplier.
        IxdeniaNumber criticalDamage = GetTotalDamage() * ModelConfiguration.data.BASE_CRITICAL_DAMAGE_FACTOR;

        criticalDamage *= GetCriticalDamageMultiplier();

        return criticalDamage;
    }

    public IxdeniaNumber GetCriticalDamageMultiplier() {

        // The Critical Damage module product is 1 when no such module applies, so the freedom
        // fighter buff then works on 1.
        IxdeniaNumber multiplier = CalculateModulesBuffFactor(ModuleBuff.CriticalDamage);

        multiplier = Model.instance.GetFreedomFightersModel().Operate(multiplier, FreedomFighterBuffType.CriticalDamage);

        return multiplier;
    }

    private float CalculateCriticalChance() {

        // Critical chance comes only from the configured base and the freedom fighter buff, with
        // no module term.
        float criticalChance = Model.instance.GetFreedomFightersModel().Operate(ModelConfiguration.data.BASE_CRITICAL_CHANCE, FreedomFighterBuffType.CriticalChance).GetFloat();

        return criticalChance;
    }

    public float GetCriticalChance() {
        return criticalChance;
    }

    public IxdeniaNumber GetCriticalDamage() {
        return criticalDamage;
    }

    public float GetMoneyPerKillFactor() {
        return moneyPerKillFactor;
    }

    public IxdeniaNumber GetDamageDealtSinceBeginning() {
        return damageDealtSinceBeginning;
    }

    public virtual void SetBaseValues() {

        // Only the primary turret starts unlocked at level 1; every other weapon starts at level
        // 0.
        if(TYPE == WeaponType.PrimaryTurret) { // enabled at the beginning
            level = 1;
        } else {
            level = 0; // disabled at the beginning
        }
        // Needs upgradePrices, so FetchValues must have run first.
        upgradePrices.RecalculateSumOfUpgradePrices(level);
    }

    public IxdeniaNumber GetTotalDamage() {
        return totalDamage;
    }

    public IxdeniaNumber GetTotalDamageWithoutModules () {
        return totalDamageWithoutModules;
    }

    public IxdeniaNumber GetFirstLevelTotalDamage () {
        return firstLevelTotalDamage;
    }

    public float GetFireRate() {
        return fireRate;
    }

    public float GetShotSpeed() {
        return shotSpeed;
    }

    private IxdeniaNumber CalculateTotalDamage(bool includeModules = false) {

        // Multipliers are applied in a fixed order: base, primary turret overdrive and its own
        // buff, modules, freedom fighters, reassembly, boosts, then packs.
        IxdeniaNumber damage = CalculateBaseDamage();

        // overdrive might be different in other projects
        if(TYPE == WeaponType.PrimaryTurret) {
            damage *= Proxy.instance.GetOverdriveFactor();

            damage = Model.instance.GetFreedomFightersModel().Operate(damage, FreedomFighterBuffType.PrimaryTurretDamage);
        }

        if(includeModules) {
            // Both Damage and Speed module products scale damage here; fire rate itself has no
            // module term.
            damage *= CalculateModulesBuffFactor(ModuleBuff.Damage);
            damage *= CalculateModulesBuffFactor(ModuleBuff.Speed);
        }

        // The freedom fighter firing speed buff is applied to damage here as well as to fire rate
        // in CalculateFireRate.
        damage = Model.instance.GetFreedomFightersModel().Operate(damage, FreedomFighterBuffType.FiringSpeed);
        damage = Model.instance.GetFreedomFightersModel().Operate(damage, FreedomFighterBuffType.Damage);

        damage = Model.instance.GetReassembliesModel().Operate(damage, ReassemblyBuffType.Damage, TYPE);

        damage *= Model.instance.GetBoostsModel().GetDpsFactor();

        if(StorageManager.data.hasStarterPack) {
            damage *= ModelConfiguration.data.STARTER_PACK_DPS_MULTIPLIER;
        }

        if(StorageManager.data.hasEpicPack) {
            damage *= ModelConfiguration.data.EPIC_PACK_DPS_MULTIPLIER;
        }

        return damage;
    }

    public IxdeniaNumber GetDpsWithoutModules() {

        // CalculateDps(false) minus the module share CalculateDps(true) leaves the DPS without
        // modules.
        return CalculateDps(false) - CalculateDps(true);
    }

    public IxdeniaNumber GetModuleDps() {

        return CalculateDps(true);
    }

    private IxdeniaNumber CalculateBaseDamage() {

        int destinationLevel;
        // A locked weapon shows the damage it would have at level 1.
        if(level == 0) {
            destinationLevel = 1;
        } else {
            destinationLevel = level;
        }

        // Damage grows geometrically per level, e.g. multiplier 5, DAMAGE_BASE 1.5 and level 3
        // give 5 × 1.5² = 11.25.
        IxdeniaNumber weaponDamage = DAMAGE_BIG_MULTIPLIER * DAMAGE_BASE.Pow (destinationLevel - 1);

        return weaponDamage;
    }

    private List<Module> GetAdjacentAndSelfModules() {
        return Proxy.instance.GetAdjacentAndSelfModules(TYPE);
    }

    // may be different in other projects (with a different layout)
    private List<Module> GetAllModules () {
        return Proxy.instance.GetAllModules ();
    }

    private float CalculateModulesBuffFactor(ModuleBuff buff)
    {

        // The primary turret and a locked weapon get no module effect, so every buff factor is 1.
        if (TYPE == WeaponType.PrimaryTurret || level == 0) {
            return 1.0f;
        }

        float factor = 1.0f;

        // Solo modules count only when placed in this weapon's own slots.
        List<Module> soloModules = GetModules().FindAll(delegate(Module x) { return x.BUFF == buff && x.SCOPE == ModuleScope.Solo; });

        // Adjacent scope modules are taken from the list Proxy returns for this weapon's
        // neighbours and itself.
        List<Module> adjacentAndSelfModules = GetAdjacentAndSelfModules().FindAll(delegate(Module x) { return x.SCOPE == ModuleScope.Adjacent; });
        List<Module> adjacentModules = adjacentAndSelfModules.FindAll(delegate(Module x) { return x.BUFF == buff; });

        // Universal modules count wherever they are placed, since all modules are searched.
        List<Module> universalModules = GetAllModules().FindAll(delegate(Module x) { return x.SCOPE == ModuleScope.Universal; });
        List<Module> universalModulesWithDesiredBuff = universalModules.FindAll(delegate(Module x) { return x.BUFF == buff; });

        List<Module> modules = new List<Module>();
        modules.AddRange (soloModules);
        modules.AddRange (adjacentModules);
        modules.AddRange (universalModulesWithDesiredBuff);

        // Factors multiply, so 1.2 and 1.5 give 1.8, and no matching module gives 1.
        foreach(Module module in modules) {
            factor *= module.VALUE;
        }

        return factor;
    }

    public void AddModule (Module module, int slotIndex)
    {
        // The FIRST_EMPTY_SLOT sentinel lets the caller leave choosing the slot to this model; any
        // module already in a given slot is overwritten without being returned.
        if (slotIndex == GlobalConstants.FIRST_EMPTY_SLOT) {
            slotIndex = GetFirstEmptySlotIndex ();
        }
        modulesBySlotIndex [slotIndex] = module;

        OnModuleChange ();
    }

    private int GetFirstEmptySlotIndex () {
        // Only unlocked slots are searched, up to and including the last unlocked index; a full
        // weapon throws.
        for (int i = 0; i <= GetLastUnlockedModuleSlotIndex (); i++) {
            if (modulesBySlotIndex [i] == null) {
                return i;
            }
        }
        throw new UnityException ("No empty slots!");
    }

    public void RemoveAllModulesAndPutThemInInventory () {

        foreach (Module module in GetModules()) {
            // Each module goes back to the inventory before the slots are cleared, so none is
            // lost.
            Model.instance.GetModulesModel ().PutModuleBack (module);
        }

        // A fresh dictionary restores all keys with null values instead of removing entries.
        modulesBySlotIndex = GetEmptyModulesBySlotIndex ();
        Proxy.instance.OnWeaponModulesChange (this);
        OnModuleChange ();
    }

    public void UpgradeOrReassemble(bool useIndividualBuyMultiplier) {

        // The first purchase only unlocks the weapon, ignoring the multiplier.
        if(level == 0) {
            level = 1;
        } else {
            int buyMultiplier = CalculateMaxAfforableBuyMultiplier(useIndividualBuyMultiplier);
            if(buyMultiplier == 1) {
                // A single-level buy spends it on the pending reassembly when one is buyable; the
                // level then stays the same.
                if(Model.instance.IsReassemblyBuyable(TYPE)) {
                    Model.instance.GetReassembliesModel().ReassembleWeapon(TYPE);
                    upgradePrices.RecalculateSumOfUpgradePrices(level);
                    AudioManager.PlaySound(SoundEffectName.upgrade_weapon);
                    AudioManager.PlaySound(SoundEffectName.reassemble_weapon);
                } else {
                    level++;
                    AudioManager.PlaySound(SoundEffectName.upgrade_weapon);
                }
             } else {
                level += buyMultiplier;

                // A multi-level buy jumps over reassemblies, which are marked bought up to the
                // level below the new one, e.g. level 10 plus 5 marks them up to 14.
                Model.instance.GetReassembliesModel().BuyAllReassembliesUpTo(TYPE, level - 1);
                upgradePrices.RecalculateSumOfUpgradePrices(level);
                AudioManager.PlaySound(SoundEffectName.upgrade_weapon);
            }
        }

        // The achievement counts one per call, however many levels were bought.
        Model.instance.GetAchievementsModel().IncreaseCount(AchievementType.WeaponUpgrades, 1);

        OnLevelChange();
    }

    public int GetModulesCount() {
        return GetModules().Count;
    }

    public int GetLastUnlockedModuleSlotIndex () {
        return Model.instance.GetReassembliesModel().GetLastUnlockedModuleSlotIndex (TYPE, level);
    }

    public List<Module> GetModules () {
        // Returns a new list of the filled slots, so changing it does not change the slots.
        return new List<Module> (modulesBySlotIndex.Values).FindAll (delegate(Module x) { return x != null; });
    }

    public void ChangeGeneralBuyMultiplier(int multiplier) {

        // The multiplier is recomputed from the general menu setting and capped to what can be
        // afforded before the UI is told.
        multiplier = CalculateMaxAfforableBuyMultiplier(Proxy.instance.GetGeneralMenuBuyMultiplier());

        Proxy.instance.OnGeneralWeaponBuyMultiplierChange(TYPE, multiplier);
    }

    public void ChangeIndividualBuyMultiplier(int multiplier) {

        // The requested value is stored uncapped; only the reported value is limited to what is
        // affordable.
        individualBuyMultiplier = multiplier;
        multiplier = CalculateMaxAfforableBuyMultiplier(individualBuyMultiplier);

        Proxy.instance.OnIndividualWeaponBuyMultiplierChange(TYPE, multiplier);
    }

    public int CalculateMaxAfforableBuyMultiplier(bool isIndividual) {

        int menuMultiplier;

        if(isIndividual) {
            menuMultiplier = individualBuyMultiplier;
        } else {
            menuMultiplier = Proxy.instance.GetGeneralMenuBuyMultiplier();
        }

        return CalculateMaxAfforableBuyMultiplier(menuMultiplier);
    }

    private int CalculateMaxAfforableBuyMultiplier(int menuMultiplier) {

        // upgradePrices caps the menu multiplier from precalculated sums for the current level.
        int buyMultiplier = upgradePrices.CalculateMaxAfforableBuyMultiplier_Precalculated(menuMultiplier, level);

        return buyMultiplier;
    }

    public WeaponStorable GetStorable() {

        // The storable takes the slot dictionary itself, along with the level, slot name,
        // reassembly state, kills and total damage.
        return new WeaponStorable(level, modulesBySlotIndex, GetSlotName(), IsCurrentReassemblyBought(), kills, damageDealtSinceBeginning);
    }

    private bool IsCurrentReassemblyBought () {
        // Below the first reassembly level there is none to have bought.
        if (level < Model.instance.GetReassembliesModel().GetFirstReassemblyLevel())
            return false;

        return Model.instance.GetReassembliesModel().IsCurrentReassemblyBought(TYPE);
    }

    private string GetSlotName () {
        // A locked weapon has no slot name, so null is stored.
        if (level == 0)
            return null;

        string slotName = Proxy.instance.GetWeaponSlotName (TYPE);
        return slotName;
    }

    public void LoadLevel(int aLevel) {
        level = aLevel;
    }

    public void LoadKills(int aKills) {
        kills = aKills;
    }

    public void LoadDamageDealtSinceBeginning(IxdeniaNumber aDamage) {
        damageDealtSinceBeginning = aDamage;
    }

    public void LoadModules(Dictionary<int, Module> aModulesBySlotIndex)
    {
        // Guards that the current dictionary still has slot 0 before it is replaced; the passed
        // dictionary is kept as is, not copied.
        if (!modulesBySlotIndex.ContainsKey (0))
            throw new UnityException();

        modulesBySlotIndex = aModulesBySlotIndex;

        Proxy.instance.OnWeaponModulesChange(this);
        // Loaded modules can affect other weapons, but only this weapon's stats are refreshed
        // here.
        OnAnyWeaponModuleChange();
    }

    public void LoadSlot(string slotName) {

        Proxy.instance.OnLoadWeaponSlot(TYPE, slotName);
    }

    public void LoadReassemblies(WeaponStorable weaponStorable) {

        int boughtUpToLevel;
        // If the current reassembly was bought, all reassemblies up to the saved level count as
        // bought, otherwise only up to the level below, e.g. 19 for level 20.
        if(weaponStorable.isCurrentReassemblyBought) {
            boughtUpToLevel = weaponStorable.level;
        } else {
            boughtUpToLevel = weaponStorable.level - 1;
        }

        Model.instance.GetReassembliesModel().SetAllReassembliesBoughtUpTo(TYPE, boughtUpToLevel);
        // Prices are rebuilt from the level field, so LoadLevel has to run first for them to match
        // the save.
        upgradePrices.RecalculateSumOfUpgradePrices(level);
    }

    public Module RemoveModule (int slotIndex)
    {
        // A missing key throws from the indexer; an empty slot returns null and still triggers the
        // change notifications.
        Module module = modulesBySlotIndex [slotIndex];
        modulesBySlotIndex [slotIndex] = null;

        Proxy.instance.OnWeaponModulesChange (this);
        OnModuleChange ();

        return module;
    }

    public IxdeniaNumber GetNextPrice(bool individual) {

        IxdeniaNumber price;

        // As in CalculateNextUpgradePrice, a larger multiplier buys the levels with the reassembly.
        if(Proxy.instance.IsReassemblyBuyable(TYPE) && CalculateMaxAfforableBuyMultiplier(individual) == 1) {
            price = upgradePrices.CalculateReassemblyPrice(level);
        } else {
            price = CalculateNextUpgradePrice(individual);
        }

        return price;
    }

    public bool HasAnyModule() {
        return GetModules().Count > 0;
    }

    public void AddKill() {
        kills++;
    }

    public void AddDamageDealtSinceBeginning(IxdeniaNumber aDamage) {
        damageDealtSinceBeginning += aDamage;
    }

    public int GetKills() {
        return kills;
    }

    public int GetIndividualBuyMultiplier() {
        return individualBuyMultiplier;
    }

    // y = log_a (a^x + (a - 1) * n/b) - 1
    private float GetLastAffordableDestinationLevel_Function(float money, float a, float b, int firstOriginLevel) {

        // Solves a geometric price sum for the highest level, e.g. a = 2, b = 1, money 6 and
        // firstOriginLevel 1 give log₂(2 + 6) − 1 = 2.
        float underLog = Mathf.Pow(a, firstOriginLevel) + (a - 1f) * money / b;
        float result = Mathf.Log(underLog, a) - 1f;

        return result;
    }

    public bool HasEmptyModuleSlot() {

        // The last unlocked index is one less than the unlocked slot count, e.g. index 1 with one
        // module gives true and with two modules false.
        return GetLastUnlockedModuleSlotIndex() >= GetModules().Count;
    }

    public bool IsModuleSlotEmpty(int slotIndex) {

        // Missing keys throw instead of reading as empty, since every slot key is expected to
        // exist.
        if(!modulesBySlotIndex.ContainsKey(slotIndex)) {
            throw new UnityException("doesn't contain key " + slotIndex);
        }

        return modulesBySlotIndex[slotIndex] == null;
    }

    public Dictionary<int, Module> GetModulesBySlotIndex()
    {
        if (!modulesBySlotIndex.ContainsKey (0))
            throw new UnityException();

        return modulesBySlotIndex;
    }

    public static Dictionary<int, Module> GetEmptyModulesBySlotIndex() {
        Dictionary<int, Module> modules = new Dictionary<int, Module>();

        // Creates keys 0 to MAX_MODULE_COUNT − 1, each holding null for an empty slot.
        for (int slotIndex = 0; slotIndex < MAX_MODULE_COUNT; slotIndex++) {
            modules.Add(slotIndex, null);
        }

        return modules;
    }
}
