/*
 * Menu for a module already mounted in a weapon slot. SetWeaponTypeAndSlot must be called first,
 * because both buttons and RemoveModule act on the stored weapon and slot. Remove returns the
 * module to the inventory. Swap opens WeaponModulesMenu and marks the slot as waiting in whichever
 * weapons menu is open.
 */
using UnityEngine;

public class WeaponModuleMenu : MainModuleMenu {

  public static WeaponModuleMenu instance;

  WeaponType weaponType;
  int moduleSlotIndex;

  public void SetWeaponTypeAndSlot(WeaponType weaponType, int moduleSlotIndex) {
    this.weaponType = weaponType;
    this.moduleSlotIndex = moduleSlotIndex;
  }

  protected override void AddSpecificButtonListeners() {
    AddButtonClickListener("RemoveButton", delegate {
      Module module = Proxy.instance.RemoveModuleFromWeapon(weaponType, moduleSlotIndex);
      Proxy.instance.PutModuleInInventory(module);
      Hide();
    });
    AddButtonClickListener("SwapButton", delegate {
      WeaponModulesMenu.instance.Show();
      if (MainWeaponsMenu.instance.IsOn()) {
        MainWeaponsMenu.instance.SetWeaponTypeAndSlotWaitingForModule(weaponType, moduleSlotIndex);
      } else if (WeaponMenu.instance.IsOn()) {
        WeaponMenu.instance.SetSlotWaitingForModule(moduleSlotIndex);
      }
      Hide();
    });
  }

  /// <summary>
  /// Unlike the RemoveButton handler, this override does not put the module back in the inventory.
  /// </summary>
  protected override void RemoveModule() {
    Proxy.instance.RemoveModuleFromWeapon(weaponType, moduleSlotIndex);
  }

}
