/// <summary>
/// Two enums: the statistic an achievement tracks, such as sector, kills or prestige count, and an
/// achievement's class, either Normal or HighestValue.
/// </summary>
public enum AchievementType
{
	HighestSector,
	EnemiesDestroyed,
	MoneyEarned,
	WeaponUpgrades,
	TotalDps,
	FreedomFightersUpgraded,
	PrestigeCount
}

public enum AchievementClass
{
     Normal,
     HighestValue
}
