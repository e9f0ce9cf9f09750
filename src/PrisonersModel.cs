/*
 * Holds the prisoner count, loaded from StorageManager.data in PostInit and written back by
 * SetStorageVariables. Every change passes through SetPrisoners, which also notifies
 * Proxy.instance.OnPrisonersChange. The prestige reward is computed in three steps: a configured
 * equation of the sector, then the freedom-fighter buff, then optional doubling. PrestigeReward
 * adds that reward to the count and records it in the stats tracker.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PrisonersModel : IxdeniaObject {

    private IxdeniaNumber prisoners;

    public PrisonersModel() {

    }

    public void PostInit() {
        SetPrisoners(StorageManager.data.prisoners);
    }

    public IxdeniaNumber GetPrisoners() {
        return prisoners;
    }

    public void AddPrisoners(IxdeniaNumber prisonersToAdd) {
        SetPrisoners(this.prisoners + prisonersToAdd);
    }

    public void SubtractPrisoners(IxdeniaNumber prisonersToSubtract) {
        SetPrisoners(this.prisoners - prisonersToSubtract);
    }

    /// <summary>
    /// The single write path: adds, subtracts, the cheat and loading all end here, so listeners
    /// hear every change.
    /// </summary>
    private void SetPrisoners(IxdeniaNumber prisoners) {
        this.prisoners = prisoners;
        Proxy.instance.OnPrisonersChange(this.prisoners);
    }

    public void CheatAddPrisoners() {
        // Doubling zero would stay zero, so from zero the configured CHEAT_PRISONERS amount is
        // added instead; otherwise the count doubles, so 50 becomes 100.
        if (this.prisoners == 0) {
            SetPrisoners(this.prisoners + ModelConfiguration.data.CHEAT_PRISONERS);
        } else {
            SetPrisoners(this.prisoners * 2);
        }
    }

    public void PrestigeReward(int sector, bool doubleReward)
    {
        IxdeniaNumber prisonersEarned = CalculatePrestigeReward(sector, doubleReward);

        AddPrisoners(prisonersEarned);
        StatsTracker.GetData().prisionersEarned += prisonersEarned;
    }

    public static IxdeniaNumber CalculatePrestigeReward(int sector, bool doubleReward) {
        IxdeniaNumber prisonersEarned;

        // Below the minimum prestige sector the base is 0, though it still goes through the
        // freedom-fighter buff and the doubling below.
        if (sector < ResetConfirmMenu.GetMinSectorToPrestige()) {
            prisonersEarned = 0;
        } else {
            string prestigeRewardEquation = ModelConfiguration.data.PRESTIGE_REWARD_EQUATION;
            Dictionary<string, IxdeniaNumber> prestigeRewardVariables = new Dictionary<string, IxdeniaNumber>();
            prestigeRewardVariables["sector"] = sector;
            prisonersEarned = IxdeniaUtils.ParseMathEquation(prestigeRewardEquation, prestigeRewardVariables);

            try
            {
                prisonersEarned = prisonersEarned.Floor();
            } catch (DivideByZeroException e) {
                throw e;
            }
        }

        prisonersEarned = Model.instance.GetFreedomFightersModel().Operate(prisonersEarned, FreedomFighterBuffType.PrestigeReward);

        if (doubleReward) {
            prisonersEarned *= 2;
        }

        return prisonersEarned;
    }

    public void SetStorageVariables()
    {
        StorageManager.data.prisoners = prisoners;
    }
}
