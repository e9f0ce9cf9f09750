/*
 * Aims a weapon or drone at a target and spawns pooled projectiles or direct-damage effects from
 * it. Awake caches sibling components and picks a first spawn point, and Start asks WeaponManager
 * for a target. Each Update first rotates toward lastTargetPos, then refreshes it from the target,
 * so rotation lags the target by one frame. CreateShot, CreateShotlessExplosion and
 * CreateLargeWave are called from outside and rely on lastTargetPos and currentSpawnPoint.
 * SwitchShotSpawnPoint cycles through shotSpawnPoints, either in order or at random.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShooterComponent : IxdeniaBehaviour
{
	public GameObject shotPrefab;
	public List<GameObject> shotSpawnPoints;
	public bool useRandomShotSpawnPointsFromList;
	GameObject currentSpawnPoint;
	/// <summary>
	/// Next index used in sequential mode; it still advances in random mode but is not read there.
	/// </summary>
	int currentSpawnPointIndex;
	Vector3 targetOffset;
	[HideInInspector]
	public Vector3 lastTargetPos;
	
	GameObject target;
	Weapon weapon;
	Drone drone;
    PrimaryTurretWeapon primaryTurretWeapon;
	
	void Awake()
	{
		// Runs first so currentSpawnPoint is set before any rotation reads it; shotSpawnPoints
		// must not be empty or the indexing throws.
		SwitchShotSpawnPoint();
		this.weapon = this.GetComponent<Weapon>();
		this.drone = this.GetComponent<Drone>();
        this.primaryTurretWeapon = this.GetComponent<PrimaryTurretWeapon>();
	}
	
	void Start()
	{
		this.SetTarget(WeaponManager.instance.GetNewTarget(this));
		// SetTarget above rotates using whatever lastTargetPos held before this assignment; the
		// first Update with a target overwrites this value.
		this.lastTargetPos = GlobalConstants.CENTER_OF_ENEMY_AREA;
	}

    public void PrestigeReset()
    {
        this.SetTarget(WeaponManager.instance.GetNewTarget(this));

        // A second target request follows half a second after the immediate one.
        this.Invoke(delegate
        {
            this.SetTarget(WeaponManager.instance.GetNewTarget(this));
        }, 0.5f);
	}
	
	void Update()
	{
		this.UpdateWeaponRotation();
		
		if (this.target != null)
		{
			// The target must carry an Enemy component; the offset moves aiming from the transform
			// origin to the enemy's center.
			this.targetOffset = this.target.GetComponent<Enemy>().GetCenterOffset();
	        this.lastTargetPos = this.target.transform.position + this.targetOffset;
		}
	}
	
	public Weapon GetWeapon()
	{
		return this.weapon;
	}

	public void UpdateWeaponRotation()
	{
		// Only the first matching case applies: primary turret, then drone, then a rotating
		// weapon.
		if (this.primaryTurretWeapon != null)
        {
            this.primaryTurretWeapon.RotateBothCannons(this.lastTargetPos);
        }
        else if (this.drone != null)
        {
			Vector3 difference = this.lastTargetPos - this.currentSpawnPoint.transform.position;
	        // Atan2(x, y) measures the angle from the +y axis, turning clockwise; it is negated
	        // because z rotation turns counterclockwise. For a difference of (1, 1, 0) this gives
	        // 45, so z becomes -45 and local up points toward the target.
	        float rotationDegree = Mathf.Atan2(difference.x, difference.y) * Mathf.Rad2Deg;
			// Drones also tilt around x, using the z component against y.
			float rotationDegreeX = Mathf.Atan2(difference.z, difference.y) * Mathf.Rad2Deg;
			difference = Vector3.zero;
			difference.z = rotationDegree * -1;
			difference.x = rotationDegreeX;
			transform.rotation = Quaternion.Euler( difference );
        }
		else if (weapon.Rotates())
		{
			Vector3 difference = this.lastTargetPos - this.currentSpawnPoint.transform.position;
	        float rotationDegree = Mathf.Atan2(difference.x, difference.y) * Mathf.Rad2Deg;
			difference = Vector3.zero;
			difference.z = rotationDegree * -1;
			transform.rotation = Quaternion.Euler( difference );
		}
	}

	bool IsLargeWave()
	{
		return this.GetComponent<Weapon>() != null && this.GetComponent<Weapon>().IsLargeWave();
	}
	
	public void CreateShot(Vector3? direction = null)
	{
		this.SwitchShotSpawnPoint();
		Vector3 shotDirection = Vector3.zero;
		// Drones and rotating weapons aim at the target, large waves fly straight up, and any
		// other weapon leaves the direction at zero.
		if (this.GetComponent<Drone>() != null || this.GetComponent<Weapon>().Rotates())
		{
			if (direction != null)
			{
				shotDirection = (Vector3) direction;
			}
			else
			{
				shotDirection = this.lastTargetPos - this.currentSpawnPoint.transform.position;
			}
		}
		else if (this.IsLargeWave())
		{
			shotDirection = Vector2.up;
		}
		Vector3 pos;
		
		if (this.IsLargeWave())
		{
			// Large-wave shots start at the horizontal center of the enemy area, at this object's
			// height.
			pos = new Vector2(GlobalConstants.CENTER_OF_ENEMY_AREA.x, transform.position.y);
		}
		else
		{
			pos = this.currentSpawnPoint.transform.position;
		}
		GameObject shotObject = ObjectPool.instance.GetObject(shotPrefab);
		shotObject.hideFlags = HideFlags.HideInHierarchy;
		shotObject.transform.position = pos;
		shotObject.transform.rotation = Quaternion.identity;
		Shot shot = shotObject.GetComponent<Shot>();
        Drone drone = this.GetComponent<Drone>();
		
		if (drone == null)
		{
            WeaponModel weaponModel = this.GetComponent<Weapon>().GetModel();
			shot.SetDamage(weaponModel.GetTotalDamage());
			shot.SetSpeedAndDirection( weaponModel.GetShotSpeed() , shotDirection);
            // Sets explosion values only when the model is a rocket model.
            this.CreateRocketIfCorresponds(weaponModel, shot);
			shot.SetWeaponType(this.GetComponent<Weapon>().GetWeaponType());
		}
		else
		{
			if (drone.GetDroneType() == DroneType.BombardDrone)
			{
				this.CreateDroneRocket(shot);
				// Bombard drone shots carry a Rocket component, and CreateDroneRocket sets their
				// damage.
				shot.SetSpeedAndDirection( Proxy.instance.GetDroneShotSpeed(drone.GetDroneType()), shotDirection);
			}
			else
			{
				// Plain drone shots deal half the drone damage, so a drone with 40 damage fires
				// 20-damage shots.
				shot.SetDamage(drone.GetDamage() * 0.5f);
				shot.SetSpeedAndDirection( Proxy.instance.GetDroneShotSpeed(drone.GetDroneType()), shotDirection);
			}
		}
		Proxy.instance.IncreaseProjectilesShotStat();
	}

	void CreateDroneRocket(Shot shot)
	{
		shot.SetDamage(this.drone.GetDamage() * 0.5f);
        Rocket rocket = shot.GetComponent<Rocket>();
        // The explosion deals a quarter of the impact damage: with 40 drone damage, the impact is
        // 20 and the explosion 5.
        rocket.SetExplosionDamage(this.drone.GetDamage() * 0.5f * 0.25f);
        rocket.SetExplosionRadius(Proxy.instance.GetBombardDroneExplosionRadius());
	}
    
	void CreateRocketIfCorresponds(WeaponModel weaponModel, Shot shot)
	{
		RocketWeaponModel rocketWeaponModel = weaponModel as RocketWeaponModel;
		if (rocketWeaponModel != null)
		{
			Rocket rocket = shot.GetComponent<Rocket>();
			rocket.SetExplosionDamage(rocketWeaponModel.GetExplosionDamage());
			rocket.SetExplosionRadius(rocketWeaponModel.GetExplosionRadius());
		}
	}
	
	public void CreateShotlessExplosion()
	{
		if (this.target != null)
		{
			// These weapons fire no Shot; the pooled object only marks the spot, and damage is
			// applied directly.
			if (this.GetComponent<Weapon>().GetWeaponType() == WeaponType.GravityDistortionField || this.GetComponent<Weapon>().GetWeaponType() == WeaponType.DimensionalBreach)
			{
				RocketWeaponModel weaponModel = this.GetComponent<ShotLessWeapon>().GetModel() as RocketWeaponModel;
				GameObject shotObject = ObjectPool.instance.GetObject(shotPrefab);
				shotObject.transform.position = this.lastTargetPos;
				EnemyManager.instance.DamageEnemiesInRadius(shotObject.transform.position, weaponModel.GetExplosionRadius(), weaponModel.GetExplosionDamage(),
					this.GetComponent<ShotLessWeapon>().GetWeaponType());
			}
			else if (this.GetComponent<Weapon>().GetWeaponType() == WeaponType.LightSpeedMunitions)
			{
				WeaponModel weaponModel = this.GetComponent<ShotLessWeapon>().GetModel();
				GameObject shotObject = ObjectPool.instance.GetObject(shotPrefab);
				// Each hit is jittered by up to 0.2 on x and y so repeated hits do not overlap.
				shotObject.transform.position
					= new Vector3( this.lastTargetPos.x + UnityEngine.Random.Range(-0.2f, 0.2f),
					               this.lastTargetPos.y + UnityEngine.Random.Range(-0.2f, 0.2f),
					              this.lastTargetPos.z);
				this.target.GetComponent<Enemy>().TakeDamage(weaponModel.GetTotalDamage(), WeaponType.LightSpeedMunitions, false);
				// Only this branch moves to another spawn point.
				this.SwitchShotSpawnPoint();
			}
		}
	}

	public void CreateLargeWave()
	{
		if (this.GetComponent<Weapon>().GetWeaponType() == WeaponType.SonicBlast)
		{
			WeaponModel weaponModel = this.GetComponent<LargeWaveWeapon>().GetModel();
			// Takes the wave from the pool by name rather than from shotPrefab.
			GameObject shotObject = ObjectPool.instance.GetObject("SonicBlastWave");
            LargeWaveShot largeWaveShot = shotObject.GetComponent<LargeWaveShot>();
            largeWaveShot.SetWeaponType(WeaponType.SonicBlast);
            largeWaveShot.SetDamage(weaponModel.GetTotalDamage());
            largeWaveShot.SetSpeedAndDirection(weaponModel.GetShotSpeed(), Vector3.up);
		}
	}
	
	void SwitchShotSpawnPoint()
	{
		// In sequential mode, three points are used as 0, 1, 2, 0; in random mode any index from 0
		// to Count - 1 can come up.
		this.currentSpawnPoint = this.shotSpawnPoints[(this.useRandomShotSpawnPointsFromList) ? UnityEngine.Random.Range(0, this.shotSpawnPoints.Count) : currentSpawnPointIndex];
		currentSpawnPointIndex++;
		if (currentSpawnPointIndex > shotSpawnPoints.Count - 1)
		{
			currentSpawnPointIndex = 0;
		}
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireCube(this.lastTargetPos, new Vector3(0.1f, 0.1f, 0.1f));
		// Red lines to the spare spawn points appear only when there is more than one point; the
		// green line marks the current one.
		if (shotSpawnPoints.Count > 1)
		{
			foreach (GameObject gameObject in this.shotSpawnPoints)
			{
				if (gameObject != this.currentSpawnPoint)
				{
					Gizmos.DrawLine(this.lastTargetPos, gameObject.transform.position);
				}
			}
		}
		Gizmos.color = Color.green;
		if (this.currentSpawnPoint != null)
		{
			Gizmos.DrawLine(this.lastTargetPos, this.currentSpawnPoint.transform.position);
		}
	}

	public void SetTarget(GameObject targetEnemy)
	{
		// Only the first matching laser-type component is told about the new target.
		if (this.GetComponent<LaserWeapon>() != null)
		{
			this.GetComponent<LaserWeapon>().UpdateTarget(targetEnemy);
		}
		else if (this.GetComponent<EyeOfGodWeapon>() != null)
		{
			this.GetComponent<EyeOfGodWeapon>().UpdateTarget(targetEnemy);
		}
		else if (this.GetComponent<LaserWeaponForDrones>() != null)
		{
			this.GetComponent<LaserWeaponForDrones>().UpdateTarget(targetEnemy);
		}

		this.target = targetEnemy;
		// Rotation here still uses the old lastTargetPos; the new target's position is read on the
		// next Update.
		this.UpdateWeaponRotation();
	}

    public bool IsPrimaryTurret()
    {
        return this.GetComponent<PrimaryTurretWeapon>() != null;
    }

    public GameObject GetCurrentSpawnPoint()
    {
        return this.currentSpawnPoint;
    }

    public GameObject GetTarget()
    {
        return this.target;
    }

    public Drone GetDrone()
    {
        return this.drone;
    }
}
