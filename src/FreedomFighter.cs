/*
 * Models one freedom fighter, a bought and upgradable buff, from a configuration row keyed by TYPE
 * and from the level saved in storage. TYPE must be assigned before FetchValues, which fills every
 * other field. A level of 0 means the fighter is not yet bought. Prices and benefits come either
 * from equation strings in the configuration or from built-in formulas, and a model configuration
 * flag picks which. Operate applies the current benefit to a number using the configured
 * operation, and Upgrade raises the level and notifies the models that depend on this buff.
 */
using UnityEngine;
using System.Collections.Generic;

public class FreedomFighter {
    public FreedomFighterType TYPE;
    public string NAME;
    public FreedomFighterBuffType BUFF;
    public int UNLOCK_PRICE;
    public int MAX_LEVEL;
    /// <summary>
    /// Starts true, but FetchValues always overwrites it from the model configuration.
    /// </summary>
    bool USE_EQUATIONS = true;
    FreedomFighterOperation OPERATION;
    FreedomFighterAccumulator ACCUMULATOR;
    float BASE_BENEFIT;
    float BENEFIT_FACTOR;
    string BENEFIT_EQUATION;
    int BASE_UPGRADE_PRICE;
    string UPGRADE_PRICE_EQUATION;
    /// <summary>
    /// Current level: 0 means not bought. It is loaded from storage in FetchValues and raised only
    /// by Upgrade.
    /// </summary>
    int level;

    /// <summary>
    /// Every column is read from the configuration row named TYPE.ToString(), so TYPE must already
    /// be set.
    /// </summary>
    public void FetchValues() {
        NAME = Localization.GetText("FF_NAME_" + TYPE, true);
        UNLOCK_PRICE = GetInt("UNLOCK_PRICE");
        BUFF = IxdeniaUtils.GetEnumFromString<FreedomFighterBuffType>(GetString("BUFF"));
        OPERATION = IxdeniaUtils.GetEnumFromString<FreedomFighterOperation>(GetString("OPERATION"));
        BASE_BENEFIT = GetFloat("BASE_BENEFIT");
        BENEFIT_FACTOR = GetFloat("BENEFIT_FACTOR");
        BENEFIT_EQUATION = GetString("BENEFIT_EQUATION");
        BASE_UPGRADE_PRICE = GetInt("BASE_UPGRADE_PRICE");
        UPGRADE_PRICE_EQUATION = GetString("UPGRADE_PRICE_EQUATION");
        MAX_LEVEL = GetInt("MAX_LEVEL");
        ACCUMULATOR = IxdeniaUtils.GetEnumFromString<FreedomFighterAccumulator>(GetString("ACCUMULATOR"));
        // The Dictionary indexer throws KeyNotFoundException if storage has no entry for this
        // type.
        level = StorageManager.data.freedomFighterLevelsByType[TYPE];
        // This is an exact string comparison: any value other than "true", including "True",
        // selects the built-in formulas.
        USE_EQUATIONS = ModelConfiguration.data.USE_FREEDOM_FIGHTER_EQUATIONS == "true";
    }

    /// <summary>
    /// All three helpers read the same row, TYPE.ToString(), and take the column name from the
    /// caller.
    /// </summary>
    string GetString(string columnName) {
        return FreedomFightersConfiguration.data.GetString(TYPE.ToString(), columnName);
    }

    int GetInt(string columnName) {
        return FreedomFightersConfiguration.data.GetInt(TYPE.ToString(), columnName);
    }

    float GetFloat(string columnName) {
        return FreedomFightersConfiguration.data.GetFloat(TYPE.ToString(), columnName);
    }

    /// <summary>
    /// Neither MAX_LEVEL nor the price is checked here, and nothing is saved; the level reaches
    /// storage only through the model's SetStorageVariables.
    /// </summary>
    public void Upgrade() {
        ++level;

        Model.instance.GetAchievementsModel().IncreaseCount(AchievementType.FreedomFightersUpgraded, 1);
        if (BUFF.Equals(FreedomFighterBuffType.MaxOverdrive)) {
            Proxy.instance.OnOverdriveFreedomFighterChange();
        }
        // Every damage-related buff refreshes damage. FiringSpeed and both critical buffs then
        // also get their own specific notification below.
        if (BUFF.Equals(FreedomFighterBuffType.AoeRadius) || BUFF.Equals(FreedomFighterBuffType.CriticalChance) || BUFF.Equals(FreedomFighterBuffType.CriticalDamage) || BUFF.Equals(FreedomFighterBuffType.Damage) || BUFF.Equals(FreedomFighterBuffType.FiringSpeed) || BUFF.Equals(FreedomFighterBuffType.PrimaryTurretDamage)) {
            Model.instance.GetWeaponsModel().OnDamageFreedomFighterChange();
        }
        if (BUFF.Equals(FreedomFighterBuffType.FiringSpeed)) {
            Model.instance.GetWeaponsModel().OnFiringSpeedFreedomFighterChange();
        } else if (BUFF.Equals(FreedomFighterBuffType.CriticalChance)) {
            Model.instance.GetWeaponsModel().OnCriticalChanceFreedomFighterChange();
        } else if (BUFF.Equals(FreedomFighterBuffType.CriticalDamage)) {
            Model.instance.GetWeaponsModel().OnCriticalDamageFreedomFighterChange();
        } else if (BUFF.Equals(FreedomFighterBuffType.WeaponUpgradePrice)) {
            Model.instance.GetWeaponsModel().OnWeaponUpgradePriceFreedomFighterChange();
        }
    }

