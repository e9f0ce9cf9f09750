/*
 * Runs one drone that alternates between firing in place and gliding to a new random spot. Start
 * puts it in Firing and schedules the first move 2 to 3 seconds later. Each move switches to
 * Moving, tweens to a fresh random point, returns to Firing when the tween ends, and schedules the
 * next move. Piercer drones switch their lasers on and off instead of repeating Shoot, and they
 * also follow background transitions through static events that OnDestroy unsubscribes. Speed,
 * shot interval and damage come from Proxy, keyed by a drone type parsed from the GameObject name.
 */
using System;
using UnityEngine;

#pragma warning disable 649

/*
	Drone weapon that shoots periodically
*/
public class Drone : IxdeniaBehaviour
{
	public enum DroneState
	{
		Firing,
		Moving
	};

	private ShooterComponent shooterComponent;
	public LaserWeaponForDrones laserWeapon;
	private DroneState state;

	private IxdeniaTween.ZTweenSequence tweenSequence;

	private IxdeniaNumber damage;

	/// <summary>
	/// x falls in [1, 4] and y in [-3.2, -0.23]; z is always -1.
	/// </summary>
	public static Vector3 GetRandomPosition ()
	{
		float x = IxdeniaUtils.mGetRandomFloatBetween (1f, 4f);
		float y = IxdeniaUtils.mGetRandomFloatBetween (-3.2f, -0.23f);
		float z = -1f;
		Vector3 position = new Vector3 (x, y, z);
		return position;
	}

	void Start ()
	{
		shooterComponent = GetComponent <ShooterComponent> ();
		SetState (DroneState.Firing);
		Invoke (MoveToRandomPositionAndRepeat, GetRandomMoveTime ());
		transform.position = GetRandomPosition ();
		UpdateDamage ();

		//the Laser drone has its lasers turned off during map transitions
		if (GetDroneType () == DroneType.PiercerDrone) {
			BackgroundManager.onTransitionStart += DisableLasers;
			BackgroundManager.onTransitionEnd += EnableLasers;
		}
	}

	/// <summary>
	/// For non-piercer drones, Firing starts a repeating Shoot whose period comes from Proxy for
	/// this type. Moving cancels it.
	/// </summary>
	private void SetState (DroneState state)
	{
		if (state == DroneState.Firing) {
			if (GetDroneType () != DroneType.PiercerDrone) {
				InvokeRepeating (Shoot, 0, Proxy.instance.GetDroneTimeBetweenShots (GetDroneType ()));
			} else {
				EnableLasers ();
			}

		} else if (state == DroneState.Moving) {
			if (GetDroneType () != DroneType.PiercerDrone) {
				CancelInvoke (Shoot);
			} else {
				DisableLasers ();
			}

		}
	}

	private void Shoot ()
	{
		// While the cloud transition is on, the shot is skipped, but the repeating invoke keeps
		// running.
		if (CloudTransition.instance.IsOn ()) {
			return;
		}

		shooterComponent.CreateShot ();
		shooterComponent.CreateShot ();
	}

	private void EnableLasers ()
	{
		laserWeapon.EnableLasers ();
	}

	private void DisableLasers ()
	{
		laserWeapon.DisableLasers ();
	}

	private void MoveToRandomPositionAndRepeat ()
	{
		SetState (DroneState.Moving);
		Vector3 newPosition = GetRandomPosition ();
		float distance = Vector2.Distance (transform.position, newPosition);
		float speed = Proxy.instance.GetDroneMoveSpeed (GetDroneType ());

		// The tween length scales with distance: 3 units at speed 1.5 gives a 2 s tween. The next
		// move is scheduled 2 to 3 s from now, whatever the tween's length.
		float time = distance / speed;
		tweenSequence = IxdeniaTween.use (gameObject).moveTo (newPosition, time, Easing.expoOut)
			.call (() => {
				SetState (DroneState.Firing);
			});

		Invoke (MoveToRandomPositionAndRepeat, GetRandomMoveTime ());
	}

	private float GetRandomMoveTime ()
	{
		return IxdeniaUtils.mGetRandomFloatBetween (2f, 3f);
	}

	void OnDestroy ()
	{
		if (tweenSequence != null) {
			tweenSequence.destroy ();
		}
		IxdeniaTween.use (gameObject).destroy ();
		BackgroundManager.onTransitionStart -= DisableLasers;
		BackgroundManager.onTransitionEnd -= EnableLasers;
	}

	public DroneType GetDroneType ()
	{
		// An instance named "PiercerDrone(Clone)" becomes "PiercerDrone" before parsing, so the
		// instance name must match a DroneType member.
		return IxdeniaUtils.GetEnumFromString <DroneType> (name.Replace ("(Clone)", string.Empty));
	}

	public ShooterComponent GetShooterComponent ()
	{
		return shooterComponent;
	}

	/// <summary>
	/// The damage is cached. Call this again when drone damage values change, as
	/// DroneManager.UpdateDronesDamage does.
	/// </summary>
	public void UpdateDamage ()
	{
		damage = Proxy.instance.GetDroneDamage (GetDroneType ());
	}

	public IxdeniaNumber GetDamage ()
	{
		return damage;
	}

	private void OnMouseDown ()
	{
		Proxy.instance.ShowDroneDetailMenu (GetDroneType ());
	}
}
