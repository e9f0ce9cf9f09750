/*
 * Base weapon behaviour: Init loads the model for the type parsed from the object name, caches the
 * sibling components and, when a shooter component exists, starts a fire loop that reschedules
 * itself. Shoot is the per-shot hook that subclasses override. The weapon also records its slot
 * and reports the types of the weapons in neighbouring slots.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class Weapon : IxdeniaBehaviour {
	/// <summary>
	/// Read only in Init, and only for an OmegaBeams weapon with a visuals controller, to match its
	/// animation to the fire rate.
	/// </summary>
	public bool adjustToAnimationSpeed;
	ShooterComponent shooterComponent;
	WeaponVisualsControler visualControler;
	WeaponModel model;
	WeaponSlot slot;

	SoundEffectName shotSound;
	SoundEffectName placeSound;

	public virtual void Init () {
		// Init must run before GetModel, GetWeaponType or anything else that reads model.
		this.model = Proxy.instance.GetWeaponModel(this.InferType());
		this.visualControler = base.GetComponent<WeaponVisualsControler>();
		this.shooterComponent = base.GetComponent<ShooterComponent>();
		if (shooterComponent != null) {
			float interval = GetModel().GetTimeBetweenShots();
			Invoke(ShootAndScheduleNextShot, interval);
		}

		if (visualControler != null && adjustToAnimationSpeed && model.TYPE == WeaponType.OmegaBeams) {
			visualControler.SetShotsPerSecondForOmegaBeams(GetModel().GetFireRate());
		}
		
		// Sound names are built from the type, so a type X maps to weapon_X_shoot and
		// place_weapon_X; the primary turret skips this and plays its own sound in Shoot.
		if (GetWeaponType() != WeaponType.PrimaryTurret) {
			this.shotSound = IxdeniaUtils.GetEnumFromString<SoundEffectName>("weapon_" + GetWeaponType() + "_shoot");
			this.placeSound = IxdeniaUtils.GetEnumFromString<SoundEffectName>("place_weapon_" + GetWeaponType());
		}
	}

	WeaponType InferType () {
		// Instantiated copies are named like X(Clone), so the text before the first parenthesis is
		// the type name; Enum.Parse throws if that text is not a WeaponType member.
		string[] parts = name.Split('(');
		string weaponName = parts[0];
		WeaponType weaponType = (WeaponType) Enum.Parse(typeof(WeaponType), weaponName);
		return weaponType;
	}

	public WeaponModel GetModel () {
		return this.model;
	}

	public WeaponType GetWeaponType () {
		return this.model.TYPE;
	}

	protected virtual void ShootAndScheduleNextShot () {
		// The next shot is scheduled even while the cloud transition is on, so firing pauses
		// without ending the loop.
		if (!CloudTransition.instance.IsOn()) {
			this.Shoot();	
		}
		float interval = this.GetModel().GetTimeBetweenShots();
		Invoke(ShootAndScheduleNextShot, interval);
	}

	protected virtual void Shoot () {
		if (this.shooterComponent != null) {
			this.shooterComponent.CreateShot(null);
		}
		if (this.visualControler != null) {
			this.visualControler.WeaponShoted();
		}

		if(GetWeaponType() == WeaponType.PrimaryTurret){
			AudioManager.PlaySound(SoundEffectName.primary_turret_shoot, true, 0.2f, 0f, 1f, false);
		}
	}

	protected ShooterComponent GetShooterComponent () {
		return this.shooterComponent;
	}

	public bool Rotates () {
		return !(this is LargeWaveWeapon);
	}

	public bool IsLargeWave () {
		return this is LargeWaveWeapon;
	}

	public void SetSlot (WeaponSlot slot) {
		this.slot = slot;
	}

	public WeaponSlot GetSlot () {
		return this.slot;
	}

	public SoundEffectName GetShotSound () {
		return this.shotSound;
	}

	public SoundEffectName GetPlaceSound () {
		return this.placeSound;
	}

	public List<WeaponType> GetAdjacentWeaponTypes () {
		List<WeaponType> weaponTypes = new List<WeaponType>();
		if (this.slot == null) {
			throw new UnityException("Trying to get adjacent weapon types of weapon " + GetWeaponType() + " which has no slot!");
		}
		foreach (WeaponSlot slot in this.slot.GetAdjacentSlots()) {
			if (slot.GetWeapon() != null) {
				WeaponType weaponType = slot.GetWeapon().GetWeaponType();
				weaponTypes.Add(weaponType);
			}
		}
		return weaponTypes;
	}

	void OnMouseUp () {
		if(GetWeaponType() == WeaponType.PrimaryTurret){
			PrimaryTurretTap.instance.OnMouseUp();
		}else{
			GetSlot().OnMouseUp();	
		}
	}
}
