/*
 * Wraps a weapon's bought and unbought sub-panels and shows one of them at a time. Init must run
 * first to find both children. SetWeaponType, SetDps and FetchNumbers then pass on to both panels.
 * Upgrade-button updates reach only a MainBoughtWeaponPanel. The static DeselectWaitingSlot clears
 * the pending module slot in the open weapons menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponPanel : IxdeniaBehaviour {

  BoughtWeaponPanel boughtPanel;
  UnboughtWeaponPanel unboughtPanel;

  public virtual void Init() {
    boughtPanel = FindGameObject("BoughtPanel").GetComponent<BoughtWeaponPanel>();
    unboughtPanel = FindGameObject("UnboughtPanel").GetComponent<UnboughtWeaponPanel>();
    boughtPanel.Init();
    unboughtPanel.Init();
  }

  public void ShowBought() {
    // Also activates the panel itself, so a hidden panel becomes visible showing the bought view.
    gameObject.SetActive(true);
    boughtPanel.gameObject.SetActive(true);
    unboughtPanel.gameObject.SetActive(false);
  }

  public void ShowUnbought() {
    gameObject.SetActive(true);
    boughtPanel.gameObject.SetActive(false);
    unboughtPanel.gameObject.SetActive(true);
  }

  public void SetWeaponType(WeaponType weaponType) {
    boughtPanel.SetWeaponType(weaponType);
    unboughtPanel.SetWeaponType(weaponType);
  }

  public BoughtWeaponPanel GetBoughtPanel() {
    return boughtPanel;
  }

  public void UpdateEnabledStatus() {
    // Only a MainBoughtWeaponPanel has an upgrade button to refresh; other bought panels are
    // skipped, and the unbought panel is always refreshed.
    if (boughtPanel is MainBoughtWeaponPanel) {
      (boughtPanel as MainBoughtWeaponPanel).UpdateUpgradeButtonEnabledStatus();
    }
    unboughtPanel.UpdateEnabledStatus();
  }

  public UnboughtWeaponPanel GetUnboughtPanel() {
    return unboughtPanel;
  }

  public void FetchNumbers() {
    boughtPanel.FetchNumbers();
    unboughtPanel.FetchNumbers();
  }

  public static void DeselectWaitingSlot() {
    // MainWeaponsMenu takes precedence when both menus are on; when neither is on, nothing
    // happens.
    if (MainWeaponsMenu.instance.IsOn()) {
      MainWeaponsMenu.instance.StopWaitingForModule();
    } else if (WeaponMenu.instance.IsOn()) {
      WeaponMenu.instance.StopWaitingForModule();
    }
  }

  public WeaponType GetWeaponType() {
    return boughtPanel.GetWeaponType();
  }

  public bool IsShown() {
    return gameObject.activeSelf;
  }

  public void SetDps(IxdeniaNumber dps) {
    boughtPanel.SetDps(dps);
    unboughtPanel.SetDps(dps);
  }

  public void SetPrimaryTurretDamage(IxdeniaNumber damage) {
    // Throws for any weapon other than the primary turret.
    if (GetWeaponType() != WeaponType.PrimaryTurret) {
      throw new UnityException();
    }
    boughtPanel.SetPrimaryTurretDamage(damage);
  }

  public void UpdateUpgradePrice() {
    if (boughtPanel is MainBoughtWeaponPanel) {
      (boughtPanel as MainBoughtWeaponPanel).UpdateUpgradeButton();
    }
  }

}
