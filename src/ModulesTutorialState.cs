/// <summary>
/// The steps of the modules tutorial, in order, from pointing at the modules button until Done.
/// </summary>
public enum ModulesTutorialState
{
	PointingToModulesButton,
	PointingToModulesBuyButton,
	PointingToSmallModuleBuyButton,
	NewModuleMenu,
	PointingToModule,
	PointingToModulesButtonAgain,
	PointingToAttachToWeaponButton,
	WaitingToSelectWeapon,
	Done
}
