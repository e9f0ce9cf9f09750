/// <summary>
/// The overall tutorial progress, from the first tutorial through module and prestige unlocks to
/// AllDone.
/// </summary>
public enum TutorialStorageState
{
	DoingFirstTutorial,
	WaitingToUnlockModules,
	DoingModulesTutorial,
	WaitingToUnlockPrestige,
	AllDone
}
