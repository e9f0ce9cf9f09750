/// <summary>
/// Thirteen stats a freedom fighter buff can change, from Damage to MaxOverdrive, stored as int
/// values 0 to 12 in declared order.
/// </summary>
public enum FreedomFighterBuffType : int
{
    Damage,
    Money,
    PrimaryTurretDamage,
    FiringSpeed,
    WavesPerSector,
    StartingMoney,
    CriticalDamage,
    WeaponUpgradePrice,
    PrestigeReward,
    MaxIdleTime,
    AoeRadius,
    CriticalChance,
    MaxOverdrive
}
