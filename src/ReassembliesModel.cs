/*
 * Builds, for every weapon type, a table of cumulative reassembly stages keyed by the weapon level
 * each stage requires, and answers buff, purchase and description queries against it. A weapon's
 * active stage is the one with the highest requirement at or below its level; if that stage is
 * unbought, the stage reached at one level lower applies instead. Stage data comes from
 * ReassembliesConfiguration: level requirements under LevelRequirement and one equation per weapon
 * type and stage, keyed R1, R2 and so on. Buying marks the stored Reassembly object and notifies
 * Proxy and the weapons model.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class ReassembliesModel
{
    /**
	 * Level of the weapon, not the tier
	 **/
    private Dictionary<WeaponType, Dictionary<int, Reassembly>> reassembliesByLevelByWeaponType;

    public ReassembliesModel()
    {
        reassembliesByLevelByWeaponType = new Dictionary<WeaponType, Dictionary<int, Reassembly>>();

        foreach (WeaponType weaponType in WeaponsModel.GetWeaponTypesArray())
        {
            reassembliesByLevelByWeaponType[weaponType] = new Dictionary<int, Reassembly>();

            // Stage i folds in the equations of stages 1 through i, so later lookups need only the
            // single highest stage. Multipliers multiply and slots add: equations DMG*2 and
            // DMG*1.5 give stage 2 a damageMultiplier of 3.
            for (int i = 1; i <= ModelConfiguration.data.REASSEMBLIES_COUNT; i++)
            {
                Reassembly reassembly = new Reassembly();

                for (int j = 1; j <= i; j++)
                {
                    string equation = GetEquation(weaponType, j);
                    ReassemblyBuffType buff = GetBuff(equation);
                    float value = GetValue(equation);

                    if (buff == ReassemblyBuffType.Damage)
                    {
                        reassembly.damageMultiplier *= value;
                    }
                    else if (buff == ReassemblyBuffType.Speed)
                    {
                        reassembly.speedMultiplier *= value;
                    }
                    else if (buff == ReassemblyBuffType.AOE)
                    {
                        reassembly.aoeMultiplier *= value;
                    }
                    else if (buff == ReassemblyBuffType.ModuleSlots)
                    {
                        reassembly.moduleSlotsSum += value;
                    }
                    else
                    {
                        throw new UnityException();
                    }
                }

                int levelRequirement = GetReassemblyLevelRequirement(i);
                // Keyed by level requirement, not by stage number; two stages with the same
                // requirement would leave only the later one in the table.
                reassembliesByLevelByWeaponType[weaponType][levelRequirement] = reassembly;
            }
        }
    }

    /// <summary>
    /// Tags are checked in the order DMG, SPD, AOE, SLT, so the first match wins; an equation with
    /// none of them throws.
    /// </summary>
    private ReassemblyBuffType GetBuff(string equation)
    {
        if (equation.Contains("DMG"))
        {
            return ReassemblyBuffType.Damage;
        }
        else if (equation.Contains("SPD"))
        {
            return ReassemblyBuffType.Speed;
        }
        else if (equation.Contains("AOE"))
        {
            return ReassemblyBuffType.AOE;
        }
        else if (equation.Contains("SLT"))
        {
            return ReassemblyBuffType.ModuleSlots;
        }
        else
        {
            throw new UnityException();
        }
    }

    /// <summary>
    /// The number is the text after the first plus sign, or else after the first asterisk, parsed
    /// with the invariant culture so a decimal point reads the same in every locale: SLT+1 gives 1
    /// and DMG*1.5 gives 1.5. An equation with neither sign leaves no second piece and fails.
    /// </summary>
    private float GetValue(string equation)
    {
        if (equation.Contains("+"))
        {
            return float.Parse(equation.Split('+')[1], CultureInfo.InvariantCulture);
        }
        else
        {
            return float.Parse(equation.Split('*')[1], CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Returns value unchanged for a level 0 weapon or for a level below the first requirement.
    /// Otherwise the current stage applies; if it is unbought, the stage reached at level - 1 is
    /// used, or value is returned unchanged when level - 1 is below the first requirement. Example
    /// with requirements 10 and 20: at level 20 with stage 2 unbought, level 19 maps to requirement
    /// 10, so stage 1's multipliers apply.
    /// </summary>
    public IxdeniaNumber Operate(IxdeniaNumber value, ReassemblyBuffType buffType, WeaponType weaponType)
    {
        int weaponLevel = Model.instance.GetWeaponsModel().GetWeaponModel(weaponType).GetLevel();

        if (weaponLevel == 0)
        {
            return value;
        }

        int lastReassemblyLevelRequirement = GetWeaponLastReassemblyLevelRequirement(weaponLevel);

        if (lastReassemblyLevelRequirement == 0)
        {
            return value;
        }

        Reassembly reassemblyToBuff = GetCurrentReassembly(weaponType);

        if (!reassemblyToBuff.IsBought()) {
            int previousReassemblyLevelRequirement = GetWeaponLastReassemblyLevelRequirement(weaponLevel - 1);

            if (previousReassemblyLevelRequirement == 0) {
                return value;
            } else {
                reassemblyToBuff = GetPreviousReassembly(weaponType);
            }

            
        }

        value = reassemblyToBuff.Operate(value, buffType);

        return value;
    }

    private Reassembly GetCurrentReassembly(WeaponType weaponType)
    {
        int weaponLevel = Model.instance.GetWeaponsModel().GetWeaponModel(weaponType).GetLevel();

        return GetReassembly(weaponType, weaponLevel);
    }

    private Reassembly GetPreviousReassembly(WeaponType weaponType) {
        int weaponLevel = Model.instance.GetWeaponsModel().GetWeaponModel(weaponType).GetLevel();

        return GetReassembly(weaponType, weaponLevel - 1);
    }

    /// <summary>
    /// Returns null for level 0 or for any level below the first requirement; otherwise the stage
    /// whose requirement is the highest one not above weaponLevel, so all levels between two
    /// requirements share a stage.
    /// </summary>
    private Reassembly GetReassembly(WeaponType weaponType, int weaponLevel)
    {
        if (weaponLevel == 0)
        {
            return null;
        }

        int lastReassemblyLevelRequirement = GetWeaponLastReassemblyLevelRequirement(weaponLevel);

        if (lastReassemblyLevelRequirement == 0)
        {
            return null;
        }

        if (!reassembliesByLevelByWeaponType.ContainsKey(weaponType))
        {
            throw new UnityException("reassembliesByLevelByWeaponType doesn't contain key " + weaponType);
        }

        Dictionary<int, Reassembly> reassembliesByLevel = reassembliesByLevelByWeaponType[weaponType];

        if (!reassembliesByLevel.ContainsKey(lastReassemblyLevelRequirement))
        {
            throw new UnityException("reassembliesByLevel doesn't contain key " + lastReassemblyLevelRequirement);
        }

        Reassembly reassemblyToBuff = reassembliesByLevel[lastReassemblyLevelRequirement];

        return reassemblyToBuff;
    }

    /// <summary>
    /// Scans stages upward and returns the requirement of the stage just before the first one that
    /// exceeds weaponLevel, 0 when stage 1 already exceeds it, or the last stage's requirement when
    /// none does. The scan relies on requirements rising with stage number. Example with
    /// requirements 10, 20, 30: level 25 gives 20, level 5 gives 0, level 40 gives 30.
    /// </summary>
    private int GetWeaponLastReassemblyLevelRequirement(int weaponLevel)
    {
        for (int i = 1; i <= ModelConfiguration.data.REASSEMBLIES_COUNT; i++)
        {
            int reassemblyLevelRequirement = GetReassemblyLevelRequirement(i);

            if (reassemblyLevelRequirement > weaponLevel)
            {
                if (i == 1)
                {
                    return 0;
                }
                else
                {
                    return GetReassemblyLevelRequirement(i - 1);
                }
            }
        }

        return GetReassemblyLevelRequirement(ModelConfiguration.data.REASSEMBLIES_COUNT);
    }

    /// <summary>
    /// Returns a stage number rather than a requirement. A stage whose requirement equals
    /// weaponLevel also stops the scan while the current stage exists and is unbought, so that
    /// stage isn't counted until it is bought. Example with requirements 10 and 20 at level 20: the
    /// result is 1 while stage 2 is unbought and 2 once it is bought.
    /// </summary>
    private int GetWeaponLastReassemblyNumber(WeaponType weaponType, int weaponLevel)
    {
        for (int i = 1; i <= ModelConfiguration.data.REASSEMBLIES_COUNT; i++)
        {
            int reassemblyLevelRequirement = GetReassemblyLevelRequirement(i);

            // The bought check always looks at the weapon's actual current level, not at the
            // weaponLevel argument; below the first stage nothing waits to be bought.
            if (reassemblyLevelRequirement > weaponLevel
                || (reassemblyLevelRequirement == weaponLevel && GetCurrentReassembly(weaponType) != null && !IsCurrentReassemblyBought(weaponType)))
            {
                if (i == 1)
                {
                    return 0;
                }
                else
                {
                    return i - 1;
                }
            }
        }

        return ModelConfiguration.data.REASSEMBLIES_COUNT;
    }

    /// <summary>
    /// Read from configuration on every call, using LevelRequirement and the key R followed by the
    /// stage number.
    /// </summary>
    private int GetReassemblyLevelRequirement(int reassemblyNumber)
    {
        return ReassembliesConfiguration.data.GetInt("LevelRequirement", "R" + reassemblyNumber);
    }

    /// <summary>
    /// Buyable only when the level is exactly a requirement and that stage is unbought. The level
    /// check comes first because below the first requirement the current stage is null, and the
    /// &amp;&amp; then skips IsCurrentReassemblyBought.
    /// </summary>
    public bool IsReassemblyBuyable(WeaponType weaponType)
    {
        return IsAtReassemblyLevel(weaponType) && !IsCurrentReassemblyBought(weaponType);
    }

    private bool IsAtReassemblyLevel(WeaponType weaponType)
    {
        return IsAtReassemblyLevel(weaponType, GetWeaponLevel(weaponType));
    }

    /**
	 * weaponLevel isn't the weapon.GetLevel(), but the one for which we want to know if it's a reassembly level or not
	 **/
    public bool IsAtReassemblyLevel(WeaponType weaponType, int weaponLevel)
    {
        // True only when weaponLevel equals a requirement exactly, not when it merely exceeds one.
        return reassembliesByLevelByWeaponType[weaponType].ContainsKey(weaponLevel);
    }

    public bool IsReassemblyBought(WeaponType weaponType, int weaponLevel)
    {
        // A weaponLevel of 0, or one below the first requirement, gives a null stage here, so
        // callers pass levels at or above that requirement.
        return GetReassembly(weaponType, weaponLevel).IsBought();
    }

    public bool IsCurrentReassemblyBought(WeaponType weaponType)
    {
        Reassembly lastReassembly = GetCurrentReassembly(weaponType);

        return lastReassembly.IsBought();
    }

    private int GetWeaponLevel(WeaponType weaponType)
    {
        int weaponLevel = Model.instance.GetWeaponModel(weaponType).GetLevel();

        return weaponLevel;
    }

    /// <summary>
    /// The weapon must be at or past the first requirement, or the current stage is null. The stage
    /// number is computed after Buy so the just-bought stage counts: at requirement level 20 it
    /// reports 2 rather than 1.
    /// </summary>
    public void ReassembleWeapon(WeaponType weaponType)
    {
        Reassembly reassembly = GetCurrentReassembly(weaponType);
        reassembly.Buy();

        int reassemblyNumber = GetWeaponLastReassemblyNumber(weaponType, GetWeaponLevel(weaponType));
        Proxy.instance.OnWeaponReassembled(weaponType, reassemblyNumber);

        Model.instance.GetWeaponsModel().OnWeaponReassembled(weaponType);
    }

    private string GetEquation(WeaponType weaponType, int reassemblyLevel)
    {
        if (reassemblyLevel == 0)
        {
            throw new UnityException("reassemblyLevel == 0");
        }

        return ReassembliesConfiguration.data.GetString(weaponType.ToString(), "R" + reassemblyLevel);
    }

    /// <summary>
    /// Looks at level + 1 to preview the stage being worked toward. With requirements 10 and 20 and
    /// stage 1 bought, level 19 gives stage 2, and so does level 20 while stage 2 is unbought;
    /// where the stage number comes out 0, GetEquation throws.
    /// </summary>
    private ReassemblyBuffType GetBuyableReassemblyBuff(WeaponType weaponType)
    {
        int weaponLevel = GetWeaponLevel(weaponType);
        int reassemblyNumber = GetWeaponLastReassemblyNumber(weaponType, weaponLevel + 1);
        string equation = GetEquation(weaponType, reassemblyNumber);
        ReassemblyBuffType buff = GetBuff(equation);

        return buff;
    }

    private ReassemblyBuffType GetReassemblyBuff(WeaponType weaponType, int reassemblyNumber)
    {
        string equation = GetEquation(weaponType, reassemblyNumber);
        ReassemblyBuffType buff = GetBuff(equation);

        return buff;
    }

    public float GetReassemblyValue(WeaponType weaponType, int reassemblyNumber)
    {
        string equation = GetEquation(weaponType, reassemblyNumber);
        float value = GetValue(equation);

        return value;
    }

    public float GetBuyableReassemblyValue(WeaponType weaponType)
    {
        int weaponLevel = GetWeaponLevel(weaponType);
        int reassemblyNumber = GetWeaponLastReassemblyNumber(weaponType, weaponLevel + 1);
        string equation = GetEquation(weaponType, reassemblyNumber);
        float value = GetValue(equation);

        return value;
    }

    /// <summary>
    /// Compares against the stage reached at the current level, so a stage whose requirement equals
    /// the current level counts only once it is bought.
    /// </summary>
    public bool HasReassembly(WeaponType weaponType, int reassemblyNumber)
    {
        int lastReassemblyNumber = GetWeaponLastReassemblyNumber(weaponType, GetWeaponLevel(weaponType));

        return lastReassemblyNumber >= reassemblyNumber;
    }

    /// <summary>
    /// Buys each unbought stage up to maxLevel and reports the stage the weapon has reached.
    /// </summary>
    public void BuyAllReassembliesUpTo(WeaponType weaponType, int maxLevel)
    {
        // Keys are level requirements, so maxLevel is compared with levels, not stage numbers. Buy
        // changes only the stage object, never the dictionary, so enumerating Keys while buying
        // stays valid. The reported stage number is recomputed from the weapon's current level
        // after each purchase.
        Dictionary<int, Reassembly> reassembliesByLevel = reassembliesByLevelByWeaponType[weaponType];

        foreach (int level in reassembliesByLevel.Keys) {
            if (level <= maxLevel && !IsReassemblyBought(weaponType, level)) {
                reassembliesByLevel[level].Buy();
                Proxy.instance.OnWeaponReassembled(weaponType, GetWeaponLastReassemblyNumber(weaponType, GetWeaponLevel(weaponType)));
            }
        }
    }

    public void SetAllReassembliesBoughtUpTo(WeaponType weaponType, int maxLevel) {
        Dictionary<int, Reassembly> reassembliesByLevel = reassembliesByLevelByWeaponType[weaponType];

        // Marks every stage up to maxLevel as bought, whether or not it already was, and sends no
        // notifications.
        foreach (int level in reassembliesByLevel.Keys) {
            if (level <= maxLevel) {
                reassembliesByLevel[level].Buy();
            }
        }
    }

    public int GetFirstReassemblyLevel()
    {
        return GetReassemblyLevelRequirement(1);
    }

    public string GetReassemblyDescription(WeaponType weaponType, int reassemblyNumber)
    {
        ReassemblyBuffType reassemblyBuff = GetReassemblyBuff(weaponType, reassemblyNumber);
        float reassemblyValue = GetReassemblyValue(weaponType, reassemblyNumber);

        string reassemblyDescription = GetReassemblyDescription(reassemblyBuff, reassemblyValue);

        return reassemblyDescription;
    }

    public string GetBuyableReassemblyDescription(WeaponType weaponType)
    {
        ReassemblyBuffType reassemblyBuff = GetBuyableReassemblyBuff(weaponType);
        float reassemblyValue = GetBuyableReassemblyValue(weaponType);

        string reassemblyDescription = GetReassemblyDescription(reassemblyBuff, reassemblyValue);

        return reassemblyDescription;
    }
    
    private string GetReassemblyDescription(ReassemblyBuffType reassemblyBuff, float reassemblyValue)
    {
        // Produces the localized buff text, a space, then x for multipliers or + for slots, then
        // the value; the float is formatted with the current culture, unlike the invariant parse
        // in GetValue.
        string value = GetBuffText(reassemblyBuff) + " " + GetSign(reassemblyBuff) + reassemblyValue;
        return value;
    }

    private string GetSign(ReassemblyBuffType buff)
    {
        string sign;

        if (buff == ReassemblyBuffType.ModuleSlots)
        {
            sign = "+";
        }
        else
        {
            sign = "x";
        }

        return sign;
    }

    private static string GetBuffText(ReassemblyBuffType buff)
    {
        if (buff == ReassemblyBuffType.Damage)
        {
            return Localization.GetText("DAMAGE");
        }
        else if (buff == ReassemblyBuffType.Speed)
        {
            return Localization.GetText("SPEED");
        }
        else if (buff == ReassemblyBuffType.AOE)
        {
            return Localization.GetText("AOE");
        }
        else if (buff == ReassemblyBuffType.ModuleSlots)
        {
            return Localization.GetText("MODULE_SLOTS");
        }
        else
        {
            throw new UnityException();
        }
    }

    /// <summary>
    /// Slot count comes from the summed module slot values, rounded down; 0 before the first stage.
    /// An unbought stage falls back to the stage reached one level lower, as in Operate.
    /// </summary>
    public int GetLastUnlockedModuleSlotIndex(WeaponType weaponType, int weaponLevel)
    {
        Reassembly reassembly = GetReassembly(weaponType, weaponLevel);

        if (reassembly != null && !reassembly.IsBought())
        {
            reassembly = GetReassembly(weaponType, weaponLevel - 1);
        }

        if (reassembly == null)
        {
            return 0;
        }
        else
        {
            // Example: stages with SLT+1 and SLT+0.5 give a sum of 1.5, so the index is 1.
            return Mathf.FloorToInt(reassembly.moduleSlotsSum);
        }

    }
}
