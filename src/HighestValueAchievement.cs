/// <summary>
/// Achievement whose count is the highest value ever reached: it keeps a best for the current run
/// and raises the stored count only when that best exceeds it. Prestige resets the run best but
/// keeps the count, and both go through storage.
/// </summary>
[System.Serializable]
public class HighestValueAchievement : Achievement {
    IxdeniaNumber bestCountInThisRun;

    public override void LoadFromStorage() {
        base.LoadFromStorage();
        bestCountInThisRun = StorageManager.data.achievementStorablesByType[TYPE].bestCountInThisRun;
    }

    public void PrestigeReset() {
        // The overall count is untouched, so earlier records survive prestige.
        bestCountInThisRun = 0;
    }

    public void NewHighestValueCandidate(IxdeniaNumber candidateCount) {
        // With count 50, a candidate of 30 sets the run best to 30 but leaves the count; a later
        // 70 raises both to 70.
        if (candidateCount > bestCountInThisRun) {
            bestCountInThisRun = candidateCount;
            if (bestCountInThisRun > GetCount()) {
                SetCount(bestCountInThisRun);
            }
        }
    }

    public override AchievementStorable GetStorable() {
        AchievementStorable storable = base.GetStorable();
        storable.bestCountInThisRun = bestCountInThisRun;
        return storable;
    }
}
