/*
 * A SpreadWeaponModel subtype whose constructor only calls the base.
 */
using UnityEngine;

public class FlameThrowerWeaponModel : SpreadWeaponModel {

	public FlameThrowerWeaponModel( ) : base() {
	}
}
