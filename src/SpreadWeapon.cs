/*
 * Fires a fan of shots each time, spread around the direction from this weapon to the shooter's
 * last target position, after the optional shot visuals.
 */
using UnityEngine;

public class SpreadWeapon : Weapon {
	WeaponVisualsControler myVisualControler;

	public SpreadWeapon () {
		
	}

	void Awake () {
		this.myVisualControler = this.GetComponent<WeaponVisualsControler>();
	}

	protected override void Shoot () {
		if (this.myVisualControler != null) {
			this.myVisualControler.WeaponShoted();
		}
		this.CreateShotBlast();
	}

	void CreateShotBlast () {
		SpreadWeaponModel spreadModel = (SpreadWeaponModel) this.GetModel();
		Vector3 lastTargetDir = this.GetShooterComponent().lastTargetPos - this.transform.position;
		// Turns the aim to one edge of the fan, then steps back by the spacing for each shot:
		// count 4 and spacing 10 give an offset of 20 degrees, so the shots go at 20, 10, 0 and
		// -10 degrees about the Z axis.
		float initialHalfQuaternionAngle = spreadModel.SPREAD_ANGLE_BETWEEN_SHOTS*(spreadModel.SPREAD_SHOT_COUNT/2);
		lastTargetDir = Quaternion.AngleAxis(initialHalfQuaternionAngle, Vector3.forward) * lastTargetDir;
		for (int i = 1; i < spreadModel.SPREAD_SHOT_COUNT+1; i++)
		{
			this.GetShooterComponent().CreateShot(lastTargetDir);
			lastTargetDir = Quaternion.AngleAxis(-spreadModel.SPREAD_ANGLE_BETWEEN_SHOTS, Vector3.forward) * lastTargetDir;
		}
	}
}
