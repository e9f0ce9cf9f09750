/*
 * Each test drives the game through the Play host: it starts from a fresh or prepared save folder,
 * runs text commands ("tap", "click", "wait", "frames", "show"), then checks the scene, the HUD
 * texts, the model and the save file on disk. PreparedSave edits StorageManager.data and stores it
 * before Play.Start is handed the same folder, so a test can begin past the tutorial, at a chosen
 * sector, with a placed weapon. Shown, WaveHP and EnemiesHPText turn the HUD and the live enemies
 * into strings or numbers the asserts compare. Most tests end with Play.NoErrors, so an error
 * logged along the way fails them too.
 */
using System.IO;
using System.Text.Json;
using UnityEngine;
using Xunit;

/// <summary>
/// The start and the HUD, tapping the turret and overdrive, automatic combat and money per kill,
/// sectors, waves, bosses and auto-next; then the rules they rest on.
/// </summary>
public class CombatJobTests
{
	/// <summary>A save past the first tutorial at the given sector, with a machine gun of the given level in the first slot.</summary>
	static string PreparedSave(int sector, int machineGunLevel = 0)
	{
		string saveFolder = Play.NewSaveFolder();
		// The folder becomes the persistent data path before the data is edited and stored, so the
		// returned folder is the one that holds this save.
		Application.persistentDataPath = saveFolder;
		StorageData data = StorageManager.data;
		data.sector = sector;
		data.lastUnlockedSector = sector;
		data.tutorialState = TutorialStorageState.AllDone;
		data.gdprAgreed = true;
		if (machineGunLevel > 0)
		{
			// Only a level above 0 places the gun; the default of 0 leaves the slots as they are.
			data.weaponStorablesByType[WeaponType.MachineGun] = new WeaponStorable(machineGunLevel, WeaponModel.GetEmptyModulesBySlotIndex(), "WeaponSlot (0)", false, 0, new IxdeniaNumber(0));
		}
		StorageManager.Store();
		return saveFolder;
	}

	static string Shown(string path)
	{
		return Play.Do("show " + path);
	}

	static JsonElement SavedFile(string saveFolder)
	{
		return JsonDocument.Parse(File.ReadAllText(Path.Combine(saveFolder, "save.json"))).RootElement;
	}

