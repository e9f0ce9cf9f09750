/// <summary>
/// Whether the code is idle or waiting to create or move a weapon.
/// </summary>
internal enum State
{
	NotWaiting,
	WaitingToCreateWeapon,
	WaitingToMoveWeapon
}
