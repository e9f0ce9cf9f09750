using UnityEngine;

public class GlobalConstants
{
	public const int MODULE_TIERS_COUNT = 6;

	/// <summary>
	/// Weapon can hold at most four modules.
	/// </summary>
	public const int MAX_MODULES_PER_WEAPON = 4;

	/// <summary>
	/// Static but not readonly, so any caller can move this shared point.
	/// </summary>
	public static Vector3 CENTER_OF_ENEMY_AREA = new Vector3(2.5f, 2.5f);


	/// <summary>
	/// Module combining has 3 slots only.
	/// </summary>
	public const int MODULE_COMBINING_SLOT_COUNT = 3;

	/// <summary>
	/// Sentinel slot index, outside any valid index range starting at zero.
	/// </summary>
	public const int FIRST_EMPTY_SLOT = -1;

	public const int HELICARRIER_LEVELS_COUNT = 7;
}
