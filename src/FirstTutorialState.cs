/// <summary>
/// The steps of the first tutorial, in order from waiting for a tap through to Done.
/// </summary>
public enum FirstTutorialState
{
	WaitingForTap,
	WaitingForMoney,
	PointingAtMainWeaponsMenu,
	PointingAtSecondWeapon,
	WaitingForWeaponPlaced,
	Done
}
