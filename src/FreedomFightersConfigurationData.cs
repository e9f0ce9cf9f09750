/*
 * Holds a per-character table as a flat row-major list of strings. Getters are keyed either by
 * enum values or by member names. The static data property loads the asset from Resources once and
 * keeps it.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Globalization;

[CreateAssetMenu(fileName = "FreedomFightersConfiguration", menuName = "TGG/FreedomFightersConfiguration", order = 1)]
public class FreedomFightersConfigurationData : ConfigurationTableScriptableObject
{

	/// <summary>
	/// Thirteen rows of ten cells make 130 entries. For example, Chopper (3) with MAX_LEVEL (9) is
	/// index 3 * 10 + 9 = 39.
	/// </summary>
	public List<string> values;
	/// <summary>
	/// Matches the ten Column members. Changing the columns without changing width misaligns every
	/// row after the first.
	/// </summary>
	public int width = 10;


	public string GetString(FreedomFightersConfiguration.Row row, FreedomFightersConfiguration.Column column)
	{
		return values[(int) row * width + (int) column];
	}
	
	public int GetInt(FreedomFightersConfiguration.Row row, FreedomFightersConfiguration.Column column)
	{
		return int.Parse(values[(int) row * width + (int) column]);
	}
	public float GetFloat(FreedomFightersConfiguration.Row row, FreedomFightersConfiguration.Column column)
	{
		// Replacing the comma with a dot lets sheets written with either decimal mark parse to the
		// same float.
		return float.Parse(values[(int) row * width + (int) column].Replace(',','.'), CultureInfo.InvariantCulture);
	}
	    public string GetString(string row, string column)
	    {
		
		    // Both names go through Enum.Parse, which throws for a name outside the enum. The
		    // parsed values then index exactly as in the typed overload.
		    return values[(int)(FreedomFightersConfiguration.Row)Enum.Parse(typeof(FreedomFightersConfiguration.Row), row) * width + (int)(FreedomFightersConfiguration.Column)Enum.Parse(typeof(FreedomFightersConfiguration.Column), column)];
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


public class FreedomFightersConfiguration
{
	
	
	public enum Row
	{
		PilotX = 0,
		Supersonic = 1,
		AirForza = 2,
		Chopper = 3,
		LadyGremLynne = 4,
		BlizzardWizard = 5,
		DeadHead = 6,
		Redmane = 7,
		CaptainBaby = 8,
		HoleWorm = 9,
		CosmoKnight = 10,
		SlimeGirl = 11,
		EmperorKan = 12,
	}
	
	public enum Column
	{
		UNLOCK_PRICE = 0,
		BUFF = 1,
		OPERATION = 2,
		ACCUMULATOR = 3,
		BASE_BENEFIT = 4,
		BENEFIT_EQUATION = 5,
		BENEFIT_FACTOR = 6,
		BASE_UPGRADE_PRICE = 7,
		UPGRADE_PRICE_EQUATION = 8,
		MAX_LEVEL = 9,
	}
	private static FreedomFightersConfigurationData _data;

	
	public static FreedomFightersConfigurationData data
	{
		
		get
		{
			if (_data == null)
			{
				_data = Resources.Load<FreedomFightersConfigurationData>("FreedomFightersConfiguration");
			}

			return _data;
		}
	}
}
