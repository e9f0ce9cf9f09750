/*
 * Keeps every registered shooter and the current enemy wave, and hands out targets.
 * AfterLoadingField must run first, because it creates both lists and the primary turret. Weapons
 * are instantiated from prefabs named after their type, initialised, and their shooters
 * registered. When the wave changes or an enemy dies, shooters get new targets from GetNewTarget,
 * which prefers non-boss enemies.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class WeaponManager : IxdeniaBehaviour {
	public static WeaponManager instance;

	List<GameObject> currentWave;
	/// <summary>
	/// Can hold null or destroyed entries, so the searches over it check for null; drone shooters
	/// are kept here too.
	/// </summary>
	List<ShooterComponent> shooters;

	public void AfterLoadingField () {
		this.currentWave = new List<GameObject>();
		this.shooters = new List<ShooterComponent>();
		this.CreatePrimaryTurret();
	}

	/// <summary>
	/// Copies the incoming list so that later removals leave the caller's list alone, then
	/// retargets every shooter.
	/// </summary>
	public void RefreshWave (List<GameObject> newWave) {
		this.currentWave.Clear();
		this.currentWave = new List<GameObject>(newWave);
		this.DistributeTargets();
	}

	void DistributeTargets () {
		for (int i = 0; i < this.shooters.Count; i++)
		{
			if (this.shooters[i] != null) {
				this.shooters[i].SetTarget(this.GetNewTarget(this.shooters[i]));
			}
		}
	}

	public void PrestigeReset () {
		this.DestroyAllWeapons(false);
		this.CreatePrimaryTurret();
	}

	/// <summary>
	/// The list is replaced rather than edited inside the loop. When drones are kept, their
	/// shooters are added again from DroneManager.
	/// </summary>
	public void DestroyAllWeapons (bool includeDrones) {
		foreach (ShooterComponent shooter in this.shooters) {
			if (shooter != null) {
				if (includeDrones || shooter.GetComponent<Drone>() == null) {
					UnityEngine.Object.Destroy(shooter.gameObject);
				}
			}
		}
		this.shooters = new List<ShooterComponent>();
		if (!includeDrones) {
			foreach (Drone drone in DroneManager.instance.GetDrones()) {
				this.shooters.Add(drone.GetShooterComponent());
			}
		}
	}

	/// <summary>
	/// Returns null for an empty wave, and the only enemy for a one-enemy wave even if it is a
	/// boss. Otherwise, shooters carrying LaserWeapon, FlameThrowerWeapon or EyeOfGodWeapon pick a
	/// random non-boss in the lowest row, and all other shooters pick any random non-boss.
	/// </summary>
	public GameObject GetNewTarget (ShooterComponent shooter) {
		if (this.currentWave.Count == 0) {
			return null;
		}
		if (this.currentWave.Count == 1) {
			return this.currentWave[0];
		}

		if (shooter == null) {
			return null;
		}

		bool targetsLowestRowOnly = shooter.GetComponent<LaserWeapon>() != null || shooter.GetComponent<FlameThrowerWeapon>() != null || shooter.GetComponent<EyeOfGodWeapon>() != null;
		
		if (targetsLowestRowOnly) {
			// The sort reorders currentWave itself; afterwards index 0 holds the smallest target
			// Y, and that Y is matched exactly.
			this.currentWave.Sort(((GameObject a, GameObject b) => a.GetComponent<Enemy>().targetPosition.y.CompareTo(b.GetComponent<Enemy>().targetPosition.y)));
			List<GameObject> lowestRowEnemies = this.currentWave.FindAll(((GameObject enemyObject) => !enemyObject.GetComponent<Enemy>().IsBoss() && enemyObject.GetComponent<Enemy>().targetPosition.y == this.currentWave[0].GetComponent<Enemy>().targetPosition.y));
			return lowestRowEnemies.mGetRandomListElement();
		}

		List<GameObject> nonBossEnemies = this.currentWave.FindAll(((GameObject enemyObject) => !enemyObject.GetComponent<Enemy>().IsBoss()));
		return nonBossEnemies.mGetRandomListElement();
	}

	// boss have to be targeted last

	List<ShooterComponent> GetShootersTargetingEnemy (List<ShooterComponent> shooters, GameObject enemy) {
		return shooters.FindAll(((ShooterComponent shooter) => shooter != null && shooter.GetTarget() == enemy));
	}

	/// <summary>
	/// Only shooters aimed at the dead enemy are retargeted, and the enemy is removed first so it
	/// cannot be chosen again.
	/// </summary>
	public void RemoveEnemyAndSetNewTarget (GameObject deadEnemy) {
		this.currentWave.Remove(deadEnemy);
		for (int i = 0; i < this.shooters.Count; i++)
		{
			if (this.shooters[i] != null && this.shooters[i].GetTarget() == deadEnemy) {
				this.shooters[i].SetTarget(this.GetNewTarget(this.shooters[i]));
			}
		}
	}

	public void AddShooter (ShooterComponent shooter) {
		this.shooters.Add(shooter);
	}

	/// <summary>
	/// Requires a registered primary turret; its shooter is removed before the new one is added, so
	/// only one stays registered.
	/// </summary>
	public void DestroyAndCreatePrimaryTurret () {
		ShooterComponent primaryTurretShooter = this.shooters.Find(((ShooterComponent x) => x != null && x.GetWeapon() != null && x.GetWeapon().GetWeaponType() == WeaponType.PrimaryTurret));
		this.shooters.Remove(primaryTurretShooter);
		UnityEngine.Object.Destroy(primaryTurretShooter.gameObject);
		this.CreatePrimaryTurret();
	}

	/// <summary>
	/// Reparenting and then resetting the local scale and position puts the turret exactly on the
	/// spawn point at unit scale, whatever the prefab's transform was.
	/// </summary>
	public void MovePrimaryTurretToSpawnPoint (Transform primaryTurretTransform) {
		primaryTurretTransform.parent = WeaponSlotsManager.instance.GetPrimaryTurretSpawnPoint().transform;
		primaryTurretTransform.localScale = Vector3.one;
		primaryTurretTransform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Init runs before registration, so the model is already loaded when other code finds this
	/// shooter.
	/// </summary>
	public void CreatePrimaryTurret () {
		GameObject primaryTurretInstance;
		GameObject primaryTurretPrefab = PrefabManager.instance.GetPrefab(WeaponType.PrimaryTurret.ToString());
		primaryTurretInstance = GameObject.Instantiate(primaryTurretPrefab, primaryTurretPrefab.transform.position, Quaternion.identity);
		this.MovePrimaryTurretToSpawnPoint(primaryTurretInstance.transform);

		Weapon weapon = primaryTurretInstance.GetComponent<Weapon>();
		weapon.Init();
		ShooterComponent shooter = primaryTurretInstance.GetComponent<ShooterComponent>();
		if (shooter != null) {
			this.AddShooter(shooter);
		}
	}

	/// <summary>
	/// The new weapon is not reparented here and stays at the prefab's position; it is registered
	/// only if it has a shooter component.
	/// </summary>
	public Weapon CreateWeapon (WeaponType weaponType) {
		GameObject newWeapon;
		GameObject weaponTypePrefab = PrefabManager.instance.GetPrefab(weaponType.ToString());
		newWeapon = GameObject.Instantiate(weaponTypePrefab, weaponTypePrefab.transform.position, Quaternion.identity);
		
		Weapon weapon = newWeapon.GetComponent<Weapon>();
		weapon.Init();
		ShooterComponent shooter = newWeapon.GetComponent<ShooterComponent>();
		if (shooter != null) {
			this.AddShooter(shooter);
		}
		return weapon;
	}

	/// <summary>
	/// Skips drones, so the result holds the type of every other shooter, the primary turret
	/// included, in list order.
	/// </summary>
	public List<WeaponType> GetAllWeaponTypes () {
		List<WeaponType> weaponTypes = new List<WeaponType>();
		foreach (ShooterComponent shooter in this.shooters) {
			if (shooter != null && shooter.GetDrone() == null) {
				WeaponType weaponType = shooter.GetWeapon().GetWeaponType();
				weaponTypes.Add(weaponType);
			}
		}
		return weaponTypes;
	}

	public List<WeaponType> GetAdjacentAndSelfWeaponTypes (WeaponType weaponType) {
		List<WeaponType> weaponTypes = new List<WeaponType>();
		ShooterComponent shooterComponent = this.shooters.Find((x => x != null && x.GetComponent<Weapon>() != null && x.GetComponent<Weapon>().GetWeaponType() == weaponType));
		if (shooterComponent == null) {
			throw new UnityException("No shooter with weapon of type " + weaponType);
		}
		Weapon selfWeapon = shooterComponent.GetComponent<Weapon>();
		weaponTypes.Add(selfWeapon.GetWeaponType());
		weaponTypes.AddRange(selfWeapon.GetAdjacentWeaponTypes());
		return weaponTypes;
	}

	/// <summary>
	/// Returns null for the primary turret, which sits on a spawn point instead of a slot.
	/// </summary>
	public string GetWeaponSlotName (WeaponType weaponType) {
		if (weaponType == WeaponType.PrimaryTurret) {
			return null;
		}
		Weapon weapon = this.GetWeapon(weaponType);
		WeaponSlot weaponSlot = weapon.GetSlot();
		if (weaponSlot.name == null) {
			throw new UnityException("Slot " + weaponSlot + " has null name");
		}
		return weaponSlot.name;
	}

	/// <summary>
	/// Throws when the list is empty or the type is missing; otherwise returns the weapon of the
	/// first matching shooter.
	/// </summary>
	public Weapon GetWeapon (WeaponType weaponType) {
		ShooterComponent weaponShooter = this.shooters.Find((x => x != null && x.GetWeapon() != null && x.GetWeapon().GetWeaponType() == weaponType));
		if (this.shooters.Count == 0) {
			throw new UnityException("shooters has count 0 when trying to get weapon " + weaponType);
		}
		if (weaponShooter == null) {
			throw new UnityException("Trying to get weapon " + weaponType + " which is not in the shooters list");
		}
		Weapon weapon = this.shooters.Find((x => x != null && x.GetWeapon() != null && x.GetWeapon().GetWeaponType() == weaponType)).GetWeapon();
		return weapon;
	}

	/// <summary>
	/// Links the weapon to the slot and the slot to the weapon, then notifies Proxy.
	/// </summary>
	public void PutWeaponInSlot (WeaponType weaponType, string slotName) {
		Weapon weapon = this.GetWeapon(weaponType);
		WeaponSlot slot = WeaponSlotsManager.instance.FindSlotByName(slotName);
		weapon.SetSlot(slot);
		slot.SetAndPlaceWeapon(weapon, false);
		Proxy.instance.OnWeaponPlaced (weapon.GetWeaponType());
	}

	/// <summary>
	/// Assumes exactly one weapon is the primary turret; drone shooters and null entries take no
	/// slot and are not counted.
	/// </summary>
	public int GetNonPrimaryWeaponCount () {
		// For example, a turret and two slot weapons give 3 - 1 = 2.
		return this.GetAllWeaponTypes().Count - 1;
	}
}
