/// <summary>
/// Two ways of accumulating freedom fighter values, as a product or as a power.
/// </summary>
public enum FreedomFighterAccumulator
	{
		Product,
		Power
	}