    public bool IsBought() {
        return level > 0;
    }

    /// <summary>
    /// An unbought fighter costs UNLOCK_PRICE. Otherwise the price is that of the level being
    /// bought, which is level + 1.
    /// </summary>
    public IxdeniaNumber GetNextUpgradePrice() {
        if (level == 0) {
            return UNLOCK_PRICE;
        }

        if (USE_EQUATIONS) {
            Dictionary<string, IxdeniaNumber> equationVariables = new Dictionary<string, IxdeniaNumber>();
            equationVariables["BASE_UPGRADE_PRICE"] = BASE_UPGRADE_PRICE;
            equationVariables["currentLevel"] = level + 1;

            // The equation result is floored to a whole price.
            IxdeniaNumber result = IxdeniaUtils.ParseMathEquation(UPGRADE_PRICE_EQUATION, equationVariables).Floor();
            return result;
        } else {
            // This formula is not floored: with a base of 100 at level 1 it gives 100 * 1.3^2 =
            // 169.
            IxdeniaNumber result = BASE_UPGRADE_PRICE * Mathf.Pow(1.3f, level + 1);
            return result;
        }
    }

    /// <summary>
    /// An unbought fighter is computed as level 1, so its benefit can be shown before purchase. The
    /// local variable level shadows the field.
    /// </summary>
    public IxdeniaNumber GetBenefit() {
        float level;
        if (this.level == 0) {
            level = 1;
        } else {
            level = this.level;
        }

        if (USE_EQUATIONS) {
            Dictionary<string, IxdeniaNumber> equationVariables = new Dictionary<string, IxdeniaNumber>();
            equationVariables["BASE_BENEFIT"] = BASE_BENEFIT;
            equationVariables["currentLevel"] = level;

            IxdeniaNumber result = IxdeniaUtils.ParseMathEquation(BENEFIT_EQUATION, equationVariables);
            return result;
        } else {
            IxdeniaNumber result;
            if (ACCUMULATOR.Equals(FreedomFighterAccumulator.Product)) {
                // This formula is linear. With base 2, factor 0.5 and level 3 it gives 2 + 0.5 * 2
                // = 3.
                result = BASE_BENEFIT + BENEFIT_FACTOR * (level - 1);
            } else if (ACCUMULATOR.Equals(FreedomFighterAccumulator.Power)) {
                // This formula is geometric. With base 2, factor 1.5 and level 3 it gives 2 *
                // 1.5^2 = 4.5.
                result = BASE_BENEFIT * Mathf.Pow(BENEFIT_FACTOR, level - 1);
            } else {
                // Throws for any accumulator other than Product or Power, and only when equations
                // are off.
                throw new UnityException();
            }
            return result;
        }
    }

    public int GetLevel() {
        return level;
    }

    /// <summary>
    /// Ownership is not checked here; FreedomFightersModel.Operate skips fighters that are not
    /// bought.
    /// </summary>
    public IxdeniaNumber Operate(IxdeniaNumber number) {
        IxdeniaNumber result;
        if (OPERATION.Equals(FreedomFighterOperation.Multiply)) {
            result = number * GetBenefit();
        } else if (OPERATION.Equals(FreedomFighterOperation.Add)) {
            result = number + GetBenefit();
        } else if (OPERATION.Equals(FreedomFighterOperation.Subtract)) {
            result = number - GetBenefit();
        } else {
            throw new UnityException();
        }
        return result;
    }

    /// <summary>
    /// Gives the display symbol matching Operate, and throws for any other operation.
    /// </summary>
    public string GetOperationChar() {
        if (OPERATION.Equals(FreedomFighterOperation.Multiply)) {
            return "x";
        }
        if (OPERATION.Equals(FreedomFighterOperation.Add)) {
            return "+";
        }
        if (OPERATION.Equals(FreedomFighterOperation.Subtract)) {
            return "-";
        }
        throw new UnityException("operation " + OPERATION);
    }

}
