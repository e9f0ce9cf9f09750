/*
 * Runs a flame cycle: fire is on for 3 seconds, then off for 1 second, starting from Start. Update
 * counts down between damage ticks while the fire is on. Each tick checks the shooter's target and
 * deals damage to it 0.3 seconds later, if the target still has an Enemy. The transition events
 * only stop or play the particles; they do not change laserEnabled.
 */
using UnityEngine;

public class FlameThrowerWeapon : Weapon {

	public GameObject fireParticlesObject;


	private ParticleSystem fireParticleSystem;
	private WeaponModel weaponModel;
	private bool laserEnabled;
	private float timeUntilNextDamage;
	float damageFactor;
	private float laserEnabledTime = 3;
	private float laserDisabledTime = 1;

	void Awake()
	{
		fireParticleSystem = fireParticlesObject.GetComponent<ParticleSystem>();

		BackgroundManager.onTransitionStart += StopFire;

		BackgroundManager.onTransitionEnd += ShootFire;

	}

	void OnDestroy()
	{
		BackgroundManager.onTransitionStart -= StopFire;
		BackgroundManager.onTransitionEnd -= ShootFire;
	}
	
	// Use this for initialization
	void Start () 
	{
		weaponModel = GetModel();
		// The first tick comes one full shot interval after the fire starts.
		timeUntilNextDamage = weaponModel.GetTimeBetweenShots();

		// (3 + 1) / 3 ≈ 1.33 makes up for the 1 second per cycle without damage.
		damageFactor = (laserEnabledTime+laserDisabledTime) / laserEnabledTime;
		EnableAndInvokeDisable ();

	}

	private void DisableAndInvokeEnable ()
	{
		StopFire ();
		laserEnabled = false;
		Invoke (EnableAndInvokeDisable, laserDisabledTime);
	}

	private void EnableAndInvokeDisable ()
	{
		// During a cloud transition the fire stays off and the next try comes after the off time,
		// so the cycle goes on once the transition has ended.
		if (CloudTransition.instance.IsOn ()) {
			Invoke (EnableAndInvokeDisable, laserDisabledTime);
			return;
		}
		ShootFire ();
		laserEnabled = true;

		Invoke (DisableAndInvokeEnable, laserEnabledTime);
	}

	void Update ()
	{
		if (laserEnabled){
			// The countdown pauses while the fire is off and resumes from where it stopped.
			timeUntilNextDamage -= Time.deltaTime;
			if (timeUntilNextDamage <= 0)
			{
				TryToDealDamage();
				// The countdown is reset to the full interval, not by the overshoot, so leftover
				// frame time is dropped.
				timeUntilNextDamage = weaponModel.GetTimeBetweenShots();
			}
		}
	}

	private void TryToDealDamage()
	{
		if (GetShooterComponent ().GetTarget () != null) {
			// The target is checked again when the delay ends, because it may have died or changed
			// in the 0.3 seconds.
			Invoke (() => {
				if (GetShooterComponent ().GetTarget () != null && GetShooterComponent ().GetTarget ().GetComponent<Enemy> () != null) {
					DealDamage (GetShooterComponent ().GetTarget ().GetComponent<Enemy> (), damageFactor);
				}
			}, .3f);

		}
		
	}

	private void ShootFire()
	{
		if (fireParticleSystem != null) {
			fireParticleSystem.Play ();
		}
	}

	private void StopFire()
	{
		if (fireParticleSystem != null) {
			// With false, child particle systems are not stopped by this call.
			fireParticleSystem.Stop (false);
		}
	}

	private void DealDamage(Enemy enemy, float factor = 1)
	{
		IxdeniaNumber totalDamageToEnemy;
		if (Random.value < weaponModel.GetCriticalChance())
		{
			totalDamageToEnemy = weaponModel.GetCriticalDamage();
			MoneyTextManager.instance.SpawnTextAt(enemy.gameObject, Shot.GetCritText(), true);
		}
		else
		{
			totalDamageToEnemy = weaponModel.GetTotalDamage();
		}
		// The cycle factor is passed in from TryToDealDamage; callers that leave it out get 1.
		totalDamageToEnemy *= factor;
		enemy.TakeDamage(totalDamageToEnemy, weaponModel.TYPE, false);
	}

	protected override void Shoot ()
	{
	}
		
}
