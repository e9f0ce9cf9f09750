/*
 * Holds a snapshot of money, sector and the auto-next flag, used to estimate what play over time
 * would earn. The copy constructor lets callers simulate on a separate instance. Sector time is
 * enemies per sector times the time to kill one enemy, from current weapon DPS and enemy HP, then
 * adjusted by boosts; cash amounts are scaled by boost cash factors. Any path that needs sector
 * time throws when DPS is zero.
 */
using UnityEngine;

public class GameState {
    IxdeniaNumber money;
    int sector;
    bool isAutonextSectorOn;

    public GameState(IxdeniaNumber money, int sector, bool isAutonextSectorOn) {
        this.money = money;
        this.sector = sector;
        this.isAutonextSectorOn = isAutonextSectorOn;
    }

    // copy constructor
    public GameState(GameState gameState) {
        this.money = gameState.money;
        this.sector = gameState.sector;
        this.isAutonextSectorOn = gameState.isAutonextSectorOn;
    }

    /// <summary>
    /// The DPS check runs before the multiplication, so a zero DPS throws instead of dividing by
    /// zero further down.
    /// </summary>
    public float CalculateTimeToCompleteCurrentSector() {
        if (CalculateDPS().Equals(IxdeniaNumber.ZERO)) {
            throw new UnityException("Calculating time to complete current sector when DPS is 0!");
        }
        float result = CalculateNumberOfEnemiesInSector(sector) * CalculateTimeToKillOneEnemy();
        result = Model.instance.GetBoostsModel().CalculateTimeToCompleteSector(result);
        return result;
    }

    void AddMoney(IxdeniaNumber money) {
        this.money += money;
    }

    /// <summary>
    /// A full sector's earnings are scaled by the cash factor for the time that sector takes.
    /// </summary>
    public void AddCurrentSectorEarnings() {
        IxdeniaNumber currentSectorMoneyEarnings = CalculateCurrentSectorEarnings();
        currentSectorMoneyEarnings *= Model.instance.GetBoostsModel().CalculateSectorCashFactor(CalculateTimeToCompleteCurrentSector());
        AddMoney(currentSectorMoneyEarnings);
    }

    public void AddMoneyMadePartiallyCompletingCurrentSector(float timeSpentInSector) {
        IxdeniaNumber moneyMadePartiallyCompletingSector = CalculateMoneyMadePartiallyCompletingCurrentSector(timeSpentInSector);
        moneyMadePartiallyCompletingSector *= Model.instance.GetBoostsModel().CalculateSectorCashFactor(CalculateTimeToCompleteCurrentSector());
        AddMoney(moneyMadePartiallyCompletingSector);
    }

    /// <summary>
    /// The repeat count is fractional: 100 per sector, 30 s elapsed and 10 s per sector add 300
    /// before boosts. Here the cash factor uses the elapsed time, not the sector time.
    /// </summary>
    public void AddCurrentSectorRepeatEarnings(float timeElapsed) {
        IxdeniaNumber currentSectorEarnings = CalculateCurrentSectorEarnings();
        IxdeniaNumber currentSectorRepeatCount = CalculateCurrentSectorRepeatCount(timeElapsed);
        IxdeniaNumber currentSectorRepeatEarnings = currentSectorEarnings * currentSectorRepeatCount;
        currentSectorRepeatEarnings *= Model.instance.GetBoostsModel().CalculateSectorCashFactor(timeElapsed);
        AddMoney(currentSectorRepeatEarnings);
    }

    IxdeniaNumber CalculateCurrentSectorEarnings() {
        IxdeniaNumber currentSectorEarnings = CalculateNumberOfEnemiesInSector(sector) * Model.instance.CalculateMoneyPerKillBase(sector);
        // The offline earnings factor is applied to every earnings path in this class.
        currentSectorEarnings *= ModelConfiguration.data.OFFLINE_EARNINGS_FACTOR;
        currentSectorEarnings *= Model.instance.CalculateModuleCashFactor();
        return currentSectorEarnings;
    }

    IxdeniaNumber CalculateMoneyMadePartiallyCompletingCurrentSector(float timeSpentInSector) {
        IxdeniaNumber currentSectorEarnings = CalculateCurrentSectorEarnings();
        IxdeniaNumber moneyMadePartiallyCompletingSector = currentSectorEarnings * GetSectorCompletionFactor(timeSpentInSector);
        return moneyMadePartiallyCompletingSector;
    }

    /// <summary>
    /// This is the fraction of the sector done: 5 s of a 20 s sector gives 0.25. It is not clamped,
    /// so more than the full time gives more than one sector's worth.
    /// </summary>
    IxdeniaNumber GetSectorCompletionFactor(float timeSpentInSector) {
        IxdeniaNumber timeToCompleteCurrentSector = CalculateTimeToCompleteCurrentSector();
        return timeSpentInSector / timeToCompleteCurrentSector;
    }

    /// <summary>
    /// Only the sector changes; money is untouched.
    /// </summary>
    public void AdvanceOneSector() {
        sector++;
    }

    public bool IsAutonextSectorOn() {
        return isAutonextSectorOn;
    }

    public IxdeniaNumber GetMoney() {
        return money;
    }

    public int GetSector() {
        return sector;
    }

    IxdeniaNumber CalculateCurrentSectorRepeatCount(IxdeniaNumber timeElapsed) {
        return timeElapsed / CalculateTimeToCompleteCurrentSector();
    }

    float CalculateNumberOfEnemiesInSector(int sector) {
        // Enemies per wave times waves in this sector.
        float result = ModelConfiguration.data.ENEMIES_PER_WAVE * Model.instance.GetWavesPerSector(sector);
        return result;
    }

    float CalculateTimeToKillOneEnemy() {
        if (CalculateDPS().Equals(IxdeniaNumber.ZERO)) {
            throw new UnityException("Calculating time to kill one enemy when DPS is 0!");
        }
        // With HP 500 and DPS 50 this gives 10 s per enemy.
        IxdeniaNumber result = CalculateEnemyHP() / CalculateDPS();
        // The kill time is capped at the maximum idle time, so very tough enemies cannot produce
        // an unbounded sector time.
        if (result > OfflineModel.GetMaxIdleTime()) {
            result = OfflineModel.GetMaxIdleTime();
        }
        return result.GetFloat();
    }

    public IxdeniaNumber CalculateDPS() {
        return Model.instance.GetWeaponsModel().CalculateTotalDps(false);
    }

    IxdeniaNumber CalculateEnemyHP() {
        return Model.instance.GetWavesAndSectorsModel().CalculateEnemyHP(sector);
    }
}
