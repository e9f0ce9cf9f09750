/*
 * Holds a per-weapon table of ten cells each as a flat row-major list of strings, with an extra
 * requirement row first. The cells are read through enum-keyed or name-keyed getters. The static
 * data property loads the asset from Resources once and keeps it.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Globalization;

[CreateAssetMenu(fileName = "ReassembliesConfiguration", menuName = "TGG/ReassembliesConfiguration", order = 1)]
public class ReassembliesConfigurationData : ConfigurationTableScriptableObject
{

	/// <summary>
	/// Twenty-three rows of ten make 230 entries. For example, MachineGun (2) with R3 (2) is index
	/// 2 * 10 + 2 = 22.
	/// </summary>
	public List<string> values;
	/// <summary>
	/// Equals the ten Column members, R1 through R10. Changing one without the other misaligns
	/// every row after the first.
	/// </summary>
	public int width = 10;


	public string GetString(ReassembliesConfiguration.Row row, ReassembliesConfiguration.Column column)
	{
		return values[(int) row * width + (int) column];
	}
	
	public int GetInt(ReassembliesConfiguration.Row row, ReassembliesConfiguration.Column column)
	{
		return int.Parse(values[(int) row * width + (int) column]);
	}
	public float GetFloat(ReassembliesConfiguration.Row row, ReassembliesConfiguration.Column column)
	{
		return float.Parse(values[(int) row * width + (int) column].Replace(',','.'), CultureInfo.InvariantCulture);
	}
	    public string GetString(string row, string column)
	    {
		
		    return values[(int)(ReassembliesConfiguration.Row)Enum.Parse(typeof(ReassembliesConfiguration.Row), row) * width + (int)(ReassembliesConfiguration.Column)Enum.Parse(typeof(ReassembliesConfiguration.Column), column)];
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


public class ReassembliesConfiguration
{
	
	
	public enum Row
	{
		/// <summary>
		/// LevelRequirement occupies row 0, so each weapon here is one higher than the same name in
		/// WeaponsConfiguration.Row. For example, PrimaryTurret is 1 here and 0 there, so convert
		/// between the two enums by name, not by casting the int.
		/// </summary>
		LevelRequirement = 0,
		PrimaryTurret = 1,
		MachineGun = 2,
		PlasmaRepeater = 3,
		LaserBurst = 4,
		Howitzer = 5,
		RocketLauncher = 6,
		FlameThrower = 7,
		SubzeroBeam = 8,
		MagneticFlak = 9,
		GravityDistortionField = 10,
		DepletedUraniumShells = 11,
		EMP = 12,
		ArkingBeam = 13,
		DarkMatterExplosives = 14,
		OmegaBeams = 15,
		SonicBlast = 16,
		BlackholeThrower = 17,
		LightSpeedMunitions = 18,
		WhiteDwarfBeam = 19,
		RedDwarfBeam = 20,
		DimensionalBreach = 21,
		EyeOfGod = 22,
	}
	
	public enum Column
	{
		/// <summary>
		/// Column names count from 1 while indices count from 0, so R1 is column 0 and R10 is
		/// column 9.
		/// </summary>
		R1 = 0,
		R2 = 1,
		R3 = 2,
		R4 = 3,
		R5 = 4,
		R6 = 5,
		R7 = 6,
		R8 = 7,
		R9 = 8,
		R10 = 9,
	}
	private static ReassembliesConfigurationData _data;

	
	public static ReassembliesConfigurationData data
	{
		
		get
		{
			if (_data == null)
			{
				_data = Resources.Load<ReassembliesConfigurationData>("ReassembliesConfiguration");
			}

			return _data;
		}
	}
}
