/// <summary>
/// The seven weapon classes, from PrimaryTurret to LargeWave, with values 0 to 6.
/// </summary>
public enum WeaponClass
{
    PrimaryTurret,
    Simple,
    Laser,
    Spread,
    FlameThrower,
    Rocket,
    LargeWave
}
