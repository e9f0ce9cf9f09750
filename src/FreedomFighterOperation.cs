/// <summary>
/// The three operations a freedom fighter effect can apply: multiply, add or subtract.
/// </summary>
public enum FreedomFighterOperation
	{
		Multiply, 
		Add,
		Subtract
	}
