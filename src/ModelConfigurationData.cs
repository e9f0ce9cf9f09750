/*
 * Holds the game's scalar tuning values as public fields of one asset. These cover prices, boost
 * factors and durations, equation texts, drone stats, pack sizes and Helicarrier levels. Values
 * are read either as typed fields or by name through GetValueByName. The static data property
 * loads the asset from Resources on first use and reuses it afterwards.
 */
using UnityEngine;
using System;
using System.Reflection;
using System.Reflection.Emit;


[CreateAssetMenu(fileName = "ModelConfiguration", menuName = "TGG/ModelConfiguration", order = 1)]
public class ModelConfigurationData : ConfigurationScriptableObject
{

	/// <summary>
	/// There are six discard prices, one per tier. GetValueByName matches field names as text, so a
	/// caller can build a name such as "TIER_" + n + "_MODULE_DISCARD_PRICE". Renaming any field
	/// here breaks every lookup built that way.
	/// </summary>
	public int TIER_1_MODULE_DISCARD_PRICE;
	public int TIER_2_MODULE_DISCARD_PRICE;
	public int TIER_3_MODULE_DISCARD_PRICE;
	public int TIER_4_MODULE_DISCARD_PRICE;
	public int TIER_5_MODULE_DISCARD_PRICE;
	public int TIER_6_MODULE_DISCARD_PRICE;
	/// <summary>
	/// Per-boost settings carry the boost name as a mixed-case suffix, so a lookup built by name
	/// must match that case exactly.
	/// </summary>
	public float BOOST_FACTOR_WeaponsBoost;
	public float BOOST_DURATION_WeaponsBoost;
	public float BOOST_FACTOR_FiringSquad;
	public float BOOST_DURATION_FiringSquad;
	public int BOOST_PRICE_FiringSquad;
	public float BOOST_FACTOR_ValuableMetal;
	public float BOOST_DURATION_ValuableMetal;
	public int BOOST_PRICE_ValuableMetal;
	public int BOOST_PRICE_TimeWarp;
	public float TIME_WARP_TIME;
	/// <summary>
	/// Equation settings are stored as text, not as numbers.
	/// </summary>
	public string ENEMY_HP_EQUATION;
	/// <summary>
	/// The USE_ switches are strings, not bools, so GetValueByName&lt;bool&gt; on them throws
	/// InvalidCastException and callers must compare the text.
	/// </summary>
	public string USE_ENEMY_HP_EQUATION;
	public string MONEY_PER_ENEMY_EQUATION;
	public string USE_MONEY_PER_ENEMY_EQUATION;
	public string PRESTIGE_REWARD_EQUATION;
	public int MIN_SECTOR_TO_PRESTIGE;
	public int REASSEMBLIES_COUNT;
	public float REASSEMBLE_PRICE_FACTOR;
	public float BASE_OVERDRIVE_MAX_FACTOR;
	public float OVERDRIVE_FACTOR_INCREASE_PER_TAP;
	public float OVERDRIVE_FACTOR_DECREASE_PER_SECOND;
	/// <summary>
	/// Wave sizes are floats while WAVES_PER_NON_BOSS_SECTOR is an int, so each must be read with
	/// its own type.
	/// </summary>
	public float ENEMIES_PER_WAVE;
	public float ENEMIES_PER_BOSS_WAVE;
	public int WAVES_PER_NON_BOSS_SECTOR;
	public float CHEAT_MONEY_FACTOR;
	public int INITIAL_MONEY;
	public int CHEAT_PRISONERS;
	public float DRONE_DAMAGE_FACTOR_ReaperDrone;
	public float DRONE_DAMAGE_FACTOR_BombardDrone;
	public float DRONE_DAMAGE_FACTOR_PiercerDrone;
	public float BOMBARD_DRONE_EXPLOSION_RADIUS;
	public float DRONE_FIRE_RATE_ReaperDrone;
	public float DRONE_FIRE_RATE_BombardDrone;
	public float DRONE_FIRE_RATE_PiercerDrone;
	public float DRONE_SHOT_SPEED_ReaperDrone;
	public float DRONE_SHOT_SPEED_BombardDrone;
	public float DRONE_SHOT_SPEED_PiercerDrone;
	public float DRONE_MOVE_SPEED_ReaperDrone;
	public float DRONE_MOVE_SPEED_BombardDrone;
	public float DRONE_MOVE_SPEED_PiercerDrone;
	public int DOUBLE_PRESTIGE_REWARD_PRICE;
	public float BASE_CRITICAL_CHANCE;
	public float BASE_CRITICAL_DAMAGE_FACTOR;
	public float MAX_SHOT_SPEED;
	public float MIN_TIME_OFFLINE_TO_SHOW_WELCOME_BACK_MENU;
	public float MIN_TIME_OFFLINE_TO_ENABLE_DOUBLE_EARNINGS;
	public float MAX_IDLE_TIME;
	public float OFFLINE_EARNINGS_FACTOR;
	public float TEST_IDLE_TIME;
	public float CHEAT_IDLE_TIME;
	public float BOSS_HP_FACTOR;
	public int SECTORS_TO_CHANGE_BACKGROUND;
	public int BACKGROUND_COUNT;
	public int BOSS_WAVE_MAX_TIME;
	public int ACHIEVEMENT_TIERS_COUNT;
	public int MIN_SECTOR_TO_SHOW_FIRST_DAILY_GIFT;
	public int MIN_SECTOR_TO_SHOW_SPECIAL_MENU;
	public int MIN_SECTOR_TO_SHOW_VIDEO_AD_BUTTON;
	/// <summary>
	/// This is another string switch, to be read as text like the USE_ fields.
	/// </summary>
	public string ENABLE_TUTORIALS;
	public int STARTER_PACK_GEMS;
	public int EPIC_PACK_GEMS;
	public int SMALL_GEM_PACK_GEMS;
	public int MEDIUM_GEM_PACK_GEMS;
	public int LARGE_GEM_PACK_GEMS;
	public int MASSIVE_GEM_PACK_GEMS;
	public string USE_FREEDOM_FIGHTER_EQUATIONS;
	public int VIDEO_AD_GEMS_REWARD;
	public int VIDEO_AD_MONEY_REWARD_FACTOR;
	public int MIN_TIME_TO_SHOW_VIDEO_AD;
	public int MAX_TIME_TO_SHOW_VIDEO_AD;
	public float VIDEO_AD_GEMS_CHANCE;
	public float VIDEO_AD_READINESS_POLL_TIME;
	public int SECTORS_PER_BOSS;
	/// <summary>
	/// Helicarrier prices start at level 2, while the slot counts below start at level 1.
	/// </summary>
	public float HELICARRIER_LEVEL_2_PRICE;
	public float HELICARRIER_LEVEL_3_PRICE;
	public float HELICARRIER_LEVEL_4_PRICE;
	public float HELICARRIER_LEVEL_5_PRICE;
	public float HELICARRIER_LEVEL_6_PRICE;
	public float HELICARRIER_LEVEL_7_PRICE;
	public float TIME_TO_STORE;
	public int HELICARRIER_LEVEL_1_SLOT_COUNT;
	public int HELICARRIER_LEVEL_2_SLOT_COUNT;
	public int HELICARRIER_LEVEL_3_SLOT_COUNT;
	public int HELICARRIER_LEVEL_4_SLOT_COUNT;
	public int HELICARRIER_LEVEL_5_SLOT_COUNT;
	public int HELICARRIER_LEVEL_6_SLOT_COUNT;
	public int HELICARRIER_LEVEL_7_SLOT_COUNT;
	public float STARTER_PACK_DPS_MULTIPLIER;
	public float EPIC_PACK_DPS_MULTIPLIER;
	public float EPIC_PACK_CASH_PER_KILL_MULTIPLIER;
	public float CHANCE_TO_SHOW_BUY_PACK_PANEL;
	public float BOSS_MONEY_PER_KILL_FACTOR;

	
	/// <summary>
	/// Returns a public field's value by its exact name, for example
	/// GetValueByName&lt;int&gt;("INITIAL_MONEY"). The boxed value is unboxed to T, so T must be
	/// the field's exact type. GetValueByName&lt;float&gt;("INITIAL_MONEY") throws
	/// InvalidCastException because an int cannot be unboxed as a float.
	/// </summary>
	public T GetValueByName<T> (string fieldName)
	{
		Type type = typeof(ModelConfigurationData);
		// An unknown or misspelled name returns null here, and the GetValue call then throws
		// NullReferenceException.
		FieldInfo info = type.GetField(fieldName);

		return (T)info.GetValue(this);
	}
}


public class ModelConfiguration
{

	private static ModelConfigurationData _data;

	
	public static ModelConfigurationData data
	{
		
		get
		{
			if (_data == null)
			{
				// Loads only while the cached reference compares equal to null, which includes
				// every access after a failed load.
				_data = Resources.Load<ModelConfigurationData>("ModelConfiguration");
			}

			return _data;
		}
	}
}
