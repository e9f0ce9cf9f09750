/*
 * Reads one spreadsheet table packed as a flat list of cell strings. Each cell is addressed by a
 * Row and Column enum pair and converted on demand to a string, int, float or equation result. The
 * static data property loads the single asset from Resources on first use and reuses it.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Globalization;


[CreateAssetMenu(fileName = "AchievementsConfiguration", menuName = "TGG/AchievementsConfiguration", order = 1)]
public class AchievementsConfigurationData : ConfigurationTableScriptableObject
{

	/// <summary>
	/// Cells are stored row-major, so (row, column) sits at row * width + column. For example,
	/// MoneyEarned (2) with TIER_1_COUNT (2) reads index 2 * 7 + 2 = 16, and seven rows need 49
	/// entries.
	/// </summary>
	public List<string> values;
	/// <summary>
	/// Must equal the number of Column members, which is seven. A different width shifts every row
	/// after the first onto the wrong cells.
	/// </summary>
	public int width = 7;


	public string GetString(AchievementsConfiguration.Row row, AchievementsConfiguration.Column column)
	{
		return values[(int) row * width + (int) column];
	}
	
	public int GetInt(AchievementsConfiguration.Row row, AchievementsConfiguration.Column column)
	{
		return int.Parse(values[(int) row * width + (int) column]);
	}
	public float GetFloat(AchievementsConfiguration.Row row, AchievementsConfiguration.Column column)
	{
		// Commas become dots before an invariant-culture parse, so "2,5" and "2.5" both give 2.5
		// whatever the device locale.
		return float.Parse(values[(int) row * width + (int) column].Replace(',','.'), CultureInfo.InvariantCulture);
	}
	    public string GetString(string row, string column)
	    {
		
		    // Enum.Parse throws ArgumentException for a name that matches no member, so a typo
		    // fails here rather than reading a wrong cell.
		    return values[(int)(AchievementsConfiguration.Row)Enum.Parse(typeof(AchievementsConfiguration.Row), row) * width + (int)(AchievementsConfiguration.Column)Enum.Parse(typeof(AchievementsConfiguration.Column), column)];
	    }
	    
	    public int GetInt(string row, string column)
	    {
		    // int.Parse throws FormatException on an empty cell or on a decimal such as "1.5";
		    // GetFloat handles decimals.
		    return int.Parse(GetString(row, column));
	    }

	    public float GetFloat(string row, string column)
	    {
		    return float.Parse(GetString(row, column).Replace(',','.'), CultureInfo.InvariantCulture);
	    }

	    /// <summary>
	    /// The cell holds an equation string, which IxdeniaUtils turns into an IxdeniaNumber.
	    /// </summary>
	    public IxdeniaNumber GetIxdeniaNumberFromEquation(string row, string column)
		{
			return IxdeniaUtils.ParseMathEquation(GetString(row,column));
		}
}


public class AchievementsConfiguration
{
	
	
	public enum Row
	{
		HighestSector = 0,
		EnemiesDestroyed = 1,
		MoneyEarned = 2,
		WeaponUpgrades = 3,
		TotalDps = 4,
		FreedomFightersUpgraded = 5,
		PrestigeCount = 6,
	}
	
	public enum Column
	{
		CLASS = 0,
		TIER_0_COUNT = 1,
		TIER_1_COUNT = 2,
		TIER_2_COUNT = 3,
		TIER_3_COUNT = 4,
		TIER_4_COUNT = 5,
		TIER_5_COUNT = 6,
	}
	private static AchievementsConfigurationData _data;

	
	public static AchievementsConfigurationData data
	{
		
		get
		{
			if (_data == null)
			{
				// Resources.Load gives null when no asset of this name and type is in a Resources
				// folder. A null result is not kept, so every later access tries the load again.
				_data = Resources.Load<AchievementsConfigurationData>("AchievementsConfiguration");
			}

			return _data;
		}
	}
}
