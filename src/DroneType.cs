/// <summary>
/// The three drone kinds, numbered 0 to 2 in declaration order from ReaperDrone.
/// </summary>
public enum DroneType
{
	ReaperDrone,
	BombardDrone,
	PiercerDrone,
}
