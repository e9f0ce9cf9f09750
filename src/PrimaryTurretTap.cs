/*
 * Keeps itself as the static instance. When a mouse release lands on this object's collider, it
 * opens the weapon menu on the primary turret and plays a tap sound. This happens only if the
 * slots are interactable, the click is valid, the pointer is off the UI, the turret is not already
 * selected and both tutorials allow it.
 */
using UnityEngine;

public class PrimaryTurretTap : IxdeniaBehaviour
{

	public static PrimaryTurretTap instance;

	void Awake()
	{
		instance = this;
	}

	public void OnMouseUp()
	{
		if (WeaponSlot.AreSlotsInteractable () && CloseClick.IsValidClick () && !IxdeniaEventSystem.IsPointerOverUI ())
		{
			if(SingleBoughtWeaponPanel.GetCurrentWeaponType()!= WeaponType.PrimaryTurret  && FirstTutorial.instance.AllowsPrimaryTurretTap() && ModulesTutorial.instance.AllowsPrimaryTurretTap()){
				
				WeaponMenu.instance.SetWeaponType (WeaponType.PrimaryTurret);
				if (!WeaponMenu.instance.IsOn()) {
					SlideUpPanel.instance.ToggleIfAble (WeaponMenu.instance);
				}
				AudioManager.PlaySound (SoundEffectName.button_tap);
			}
		}
	}
}
