using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Play statistics. The counters live in the save (StorageManager.data.stats), so they are written
/// with every Store; the models and Proxy add to them through GetData. It exists from the start,
/// since Model.Update counts the in-game time even before Init.
/// </summary>
public class StatsTracker
{
	public static StatsTracker instance = new StatsTracker();

	public static StatsData GetData()
	{
		return StorageManager.data.stats;
	}

	/// <summary>
	/// Called every frame while the game runs.
	/// </summary>
	public void UpdateInGameTime()
	{
		GetData().inGameTime += Time.deltaTime;
	}

	/// <summary>
	/// The player leaves the game: the counters so far go to analytics.
	/// </summary>
	public void OnPauseGame()
	{
		StatsData stats = GetData();
		Dictionary<string, string> eventValues = new Dictionary<string, string>();
		foreach (FieldInfo field in typeof(StatsData).GetFields())
		{
			eventValues[field.Name] = field.GetValue(stats).ToString();
		}
		AppsFlyer.trackRichEvent("stats", eventValues);
	}
}

[System.Serializable]
public class StatsData
{
	/// <summary>
	/// Seconds played.
	/// </summary>
	public float inGameTime;
	public int amountOfTaps;
	public int projectilesShot;
	public IxdeniaNumber moneyEarned = 0;
	public IxdeniaNumber moneySpent = 0;
	public int bossesDestroyed;
	public int gemsBought;
	public int gemsSpent;
	public int boostsUsed;
	public int modulesUnlocked;
	public int totalFreedomFightersEnlisted;
	public IxdeniaNumber prisionersEarned = 0;
}
