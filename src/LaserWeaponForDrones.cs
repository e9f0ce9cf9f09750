/*
 * Drone version of the laser weapon. Beams are switched by EnableLasers and DisableLasers from
 * outside this class, and target changes go both to the stored target and to each beam. Damage
 * comes from a repeating timer set in Awake. The timer uses the drone's interval from Proxy and
 * hits the stored target on every tick, whether or not the beams are shown. It uses the drone's
 * own damage.
 */
using UnityEngine;
using System.Collections.Generic;

public class LaserWeaponForDrones : IxdeniaBehaviour
{
	[HideInInspector]
	public GameObject lastTargetEnemy;

	public List<LaserShot> shots;
	public Drone drone;
	private float timeToEnable;
	private float timeToDisable;
	private bool laserEnabled;
	private int currentLaser;
	private float damageFactor;
	private float laserEnabledTime = 5;
	private float laserDisabledTime = 5;

	void Awake()
	{
		
		timeToDisable = laserEnabledTime;
		timeToEnable = laserDisabledTime;
		damageFactor = (laserEnabledTime+laserDisabledTime) / laserEnabledTime;

		// The drone reference must be set before Awake, since its type is read here.
		float timeBetweenShots = Proxy.instance.GetDroneTimeBetweenShots (drone.GetDroneType ());
		InvokeRepeating(TryToDealDamage, timeBetweenShots, timeBetweenShots);
	}

	void TryToDealDamage ()
	{
		if (lastTargetEnemy != null) {
			DealDamage (lastTargetEnemy);
		}
	}


	private void ShootLasers ()
	{

		EnableLasers ();

	}

	public void EnableLasers ()
	{
		if (CloudTransition.instance.IsOn ()) {
			return;
		}
		foreach (LaserShot laserShot in shots) {
			laserShot.EnableLaser (drone.GetShooterComponent ().GetTarget ());
		}
	}

	public void DisableLasers ()
	{
		foreach (LaserShot laserShot in shots) {
			laserShot.DisableLaser ();
		}
	}

	public void UpdateTarget (GameObject target)
	{
		// The target is stored here for damage and in each beam for drawing.
		lastTargetEnemy = target;
		foreach (LaserShot laserShot in shots) {
			laserShot.UpdateTarget (target);
		}
	}

	private void DealDamage (GameObject enemyObject)
	{
		Enemy enemy = enemyObject.GetComponent<Enemy> ();
		if (enemy != null) {
			// Damage is booked under PrimaryTurret with the third argument true, as Shot does for
			// drone shots.
			enemy.TakeDamage (drone.GetDamage (), WeaponType.PrimaryTurret, true);
		}
	}

}
