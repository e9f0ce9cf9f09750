/*
 * Adds the buy action to the slots version of the unbought panel: buying places the weapon in a
 * slot and closes the slots weapon menu only when BuyAndPlaceWeapon reports success.
 */
using UnityEngine;

public class UnboughtWeaponPanelForSlots : UnboughtWeaponPanel {

  public override void Init() {
    base.Init();
    AddButtonClickListener("BuyButton", delegate {
      if (WeaponSlotsManager.instance.BuyAndPlaceWeapon(GetWeaponType())) {
        WeaponsMenuForSlots.instance.Hide();
      }
    });
  }

}
