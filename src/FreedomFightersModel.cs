/*
 * Holds one FreedomFighter for each FreedomFighterType value, builds them at construction and
 * looks them up by type for upgrades, prices and applying buffs. Levels live in the fighters and
 * are copied to storage only by SetStorageVariables. Helicarrier upgrades are also handled here,
 * but work on the stored level directly.
 */
using System;
using System.Collections.Generic;

public class FreedomFightersModel {
    Dictionary<FreedomFighterType, FreedomFighter> freedomFightersByType;

    public FreedomFightersModel() {
        freedomFightersByType = new Dictionary<FreedomFighterType, FreedomFighter>();
        // Each fighter gets its TYPE before FetchValues, which reads configuration and storage by
        // that type.
        foreach (FreedomFighterType type in IxdeniaUtils.GetEnumArray<FreedomFighterType>()) {
            FreedomFighter freedomFigher = new FreedomFighter();
            freedomFigher.TYPE = type;
            freedomFigher.FetchValues();
            freedomFightersByType[type] = freedomFigher;
        }
    }

    public static Array GetFreedomFighterTypesArray() {
        return IxdeniaUtils.GetEnumArray<FreedomFighterType>();
    }

    public static List<FreedomFighterType> GetFreedomFighterTypesList() {
        return IxdeniaUtils.GetEnumList<FreedomFighterType>();
    }

    public void PostInit() {
    }

    public void UpgradeFreedomFighter(FreedomFighterType type) {
        FreedomFighter freedomFighter = freedomFightersByType[type];
        freedomFighter.Upgrade();

        // The proxy is notified after the fighter's own buff-specific notifications have run.
        Proxy.instance.OnFreedomFighterChange(freedomFighter);
    }

    /// <summary>
    /// For an unbought fighter this returns UNLOCK_PRICE, the same value as the fighter's own
    /// level-0 branch.
    /// </summary>
    public IxdeniaNumber GetNextUpgradePrice(FreedomFighterType type) {
        FreedomFighter freedomFighter = freedomFightersByType[type];
        if (freedomFighter.IsBought()) {
            return freedomFighter.GetNextUpgradePrice();
        }
        return freedomFighter.UNLOCK_PRICE;
    }

    /// <summary>
    /// Matching bought fighters are chained in the order of the dictionary's values. Mixing Add and
    /// Multiply makes that order matter: 10 with +2 then x3 gives 36, but x3 then +2 gives 32.
    /// </summary>
    public IxdeniaNumber Operate(IxdeniaNumber number, FreedomFighterBuffType buffType) {
        foreach (FreedomFighter freedomFighter in freedomFightersByType.Values) {
            if (freedomFighter.BUFF.Equals(buffType) && freedomFighter.IsBought()) {
                number = freedomFighter.Operate(number);
            }
        }

        return number;
    }

    public FreedomFighter GetFreedomFighter(FreedomFighterType type) {
        return freedomFightersByType[type];
    }

    public Dictionary<FreedomFighterType, FreedomFighter> GetFreedomFightersByType() {
        return freedomFightersByType;
    }

    /// <summary>
    /// This only writes levels into storage data; it does not call StorageManager.Store.
    /// </summary>
    public void SetStorageVariables() {
        foreach (FreedomFighterType type in IxdeniaUtils.GetEnumArray<FreedomFighterType>()) {
            StorageManager.data.freedomFighterLevelsByType[type] = freedomFightersByType[type].GetLevel();
        }
    }

    /// <summary>
    /// "Previous" follows enum order. The first type never has a previous fighter, so it returns
    /// false.
    /// </summary>
    public bool IsPreviousFreedomFighterEnlisted(FreedomFighterType freedomFighterType) {
        List<FreedomFighterType> types = GetFreedomFighterTypesList();
        int index = types.IndexOf(freedomFighterType);
        if (index == 0) {
            return false;
        }

        FreedomFighterType previousFreedomFighterType = types[index - 1];
        return GetFreedomFighter(previousFreedomFighterType).IsBought();
    }

    public IxdeniaNumber GetNextHelicarrierUpgradePrice() {
        int currentLevel = StorageManager.data.helicarrierLevel;
        int nextLevel = currentLevel + 1;
        // The key is built from the next level: at level 2 it reads "HELICARRIER_LEVEL_3_PRICE".
        IxdeniaNumber nextPrice = ModelConfiguration.data.GetValueByName<float>("HELICARRIER_LEVEL_" + nextLevel + "_PRICE");
        return nextPrice;
    }

    public void UpgradeHelicarrier() {
        // The new level is saved at once and then passed on to listeners.
        StorageManager.data.helicarrierLevel++;
        StorageManager.Store();
        Proxy.instance.OnHelicarrierUpgraded(StorageManager.data.helicarrierLevel);
    }
}