	static float WaveHP()
	{
		string text = Engine.Find("HUD/WaveHPBar/HPText").GetComponent<UnityEngine.UI.Text>().text;
		// Reads the number before the first space, e.g. "30 HP" gives 30. The invariant culture
		// makes a dotted decimal read the same on every machine.
		return float.Parse(text.Split(' ')[0], System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>The wave HP text for what the enemies in the field have left.</summary>
	static string EnemiesHPText()
	{
		// Sums the HP left on every live Enemy and formats it as the HP bar's text appears in the
		// "show" dump, so a test can look for it there.
		IxdeniaNumber hp = 0;
		foreach (Enemy enemy in Object.FindObjectsOfType<Enemy>())
		{
			hp += enemy.GetHP();
		}
		return "HPText \"" + NumberConverter.Convert(hp) + " HP\"";
	}

	[Fact]
	public void TheStartShowsTheFirstWaveTheHudAndSavesPeriodically()
	{
		string saveFolder = Play.Start();

		// At the start exactly one wave is in the field, hence ENEMIES_PER_WAVE enemies.
		Assert.Equal((int)ModelConfiguration.data.ENEMIES_PER_WAVE, Object.FindObjectsOfType<Enemy>().Length);
		Assert.Contains("Text \"0\"", Shown("HUD/MoneyBar"));
		string sectorsBar = Shown("HUD/SectorsBar");
		Assert.Contains("\"Zone 1\"", sectorsBar);
		Assert.Contains("\"Waves left " + ModelConfiguration.data.WAVES_PER_NON_BOSS_SECTOR + "\"", sectorsBar);
		Assert.Contains("\"30 HP\"", Shown("HUD/WaveHPBar"));

		Model.instance.AddMoney(7);
		// The money is not on disk yet, and it is stored as a string; it shows up only after
		// TIME_TO_STORE seconds have passed.
		Assert.Equal("0", SavedFile(saveFolder).GetProperty("money").GetString());
		Play.Do("wait " + ModelConfiguration.data.TIME_TO_STORE);
		Assert.Equal("7", SavedFile(saveFolder).GetProperty("money").GetString());
		Play.NoErrors();
	}

	[Fact]
	public void TapsFireTheTurretAndOverdriveRaisesItsDamageOnTheWaveHpBar()
	{
		Play.Start();
		// Five taps, two frames apart, build up overdrive; the ten frames that follow let the
		// factor text catch up.
		for (int i = 0; i < 5; i++)
		{
			Play.Do("tap Field/TapAreas/TapArea1", "frames 2");
		}
		Play.Do("frames 10");
		string factor = Engine.Find("HUD/OverdriveBar/FactorText").GetComponent<UnityEngine.UI.Text>().text;
		// Drops the first two characters of the factor text and asks that the number after them be
		// above 1.3.
		Assert.True(float.Parse(factor.Substring(2), System.Globalization.CultureInfo.InvariantCulture) > 1.3f, factor);
		Play.Do("wait 2");

		// One projectile per tap: five taps, five shots.
		Assert.Equal(5, StatsTracker.GetData().projectilesShot);
		// Without overdrive five level-1 shots take 5 HP.
		Assert.True(30 - WaveHP() > 5, "wave HP " + WaveHP());
		// The wave HP bar shows what the enemies have left.
		Assert.Contains(EnemiesHPText(), Shown("HUD/WaveHPBar"));
		// The foreground's x scale is the fraction of the 30 HP left, e.g. 21 HP left gives 0.70,
		// checked to two decimals.
		Assert.Equal(WaveHP() / 30, Engine.Find("HUD/WaveHPBar/Foreground").transform.localScale.x, 2);
		Play.NoErrors();
	}

	[Fact]
	public void APlacedWeaponKillsEnemiesAndEachKillPaysTheMoneyPerEnemy()
	{
		Play.Start(PreparedSave(1, machineGunLevel: 1));
		Play.Do("wait 10");

		// The test has no other income, so the money must be exactly money per kill times kills;
		// if the gun killed 4 enemies, the money is 4 times the rate.
		int kills = Model.instance.GetWeaponsModel().GetWeaponModel(WeaponType.MachineGun).GetKills();
		Assert.True(kills > 0);
		IxdeniaNumber money = Model.instance.CalculateMoneyPerKill(WeaponType.MachineGun) * kills;
		Assert.True(Model.instance.GetMoney() == money, Model.instance.GetMoney() + " for " + kills + " kills");
		Assert.Contains("\"" + NumberConverter.Convert(money) + "\"", Shown("HUD/MoneyBar"));

		// A second hit in the frame of the killing one (the enemy goes at the frame's end) is no second kill.
		Enemy enemy = Object.FindObjectsOfType<Enemy>()[0];
		// The first hit takes all the enemy's HP and the second lands before the enemy is removed;
		// the count may rise by one only.
		enemy.TakeDamage(enemy.GetHP(), WeaponType.MachineGun);
		enemy.TakeDamage(1, WeaponType.MachineGun);
		Assert.Equal(kills + 1, Model.instance.GetWeaponsModel().GetWeaponModel(WeaponType.MachineGun).GetKills());
		Play.NoErrors();
	}

	[Fact]
	public void ClearedWavesAdvanceTheSectorAndTheSectorButtonsMoveAndToggleAutonext()
	{
		// A level-60 gun clears waves fast; the loop polls once a second for up to 30 s and stops
		// as soon as Zone 2 shows.
		Play.Start(PreparedSave(1, machineGunLevel: 60));
		for (int second = 0; second < 30 && !Shown("HUD/SectorsBar").Contains("\"Zone 2\""); second++)
		{
			Play.Do("wait 1");
		}
		Assert.Contains("\"Zone 2\"", Shown("HUD/SectorsBar"));

		// Going back a zone turns autonext off, and the Next button appears since a further zone
		// is unlocked.
		Play.Do("click HUD/SectorsBar/PreviousButton");
		string bar = Shown("HUD/SectorsBar");
		Assert.Contains("\"Zone 1\"", bar);
		Assert.False(Engine.Find("HUD/SectorsBar/AutonextButton/On").activeSelf);
		Assert.Contains("NextButton [button]", bar);
		Play.Do("click HUD/SectorsBar/NextButton");
		Assert.Contains("\"Zone 2\"", Shown("HUD/SectorsBar"));
		// From Zone 1, turning autonext on moves straight to the furthest unlocked zone, Zone 2.
		Play.Do("click HUD/SectorsBar/PreviousButton", "click HUD/SectorsBar/AutonextButton");
		bar = Shown("HUD/SectorsBar");
		Assert.Contains("\"Zone 2\"", bar);
		Assert.True(Engine.Find("HUD/SectorsBar/AutonextButton/On").activeSelf);
		Assert.True(StorageManager.data.isAutonextSectorOn);
		Play.NoErrors();
	}

	[Fact]
	public void BeamWeaponsFireAgainAfterAZoneChangeAndAResetLeavesNoneOfThemListening()
	{
		// Sector 30 with 31 unlocked and autonext off: Next has one zone to go to, and nothing
		// else moves the sector during the waits. The three beam weapons take slots 1 to 3, next
		// to the slot-0 gun the prepared save may hold.
		string saveFolder = PreparedSave(30);
		StorageData data = StorageManager.data;
		data.lastUnlockedSector = 31;
		data.isAutonextSectorOn = false;
		WeaponType[] beams = { WeaponType.FlameThrower, WeaponType.EyeOfGod, WeaponType.LaserBurst };
		for (int i = 0; i < beams.Length; i++)
		{
			data.weaponStorablesByType[beams[i]] = new WeaponStorable(1, WeaponModel.GetEmptyModulesBySlotIndex(), "WeaponSlot (" + (i + 1) + ")", false, 0, new IxdeniaNumber(0));
		}
		StorageManager.Store();
		Play.Start(saveFolder);
		WeaponModel flameThrower = Model.instance.GetWeaponsModel().GetWeaponModel(WeaponType.FlameThrower);

		// The clouds of the zone change last 4.1 s; then the flame thrower burns the new wave again.
		Play.Do("click HUD/SectorsBar/NextButton", "wait 6");
		// The damage is sampled after the 6 s wait; it must grow over the next 4 s, which proves
		// the flame thrower fires on the new wave.
		IxdeniaNumber damage = flameThrower.GetDamageDealtSinceBeginning();
		Play.Do("wait 4");
		Assert.True(flameThrower.GetDamageDealtSinceBeginning() > damage);

		// The reset destroys the weapons before its own clouds end.
		Play.Do("click HUD/MenusBar/FreedomFightersButton", "wait 1", "click HUD/SlideUpPanel/FreedomFightersMenu/PrestigeButton",
			"click HUD/ResetConfirmMenu/ConfirmButton", "wait 5");
		// The reset brings the sector back to 1. NoErrors then covers the frames in which the
		// reset's clouds end after the weapons are gone.
		Assert.Equal(1, Model.instance.GetSector());
		Play.NoErrors();
	}

	// Rules the tests above rest on.

	[Fact]
	public void TheBossTimeRunningOutSendsBackOneSectorAndTheBossButtonReturns()
	{
		// The first boss sector is SECTORS_PER_BOSS, e.g. 5 if that is the value, and the test
		// starts the save right there.
		int bossSector = ModelConfiguration.data.SECTORS_PER_BOSS;
		Play.Start(PreparedSave(bossSector));
		Assert.Contains("Enemy Boss", Play.Do("show"));
		Assert.DoesNotContain("(inactive)", Shown("HUD/BossTimeBar"));
		Assert.Contains(EnemiesHPText(), Shown("HUD/WaveHPBar"));

		// One second past the boss's maximum time: the game falls back one zone, hides the boss
		// timer and the boss, and turns autonext off.
		Play.Do("wait " + (ModelConfiguration.data.BOSS_WAVE_MAX_TIME + 1));
		Assert.Contains("\"Zone " + (bossSector - 1) + "\"", Shown("HUD/SectorsBar"));
		Assert.Contains("(inactive)", Shown("HUD/BossTimeBar"));
		Assert.DoesNotContain("Enemy Boss", Play.Do("show"));
		Assert.False(StorageManager.data.isAutonextSectorOn);

		// The boss button takes the player back to the boss zone and goes inactive itself, while
		// the timer shows again.
		Play.Do("click HUD/BossButton");
		Assert.Contains("\"Zone " + bossSector + "\"", Shown("HUD/SectorsBar"));
		Assert.Contains("Enemy Boss", Play.Do("show"));
		Assert.Contains("(inactive)", Shown("HUD/BossButton"));
		Assert.DoesNotContain("(inactive)", Shown("HUD/BossTimeBar"));
		Play.NoErrors();
	}

	[Fact]
	public void ClearingALowerSectorWithoutAutonextKeepsTheFurthestSectorUnlocked()
	{
		// Sector 3 with 8 unlocked and autonext off: clearing sector 3 must neither move on nor
		// lower the furthest unlocked sector.
		string saveFolder = PreparedSave(3, machineGunLevel: 60);
		StorageManager.data.lastUnlockedSector = 8;
		StorageManager.data.isAutonextSectorOn = false;
		StorageManager.Store();
		Play.Start(saveFolder);
		WeaponModel machineGun = Model.instance.GetWeaponsModel().GetWeaponModel(WeaponType.MachineGun);
		// One sector's kills is waves times enemies per wave, e.g. 5 waves of 10 give 50. The loop
		// stops at that count, or after 60 s.
		int sectorKills = (int)(ModelConfiguration.data.WAVES_PER_NON_BOSS_SECTOR * ModelConfiguration.data.ENEMIES_PER_WAVE);
		for (int second = 0; second < 60 && machineGun.GetKills() < sectorKills; second++)
		{
			Play.Do("wait 1");
		}
		Assert.Contains("\"Zone 3\"", Shown("HUD/SectorsBar"));

		// Turning autonext on jumps to Zone 8, which shows that sector 8 is still unlocked after
		// the clears at 3.
		Play.Do("click HUD/SectorsBar/AutonextButton");
		Assert.Contains("\"Zone 8\"", Shown("HUD/SectorsBar"));
		Play.NoErrors();
	}
}
