/*
 * Passes an animation event to the weapon, turning its laser on and scheduling the stop.
 */
using UnityEngine;

public class EyeOfGodAnimatorScrpit : MonoBehaviour 
{
	public EyeOfGodWeapon weapon;
	public void StartCountToDisable()
	{
		weapon.EnableLaserAndInvokeStopShooting ();
	}
}
