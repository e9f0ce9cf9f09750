/*
 * Slots version of WeaponsMenu: it uses the WeaponPanelForSlots prefab, lists every weapon type
 * except the primary turret, and plays the open-menu sound on Show. Reassembly updates are passed
 * to each weapon's bought panel, which is expected to be a BoughtWeaponPanelForSlots.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponsMenuForSlots : WeaponsMenu {

  public static WeaponsMenuForSlots instance;

  protected override string GetWeaponPanelPrefabName() {
    return "WeaponPanelForSlots";
  }

  public override void Show() {
    base.Show();
    AudioManager.PlaySound(SoundEffectName.open_menu, false, 0f, 0f, 1f, false);
  }

  protected override List<WeaponType> GetWeaponTypes() {
    List<WeaponType> weaponTypes = WeaponsModel.GetWeaponTypesList();
    // The primary turret is dropped, so no slot panel or reassembly update is made for it.
    weaponTypes.Remove(WeaponType.PrimaryTurret);
    return weaponTypes;
  }

  public void UpdateReassemblies() {
    foreach (WeaponType weaponType in GetWeaponTypes()) {
      BoughtWeaponPanelForSlots panel = GetBoughtPanel(weaponType);
      panel.UpdateReassemblies();
    }
  }

  public void OnWeaponReassembled(WeaponType weaponType, int reassemblyNumber) {
    BoughtWeaponPanelForSlots panel = GetBoughtPanel(weaponType);
    panel.OnWeaponReassembled(reassemblyNumber);
  }

  BoughtWeaponPanelForSlots GetBoughtPanel(WeaponType weaponType) {
    BoughtWeaponPanel boughtPanel = GetWeaponPanelsByType()[weaponType].GetBoughtPanel();
    // The as cast yields null for a bought panel of any other type.
    return boughtPanel as BoughtWeaponPanelForSlots;
  }

}
