/*
 * Estimates what the game earned while closed and applies it. The quit time stamped on each save
 * is compared with now, capped at the max idle time and fed to a GameState simulation, which
 * advances the boost timers by the same time. The player is first given back the saved money. The
 * simulated gain is added later through SetNewMoney, doubled if the welcome-back video was
 * watched. newGameState carries the result from CalculateAndSetProgress to that later call.
 */
using UnityEngine;
using System;

public class OfflineModel  {

    private GameState newGameState;

	public OfflineModel () {
	}

    /// <summary>
    /// Precedence: no quit time gives 0, then TEST_IDLE_TIME when positive, then the cheat time,
    /// then the real elapsed time.
    /// </summary>
    public float CalculateTimeOffline (bool useCheatIdleTime = false){ // NOTE: this has to be public, in order to let the model know that the time passed is enough to show the Welcome Back menu.
        if (StorageManager.data.lastQuitDateTime == null){
            return 0;
        }
        else if (ModelConfiguration.data.TEST_IDLE_TIME > 0){
            return ModelConfiguration.data.TEST_IDLE_TIME;
        }
        else if (useCheatIdleTime){
            return ModelConfiguration.data.CHEAT_IDLE_TIME;
        }
        else {
            return CalculateTimeSinceLastQuit();
        }
    }

    /// <summary>
    /// Uses local time. .Value throws InvalidOperationException when lastQuitDateTime is null, so
    /// callers check it first.
    /// </summary>
    public static float CalculateTimeSinceLastQuit(){
        TimeSpan timeSpan = DateTime.Now - StorageManager.data.lastQuitDateTime.Value;
        float timeOffline = (float)timeSpan.TotalSeconds;
        return timeOffline;
    }

    public void CalculateAndSetOfflineProgress(bool useCheatIdleTime = false){ // gets called BEFORE the model starts to create waves.
        float timeOffline = CalculateTimeOffline(useCheatIdleTime);
        Proxy.instance.OnOfflineTimeCalculated(timeOffline);

        CalculateAndSetProgress(timeOffline);
    }

    public void CalculateAndSetProgress(float time, bool showMenu = true){
        GameState lastGameState = GetLastGameState();
        newGameState = CalculateGameState(lastGameState, time);

        IxdeniaNumber moneyEarned = newGameState.GetMoney() - lastGameState.GetMoney();
        int sectorsAdvanced = newGameState.GetSector() - lastGameState.GetSector();

        // Money goes back to the saved amount here. The gain is applied once the player has chosen
        // in the menu, or at once in the else branch.
        Model.instance.SetPostOfflineMoney(lastGameState.GetMoney());

        // When nothing was earned, the time is too short or the menu is off, the gain is applied
        // right away without doubling.
        if (showMenu && time > ModelConfiguration.data.MIN_TIME_OFFLINE_TO_SHOW_WELCOME_BACK_MENU && moneyEarned > 0){
            WelcomeBackMenu.instance.SetParameters(time, moneyEarned, sectorsAdvanced);
            WelcomeBackMenu.instance.Show();
        }
        else {
            OnNoDoubleEarnings();
        }

        Proxy.instance.OnMoneyAddedStatTracker(moneyEarned);

        // needed for the boss wave (and any advanced wave, in that case it's not needed but it doesn't hurt) to start in the correct wave:
        Model.instance.GetWavesAndSectorsModel().SetPostOfflineSector(newGameState.GetSector());
    }

    public void AfterDoubleEarningsVideo(){
        SetNewMoney(true);
    }

    public void OnNoDoubleEarnings(){
        SetNewMoney(false);
    }

    private void SetNewMoney(bool doubleEarnings){
        // The gain is measured against the stored money, the same value GetLastGameState started
        // from.
        IxdeniaNumber moneyEarned = newGameState.GetMoney() - StorageManager.data.money;

        if (doubleEarnings){
            moneyEarned *= 2;
        }

        Model.instance.SetPostOfflineMoney(StorageManager.data.money + moneyEarned);
    }

