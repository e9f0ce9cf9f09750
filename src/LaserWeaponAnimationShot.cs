/*
 * Receives animation events and forwards them, turning the weapon's lasers on or off and resetting
 * the visual controller's shoot parameter.
 */
using UnityEngine;

public class LaserWeaponAnimationShot : MonoBehaviour {

	public LaserWeapon weapon;
	public WeaponVisualsControler visualControler;

	// Use this for initialization
	void Start () {
	
	}
	
	public void EnableLaser()
	{
		weapon.EnableLasers ();
	}

	public void DisableLaser()
	{
		weapon.DisableLasers ();
	}
	
	public void ResetShootParameter()
	{
		visualControler.ResetShootParameter ();
	}
}
