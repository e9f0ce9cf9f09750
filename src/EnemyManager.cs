/*
 * Spawns, tracks and damages one wave of enemies laid out on a grid of GridSize cells.
 * AfterLoadingField must run first, to create the enemy list and the occupancy grid. CreateWave
 * empties both and builds either a boss wave or a normal wave. It reports the wave's total HP to
 * Proxy and hands the list to WeaponManager. Each enemy reserves cells through
 * AllocatePlaceForEnemy, starts at spawnY and tweens to its cell. Hits go through
 * Enemy.TakeDamage, which calls back EnemyDamage and OnEnemyDeath; the last death advances the
 * wave.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyManager : IxdeniaBehaviour
{
	/// <summary>
	/// Holds the GameObjects of the current wave's enemies. An entry is removed when that enemy
	/// dies.
	/// </summary>
	List <GameObject> waveEnemies;
	/// <summary>
	/// Indexed [x][y]. A cell is true once an enemy of the current wave has reserved it.
	/// </summary>
	bool[][] gridPlacesUsage;
	public static EnemyManager instance;
	public float spawnY;
	public Vector2Int GridSize;
	public GameObject emptyEnemyTemplate;
	private WaveData currentWaveData;

	public void AfterLoadingField ()
	{
		waveEnemies = new List <GameObject> ();
		InitGrid ();
	}

	public void OnEnemyDeath (Enemy enemy, WeaponType killerWeaponType, bool isDrone = false)
	{
		waveEnemies.Remove (enemy.gameObject);
		WeaponManager.instance.RemoveEnemyAndSetNewTarget (enemy.gameObject);
		// For the last enemy, AdvanceWave runs before its death is reported to Proxy.
		if (waveEnemies.Count == 0) {
			Proxy.instance.AdvanceWave ();
		}
		Proxy.instance.EnemyDeath (enemy, killerWeaponType, isDrone);
		if (enemy.IsBoss ()) {
			StatsTracker.GetData ().bossesDestroyed++;
		}

	}

	public void KillAllEnemies ()
	{
		// Destroy is deferred to the end of the frame, so entries stay usable during the loop.
		// OnEnemyDeath is not called, so the wave does not advance.
		for (int i = 0; i < waveEnemies.Count; i++) {
			waveEnemies [i].GetComponent <Enemy> ().KillEnemy ();
			WeaponManager.instance.RemoveEnemyAndSetNewTarget (waveEnemies [i]);
		}
		waveEnemies.Clear ();
	}

	private IxdeniaNumber GetBossWaveHP (IxdeniaNumber enemyHP)
	{
		// With ENEMIES_PER_BOSS_WAVE 5, enemyHP 100 and BOSS_HP_FACTOR 10, the result is 4*100 +
		// 100*10 = 1400.
		return
		(ModelConfiguration.data.ENEMIES_PER_BOSS_WAVE - 1f) * enemyHP //normal enemies
		+ enemyHP * ModelConfiguration.data.BOSS_HP_FACTOR;//boss HP;
	}

	public void CreateWave (WaveData waveData)
	{
		currentWaveData = waveData;
		// Grid and list are emptied, but the previous enemy objects are not destroyed here.
		ResetGrid ();
		waveEnemies.Clear ();
		if (waveData.hasBoss) {
			BossWave (waveData);
			Proxy.instance.NewWave (GetBossWaveHP (waveData.enemyHP));
		} else {
			NormalWave (waveData);
			Proxy.instance.NewWave (ModelConfiguration.data.ENEMIES_PER_WAVE * waveData.enemyHP);
		}

		WeaponManager.instance.RefreshWave (waveEnemies);
	}

	private void NormalWave (WaveData waveData)
	{
		int totalSizeCount = GridSize.x * GridSize.y;
		int numberOfEnemies = (int)ModelConfiguration.data.ENEMIES_PER_WAVE;

		while (numberOfEnemies > 0) {
			GameObject selectedEnemyPrefab = IxdeniaUtils.mGetRandomListElement <GameObject> (Globals.instance.enemyPrefabs.zones [waveData.backgroundIndex].GetAllPlanes ());
			Vector2Int selectedEnemyGridSize = selectedEnemyPrefab.GetComponent <EnemyMeasurements> ().sizeInGrid;
			// After this enemy, at least one free cell must remain for each remaining enemy. On a
			// 6x4 grid with 24 free cells and 5 enemies left, a 2x2 prefab needs 4 + 4 = 8, so it
			// passes. A prefab that fails the check or finds no place makes the loop draw another.
			if (totalSizeCount >= (selectedEnemyGridSize.x) * (selectedEnemyGridSize.y) + numberOfEnemies - 1) {
				Vector2? maybePosition = AllocatePlaceForEnemy (selectedEnemyGridSize);
				if (maybePosition != null) {
					Vector2 position  = maybePosition.Value;
					GameObject newEnemy = Instantiate (emptyEnemyTemplate);
					// Names count down, from "Enemy N" to "Enemy 1".
					newEnemy.name = "Enemy " + numberOfEnemies;
					Enemy enemy = newEnemy.GetComponent <Enemy> ();
					enemy.SetGraphicPrefab (selectedEnemyPrefab, waveData);
					enemy.transform.position = new Vector3 (position.x, spawnY, 0);
					enemy.targetPosition = position;
					enemy.GoToTargetPosition ();
					waveEnemies.Add (newEnemy);
					totalSizeCount -= (selectedEnemyGridSize.x) * (selectedEnemyGridSize.y);
					numberOfEnemies--;
				}
			}
		}
	}

	private void BossWave (WaveData waveData)
	{
		CreateBoss (waveData);
		// The float bound gives ENEMIES_PER_BOSS_WAVE - 1 iterations: 5 yields 4 small enemies.
		for (int i = 0; i < ModelConfiguration.data.ENEMIES_PER_BOSS_WAVE - 1f; i++) {
			CreateNormalEnemy (waveData, small: true);
		}
	}

	private void CreateNormalEnemy (WaveData waveData, bool small)
	{
		GameObject newEnemyGo = new GameObject ();
		newEnemyGo.name = "Enemy";
		GameObject prefab = IxdeniaUtils.mGetRandomListElement <GameObject> ((small) ? Globals.instance.enemyPrefabs.zones [waveData.backgroundIndex].smallPlanes : Globals.instance.enemyPrefabs.zones [waveData.backgroundIndex].GetAllPlanes ());
		GameObject hpBarPrefab = prefab.transform.Find ("HPBarPrefab").gameObject;
		newEnemyGo.AddComponent <EnemyGraphic> ();
		Enemy enemyComponent = newEnemyGo.AddComponent <Enemy> ();
		enemyComponent.SetGraphicPrefab (prefab, waveData);
		// If no place is free, the enemy keeps its initial position and gets no intro tween, but
		// it still joins the wave.
		SelectTargetPosition (enemyComponent);
		waveEnemies.Add (newEnemyGo);
	}

	private void CreateBoss (WaveData waveData)
	{
		GameObject newEnemyGo = new GameObject ();

		newEnemyGo.name = "Enemy Boss";
		GameObject prefab = IxdeniaUtils.mGetRandomListElement <GameObject> (Globals.instance.enemyPrefabs.zones [waveData.backgroundIndex].bosses);
		GameObject hpBarPrefab = prefab.transform.Find ("HPBarPrefab").gameObject;
		newEnemyGo.AddComponent <EnemyGraphic> ();
		Enemy enemyComponent = newEnemyGo.AddComponent <Enemy> ();
		enemyComponent.SetGraphicPrefab (prefab, waveData);
		// The boss always takes cell (0, 2) without any check. It is created first, on an empty
		// grid.
		Vector2 position = AllocatePlaceForEnemy (enemyComponent.GetSizeInGrid (), isBoss: true).Value;
		enemyComponent.transform.position = new Vector3 (position.x, spawnY, 0);
		enemyComponent.targetPosition = position;
		enemyComponent.GoToTargetPosition ();
		waveEnemies.Add (newEnemyGo);
	}

	/// <summary>
	/// Sums the HP of every enemy in the wave. It runs after each hit.
	/// </summary>
	public void EnemyDamage ()
	{
		IxdeniaNumber currentEnemiesHealth = 0;
		foreach (var enemyGo in waveEnemies) {
			currentEnemiesHealth += enemyGo.GetComponent <Enemy> ().GetHP ();
		}
		Proxy.instance.WaveHPChange (currentEnemiesHealth);
	}

	private void InitGrid ()
	{
		gridPlacesUsage = new bool[GridSize.x][];
		for (int x = 0; x < GridSize.x; x++) {
			gridPlacesUsage [x] = new bool[GridSize.y];
			for (int y = 0; y < GridSize.y; y++) {
				gridPlacesUsage [x] [y] = false;
			}
		}
	}

	private void ResetGrid ()
	{
		for (int x = 0; x < GridSize.x; x++) {
			for (int y = 0; y < GridSize.y; y++) {
				gridPlacesUsage [x] [y] = false;
			}
		}
	}

	private void SelectTargetPosition (Enemy enemy)
	{
		Vector2? maybePlace = AllocatePlaceForEnemy (enemy.GetSizeInGrid ());
		if (maybePlace != null) {
			Vector2 place = maybePlace.Value;
			enemy.transform.position = new Vector3 (place.x, spawnY, 0);
			enemy.targetPosition = place;
			enemy.GoToTargetPosition ();
		}
	}

	Vector2? AllocatePlaceForEnemy (Vector2Int sizeInGrid, bool isBoss = false)
	{
		Vector2Int place;
		if (isBoss) {
			place = new Vector2Int (0, 2);

			for (float i = place.x; i < place.x + sizeInGrid.x; i++) {
				for (float k = place.y; k < place.y + sizeInGrid.y; k++) {
					gridPlacesUsage [(int)i] [(int)k] = true;
				}
			}

			return place;
		}
		// Rows are scanned from the highest row the enemy fits in down to 0, and columns left to
		// right. The first fully free block is reserved and its lower-left cell returned. On a 6x4
		// grid, a 2x1 enemy first tries (0, 3).
		for (int i = GridSize.y - sizeInGrid.y; i >= 0; i--) {
			for (int k = 0; k <= GridSize.x - sizeInGrid.x; k++) {
				bool selected = true;
				for (int l = k; l < k + sizeInGrid.x; l++) {
					for (int m = i; m < i + sizeInGrid.y; m++) {
						if (gridPlacesUsage [l] [m]) {
							selected = false;
						}
					}
				}
				if (selected) {
					for (int l = k; l < k + sizeInGrid.x; l++) {
						for (int m = i; m < i + sizeInGrid.y; m++) {
							gridPlacesUsage [l] [m] = true;
						}
					}

					return new Vector2Int (k, i);
				}
			}
		}
		return null;
	}

	public void DamageEnemiesInRadius (Vector2 center, IxdeniaNumber radius, IxdeniaNumber damage, WeaponType killerWeaponType)
	{
		List <GameObject> enemiesInsideRadius = waveEnemies.FindAll (enemy => {
			// An enemy is hit when its center lies within the blast radius plus its own radius.
			return Vector2.Distance (enemy.GetComponent <Enemy> ().GetCenterPosition (), center) <= radius + enemy.GetComponent <Enemy> ().GetRadius ();
		});

		DamageEnemies (enemiesInsideRadius, damage, killerWeaponType);
	}

	public void DamageEnemiesInVerticalLine (float x, IxdeniaNumber damage, WeaponType killerWeaponType)
	{
		List <GameObject> enemiesInLine = waveEnemies.FindAll (enemy => {
			// The test uses the enemy's position x, not its center x, and a strict 0.5 tolerance.
			return IxdeniaUtils.mDistance (enemy.transform.position.x, x) < 0.5f;
		});
		DamageEnemies (enemiesInLine, damage, killerWeaponType);
	}

	private void DamageEnemies (List <GameObject> enemies, IxdeniaNumber damage, WeaponType killerWeaponType)
	{
		// The loop runs over a FindAll copy, so deaths that remove entries from waveEnemies don't
		// disturb it.
		foreach (var enemy in enemies) {
			enemy.GetComponent <Enemy> ().TakeDamage (damage, killerWeaponType);
		}
	}

	public void ResetCurrentWave ()
	{
		// Rebuilds the wave from the same WaveData.
		CreateWave (currentWaveData);
	}
}