    private GameState GetLastGameState(){
        IxdeniaNumber money;

        try {
            money = StorageManager.data.money;
        }
        catch {
            throw new UnityException("Error when setting last game state, StorageManager.data.money=" + StorageManager.data.money);
        }

        var gameState = new GameState(money, StorageManager.data.sector, StorageManager.data.isAutonextSectorOn);
        return gameState;
    }

    public static float GetMaxIdleTime(){
        float time = ModelConfiguration.data.MAX_IDLE_TIME;

        time = Model.instance.GetFreedomFightersModel().Operate(time, FreedomFighterBuffType.MaxIdleTime).GetFloat();

        return time;
    }

    /// <summary>
    /// The boosts' timers run with the simulated time, unless advanceBoosts is false.
    /// </summary>
    private GameState CalculateGameState(GameState lastGameState, float timeElapsed, bool advanceBoosts = true){
        // Elapsed time is capped at GetMaxIdleTime, so longer absences earn no more.
        if (timeElapsed > GetMaxIdleTime()){ // limited to the max idle time
            timeElapsed = GetMaxIdleTime();
        }

        GameState gameState = new GameState(lastGameState);
        int loopCounter = 0;

        if (gameState.CalculateDPS() > 0){
            if (gameState.IsAutonextSectorOn()){ // autonext on
                float timeElapsedCounter = timeElapsed;

                // Example: 100 seconds with each sector taking 40 completes two sectors (counter
                // 60, then 20). The third pass adds partial earnings, and the counter drops to
                // −20, which ends the loop.
                while (timeElapsedCounter > 0){
                    float timeToCompleteCurrentSector = gameState.CalculateTimeToCompleteCurrentSector();
                    if (timeElapsedCounter >= timeToCompleteCurrentSector){
                        gameState.AddCurrentSectorEarnings();
                        gameState.AdvanceOneSector();
                    }
                    else { // last sector
                        gameState.AddMoneyMadePartiallyCompletingCurrentSector(timeElapsedCounter);
                    }

                    timeElapsedCounter -= timeToCompleteCurrentSector;

                    if (advanceBoosts){
                        // Adding min(counter, 0) trims the last step to the time actually left: in
                        // the example above, 40 − 20 = 20 seconds.
                        Model.instance.GetBoostsModel().AdvanceOfflineTime(timeToCompleteCurrentSector + Mathf.Min(timeElapsedCounter, 0f));
                    }

                    loopCounter++;
                    // The loop stops after 1000 passes even if time remains.
                    if (loopCounter > 1000){
                        break;
                    }
                }
            }
            else { // autonext off
                // With autonext off, the whole time is spent repeating the current sector.
                gameState.AddCurrentSectorRepeatEarnings(timeElapsed);
                if (advanceBoosts){
                    Model.instance.GetBoostsModel().AdvanceOfflineTime(timeElapsed);
                }
            }
        }
        else if (advanceBoosts) {
            Model.instance.GetBoostsModel().AdvanceOfflineTime(timeElapsed);
        }

        return gameState;
    }

    public void SetStorageVariables(){
        StorageManager.data.lastQuitDateTime = DateTime.Now;
    }

    /// <summary>
    /// An estimate: the boosts' timers are left as they are.
    /// </summary>
    public IxdeniaNumber GetHypoteticalEarnings(float time){
        // Simulates from live money, sector and autonext without advancing boost timers, and the
        // result does not change newGameState.
        GameState currentGameState = new GameState(
            Model.instance.GetMoney(), 
            Model.instance.GetSector(), 
            Model.instance.GetWavesAndSectorsModel().IsAutonextSectorOn()
        );
        GameState newGameState = CalculateGameState(currentGameState, time, false);

        IxdeniaNumber earnings = newGameState.GetMoney() - Model.instance.GetMoney();
        return earnings;
    }
}
