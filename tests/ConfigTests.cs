/*
 * Loads every config asset from the JSON files under Assets/Resources, then checks them in two
 * passes. The first checks the structure: each public config field is present in its file, each
 * table's width and cell count match its Row and Column enums, and numeric cells read the same in
 * a decimal-comma culture. The second checks the ranges the game needs, such as prices above 0,
 * factors above 1 and equations that rise with the sector. The other tests start the game and
 * compare model results (upgrade and reassembly prices, reassembly effects, achievement tiers)
 * against values worked out here from the same cells. Near and Vars are helpers for these
 * comparisons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using Xunit;

/// <summary>
/// The config assets in Assets/Resources: every field and every cell the code reads, and the rules
/// of the game that rest on the tables.
/// </summary>
public class ConfigTests
{
	/// <summary>
	/// The tolerance is relative: an expected 1000 allows 0.1 off either way, and an expected 0
	/// allows no difference at all.
	/// </summary>
	static void Near(IxdeniaNumber expected, IxdeniaNumber actual)
	{
		double e = expected.GetFloat();
		Assert.True(Math.Abs(e - actual.GetFloat()) <= 1e-4 * Math.Abs(e), "expected " + expected + ", got " + actual);
	}

	/// <summary>
	/// With no second name, the dictionary holds one variable and value2 is not used.
	/// </summary>
	static Dictionary<string, IxdeniaNumber> Vars(string name, IxdeniaNumber value, string name2 = null, IxdeniaNumber value2 = null)
	{
		var variables = new Dictionary<string, IxdeniaNumber>();
		variables[name] = value;
		if (name2 != null)
		{
			variables[name2] = value2;
		}
		return variables;
	}

	[Fact]
	public void EveryAssetLoadsWithEveryFieldAndEveryCellTheCodeReads()
	{
		// Points Resources at the project's Assets folder, so the JSON read below is the file the
		// assets come from.
		Application.dataPath = Play.AssetsFolder();
		var assets = new List<(string, UpdateableScriptableObject, Type, Type)>
		{
			("ModelConfiguration", ModelConfiguration.data, null, null),
			("FieldConfiguration", FieldConfiguration.data, null, null),
			("Configuration", Configuration.data, null, null),
			("WeaponsConfiguration", WeaponsConfiguration.data, typeof(WeaponsConfiguration.Row), typeof(WeaponsConfiguration.Column)),
			("ReassembliesConfiguration", ReassembliesConfiguration.data, typeof(ReassembliesConfiguration.Row), typeof(ReassembliesConfiguration.Column)),
			("FreedomFightersConfiguration", FreedomFightersConfiguration.data, typeof(FreedomFightersConfiguration.Row), typeof(FreedomFightersConfiguration.Column)),
			("ModulesConfiguration", ModulesConfiguration.data, typeof(ModulesConfiguration.Row), typeof(ModulesConfiguration.Column)),
			("ModuleChancesConfiguration", ModuleChancesConfiguration.data, typeof(ModuleChancesConfiguration.Row), typeof(ModuleChancesConfiguration.Column)),
			("AchievementsConfiguration", AchievementsConfiguration.data, typeof(AchievementsConfiguration.Row), typeof(AchievementsConfiguration.Column)),
		};
		foreach (var (name, asset, rows, columns) in assets)
		{
			Assert.NotNull(asset);
			Assert.Equal(name, asset.name);
			// A field left out of the file would load as 0 or null without a word.
			JsonElement file = JsonDocument.Parse(File.ReadAllText(Path.Combine(Application.dataPath, "Resources", name + ".json"))).RootElement;
			foreach (FieldInfo field in asset.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				// Only fields declared by UpdateableScriptableObject or a class derived from it
				// are checked, so fields inherited from the engine's base classes need no entry in
				// the file.
				if (typeof(UpdateableScriptableObject).IsAssignableFrom(field.DeclaringType))
				{
					Assert.True(file.TryGetProperty(field.Name, out _), name + " lacks " + field.Name);
				}
			}
			if (rows != null)
			{
				// A table has one column per Column value and one row per Row value, so 4 rows of
				// 6 columns must hold 24 cells.
				int width = (int)asset.GetType().GetField("width").GetValue(asset);
				Assert.Equal(Enum.GetValues(columns).Length, width);
				Assert.Equal(Enum.GetValues(rows).Length * width, ((IList)asset.GetType().GetField("values").GetValue(asset)).Count);

				// A device whose culture writes a decimal comma reads the dotted cells as they are written.
				Play.InCulture("de-DE", () =>
				{
					foreach (string row in Enum.GetNames(rows))
					{
						foreach (string column in Enum.GetNames(columns))
						{
							object[] cell = { row, column };
							string text = (string)asset.GetType().GetMethod("GetString", new[] { typeof(string), typeof(string) }).Invoke(asset, cell);
							if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
							{
								Assert.Equal(value, asset.GetType().GetMethod("GetFloat", new[] { typeof(string), typeof(string) }).Invoke(asset, cell));
							}
						}
					}
				});
			}
		}

		ModelConfigurationData model = ModelConfiguration.data;
		foreach (BoostType boost in Enum.GetValues(typeof(BoostType)))
		{
			// WeaponsBoost is the one boost with no price to check, and TimeWarp the one with no
			// factor or duration.
			if (boost != BoostType.WeaponsBoost)
			{
				Assert.True(model.GetValueByName<int>("BOOST_PRICE_" + boost) > 0);
			}
			if (boost != BoostType.TimeWarp)
			{
				Assert.True(model.GetValueByName<float>("BOOST_FACTOR_" + boost) > 1);
				Assert.True(model.GetValueByName<float>("BOOST_DURATION_" + boost) > 0);
			}
		}
		foreach (DroneType drone in Enum.GetValues(typeof(DroneType)))
		{
			foreach (string prefix in new[] { "DRONE_DAMAGE_FACTOR_", "DRONE_FIRE_RATE_", "DRONE_SHOT_SPEED_", "DRONE_MOVE_SPEED_" })
			{
				Assert.True(model.GetValueByName<float>(prefix + drone) > 0, prefix + drone);
			}
		}
		for (int level = 1; level <= GlobalConstants.HELICARRIER_LEVELS_COUNT; level++)
		{
			// Slot counts rise strictly with each level. Prices are checked from level 2 on: level
			// 2 must cost more than 0, and every later level more than the one before.
			Assert.True(HelicarrierManager.GetHelicarrierSlotCount(level) > (level == 1 ? 0 : HelicarrierManager.GetHelicarrierSlotCount(level - 1)));
			if (level > 1)
			{
				Assert.True(model.GetValueByName<float>("HELICARRIER_LEVEL_" + level + "_PRICE") > (level == 2 ? 0 : model.GetValueByName<float>("HELICARRIER_LEVEL_" + (level - 1) + "_PRICE")));
			}
		}
		for (int tier = 1; tier <= GlobalConstants.MODULE_TIERS_COUNT; tier++)
		{
			Assert.True(IxdeniaUtils.GetFieldValue<int, ModelConfigurationData>(model, "TIER_" + tier + "_MODULE_DISCARD_PRICE") > 0);
		}
		// Enemy HP and money per enemy rise with the sector; prestige at its first sector pays.
		foreach (string equation in new[] { model.ENEMY_HP_EQUATION, model.MONEY_PER_ENEMY_EQUATION })
		{
			// Each equation is worked out at sector 1 and sector 2: the value must be positive at
			// 1 and larger at 2.
			Assert.True(IxdeniaUtils.ParseMathEquation(equation, Vars("sector", 2)) > IxdeniaUtils.ParseMathEquation(equation, Vars("sector", 1)));
			Assert.True(IxdeniaUtils.ParseMathEquation(equation, Vars("sector", 1)) > 0);
		}
		// The prestige reward at the lowest sector that allows prestige must round down to at
		// least 1.
		Assert.True(IxdeniaUtils.ParseMathEquation(model.PRESTIGE_REWARD_EQUATION, Vars("sector", model.MIN_SECTOR_TO_PRESTIGE)).Floor() >= 1);

		WeaponsConfigurationData weapons = WeaponsConfiguration.data;
		foreach (WeaponType type in Enum.GetValues(typeof(WeaponType)))
		{
			string row = type.ToString();
			// Enum.Parse throws on a CLASS cell that names no WeaponClass, which fails the test.
			WeaponClass weaponClass = Enum.Parse<WeaponClass>(weapons.GetString(row, "CLASS"));
			foreach (string column in new[] { "DAMAGE_MULTIPLIER", "DAMAGE_POWER_OF_TEN", "DAMAGE_BASE", "UPGRADE_PRICE_MULTIPLIER", "UPGRADE_PRICE_POWER_OF_TEN", "UPGRADE_PRICE_BASE" })
			{
				Assert.True(new IxdeniaNumber(weapons.GetString(row, column)) >= 0, row + " " + column);
			}
			Assert.True(weapons.GetFloat(row, "FIRE_RATE") > 0 && weapons.GetFloat(row, "SHOT_SPEED") > 0);
			if (weaponClass == WeaponClass.Rocket)
			{
				Assert.True(weapons.GetFloat(row, "ROCKET_EXPLOSION_RADIUS") > 0 && weapons.GetFloat(row, "ROCKET_EXPLOSION_DAMAGE_FACTOR") > 0);
			}
			if (weaponClass == WeaponClass.Spread || weaponClass == WeaponClass.FlameThrower)
			{
				Assert.True(weapons.GetInt(row, "SPREAD_SHOT_COUNT") > 0);
				// Read only so that this cell is looked up; its value is not checked.
				weapons.GetFloat(row, "SPREAD_ANGLE_BETWEEN_SHOTS");
			}
		}
		// ShooterComponent reads these two as rockets.
		Assert.Equal("Rocket", weapons.GetString("GravityDistortionField", "CLASS"));
		Assert.Equal("Rocket", weapons.GetString("DimensionalBreach", "CLASS"));

		// Builds every weapon's stages from its cells; a cell without a known tag throws.
		new ReassembliesModel();

		FreedomFightersConfigurationData freedomFighters = FreedomFightersConfiguration.data;
		foreach (FreedomFighterType type in Enum.GetValues(typeof(FreedomFighterType)))
		{
			string row = type.ToString();
			// Each Parse throws, and fails the test, if its cell names no value of the enum.
			Enum.Parse<FreedomFighterBuffType>(freedomFighters.GetString(row, "BUFF"));
			Enum.Parse<FreedomFighterOperation>(freedomFighters.GetString(row, "OPERATION"));
			Enum.Parse<FreedomFighterAccumulator>(freedomFighters.GetString(row, "ACCUMULATOR"));
			Assert.True(freedomFighters.GetInt(row, "UNLOCK_PRICE") > 0 && freedomFighters.GetInt(row, "MAX_LEVEL") > 0);
			// BENEFIT_EQUATION and UPGRADE_PRICE_EQUATION are worked out at level 2, with their
			// base values from the same row.
			IxdeniaNumber benefit = IxdeniaUtils.ParseMathEquation(freedomFighters.GetString(row, "BENEFIT_EQUATION"),
				Vars("BASE_BENEFIT", freedomFighters.GetFloat(row, "BASE_BENEFIT"), "currentLevel", 2));
			Assert.True(benefit > 0 && freedomFighters.GetFloat(row, "BENEFIT_FACTOR") > 0);
			IxdeniaNumber price = IxdeniaUtils.ParseMathEquation(freedomFighters.GetString(row, "UPGRADE_PRICE_EQUATION"),
				Vars("BASE_UPGRADE_PRICE", freedomFighters.GetInt(row, "BASE_UPGRADE_PRICE"), "currentLevel", 2));
			Assert.True(price >= 1);
		}

		for (int tier = 1; tier <= GlobalConstants.MODULE_TIERS_COUNT; tier++)
		{
			foreach (ModuleBuff buff in ModulesModel.GetBuffs())
			{
				foreach (ModuleScope scope in ModulesModel.GetScopes())
				{
					// Every buff, in every scope and at every tier, must give a value above 1.
					Assert.True(ModulesModel.CalculateModuleValue(buff, scope, tier) > 1);
				}
			}
		}
		// Each chance row needs a positive total over tiers 1 to 5; a row of all zeros would fail.
		foreach (string row in new[] { "TIER_1_3", "TIER_3_4", "TIER_4_5" })
		{
			float sum = 0;
			for (int tier = 1; tier <= 5; tier++)
			{
				sum += ModuleChancesConfiguration.data.GetFloat(row, "TIER_" + tier + "_CHANCE");
			}
			Assert.True(sum > 0);
		}

		foreach (AchievementType type in Enum.GetValues(typeof(AchievementType)))
		{
			Enum.Parse<AchievementClass>(AchievementsConfiguration.data.GetString(type.ToString(), "CLASS"));
			for (int tier = 0; tier < model.ACHIEVEMENT_TIERS_COUNT; tier++)
			{
				// Every tier's count equation for every achievement must give more than 0.
				Assert.True(AchievementsConfiguration.data.GetIxdeniaNumberFromEquation(type.ToString(), "TIER_" + tier + "_COUNT") > 0);
			}
		}
	}

	[Fact]
	public void WeaponUpgradePricesAddEachLevelAndTheReassemblyCrossed()
	{
		Play.Start();
		int reassemblyLevel = Model.instance.GetReassembliesModel().GetFirstReassemblyLevel();
		IxdeniaNumber previousWeaponPrice = 0;
		foreach (WeaponType type in Enum.GetValues(typeof(WeaponType)))
		{
			var prices = new WeaponUpgradePrices(type);
			string row = type.ToString();
			// Equals MULTIPLIER times 10 to the POWER_OF_TEN, e.g. 1.5 and 3 give 1500.
			IxdeniaNumber bigMultiplier = new IxdeniaNumber(WeaponsConfiguration.data.GetString(row, "UPGRADE_PRICE_MULTIPLIER"))
				* new IxdeniaNumber(10).Pow(new IxdeniaNumber(WeaponsConfiguration.data.GetString(row, "UPGRADE_PRICE_POWER_OF_TEN")));
			IxdeniaNumber priceBase = new IxdeniaNumber(WeaponsConfiguration.data.GetString(row, "UPGRADE_PRICE_BASE"));

			// Buying costs the big multiplier; level n to n + 1 costs it times the base to the n
			// (to the n - 1 for the turret).
			Near(bigMultiplier, prices.GetFirstUpgradePrice());
			Near(bigMultiplier * priceBase.Pow(type == WeaponType.PrimaryTurret ? 2 : 3), prices.CalculateUpgradePrice(3));
			// The price of the first reassembly level must exceed the level below it.
			Assert.True(prices.CalculateUpgradePrice(reassemblyLevel) > prices.CalculateUpgradePrice(reassemblyLevel - 1));

			// Two levels across the first reassembly level cost both levels and the reassembly.
			IxdeniaNumber reassemblyPrice = prices.CalculateUpgradePrice(reassemblyLevel - 1) * ModelConfiguration.data.REASSEMBLE_PRICE_FACTOR;
			Near(reassemblyPrice, prices.CalculateReassemblyPrice(reassemblyLevel));
			IxdeniaNumber twoLevels = prices.CalculateUpgradePrice(reassemblyLevel - 1) + prices.CalculateUpgradePrice(reassemblyLevel) + reassemblyPrice;
			// Both sum methods cover the steps from reassemblyLevel - 1 up to reassemblyLevel + 1,
			// the end left out: two level prices plus the one reassembly in between. The two
			// methods must agree.
			Near(twoLevels, prices.GetSumOfUpgradePrices(reassemblyLevel - 1, reassemblyLevel + 1));
			Near(twoLevels, prices.CalculateSumOfUpgradePrices(reassemblyLevel - 1, reassemblyLevel + 1));

			// Each weapon of the ladder costs more than the one before it.
			if (type != WeaponType.PrimaryTurret)
			{
				Assert.True(prices.GetFirstUpgradePrice() > previousWeaponPrice, row);
				previousWeaponPrice = prices.GetFirstUpgradePrice();
			}
		}
	}

	[Fact]
	public void UpgradesCostFromTheCurrentLevelAndAReassemblyIsPaidOnceBeforeItsModuleSlotOpens()
	{
		Play.Start();
		WeaponType type = WeaponType.PrimaryTurret;
		WeaponModel weapon = Model.instance.GetWeaponModel(type);
		var prices = new WeaponUpgradePrices(type);
		int level = Model.instance.GetReassembliesModel().GetFirstReassemblyLevel();

		// x10 offers the levels the money buys from the current level.
		weapon.LoadLevel(level - 3);
		weapon.ChangeIndividualBuyMultiplier(10);
		Model.instance.SetPostOfflineMoney(prices.CalculateSumOfUpgradePrices(level - 3, level - 1) * 1.001f);
		Assert.Equal(2, weapon.CalculateMaxAfforableBuyMultiplier(true));

		// At its level the reassembly is paid once; the next level costs its own price.
		weapon.LoadLevel(level);
		weapon.ChangeIndividualBuyMultiplier(1);
		// The first call pays the reassembly and leaves the level as it is; after that the next
		// price is the level's own upgrade. The second call buys that upgrade, and 0.1% of the
		// money is left.
		IxdeniaNumber money = prices.CalculateReassemblyPrice(level) + prices.CalculateUpgradePrice(level);
		Model.instance.SetPostOfflineMoney(money * 1.001f);
		Proxy.instance.UpgradeOrReassembleWeaponIfEnoughMoney(type, true);
		Near(prices.CalculateUpgradePrice(level), weapon.CalculateNextUpgradePrice(true));
		Proxy.instance.UpgradeOrReassembleWeaponIfEnoughMoney(type, true);
		Assert.Equal(level + 1, weapon.GetLevel());
		Near(money * 0.001f, Model.instance.GetMoney());

		// The third stage ("SLT+1") opens module slot 1 only once it is bought.
		level = ReassembliesConfiguration.data.GetInt("LevelRequirement", "R3");
		weapon.LoadLevel(level);
		Model.instance.SetPostOfflineMoney(prices.CalculateReassemblyPrice(level));
		Assert.Equal(0, weapon.GetLastUnlockedModuleSlotIndex());
		Proxy.instance.UpgradeOrReassembleWeaponIfEnoughMoney(type, true);
		Assert.Equal(1, weapon.GetLastUnlockedModuleSlotIndex());
		Play.NoErrors();
	}

	[Fact]
	public void BoughtReassembliesApplyTheEffectsWrittenInTheirCells()
	{
		// Built at the start on a device whose culture writes a decimal comma.
		Play.InCulture("de-DE", () => Play.Start());
		// The turret: no module buffs, and its overdrive factor is 1 until the field is tapped.
		WeaponType type = WeaponType.PrimaryTurret;
		string row = type.ToString();
		ReassembliesModel reassemblies = Model.instance.GetReassembliesModel();
		WeaponModel weapon = Model.instance.GetWeaponModel(type);
		int stages = 3;
		int level = ReassembliesConfiguration.data.GetInt("LevelRequirement", "R" + stages);

		// Base damage at this level: MULTIPLIER times 10 to the POWER_OF_TEN times BASE to the
		// level - 1, so level 1 gets the base damage unchanged.
		IxdeniaNumber damage = new IxdeniaNumber(WeaponsConfiguration.data.GetString(row, "DAMAGE_MULTIPLIER"))
			* new IxdeniaNumber(10).Pow(new IxdeniaNumber(WeaponsConfiguration.data.GetString(row, "DAMAGE_POWER_OF_TEN")))
			* new IxdeniaNumber(WeaponsConfiguration.data.GetString(row, "DAMAGE_BASE")).Pow(level - 1);
		float fireRate = WeaponsConfiguration.data.GetFloat(row, "FIRE_RATE");
		int slots = 0;
		for (int i = 1; i <= stages; i++)
		{
			// Cells such as "DMG*2", "SPD*1.5", "SLT+1".
			string cell = ReassembliesConfiguration.data.GetString(row, "R" + i);
			// The value follows the four-character tag, e.g. "SPD*1.5" gives 1.5 and "SLT+1" gives
			// 1.
			float value = float.Parse(cell.Substring(4), System.Globalization.CultureInfo.InvariantCulture);
			if (cell.StartsWith("DMG*"))
			{
				damage *= value;
			}
			else if (cell.StartsWith("SPD*"))
			{
				fireRate *= value;
			}
			else if (cell.StartsWith("SLT+"))
			{
				slots += (int)value;
			}
		}

		// The level and the bought stages are set first, so that UpdateDamage and UpdateFireRate
		// then take in the stage effects.
		weapon.LoadLevel(level);
		reassemblies.SetAllReassembliesBoughtUpTo(type, level);
		weapon.UpdateDamage();
		weapon.UpdateFireRate();

		Near(damage, weapon.GetTotalDamage());
		// The fire rate is compared to three decimals.
		Assert.Equal(fireRate, weapon.GetFireRate(), 3);
		Assert.Equal(slots, weapon.GetLastUnlockedModuleSlotIndex());
		Assert.True(reassemblies.HasReassembly(type, stages) && !reassemblies.HasReassembly(type, stages + 1));
	}

	[Fact]
	public void AchievementTiersAreReachedAtTheCountsOfTheirEquations()
	{
		Play.Start();
		AchievementType type = AchievementType.MoneyEarned;
		var thresholds = new List<IxdeniaNumber>();
		for (int tier = 0; tier < ModelConfiguration.data.ACHIEVEMENT_TIERS_COUNT; tier++)
		{
			// One threshold per tier, worked out from the tier's count equation.
			thresholds.Add(IxdeniaUtils.ParseMathEquation(AchievementsConfiguration.data.GetString(type.ToString(), "TIER_" + tier + "_COUNT")));
		}

		var achievement = new Achievement();
		achievement.FetchValues(type);
		var storable = new AchievementStorable();
		StorageManager.data.achievementStorablesByType[type] = storable;
		for (int tier = 0; tier < thresholds.Count; tier++)
		{
			// At 99% of a threshold the tier is still the one below it; before tier 0 that is -1.
			storable.count = thresholds[tier] * 0.99f;
			achievement.LoadFromStorage();
			Assert.Equal(tier - 1, achievement.GetCurrentTier());
			storable.count = thresholds[tier];
			achievement.LoadFromStorage();
			Assert.Equal(tier, achievement.GetCurrentTier());
		}
		// A count far past the last threshold gives the top tier.
		storable.count = thresholds[thresholds.Count - 1] * 1000;
		achievement.LoadFromStorage();
		Assert.Equal(Achievement.GetMaxTier(), achievement.GetCurrentTier());
		// Tiers 0 to 2 reached and none collected: 5 + 6 + 7 gems.
		storable.count = thresholds[2];
		achievement.LoadFromStorage();
		Assert.Equal(18, achievement.GetCurrentReward());
	}
}
