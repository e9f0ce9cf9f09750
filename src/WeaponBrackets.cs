/*
 * Keeps itself as the static instance and starts hidden. It moves to a weapon slot or to the
 * primary turret, shifted on z by a fixed offset for each, and shows itself there.
 */
using UnityEngine;

public class WeaponBrackets : IxdeniaBehaviour
{

	public static WeaponBrackets instance;
	private const float BRACKETS_Z_FROM_SLOT = -9.269f;
	private const float PRIMARY_TURRET_BRACKETS_Z_FROM_SLOT = -9.315f;

	private void Awake()
	{
		instance = this;
		Hide ();
	}
		
	public void ShowOnWeaponSlot (WeaponSlot weaponSlot)
	{
		Show ();
		Vector3 tmpPosition = weaponSlot.transform.position;
		tmpPosition.z += BRACKETS_Z_FROM_SLOT;
		transform.position = tmpPosition;
	}

	public void ShowOnPrimaryTurret (Vector3 primaryTurretPosition)
	{
		Show ();
		Vector3 tmpPosition = primaryTurretPosition;	
		tmpPosition.z += PRIMARY_TURRET_BRACKETS_Z_FROM_SLOT;
		transform.position = tmpPosition;
	}
}
