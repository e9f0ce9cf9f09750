/*
 * Holds a per-weapon stats table as a flat row-major list of strings, with twenty-two weapon rows
 * across sixteen columns. The cells are read through enum-keyed or name-keyed getters, and text
 * cells come back unparsed through GetString. The static data property loads the asset from
 * Resources on first use and reuses it.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Globalization;

[CreateAssetMenu(fileName = "WeaponsConfiguration", menuName = "TGG/WeaponsConfiguration", order = 1)]
public class WeaponsConfigurationData : ConfigurationTableScriptableObject
{

	/// <summary>
	/// Twenty-two rows of sixteen make 352 entries. For example, LaserBurst (3) with FIRE_RATE (6)
	/// is index 3 * 16 + 6 = 54.
	/// </summary>
	public List<string> values;
	/// <summary>
	/// Must stay equal to the sixteen Column members, or every row after the first reads shifted
	/// cells.
	/// </summary>
	public int width = 16;


	public string GetString(WeaponsConfiguration.Row row, WeaponsConfiguration.Column column)
	{
		return values[(int) row * width + (int) column];
	}
	
	public int GetInt(WeaponsConfiguration.Row row, WeaponsConfiguration.Column column)
	{
		return int.Parse(values[(int) row * width + (int) column]);
	}
	public float GetFloat(WeaponsConfiguration.Row row, WeaponsConfiguration.Column column)
	{
		return float.Parse(values[(int) row * width + (int) column].Replace(',','.'), CultureInfo.InvariantCulture);
	}
	    public string GetString(string row, string column)
	    {
		
		    return values[(int)(WeaponsConfiguration.Row)Enum.Parse(typeof(WeaponsConfiguration.Row), row) * width + (int)(WeaponsConfiguration.Column)Enum.Parse(typeof(WeaponsConfiguration.Column), column)];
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


public class WeaponsConfiguration
{
	
	
	public enum Row
	{
		/// <summary>
		/// Weapons start at 0 here but at 1 in ReassembliesConfiguration.Row, whose row 0 is
		/// LevelRequirement.
		/// </summary>
		PrimaryTurret = 0,
		MachineGun = 1,
		PlasmaRepeater = 2,
		LaserBurst = 3,
		Howitzer = 4,
		RocketLauncher = 5,
		FlameThrower = 6,
		SubzeroBeam = 7,
		MagneticFlak = 8,
		GravityDistortionField = 9,
		DepletedUraniumShells = 10,
		EMP = 11,
		ArkingBeam = 12,
		DarkMatterExplosives = 13,
		OmegaBeams = 14,
		SonicBlast = 15,
		BlackholeThrower = 16,
		LightSpeedMunitions = 17,
		WhiteDwarfBeam = 18,
		RedDwarfBeam = 19,
		DimensionalBreach = 20,
		EyeOfGod = 21,
	}
	
	public enum Column
	{
		/// <summary>
		/// Cells that are not plain numbers must be read with GetString, because GetInt and
		/// GetFloat throw FormatException on them.
		/// </summary>
		CLASS = 0,
		Status = 1,
		DAMAGE_EQUATION = 2,
		DAMAGE_MULTIPLIER = 3,
		DAMAGE_POWER_OF_TEN = 4,
		DAMAGE_BASE = 5,
		FIRE_RATE = 6,
		UPGRADE_PRICE_EQUATION = 7,
		UPGRADE_PRICE_MULTIPLIER = 8,
		UPGRADE_PRICE_POWER_OF_TEN = 9,
		UPGRADE_PRICE_BASE = 10,
		SHOT_SPEED = 11,
		ROCKET_EXPLOSION_RADIUS = 12,
		ROCKET_EXPLOSION_DAMAGE_FACTOR = 13,
		SPREAD_SHOT_COUNT = 14,
		SPREAD_ANGLE_BETWEEN_SHOTS = 15,
	}
	private static WeaponsConfigurationData _data;

	
	public static WeaponsConfigurationData data
	{
		
		get
		{
			if (_data == null)
			{
				_data = Resources.Load<WeaponsConfigurationData>("WeaponsConfiguration");
			}

			return _data;
		}
	}
}
