/*
 * Fires a set of LaserShot beams on an on/off cycle and passes target changes on to them. When
 * adjustToAnimationSpeed is off, Update times the cycle itself: 3 seconds on, then 0.3 seconds
 * off. Otherwise animation events call EnableLasers and DisableLasers through
 * LaserWeaponAnimationShot. Damage ticks run on a repeating timer at the model's shot interval.
 * Each tick goes only to the first beam. Cloud transitions turn the lasers off and back on through
 * events.
 */
using UnityEngine;
using System.Collections.Generic;

public class LaserWeapon : Weapon {

    public List<LaserShot> shots;
    public bool simultaneousShoot = true;
    private WeaponVisualsControler myVisualControler;
	private float timeToEnable;
	private float timeToDisable;
	private bool laserEnabled;
	private int currentLaser;
	private float damageFactor;
	private float laserEnabledTime = 3;
	private float laserDisabledTime = 0.3f;

	void Awake()
    {
        myVisualControler = GetComponent<WeaponVisualsControler>();

		timeToDisable = laserEnabledTime;
		timeToEnable = laserDisabledTime;

		damageFactor = (laserEnabledTime+laserDisabledTime) / laserEnabledTime;

		BackgroundManager.onTransitionStart += DisableLasers;

		BackgroundManager.onTransitionEnd += EnableLasers;

    }

	void OnDestroy()
	{
		BackgroundManager.onTransitionStart -= DisableLasers;
		BackgroundManager.onTransitionEnd -= EnableLasers;
	}

	void Test()
	{
	}

	// Use this for initialization
	void Start() {

        foreach(LaserShot shot in shots)
        {
            // Each beam needs this weapon's type to read the matching model when it deals damage.
            shot.weaponType = GetWeaponType();
        }
			
		float timeBetweenShots = Proxy.instance.GetWeaponModel(GetWeaponType()).GetTimeBetweenShots();
		InvokeRepeating(TryToDealDamage, timeBetweenShots, timeBetweenShots);
	}

	private void TryToDealDamage ()
	{
		// Only the first beam deals damage, however many are drawn, so the list must not be empty.
		shots [0].TryToDealDamage ();
	}

	void Update () {
		if (!adjustToAnimationSpeed) {

			//Disable lasers
			if (laserEnabled) {
				timeToDisable -= Time.deltaTime;
				if (timeToDisable <= 0) {
					timeToDisable = laserEnabledTime;
					DisableLasers ();
					laserEnabled = false;
				}

			}
			// Both checks run in the same frame, so the frame that turns the lasers off also
			// starts counting down the off time.
			if (!laserEnabled) {
				timeToEnable -= Time.deltaTime;
				if (timeToEnable <= 0) {

					// The first fire comes 0.3 seconds after the object appears, because
					// laserEnabled starts false.
					timeToEnable = laserDisabledTime;
					ShootLasers ();
					laserEnabled = true;
				}
			}
		}

	}

	private void ShootLasers ()
	{

		if (myVisualControler != null) {
			myVisualControler.WeaponShoted();
		}
		EnableLasers();

	}

	public void EnableLasers()
	{
		// Nothing is enabled during a cloud transition; the transition-end event calls this method
		// again.
		if (CloudTransition.instance.IsOn ()) {
			return;
		}
		if (shots.Count > 0)
		{
			if(simultaneousShoot)
			{
				foreach (LaserShot laserShot in shots)
				{
					laserShot.EnableLaser(GetShooterComponent().GetTarget());
				}
			}
			else
			{
				shots[currentLaser].EnableLaser(GetShooterComponent().GetTarget());
			}

		}
	}

	public void DisableLasers()
	{
		// The shot sound stops every time the lasers go off, including on transition start.
		AudioManager.StopSoundsOfType (GetShotSound ());
		if (shots.Count > 0)
		{
			if(simultaneousShoot)
			{
				foreach (LaserShot laserShot in shots)
				{
					laserShot.DisableLaser();
				}
			}
			else
			{
				shots[currentLaser].DisableLaser();
                // In one-at-a-time mode the next beam is picked on disable; with 3 beams the order
                // is 0, 1, 2, 0.
                currentLaser++;
                if (currentLaser >= shots.Count)
                {
                    currentLaser = 0;
                }
			}
		}
	}

    public void UpdateTarget(GameObject target)
    {
        foreach (LaserShot laserShot in shots)
        {
            laserShot.UpdateTarget(target);
        }
	}

	protected override void Shoot ()
	{
	}

}
