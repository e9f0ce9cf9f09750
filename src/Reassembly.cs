/*
 * Holds one cumulative reassembly stage: three multipliers starting at 1, a module slot sum
 * starting at 0, and a bought flag. Operate applies the matching field only while the stage is
 * bought, so an unbought stage leaves values unchanged. AOE uses the square root of its
 * multiplier, so a multiplier of 4 doubles the value. PrestigeReset clears the flag and keeps the
 * built values.
 */
using UnityEngine;

public class Reassembly
{
    public float damageMultiplier;
    public float speedMultiplier;
    public float aoeMultiplier;
    /// <summary>
    /// Left at the float default of 0 because slot values add rather than multiply.
    /// </summary>
    public float moduleSlotsSum;
    private bool isBought;

    public Reassembly()
    {
        damageMultiplier = 1;
        speedMultiplier = 1;
        aoeMultiplier = 1;
    }

    public override string ToString() {
        return "damage: " + damageMultiplier + ", speed: " + speedMultiplier + ", aoe: " + aoeMultiplier;
    }

    public IxdeniaNumber Operate(IxdeniaNumber value, ReassemblyBuffType buffType)
    {
        if (isBought)
        {
            if (buffType == ReassemblyBuffType.Damage)
            {
                value *= damageMultiplier;
            }
            else if (buffType == ReassemblyBuffType.Speed)
            {
                value *= speedMultiplier;
            }
            else if (buffType == ReassemblyBuffType.AOE)
            {
                value *= Mathf.Sqrt(aoeMultiplier);
            }
            else if (buffType == ReassemblyBuffType.ModuleSlots)
            {
                value += moduleSlotsSum;
            }
            else
            {
                throw new UnityException();
            }
        }

        return value;
    }

    public void PrestigeReset()
    {
        isBought = false;
    }

    public void Buy()
    {
        isBought = true;
    }

    public bool IsBought()
    {
        return isBought;
    }
}
