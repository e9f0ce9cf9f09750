/*
 * Fires without projectiles: each shot triggers the optional visuals controller's shot effect,
 * then has the shooter component create a shotless explosion.
 */
using UnityEngine;

public class ShotLessWeapon : Weapon {
	WeaponVisualsControler myVisualControler;

	public ShotLessWeapon () {
		
	}

	void Awake () {
		this.myVisualControler = this.GetComponent<WeaponVisualsControler>();
	}

	protected override void Shoot () {
		if (this.myVisualControler != null) {
			this.myVisualControler.WeaponShoted();
		}
		this.CreateExplotion();
	}

	void CreateExplotion () {
		this.GetShooterComponent().CreateShotlessExplosion();
	}
}
