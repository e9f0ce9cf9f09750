using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene-wide prefab lists set in the inspector: the enemy planes of each background zone.
/// </summary>
public class Globals : MonoBehaviour
{
	public static Globals instance;

	public EnemyPrefabs enemyPrefabs;

	void Awake()
	{
		instance = this;
	}
}

/// <summary>
/// One entry per background zone, in background index order.
/// </summary>
[System.Serializable]
public class EnemyPrefabs
{
	public List<ZoneEnemyPrefabs> zones;
}

/// <summary>
/// Boss waves fill up with small planes only; normal waves pick from every plane but not bosses.
/// </summary>
[System.Serializable]
public class ZoneEnemyPrefabs
{
	public List<GameObject> smallPlanes;
	public List<GameObject> bigPlanes;
	public List<GameObject> bosses;

	/// <summary>
	/// A new list each call, small planes first.
	/// </summary>
	public List<GameObject> GetAllPlanes()
	{
		List<GameObject> allPlanes = new List<GameObject>(smallPlanes);
		allPlanes.AddRange(bigPlanes);
		return allPlanes;
	}
}
