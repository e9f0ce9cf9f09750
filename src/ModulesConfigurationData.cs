/*
 * Holds per-tier module values as a flat row-major list of strings, with six tier rows across
 * twelve columns. The cells are read through enum-keyed or name-keyed getters. The static data
 * property loads the asset from Resources once and reuses it.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Globalization;

[CreateAssetMenu(fileName = "ModulesConfiguration", menuName = "TGG/ModulesConfiguration", order = 1)]
public class ModulesConfigurationData : ConfigurationTableScriptableObject
{

	/// <summary>
	/// The table has seventy-two entries. For example, TIER_3 (2) with MONEY_ADJACENT (7) is index
	/// 2 * 12 + 7 = 31.
	/// </summary>
	public List<string> values;
	/// <summary>
	/// Equals the twelve Column members, so values.Count must be a multiple of twelve.
	/// </summary>
	public int width = 12;


	public string GetString(ModulesConfiguration.Row row, ModulesConfiguration.Column column)
	{
		return values[(int) row * width + (int) column];
	}
	
	public int GetInt(ModulesConfiguration.Row row, ModulesConfiguration.Column column)
	{
		return int.Parse(values[(int) row * width + (int) column]);
	}
	public float GetFloat(ModulesConfiguration.Row row, ModulesConfiguration.Column column)
	{
		return float.Parse(values[(int) row * width + (int) column].Replace(',','.'), CultureInfo.InvariantCulture);
	}
	    public string GetString(string row, string column)
	    {
		
		    // Enum.Parse here is case-sensitive, so "tier_3" throws where "TIER_3" succeeds.
		    return values[(int)(ModulesConfiguration.Row)Enum.Parse(typeof(ModulesConfiguration.Row), row) * width + (int)(ModulesConfiguration.Column)Enum.Parse(typeof(ModulesConfiguration.Column), column)];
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


public class ModulesConfiguration
{
	
	
	public enum Row
	{
		TIER_1 = 0,
		TIER_2 = 1,
		TIER_3 = 2,
		TIER_4 = 3,
		TIER_5 = 4,
		TIER_6 = 5,
	}
	
	public enum Column
	{
		SPEED_SOLO = 0,
		SPEED_ADJACENT = 1,
		SPEED_UNIVERSAL = 2,
		DAMAGE_SOLO = 3,
		DAMAGE_ADJACENT = 4,
		DAMAGE_UNIVERSAL = 5,
		MONEY_SOLO = 6,
		MONEY_ADJACENT = 7,
		MONEY_UNIVERSAL = 8,
		CRITICALDAMAGE_SOLO = 9,
		CRITICALDAMAGE_ADJACENT = 10,
		CRITICALDAMAGE_UNIVERSAL = 11,
	}
	private static ModulesConfigurationData _data;

	
	public static ModulesConfigurationData data
	{
		
		get
		{
			if (_data == null)
			{
				_data = Resources.Load<ModulesConfigurationData>("ModulesConfiguration");
			}

			return _data;
		}
	}
}
