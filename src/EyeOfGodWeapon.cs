/*
 * Runs a repeating fire/idle cycle for a multi-beam laser driven by an animator. Awake schedules
 * StartShooting after the off time, which sets the animator's shooting flag. An animation event
 * then calls EnableLaserAndInvokeStopShooting, which enables damage and schedules
 * DisableLaserAndInvokeStartShooting after the on time. That method clears the flag and schedules
 * the next start. Damage runs on its own repeating timer and lands only while laserEnabled is set.
 * The beams are redrawn toward the current target every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class EyeOfGodWeapon : Weapon
{

	private const string IS_SHOOTING_PARAMETER_NAME = "isShooting";

	public Animator animator;
	public List<LineRenderer> lineRenderers;
	private bool laserEnabled;
	private Vector3 targetPos;
	Enemy target;
	float damageFactor;
	/// <summary>
	/// Seconds from the laser stopping, or from Awake, until the shooting animation is asked to
	/// start.
	/// </summary>
	private float laserDisabledTime = 2;
	/// <summary>
	/// Seconds the laser deals damage after the animation event enables it.
	/// </summary>
	private float laserEnabledTime = 5;
	private WeaponModel weaponModel;
	WeaponVisualsControler weaponVisualCOntroler;
	private Vector3 positionOffset;


	void Awake ()
	{
		Invoke (StartShooting, laserDisabledTime);

		UpdateLinesPositions ();

		weaponVisualCOntroler = GetComponent<WeaponVisualsControler> ();
		// Scales each hit so a full cycle gives the damage of constant fire: (5 + 2) / 5 = 1.4.
		damageFactor = (laserEnabledTime+laserDisabledTime) / laserEnabledTime;

		// Both the start and the end of a transition reset the cycle, so a fresh 2-second wait
		// begins after each one.
		BackgroundManager.onTransitionStart += DisableLaserAndInvokeStartShooting;

		BackgroundManager.onTransitionEnd += DisableLaserAndInvokeStartShooting;

	}

	void OnDestroy ()
	{
		BackgroundManager.onTransitionStart -= DisableLaserAndInvokeStartShooting;
		BackgroundManager.onTransitionEnd -= DisableLaserAndInvokeStartShooting;
	}

	// Use this for initialization
	void Start ()
	{
		weaponModel = GetModel ();
		float timeBetweenShots = weaponModel.GetTimeBetweenShots ();
		// The tick timer runs even while the laser is off; TryToDealDamage drops those ticks.
		InvokeRepeating (TryToDealDamage, timeBetweenShots, timeBetweenShots);
	}

	private void TryToDealDamage ()
	{
		if (laserEnabled) {
			DealDamage ();
		}
	}

	// Update is called once per frame
	void Update ()
	{
		UpdateLinesPositions ();
    }

	private void StartShooting ()
	{
		// No shooting starts during a cloud transition; the transition-end event restarts the
		// cycle.
		if (!CloudTransition.instance.IsOn ()) {
			animator.SetBool (IS_SHOOTING_PARAMETER_NAME, true);
		}
	}

	private void DisableLaserAndInvokeStartShooting ()
	{
		// A transition may cut the laser while its stop or its next start is already scheduled;
		// only the start scheduled here is kept, so one fire/idle cycle goes on.
		CancelInvoke (DisableLaserAndInvokeStartShooting);
		CancelInvoke (StartShooting);
		animator.SetBool (IS_SHOOTING_PARAMETER_NAME, false);
		laserEnabled = false;

		Invoke (StartShooting, laserDisabledTime);
		if (weaponVisualCOntroler != null) {
			weaponVisualCOntroler.StopParticles(false);
		}
	}
	
	void UpdateLinesPositions ()
	{
	
		if (target != null)
		{
			
			targetPos = target.transform.position + target.GetCenterOffset();

			// Every renderer except the last runs from its own position to the target.
			for (int i = 0; i < lineRenderers.Count - 1; i++)
			{
				lineRenderers [i].SetPosition (0, lineRenderers [i].transform.position);
				lineRenderers [i].SetPosition (1, targetPos);
			}
			// Index 3 is the last renderer when the list holds four, and it is drawn with its ends
			// swapped.
			lineRenderers [3].SetPosition (1, lineRenderers [3].transform.position);
			lineRenderers [3].SetPosition (0, targetPos);
		}
	}

	public void UpdateTarget (GameObject nextTarget) {
		// A null argument is ignored, so the previous target stays in use.
		if (nextTarget != null) {
			target = nextTarget.GetComponent<Enemy> ();
			targetPos = target.transform.position + target.GetCenterOffset ();
		}
	}

	/// <summary>
	/// Damage and the on-time count from this animation event, not from StartShooting.
	/// </summary>
	public void EnableLaserAndInvokeStopShooting ()
	{
		laserEnabled = true;
		Invoke (DisableLaserAndInvokeStartShooting, laserEnabledTime);
		if (weaponVisualCOntroler != null) {
			weaponVisualCOntroler.WeaponShoted();
		}
	}
	
	private void DealDamage ()
	{
	
		if (target != null) {
	
			IxdeniaNumber totalDamageToEnemy;
			if (Random.value < weaponModel.GetCriticalChance ()) {
				//Dealing Critical Hit!
				totalDamageToEnemy = weaponModel.CalculateCriticalDamage ();
				MoneyTextManager.instance.SpawnTextAt (target.gameObject, Shot.GetCritText(), true);
			} else {
				totalDamageToEnemy = weaponModel.GetTotalDamage ();
			}
			// Example: with a base hit of 10, the factor of 1.4 gives 14 per tick.
			totalDamageToEnemy *= damageFactor;
			target.TakeDamage (totalDamageToEnemy, weaponModel.TYPE, false);
		}
	}

	protected override void Shoot ()
	{
    }

}
