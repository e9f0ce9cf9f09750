/*
 * Holds a small probability table as a flat row-major list of strings: three rows of five chance
 * cells. The cells are read through enum-keyed or name-keyed getters. The static data property
 * loads the asset from Resources once.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Globalization;

[CreateAssetMenu(fileName = "ModuleChancesConfiguration", menuName = "TGG/ModuleChancesConfiguration", order = 1)]
public class ModuleChancesConfigurationData : ConfigurationTableScriptableObject
{

	/// <summary>
	/// The table has fifteen entries. For example, TIER_4_5 (2) with TIER_3_CHANCE (2) is index 2 *
	/// 5 + 2 = 12.
	/// </summary>
	public List<string> values;
	/// <summary>
	/// Five, one per Column member; it must stay equal to the column count.
	/// </summary>
	public int width = 5;


	public string GetString(ModuleChancesConfiguration.Row row, ModuleChancesConfiguration.Column column)
	{
		return values[(int) row * width + (int) column];
	}
	
	public int GetInt(ModuleChancesConfiguration.Row row, ModuleChancesConfiguration.Column column)
	{
		return int.Parse(values[(int) row * width + (int) column]);
	}
	public float GetFloat(ModuleChancesConfiguration.Row row, ModuleChancesConfiguration.Column column)
	{
		// GetFloat accepts chance cells written as "0,25" or "0.25"; GetInt would throw
		// FormatException on either.
		return float.Parse(values[(int) row * width + (int) column].Replace(',','.'), CultureInfo.InvariantCulture);
	}
	    public string GetString(string row, string column)
	    {
		
		    return values[(int)(ModuleChancesConfiguration.Row)Enum.Parse(typeof(ModuleChancesConfiguration.Row), row) * width + (int)(ModuleChancesConfiguration.Column)Enum.Parse(typeof(ModuleChancesConfiguration.Column), column)];
	    }
	    
	    public int GetInt(string row, string column)
	    {
		    return int.Parse(GetString(row, column));
	    }

	    public float GetFloat(string row, string column)
	    {
		    return float.Parse(GetString(row, column).Replace(',','.'), CultureInfo.InvariantCulture);
	    }

}


public class ModuleChancesConfiguration
{
	
	
	public enum Row
	{
		TIER_1_3 = 0,
		TIER_3_4 = 1,
		TIER_4_5 = 2,
	}
	
	public enum Column
	{
		TIER_1_CHANCE = 0,
		TIER_2_CHANCE = 1,
		TIER_3_CHANCE = 2,
		TIER_4_CHANCE = 3,
		TIER_5_CHANCE = 4,
	}
	private static ModuleChancesConfigurationData _data;

	
	public static ModuleChancesConfigurationData data
	{
		
		get
		{
			if (_data == null)
			{
				_data = Resources.Load<ModuleChancesConfigurationData>("ModuleChancesConfiguration");
			}

			return _data;
		}
	}
}
