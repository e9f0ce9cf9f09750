/// <summary>
/// Twenty-two weapon types, starting with PrimaryTurret and ending with EyeOfGod; each takes an int
/// value from 0 to 21 in declared order.
/// </summary>
public enum WeaponType
{
	PrimaryTurret,
	MachineGun,
	PlasmaRepeater,
	LaserBurst,
	Howitzer,
	RocketLauncher,
	FlameThrower,
	SubzeroBeam,
	MagneticFlak,
	GravityDistortionField,
	DepletedUraniumShells,
	EMP,
	ArkingBeam,
	DarkMatterExplosives,
	OmegaBeams,
	SonicBlast,
	BlackholeThrower,
	LightSpeedMunitions,
	WhiteDwarfBeam,
	RedDwarfBeam,
	DimensionalBreach,
	EyeOfGod
}
