/*
 * Tracks the current sector, the highest unlocked sector, the waves left in the sector and the
 * autonext flag, and drives sector changes and wave creation through Proxy. SetSector is the
 * central transition: it handles zone background changes, unlock bookkeeping and button states,
 * then runs EffectivizeSectorChange, which spawns a new wave and resets the wave counter. When the
 * zone changes, that last step waits for the cloud transition. AdvanceWave counts waves down and
 * either moves on automatically or only unlocks the next sector. Boss sectors are multiples of
 * SECTORS_PER_BOSS and have one wave. State is loaded from StorageManager in PostInit and
 * LoadSector and written back by SetStorageVariables.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WavesAndSectorsModel : IxdeniaBehaviour {

    private WaveData currentWaveData;
    private int sector;
    private bool isAutonextSectorOn;
    private IxdeniaNumber currentWaveHP;
    private int lastUnlockedSector;
    private int wavesUntilNextSector;

    public WavesAndSectorsModel() {

	}

    public void PostInit() {
        SetInitialValues();
    }

    /// <summary>
    /// Moves up one sector with no clouds sound, then sets the wave counter and notifies at once.
    /// Unlike NextSector, it doesn't compare against lastUnlockedSector.
    /// </summary>
    public void NextSectorFromButton() {
        SetSector(this.sector + 1, false, false, false);
        this.wavesUntilNextSector = GetWavesPerSector(this.sector);
        Proxy.instance.OnSectorChange(sector);
        Proxy.instance.OnWavesUntilNextSectorChange(this.wavesUntilNextSector);
    }

    public void NextSector() {
        Debug.Log("next sector");

        // Only moves within sectors that are already unlocked.
        if (this.sector < this.lastUnlockedSector) {
            SetSector(this.sector + 1);
        }
    }

    public void PreviousSector() {
        // Sector 1 is the floor. Going back turns autonext off, so AdvanceWave won't push forward
        // again at the end of the sector.
        if (this.sector > 1) {
            SetSector(this.sector - 1, false, false, false);
            Proxy.instance.OnSectorChange(sector);
            SetAutonextSectorOn(false);
        }
    }

    /// <summary>
    /// Two sectors are in different zones when BackgroundManager maps them to different background
    /// indexes.
    /// </summary>
    private static bool IsZoneTransition(int originSector, int destinationSector) {
        bool zoneTransition;

        if (BackgroundManager.CalculateBackgroundIndex(originSector) != BackgroundManager.CalculateBackgroundIndex(destinationSector)) {
            zoneTransition = true;
        } else {
            zoneTransition = false;
        }

        return zoneTransition;
    }

    private void KillAllEnemiesAndCreateWave() {
        Proxy.instance.KillAllEnemiesAndCreateWave();
    }

    private void SetSector(int destinationSector, bool isPrestigeReset = false, bool playCloudsSound = true, bool waitForBossExplosion = false) {
        // sector is still 0 before the first SetSector call, and that first change skips the cloud
        // delay below.
        bool firstSector = this.sector == 0;

        if (isPrestigeReset)
        {
            Proxy.instance.KillAllEnemies();
        }

        bool zoneTransition;

        // A prestige reset always counts as a zone change, so the background is redrawn even
        // within the same zone.
        if (IsZoneTransition(this.sector, destinationSector) || isPrestigeReset) {
            zoneTransition = true; 
        } else {
            zoneTransition = false;
        }

        // Read before sector is overwritten, since the index is derived from sector.
        int oldBackgroundIndex = GetCurrentBackgroundIndex();
        this.sector = destinationSector;

        if (zoneTransition) {
            int targetBackgroundIndex = BackgroundManager.CalculateBackgroundIndex(destinationSector);
            ChangeBackground(oldBackgroundIndex, targetBackgroundIndex, playCloudsSound, waitForBossExplosion);
        }

        // Reaching or passing the highest unlocked sector raises it; for example, skipping 3
        // sectors from sector 5 unlocks sector 8.
        if (this.sector >= this.lastUnlockedSector) {
            this.lastUnlockedSector = this.sector;
        }

        Model.instance.GetAchievementsModel().NewHighestValueCandidate(AchievementType.HighestSector, destinationSector);
        Model.instance.UpdateMoneyPerKillBase(destinationSector);

        if (destinationSector == 1) {
            Proxy.instance.SetPreviousSectorButtonInteractable(false);
        } else {
            Proxy.instance.SetPreviousSectorButtonInteractable(true);
        }

        // With a zone change the wave is respawned only after BackgroundManager.CLOUDS_DURATION,
        // through Invoke; on the very first sector it happens at once.
        if (zoneTransition && !firstSector) {
            Invoke(EffectivizeSectorChange, BackgroundManager.CLOUDS_DURATION);
        } else {
            EffectivizeSectorChange();
        }

        // Next is enabled only while a higher sector is already unlocked.
        Proxy.instance.SetNextSectorButtonInteractable(this.sector < this.lastUnlockedSector);

        // Entering the newest unlocked sector when it is a boss sector hides the boss button.
        if (IsBossSector(this.sector) && this.sector == this.lastUnlockedSector) {
            Proxy.instance.HideBossButton();
        }
    }

    private void EffectivizeSectorChange() {
        KillAllEnemiesAndCreateWave();

        Proxy.instance.OnSectorChange(this.sector);
        this.wavesUntilNextSector = GetWavesPerSector(this.sector);
        Proxy.instance.OnWavesUntilNextSectorChange(this.wavesUntilNextSector);
    }

    public void SetAutonextSectorOn(bool autonext, bool isFromStorage = false) {
        this.isAutonextSectorOn = autonext;
        Proxy.instance.OnAutonextSectorChange(autonext);

        // Each change is saved at once through StorageManager.Store, including the call made while
        // loading.
        StorageManager.data.isAutonextSectorOn = autonext;
        StorageManager.Store();
    }

    public IxdeniaNumber CalculateEnemyHP(int sector)
    {
        // The flag is compared as the string "true". Any other value uses the fixed formula
        // 2^(sector - 1), so sector 5 gives 16.
        if (ModelConfiguration.data.USE_ENEMY_HP_EQUATION == "true")
        {
            string equation = ModelConfiguration.data.ENEMY_HP_EQUATION;
            Dictionary<string, IxdeniaNumber> variables = new Dictionary<string, IxdeniaNumber>();
            variables["sector"] = sector;

            IxdeniaNumber result = IxdeniaUtils.ParseMathEquation(equation, variables);

            return result;
        }
        else
        {
            IxdeniaNumber baseHp = new IxdeniaNumber(2);
            IxdeniaNumber hp = baseHp.Pow(sector - 1);
            return hp;
        }
    }

    private static bool IsBossSector(int aSector) {
        // For example, with SECTORS_PER_BOSS at 10, sectors 10, 20 and so on are boss sectors.
        return aSector % ModelConfiguration.data.SECTORS_PER_BOSS == 0;
    }

    public bool IsCurrentSectorBossSector()
    {
        return IsBossSector(this.sector);
    }

    private bool ShouldStartBossCounter() {
        return this.sector == this.lastUnlockedSector;
    }

    public WaveData GetNewWaveData()
    {
        // The boss counter starts and the arrival sound plays only in the newest unlocked sector;
        // replaying an older boss sector still gets a boss wave, but without them.
        if (IsBossSector(this.sector)) {

            if (ShouldStartBossCounter()) {
                Proxy.instance.StartBossCounter();
            }

            if (this.sector == this.lastUnlockedSector) {
                Proxy.instance.PlayBossArrivingSound();
            }

            return GetBossWaveData(GetCurrentBackgroundIndex());
        } else {

            Proxy.instance.StopBossCounter();

            return GetNormalWaveData(GetCurrentBackgroundIndex());
        }
    }

    private WaveData GetNormalWaveData(int backgroundIndex)
    {
        // Normal waves overwrite the fields of the existing currentWaveData object in place, while
        // boss waves allocate a new one.
        currentWaveData.enemyHP = CalculateEnemyHP(GetSector());
        currentWaveData.hasBoss = false;
        currentWaveData.backgroundIndex = backgroundIndex;
        return currentWaveData;
    }

    private WaveData GetBossWaveData(int backgroundIndex)
    {
        currentWaveData = new WaveData();
        currentWaveData.enemyHP = CalculateEnemyHP(GetSector());
        currentWaveData.hasBoss = true;
        currentWaveData.backgroundIndex = backgroundIndex;
        return currentWaveData;
    }

    public void NewWave(IxdeniaNumber maxWaveHP) {
        currentWaveHP = maxWaveHP;
        Proxy.instance.OnNewWave(maxWaveHP);
        Proxy.instance.OnWaveHPChange(currentWaveHP);
    }

    /// <summary>
    /// Does nothing when the counter is already 0. When the counter reaches 0, boss sectors stop
    /// the boss counter and other sectors play the clear sound. With autonext on, the model moves
    /// up a sector; otherwise it only unlocks the next sector and restarts the count. Example with
    /// 3 waves per sector, the counter at 1 and autonext off: the counter hits 0, sector + 1 is
    /// unlocked, the counter goes back to 3, and a new wave spawns.
    /// </summary>
    public void AdvanceWave() {
        if (this.wavesUntilNextSector > 0)
        {
            bool sectorIncreased = false;

            this.wavesUntilNextSector--;

            if (this.wavesUntilNextSector == 0)
            {
                if (IsCurrentSectorBossSector())
                {
                    Proxy.instance.StopBossCounter();
                }
                else
                {
                    AudioManager.PlaySound(SoundEffectName.zone_clear);
                }

                if (this.isAutonextSectorOn)
                {
                    int nextSector = this.sector + 1;
                    bool waitForBossExplosion = IsBossSector(this.sector); // We check for isBossSector before changing this.sector
                    SetSector(nextSector, false, true, waitForBossExplosion);
                    sectorIncreased = true;
                } else {
                    Proxy.instance.SetNextSectorButtonInteractable(true);
                    this.lastUnlockedSector = Math.Max(this.lastUnlockedSector, this.sector + 1);
                    Debug.Log("last unlocked sector: " + this.lastUnlockedSector);
                }

                // After an autonext SetSector this reads the new sector.
                this.wavesUntilNextSector = GetWavesPerSector(this.sector);
            }

            // When the sector changed, SetSector's EffectivizeSectorChange already spawns the wave
            // and reports the counter, so this is skipped.
            if (!sectorIncreased)
            {
                Proxy.instance.KillAllEnemiesAndCreateWave();
                Proxy.instance.OnWavesUntilNextSectorChange(this.wavesUntilNextSector);
            }
        }
    }

    public void ToggleAutonext() {
        // Jumps to the highest unlocked sector before flipping the flag, whichever way it flips.
        if (this.lastUnlockedSector > this.sector) {
            SetSector(this.lastUnlockedSector);
        }

        SetAutonextSectorOn(!this.isAutonextSectorOn);
    }

    public int GetSector() {
        return this.sector;
    }

    public bool IsCurrentSectorLastUnlockedSector() {
        return this.sector == this.lastUnlockedSector;
    }

    private void SetInitialValues() {
        // sector itself isn't restored here; LoadSector does that.
        this.lastUnlockedSector = StorageManager.data.lastUnlockedSector;
        this.wavesUntilNextSector = StorageManager.data.wavesUntilNextSector;
        SetAutonextSectorOn(StorageManager.data.isAutonextSectorOn, true);

        Proxy.instance.OnWavesUntilNextSectorChange(this.wavesUntilNextSector);
    }

    private void SetPrestigeResetValues() {
        // SetSector runs before lastUnlockedSector is reset to 1, so its button and boss checks
        // still see the old value.
        SetSector(GetStartingSector(), true);
        StorageManager.Store();
        this.lastUnlockedSector = 1;
        SetAutonextSectorOn(true, false);
        this.wavesUntilNextSector = GetWavesPerSector(this.sector);
        Proxy.instance.OnWavesUntilNextSectorChange(this.wavesUntilNextSector);
    }

    public void PrestigeReset() {
        Proxy.instance.OnWaveHPChange(currentWaveHP);
        SetPrestigeResetValues();
    }

    public int GetWavesPerSector(int sector) {
        
        if (IsBossSector(sector)) {
            return 1;
        } else {
            // The configured count passes through the freedom-fighter buff and is truncated toward
            // zero by the int cast, so 4.7 becomes 4.
            int wavesPerSector = (int) Model.instance.GetFreedomFightersModel().Operate(ModelConfiguration.data.WAVES_PER_NON_BOSS_SECTOR, FreedomFighterBuffType.WavesPerSector).GetFloat();

            return wavesPerSector;
        }
    }

    public static int GetStartingSector() {
        return 1;
    }

    public void SetStorageVariables()
    {
        StorageManager.data.sector = this.sector;
        StorageManager.data.wavesUntilNextSector = this.wavesUntilNextSector;
        StorageManager.data.lastUnlockedSector = this.lastUnlockedSector;
    }

    public void SetPostOfflineSector(int sector)
    {
        SetSector(sector, false, true);

        // The new sector is compared against the stored sector, which SetStorageVariables last
        // wrote.
        if (sector > StorageManager.data.sector)
        {
            this.wavesUntilNextSector = GetWavesPerSector(sector);
            Proxy.instance.OnWavesUntilNextSectorChange(this.wavesUntilNextSector);
        }
    }

    public void CheatSkipSectors(int sectors)
    {
        SetSector(this.sector + sectors, false);
        Proxy.instance.KillAllEnemiesAndCreateWave();
    }

    public int GetCurrentBackgroundIndex() {
        return BackgroundManager.CalculateBackgroundIndex(this.sector);
    }

    public int GetWavesUntilNextSector() {
        return this.wavesUntilNextSector;
    }

    private void ChangeBackground(int oldBackgroundIndex, int targetBackgroundIndex, bool playCloudsSound, bool waitForBossExplosion) {
        BackgroundManager.ChangeBackground(targetBackgroundIndex, playCloudsSound, waitForBossExplosion);
        Proxy.instance.OnBackgroundChanged(oldBackgroundIndex, targetBackgroundIndex);
    }

    public IxdeniaNumber GetEnemyHP() {
        return CalculateEnemyHP(this.sector);
    }

    public IxdeniaNumber GetBossHP() {
        // Boss HP is the current sector's normal enemy HP times BOSS_HP_FACTOR.
        return GetEnemyHP() * ModelConfiguration.data.BOSS_HP_FACTOR;
    }

    public void GoToLastUnlockedSector()
    {
        SetSector(this.lastUnlockedSector);
    }

    public void LoadSector()
    {
        // Restores the saved sector without the clouds sound and without waiting for a boss
        // explosion.
        SetSector(StorageManager.data.sector, false, false, false);
    }

    public bool IsAutonextSectorOn()
    {
        return isAutonextSectorOn;
    }
}
