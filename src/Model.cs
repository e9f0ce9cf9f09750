/*
 * Keeps the player's money and owns one instance of each feature sub-model, and exposes both
 * through the static instance that other classes such as NormalBoost call. Init must run first: it
 * builds the sub-models that need nothing else and starts a repeating save. PostInit builds and
 * initializes the rest in a set order. AfterLoadingField then resumes boosts and either simulates
 * offline earnings or restores the saved money and sector. Pause, quit, the autosave timer and
 * several purchases all lead to Store, which has each sub-model copy its state into
 * StorageManager.data and then writes it once.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Update, OnApplicationPause, OnApplicationQuit and OnDestroy below are Unity lifecycle messages,
/// and Invoke and InvokeRepeating are Unity timers. Both come from the behaviour base class.
/// </summary>
public class Model : IxdeniaBehaviour
{
    /// <summary>
    /// The in-memory value is the one the game uses. It is copied into StorageManager.data.money
    /// only by SetStorageVariables during Store.
    /// </summary>
    private IxdeniaNumber money;
    /// <summary>
    /// This is the reward per kill before weapon, freedom-fighter, boss and boost factors. Only
    /// UpdateMoneyPerKillBase sets it, so kill rewards read whatever value it last cached.
    /// </summary>
    private IxdeniaNumber moneyPerKillBase;

    private WeaponsModel weaponsModel;
    private PrisonersModel prisonersModel;
    private ReassembliesModel reassembliesModel;
    private WavesAndSectorsModel wavesAndSectorsModel;
    private StoreModel storeModel;
    private ModulesModel modulesModel;
    private FreedomFightersModel freedomFightersModel;
    private BoostsModel boostsModel;
    private OfflineModel offlineModel;
    private AchievementsModel achievementsModel;
    private DailyGiftsModel dailyGiftsModel;
    /// <summary>
    /// Assigned at the start of Init. Some methods below reach sub-models through it instead of
    /// through the fields.
    /// </summary>
    public static Model instance;

    /// <summary>
    /// PostInit depends on the objects built here (store, prisoners, modules, achievements, daily
    /// gifts), so Init has to be called first.
    /// </summary>
    public void Init(){
        instance = this;

        // Money starts at zero. AfterLoadingField later replaces it with the saved amount, either
        // directly or through the offline-progress path.
        money = 0;

        reassembliesModel = new ReassembliesModel();
        prisonersModel = new PrisonersModel();
        boostsModel = new BoostsModel();
        modulesModel = new ModulesModel();
        storeModel = new StoreModel();
        offlineModel = new OfflineModel();
        achievementsModel = new AchievementsModel();
        
        // DailyGiftsModel is a component, so it is added to a new host GameObject instead of being
        // constructed.
        var gameObject = new GameObject();
        dailyGiftsModel = gameObject.AddComponent<DailyGiftsModel>();

        // Notifications scheduled at the last pause or quit are cleared before registering again.
        Notifications.UnscheduleNotifications();
        Notifications.RegisterForNotificatons();

        IxdeniaOfferWall.Init();
        IxdeniaOfferWall.GetCurrencyBalance();

        // Autosaves every TIME_TO_STORE seconds, starting one interval after Init. Store is looked
        // up by its string name, so renaming the method stops the autosave without any compile
        // error.
        InvokeRepeating("Store", ModelConfiguration.data.TIME_TO_STORE, ModelConfiguration.data.TIME_TO_STORE);
    }

    public void PostInit(){
        storeModel.PostInit();

        freedomFightersModel = new FreedomFightersModel(); // AFTER storeModel.PostInit()
        freedomFightersModel.PostInit();

        // Same pattern as the daily gifts model: the component needs its own host object.
        var gameObject = new GameObject();
        wavesAndSectorsModel = gameObject.AddComponent<WavesAndSectorsModel>();

        weaponsModel = new WeaponsModel();
        weaponsModel.Show (); // AFTER reassembliesModel

        prisonersModel.PostInit(); // AFTER weaponsModel.Show() (since weapons damageFactor prestige bonuses depend on prisoners)
        modulesModel.PostInit(); // AFTER storeModel.PostInit()
        wavesAndSectorsModel.PostInit();
        achievementsModel.PostInit();
        dailyGiftsModel.PostInit();

        // Sends the current money to the view once, before any money-change event has fired.
        Proxy.instance.OnMoneyChange(money);

        // Subscribed only after the store model that AddGems forwards to has been initialized.
        // OnDestroy removes this same handler.
        IxdeniaOfferWall.OnCurrencyEarned += AddOfferwallGems;
    }

    /// <summary>
    /// Matches the event's single-int signature. AddGems is called with its optional flag at the
    /// default, so the earn-gems menu is shown.
    /// </summary>
    void AddOfferwallGems(int gems){
        AddGems(gems);
    }

    /// <summary>
    /// The offer-wall event is static and outlives this model when the game reloads.
    /// </summary>
    void OnDestroy(){
        IxdeniaOfferWall.OnCurrencyEarned -= AddOfferwallGems;
    }

    void Update(){
        StatsTracker.instance.UpdateInGameTime();
    }

    /// <summary>
    /// Entry point after the field is on screen. Boosts are resumed first, then money and sector
    /// are set through one of two paths, then daily gifts and the leave-game reminders follow.
    /// </summary>
    public void AfterLoadingField(){ // AFTER ball placement and angles in screen
        weaponsModel.AfterLoadingField();
        boostsModel.AfterLoadingField(); // BEFORE the offline progress, which advances the resumed boosts

        // Offline progress needs a saved quit time. On a first run, or while the tutorial
        // disallows it, the saved money and sector are restored as they were, with no simulated
        // earnings.
        if (StorageManager.data.lastQuitDateTime != null && TutorialManager.instance.AllowsOfflineProgress() ){
            offlineModel.CalculateAndSetOfflineProgress();
        }
        else {
            SetPostOfflineMoney(StorageManager.data.money);
            wavesAndSectorsModel.LoadSector();
        }

        dailyGiftsModel.OnEnterGame();

        // The reminders are scheduled on entry as well as in OnPauseGame. OnResumeGame clears them
        // when the player comes back.
        ScheduleLeaveGameNotifications();
    }

    private void ScheduleLeaveGameNotifications(){
        // The first reminder fires after the max idle time. OfflineModel.GetMaxIdleTime passes the
        // configured value through the freedom-fighter MaxIdleTime buff.
        Notifications.ScheduleNotification (Notifications.NotificationType.MaxIdleTimeReached, OfflineModel.GetMaxIdleTime());
        Notifications.ScheduleNotification (Notifications.NotificationType.GoneForThreeDays, 259200f); // 3 days
    }

    /// <summary>
    /// Each sub-model first copies its state into StorageManager.data, and only then does
    /// StorageManager.Store write it, so the write has to stay last. Callers include the autosave
    /// timer, pause, quit, the idle cheats, the time-warp boost and store purchases.
    /// </summary>
    public void Store(){
        SetStorageVariables();
        weaponsModel.SetStorageVariables();
        wavesAndSectorsModel.SetStorageVariables();
        prisonersModel.SetStorageVariables();
        storeModel.SetStorageVariables();
        freedomFightersModel.SetStorageVariables();
        modulesModel.SetStorageVariables();
        // This stamps lastQuitDateTime with the current time. Every save, including the periodic
        // ones, therefore moves the point that offline progress is measured from.
        offlineModel.SetStorageVariables();
        achievementsModel.SetStorageVariables();

        StorageManager.Store();
    }

    /// <summary>
    /// Quitting reuses the pause path, so data is saved and reminders are scheduled on quit too.
    /// </summary>
    void OnApplicationQuit(){
        OnPauseGame();
    }

    /// <summary>
    /// Unity passes true when the app goes to the background and false when it returns.
    /// </summary>
    public void OnApplicationPause(bool pause){
        if (pause){
            OnPauseGame();
        }
        else {
            OnResumeGame();
        }
    }

    /// <summary>
    /// Daily gifts, the view and the boosts are paused before saving, so the saved state reflects
    /// the paused timers.
    /// </summary>
    private void OnPauseGame(){ // also called in ApplicationQuit
        dailyGiftsModel.OnPauseGame();
        Proxy.instance.OnPauseGame();
        boostsModel.OnPauseGame();

        Store(); // AFTER storing boostsModel

        // These reminders are cleared again at the start of OnResumeGame.
        ScheduleLeaveGameNotifications();
    }

    private void OnResumeGame(){
        // Cleared before the early returns, so the reminders are removed even when the rest of the
        // resume is skipped.
        Notifications.UnscheduleNotifications();

        if (offlineModel == null) { // offlineModel brings problems if resume gets called right after start, before Stores are called
            return;
        }

        if (TutorialManager.instance == null) { // resume gets called when clicking on a "How To Use Model"
            return;
        }

        // If MIN_TIME_OFFLINE_TO_SHOW_WELCOME_BACK_MENU were 60, a 30-second switch away would
        // earn nothing here. A 2-minute absence would run the full offline simulation and could
        // show the welcome-back menu.
        if (offlineModel.CalculateTimeOffline() > ModelConfiguration.data.MIN_TIME_OFFLINE_TO_SHOW_WELCOME_BACK_MENU
            && TutorialManager.instance.AllowsOfflineProgress()) {

            offlineModel.CalculateAndSetOfflineProgress();
        }

        // The offer-wall balance is queried now and again 3.5 seconds later, so currency credited
        // shortly after returning is still picked up. Invoke finds GetCurrencyBalance by its name.
        GetCurrencyBalance();
        Invoke("GetCurrencyBalance", 3.5f); // http://support.tapjoy.com/feature-integration/offerwall-integration-process/offer-fulfillment
    }

    private void GetCurrencyBalance(){
        IxdeniaOfferWall.GetCurrencyBalance();
    }

    // CHEAT
    public void CheatIdleTime(){
        Store();
        offlineModel.CalculateAndSetOfflineProgress(true);
        Proxy.instance.KillAllEnemiesAndCreateWave();
    }

    // BOOST
    public void BoostIdleTime(){
        Store();
        offlineModel.CalculateAndSetProgress(ModelConfiguration.data.TIME_WARP_TIME);
        Proxy.instance.KillAllEnemies();
    }

    private void SetStorageVariables(){
        StorageManager.data.money = money;
    }

    public void CheatSkipSector(){
        NextSector();
    }

    public void NextSector(){
        wavesAndSectorsModel.NextSector();
    }

    public void PreviousSector(){
        wavesAndSectorsModel.PreviousSector();
    }

    public WaveData GetNewWaveData(){
        return wavesAndSectorsModel.GetNewWaveData();
    }

    public void ToggleAutonext(){
        wavesAndSectorsModel.ToggleAutonext();
    }

    /// <summary>
    /// Drone kills get the bare base reward; every other kill gets the factors from
    /// CalculateMoneyPerKill. Example with no freedom-fighter effect: base 10, weapon factor 1.5,
    /// boost factor 2 and boss factor 5 give 10 × 1.5 × 2 × 5 = 150.
    /// </summary>
    public void EnemyDeath(Enemy enemy, WeaponType killerWeaponType, bool isDrone = false){    
        IxdeniaNumber moneyEarned;

        if (isDrone) {
            moneyEarned = GetMoneyPerDroneKill();
        }
        else {
            moneyEarned = CalculateMoneyPerKill(killerWeaponType);
        }

        if (enemy.IsBoss()){
            moneyEarned *=  ModelConfiguration.data.BOSS_MONEY_PER_KILL_FACTOR;
        }

        // The floating text shows the same amount that is added next.
        MoneyTextManager.instance.SpawnTextAt(enemy.gameObject, "+" + NumberConverter.Convert(moneyEarned));

        AddMoney(moneyEarned);

        // AddMoney does not notify the view, so its callers do it themselves.
        Proxy.instance.OnMoneyChange(money);
    }

    /// <summary>
    /// Also counts toward the MoneyEarned achievement and the stats tracker. SetPostOfflineMoney,
    /// by contrast, replaces money without counting anything.
    /// </summary>
    public void AddMoney (IxdeniaNumber increase){
        money += increase;
        instance.GetAchievementsModel().IncreaseCount(AchievementType.MoneyEarned, increase);

        Proxy.instance.OnMoneyAddedStatTracker(increase);
    }
    
    public void NewWave(IxdeniaNumber maxWaveHP){
        wavesAndSectorsModel.NewWave(maxWaveHP);
    }

    public void AdvanceWave(){
        wavesAndSectorsModel.AdvanceWave();
    }

    // this is only called when choosing a weapon card in GameMenu.
    public void SelectWeaponForCreationIfEnoughMoney (WeaponType weaponType){
        IxdeniaNumber price = weaponsModel.CalculateWeaponNextUpgradePrice (weaponType, false);
        if (money >= price){
            Proxy.instance.SelectWeaponForCreation(weaponType);
        }
    }

    /// <summary>
    /// The price is computed once, before the upgrade, so the amount charged is the amount that was
    /// checked. If money is short, the call does nothing.
    /// </summary>
    public void BuyWeaponUpgradeOrReassemblyIfEnoughMoney(WeaponType weaponType, bool individual){
        IxdeniaNumber upgradePrice = weaponsModel.CalculateWeaponNextUpgradePrice(weaponType, individual);

        if (money >= upgradePrice){
            UpgradeOrReassembleWeapon(weaponType, individual);
            SubtractMoney(upgradePrice);
        }
    }

    private void UpgradeOrReassembleWeapon(WeaponType weaponType, bool individual){
        weaponsModel.UpgradeOrReassembleWeapon(weaponType, individual);
        TutorialManager.instance.OnWeaponUpgraded(weaponType);
    }

    /// <summary>
    /// Throws instead of letting money go negative. On success the view and the stats tracker are
    /// told about the change.
    /// </summary>
    private void SubtractMoney(IxdeniaNumber subtractedMoney){
        if (subtractedMoney > money){
            throw new UnityException("trying to subtract money greater than current money!");
        }

        money -= subtractedMoney;
        Proxy.instance.OnMoneyChange(money);

        Proxy.instance.OnMoneyRemovedStatTracker(subtractedMoney);
    }

    /// <summary>
    /// BASE_OVERDRIVE_MAX_FACTOR passed through the MaxOverdrive freedom-fighter buff.
    /// </summary>
    public float GetOverdriveMaxFactor(){
        float overdriveMaxFactor = ModelConfiguration.data.BASE_OVERDRIVE_MAX_FACTOR;
        return freedomFightersModel.Operate(overdriveMaxFactor, FreedomFighterBuffType.MaxOverdrive).GetFloat();
    }

    public float GetOverdriveFactorIcreasePerTap(){
        return ModelConfiguration.data.OVERDRIVE_FACTOR_INCREASE_PER_TAP;
    }

    public float GetOverdriveFactorDecreasePerSecond(){
        return ModelConfiguration.data.OVERDRIVE_FACTOR_DECREASE_PER_SECOND;
    }

    public void WaveHPChange(IxdeniaNumber totalHP){
        Proxy.instance.OnWaveHPChange(totalHP);
    }

    /// <summary>
    /// The switch is stored as the string "true", and any other value uses the fixed curve
    /// 1.9^(sector−1). Sector 1 gives 1, sector 3 gives 3.61 and sector 11 gives about 613.
    /// </summary>
    public IxdeniaNumber CalculateMoneyPerKillBase (int sector){
        if (ModelConfiguration.data.USE_MONEY_PER_ENEMY_EQUATION == "true"){
            string equationStr = ModelConfiguration.data.MONEY_PER_ENEMY_EQUATION;

            var parameters = new Dictionary<string, IxdeniaNumber>();

            // The configured equation refers to its input by the name "sector".
            parameters["sector"] = sector;

            return IxdeniaUtils.ParseMathEquation(equationStr, parameters);
        }
        else {
            return new IxdeniaNumber(1.9f).Pow(sector - 1);
        }
    }

    /// <summary>
    /// Base times the weapon's factor, then the freedom-fighter Money buff, then, unless
    /// includeBoost is false, the boosts model's factor.
    /// </summary>
    public IxdeniaNumber CalculateMoneyPerKill (WeaponType killerWeaponType, bool includeBoost = true){
        IxdeniaNumber moneyPerKill = moneyPerKillBase;

        float weaponMoneyPerKillFactor = weaponsModel.GetWeaponModel(killerWeaponType).GetMoneyPerKillFactor();
        moneyPerKill *= weaponMoneyPerKillFactor;

        moneyPerKill = freedomFightersModel.Operate(moneyPerKill, FreedomFighterBuffType.Money);

        if (includeBoost){
            moneyPerKill *= instance.GetBoostsModel().GetMoneyPerKillFactor();
        }

        return moneyPerKill;
    }

    /// <summary>
    /// Drone kills ignore weapon, freedom-fighter and boost factors.
    /// </summary>
    public IxdeniaNumber GetMoneyPerDroneKill(){
        return moneyPerKillBase;
    }

    // CHEAT
    public void CheatAddMoreMoney(){
        // Adds 10^100 through AddMoney, so it also counts toward achievements and stats. The next
        // line notifies the view, which AddMoney does not.
        AddMoney(new IxdeniaNumber(10).Pow(100));
        Proxy.instance.OnMoneyChange(money);
    }

    // CHEAT
    public void CheatAddPrisoners(){
        prisonersModel.CheatAddPrisoners();
    }

    public PrisonersModel GetPrisonersModel(){
        return prisonersModel;
    }

    public WeaponsModel GetWeaponsModel(){
        return weaponsModel;
    }

    /// <summary>
    /// The sector is read before the waves reset, because the prisoner reward is based on the
    /// sector reached. Gems for the double reward are subtracted here without a check, so callers
    /// can use CanAffordDoublePrestigeReward first.
    /// </summary>
    public void PrestigeReset(bool doubleReward){
        int sector = wavesAndSectorsModel.GetSector();

        wavesAndSectorsModel.PrestigeReset();
        weaponsModel.PrestigeReset();
        
        // Reassemblies restart from a new instance, and the view is told through
        // OnReassembliesReset.
        reassembliesModel = new ReassembliesModel();
        Proxy.instance.OnReassembliesReset();

        prisonersModel.PrestigeReward(sector, doubleReward);

        // Money restarts from zero, and the StartingMoney buff decides the opening amount.
        money = freedomFightersModel.Operate(0, FreedomFighterBuffType.StartingMoney); // AFTER prisonersModel.PrestigeReward() to be accurate on the prestige menu.

        Proxy.instance.OnMoneyChange(money);

        if (doubleReward){
            storeModel.SubtractGems(ModelConfiguration.data.DOUBLE_PRESTIGE_REWARD_PRICE);
        }

        achievementsModel.IncreaseCount(AchievementType.PrestigeCount, 1);
        achievementsModel.PrestigeReset();
    }

    public void BuyStoreItem(StoreItemType type){
        storeModel.BuyStoreItem(type);
        Store(); // sometimes android app crashed because an item was bought and just after that, it was suspended. This way we make sure an item is bought and the new game state is stored.
    }

    public bool CanBuyStoreItem(StoreItemType type){
        return storeModel.CanBuyItem(type);
    }

    public WeaponModel GetWeaponModel(WeaponType weaponType){
        return weaponsModel.GetWeaponModel(weaponType);
    }

    public float GetBombardDroneExplosionRadius(){
        return ModelConfiguration.data.GetValueByName<float>("BOMBARD_DRONE_EXPLOSION_RADIUS");
    }

    /// <summary>
    /// Primary turret damage scaled by a fixed 6, so a damage of 100 gives 600.
    /// </summary>
    public IxdeniaNumber GetEstimatedPrimaryTurretDps(){
        return weaponsModel.GetPrimaryTurretDamage() * 6;
    }

    /// <summary>
    /// Drone damage is a per-drone config factor times the sum of estimated turret DPS and the
    /// given DPS. Example: factor 0.1, turret damage 50 (estimate 300) and other DPS 200 give 30 +
    /// 20 = 50.
    /// </summary>
    public IxdeniaNumber GetDroneDamage(DroneType droneType, IxdeniaNumber nonPrimaryWeaponsDps){
        // The config key is built from the enum name, so every DroneType needs a matching
        // DRONE_DAMAGE_FACTOR_ entry.
        float factor = ModelConfiguration.data.GetValueByName<float>("DRONE_DAMAGE_FACTOR_" + droneType);

        IxdeniaNumber estimatedPrimaryTurretDps = GetEstimatedPrimaryTurretDps(); 

        IxdeniaNumber primaryTurretDamage = estimatedPrimaryTurretDps * factor;

        IxdeniaNumber weaponDamage = nonPrimaryWeaponsDps * factor;

        return primaryTurretDamage + weaponDamage;
    }

    /// <summary>
    /// Drone damage is based on weapon DPS that excludes drones, so no drone's output feeds into
    /// drone damage.
    /// </summary>
    public IxdeniaNumber GetDroneDamage(DroneType droneType){
        IxdeniaNumber nonPrimaryWeaponsDps = instance.GetWeaponsModel().CalculateTotalDps(false); // false = not including drone weapon types

        return GetDroneDamage (droneType, nonPrimaryWeaponsDps);
    }

    /// <summary>
    /// Seconds per shot is the reciprocal of shots per second, so a rate of 4 gives 0.25. A rate of
    /// 0 gives positive infinity under float division.
    /// </summary>
    public float GetDroneTimeBetweenShots(DroneType droneType){
        return 1 / GetDroneFireRate(droneType);
    }

    public IxdeniaNumber GetDroneDps(DroneType droneType){
        return GetDroneDamage(droneType) * GetDroneFireRate(droneType);
    }

    public float GetDroneFireRate(DroneType droneType){
        return ModelConfiguration.data.GetValueByName<float>("DRONE_FIRE_RATE_" + droneType.ToString());
    }

    public float GetDroneShotSpeed(DroneType droneType){
        return ModelConfiguration.data.GetValueByName<float>("DRONE_SHOT_SPEED_" + droneType.ToString());
    }

    public float GetDroneMoveSpeed(DroneType droneType){
        return ModelConfiguration.data.GetValueByName<float>("DRONE_MOVE_SPEED_" + droneType.ToString());
    }

    /// <summary>
    /// Sums the DPS of each bought drone type. It uses the caller's baseDps instead of recomputing
    /// weapon DPS as GetDroneDamage(DroneType) does.
    /// </summary>
    public IxdeniaNumber GetTotalDronesDps(IxdeniaNumber baseDps){
        IxdeniaNumber totalDps = 0;

        foreach (DroneType droneType in IxdeniaUtils.GetEnumList<DroneType>()){
            var storeItemType = StoreModel.GetDroneStoreItemType(droneType);
            if (StorageManager.data.isStoreItemBought[storeItemType]){
                IxdeniaNumber droneDps = GetDroneDamage(droneType, baseDps) * GetDroneFireRate(droneType);

                totalDps += droneDps;
            }
        }

        return totalDps;
    }

    public Module BuyRandomModule(StoreItemType itemType){
        return modulesModel.BuyRandomModule(itemType);
    }

    public void PutModuleInWeapon (WeaponType weaponType, Module module, int slotIndex){
        weaponsModel.PutModuleInWeapon(weaponType, module, slotIndex);
    }

    public bool DoesWeaponHaveMaxModules(WeaponType weaponType){
        return weaponsModel.DoesWeaponHaveMaxModules(weaponType);
    }

    public void RemoveModuleFromInventory(Module module){
        modulesModel.RemoveModule(module);
    }

    public List<Module> GetWeaponModules(WeaponType weaponType){
        return weaponsModel.GetWeaponModules(weaponType);
    }

    /// <summary>
    /// Uses the non-individual price, the same one SelectWeaponForCreationIfEnoughMoney checks.
    /// </summary>
    public bool IsWeaponAffordable(WeaponType weaponType){
        var price = GetWeaponModel(weaponType).CalculateNextUpgradePrice(false);
        return money >= price;
    }

    // if weapon isn't first unbought -> returns false. Else, returns true. Useful for Achievement reward tooltip messages.
    public bool IsWeaponFirstUnbought(WeaponType weaponType){
        return GetFirstUnboughtWeaponType() == weaponType;
    }

    /// <summary>
    /// Same null rule: with every freedom fighter enlisted, this returns false.
    /// </summary>
    public bool IsFreedomFighterFirstUnenlisted(FreedomFighterType freedomFighterType){
        return GetFirstUnenlistedFreedomFighterType() == freedomFighterType;
    }

    public bool IsPreviousWeaponBought(WeaponType weaponType){
        return weaponsModel.IsPreviousWeaponBought(weaponType);
    }

    public bool IsPreviousFreedomFighterEnlisted(FreedomFighterType freedomFighterType){
        return freedomFightersModel.IsPreviousFreedomFighterEnlisted(freedomFighterType);
    }

    /// <summary>
    /// Order follows WeaponsModel.GetWeaponTypesArray, and bought state is asked of Proxy, not
    /// weaponsModel.
    /// </summary>
    private WeaponType? GetFirstUnboughtWeaponType(){
        foreach (WeaponType weaponType in WeaponsModel.GetWeaponTypesArray()){
            if (! Proxy.instance.IsWeaponBought(weaponType)){
                return weaponType;
            }
        }

        return null; // null only when all weapons bought
    }

    public bool IsFreedomFighterEnlisted(FreedomFighterType type){
        return freedomFightersModel.GetFreedomFighter(type).IsBought();
    }

    /// <summary>
    /// Order follows FreedomFightersModel.GetFreedomFighterTypesList.
    /// </summary>
    private FreedomFighterType? GetFirstUnenlistedFreedomFighterType(){
        List<FreedomFighterType> list = FreedomFightersModel.GetFreedomFighterTypesList();
        foreach (FreedomFighterType type in list){
            if (! IsFreedomFighterEnlisted(type)){
                return type;
            }
        }

        return null; // null only when all freedom fighters are enlisted
    }

    /// <summary>
    /// Freedom fighters are paid for in prisoners, not money.
    /// </summary>
    public bool IsFreedomFighterAffordable(FreedomFighterType freedomFighterType){
        var freedomFighter = freedomFightersModel.GetFreedomFighter(freedomFighterType);
        var price = freedomFighter.GetNextUpgradePrice();
        var prisoners = prisonersModel.GetPrisoners();

        return prisoners >= price;
    }

    public List<WeaponModel> GetBoughtWeapons(){
        return weaponsModel.GetBoughtWeapons();
    }

    public Module CombineModulesToCreateNew(List<Module> modules){
        return modulesModel.CombineModulesToCreateNew(modules);
    }

    public void BuyModule(Module module){
        modulesModel.AddModule(module);
    }

    public void AddGems(int gems, bool showEarnGemsMenu = true){
        storeModel.AddGems(gems, showEarnGemsMenu);
    }

    /// <summary>
    /// The price is read before upgrading, so the prisoners subtracted equal the amount checked. If
    /// there are too few, nothing happens.
    /// </summary>
    public void UpgradeFreedomFighter(FreedomFighterType type){
        var price = freedomFightersModel.GetNextUpgradePrice(type);
        if (prisonersModel.GetPrisoners() >= price){
            freedomFightersModel.UpgradeFreedomFighter(type);
            prisonersModel.SubtractPrisoners(price);
        }
    }

    public FreedomFightersModel GetFreedomFightersModel(){
        return freedomFightersModel;
    }

    public int GetSector(){
        return wavesAndSectorsModel.GetSector();
    }

    public IxdeniaNumber GetPrestigeReward(){
        return PrisonersModel.CalculatePrestigeReward(wavesAndSectorsModel.GetSector(), false);
    }

    public bool CanAffordDoublePrestigeReward(){
        return storeModel.CanAffordDoublePrestigeReward();
    }

    public Dictionary<FreedomFighterType, FreedomFighter> GetFreedomFightersByType(){
        return freedomFightersModel.GetFreedomFightersByType();
    }

    public ReassembliesModel GetReassembliesModel(){
        return reassembliesModel;
    }

    public bool IsReassemblyBuyable(WeaponType weaponType){
        return reassembliesModel.IsReassemblyBuyable(weaponType);
    }
    
    public void ChangeGeneralBuyMultiplier(int multiplier){
        weaponsModel.ChangeGeneralBuyMultiplier(multiplier);
    }

    public void ChangeIndividualBuyMultiplier(WeaponType weaponType, int multiplier){
        weaponsModel.ChangeIndividualBuyMultiplier(weaponType, multiplier);
    }

    public IxdeniaNumber GetMoney(){
        return money;
    }

    /// <summary>
    /// Video-priced boosts need only to be inactive. Other boosts also need enough gems.
    /// </summary>
    public bool CanBuyBoost(BoostType boostType){
        if (boostsModel.GetBoostPriceType(boostType) == BoostPriceType.Video){
            return ! boostsModel.IsBoostActivated(boostType);
        }
        else {
            return ! boostsModel.IsBoostActivated(boostType) 
                && storeModel.GetGems() >= boostsModel.GetBoostGemsPrice(boostType);
        }
    }

    /// <summary>
    /// Does not call CanBuyBoost. Gems are subtracted before the boost activates, and the usage
    /// stat goes up by one.
    /// </summary>
    public void BuyBoost(BoostType boostType){
        int price = boostsModel.GetBoostGemsPrice(boostType);

        storeModel.SubtractGems(price);

        boostsModel.BuyBoost(boostType);

        StatsTracker.GetData().boostsUsed++;
    }

    public BoostsModel GetBoostsModel(){
        return boostsModel;
    }

    public WavesAndSectorsModel GetWavesAndSectorsModel(){
        return wavesAndSectorsModel;
    }

    /// <summary>
    /// Replaces money outright and notifies the view. Nothing is counted toward achievements or
    /// stats.
    /// </summary>
    public void SetPostOfflineMoney(IxdeniaNumber money){
        this.money = money;
        Proxy.instance.OnMoneyChange(money);
    }

    public OfflineModel GetOfflineModel(){
        return offlineModel;
    }

    public Module RemoveModuleFromWeapon(WeaponType weaponType, int moduleIndex){
        return weaponsModel.RemoveModuleFromWeapon(weaponType, moduleIndex);
    }

    public ModulesModel GetModulesModel(){
        return modulesModel;
    }

    public IxdeniaNumber GetEnemyHP(){
        return wavesAndSectorsModel.GetEnemyHP();
    }

    public IxdeniaNumber GetBossHP(){
        return wavesAndSectorsModel.GetBossHP();
    }

    /// <summary>
    /// Prisoners are earned only from ResetConfirmMenu's minimum prestige sector upward.
    /// </summary>
    public bool CanEarnPrisoners(){
        return wavesAndSectorsModel.GetSector() >= ResetConfirmMenu.GetMinSectorToPrestige();
    }

    public int GetWavesPerSector(int sector){
        return wavesAndSectorsModel.GetWavesPerSector(sector);
    }

    public AchievementsModel GetAchievementsModel(){
        return achievementsModel;
    }

    public StoreModel GetStoreModel(){
        return storeModel;
    }

    /// <summary>
    /// The reward is read and granted before the achievement is marked collected.
    /// </summary>
    public void CollectAchievementReward(Achievement achievement){
        storeModel.AddGems(achievement.GetCurrentReward());
        achievementsModel.CollectAchievementReward(achievement);
    }

    public bool AreAllAchievementRewardsCollected(){
        return achievementsModel.AreAllAchievementRewardsCollected();
    }

    public DailyGift GetDailyGift(int index){
        return dailyGiftsModel.GetDailyGift(index);
    }

    public Module GiveModule(ModuleDailyGift gift){
        return modulesModel.GiveDailyGiftModule(gift);
    }

    public DailyGiftsModel GetDailyGiftsModel(){
        return dailyGiftsModel;
    }

    public bool IsBoostActivated(BoostType boostType){
        return boostsModel.IsBoostActivated(boostType);
    }

    public IxdeniaNumber CalculateModuleCashFactor(){
        return weaponsModel.CalculateModuleCashFactor();
    }

    public string GetReassemblyDescription(WeaponType weaponType, int reassemblyNumber){
        return reassembliesModel.GetReassemblyDescription(weaponType, reassemblyNumber);
    }

    public string GetBuyableReassemblyDescription(WeaponType weaponType){
        return reassembliesModel.GetBuyableReassemblyDescription(weaponType);
    }

    /// <summary>
    /// The kill rewards in CalculateMoneyPerKill and GetMoneyPerDroneKill read only this cached
    /// value, so it has to be updated for the current sector first.
    /// </summary>
    public void UpdateMoneyPerKillBase(int sector){
        moneyPerKillBase = CalculateMoneyPerKillBase(sector);
    }

    public bool DoesWeaponHaveModule(WeaponType weaponType, int slotIndex){
        return weaponsModel.DoesWeaponHaveModule(weaponType, slotIndex);
    }

    public void GoToLastUnlockedSector(){
        wavesAndSectorsModel.GoToLastUnlockedSector();
    }

    /// <summary>
    /// Uses &lt;=, so having exactly the price counts as affordable, matching the &gt; check in
    /// UpgradeHelicarrier.
    /// </summary>
    public bool IsHelicarrierUpgradeAffordable(){
        return freedomFightersModel.GetNextHelicarrierUpgradePrice() <= prisonersModel.GetPrisoners();
    }

    public IxdeniaNumber GetNextHelicarrierUpgradePrice(){
        return freedomFightersModel.GetNextHelicarrierUpgradePrice();
    }

    /// <summary>
    /// Unlike UpgradeFreedomFighter, this throws when prisoners are short. The price is subtracted
    /// before upgrading, so the pre-upgrade price is the one charged.
    /// </summary>
    public void UpgradeHelicarrier(){
        if (freedomFightersModel.GetNextHelicarrierUpgradePrice() > prisonersModel.GetPrisoners()){
            throw new UnityException();
        }

        prisonersModel.SubtractPrisoners(freedomFightersModel.GetNextHelicarrierUpgradePrice());
        freedomFightersModel.UpgradeHelicarrier();
    }

    public void AddAndShowRestOfModuleItems(){
        storeModel.AddAndShowRestOfModuleItems();
    }

    public void NextSectorFromButtonAfterClouds(){
        wavesAndSectorsModel.NextSectorFromButton();
    }
}
