/*
 * Full-screen module picker; hiding it clears the pending slot selection in whichever weapons menu
 * is on, checking MainWeaponsMenu first.
 */
using UnityEngine;

public class WeaponModulesMenu : ModulesMenu {

  public static WeaponModulesMenu instance;

  public override void Hide() {
    base.Hide();
    if (MainWeaponsMenu.instance.IsOn()) {
      MainWeaponsMenu.instance.StopWaitingForModule();
    } else if (WeaponMenu.instance.IsOn()) {
      WeaponMenu.instance.StopWaitingForModule();
    }
  }

  protected override bool IsFullScreen() {
    return true;
  }

}
