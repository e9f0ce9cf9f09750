/*
 * Menu that shows one weapon in detail. SetWeaponType builds a new SingleWeaponPanel under
 * Content, whose bought panel must be a SingleBoughtWeaponPanel, and shows its modules and
 * helicarrier brackets. Show and Hide keep the module view, pipe colours and brackets in step with
 * visibility. slotIndexWaitingForModule records which module slot is waiting for a module picked
 * in WeaponModulesMenu.
 */
using UnityEngine;

public class WeaponMenu : Menu {

  public static WeaponMenu instance;

  WeaponPanel panel;
  SingleBoughtWeaponPanel boughtPanel;
  bool needsToUpdateAffordabilities;
  /// <summary>
  /// -1 means no slot is waiting; any other value is the slot index set through
  /// SetSlotWaitingForModule.
  /// </summary>
  int slotIndexWaitingForModule = -1;

  public override void Init() {
    base.Init();
    GetBuyMultiplierButton().Init();
  }

  public void SetWeaponType(WeaponType weaponType) {
    // Any earlier panel is destroyed first, so only one weapon panel lives under Content.
    if (panel != null) {
      Destroy(panel.gameObject);
    }
    panel = WeaponsMenu.CreateWeaponPanel(weaponType, "SingleWeaponPanel");
    panel.transform.SetParent(Find("Content"));
    // Scale is reset to 1 after reparenting, so the panel keeps its prefab size.
    panel.transform.localScale = new Vector3(1f, 1f, 1f);
    boughtPanel = panel.GetBoughtPanel() as SingleBoughtWeaponPanel;
    // Throws when the prefab's bought panel is not a SingleBoughtWeaponPanel, because the rest of
    // the menu calls members of that type.
    if (boughtPanel == null) {
      throw new UnityException();
    }
    InvokeRepeating(UpdateAffordabilities, 0f, 1f);
    // The primary turret gets no module display.
    if (weaponType != WeaponType.PrimaryTurret) {
      ShowWeaponModules(Proxy.instance.GetWeaponModel(boughtPanel.GetWeaponType()));
    }
    Proxy.instance.ShowWeaponBrackets(weaponType);
    // Switching weapons drops any pending module-slot selection.
    slotIndexWaitingForModule = -1;
  }

  protected override bool HasScroll() {
    return false;
  }

  public override void Hide() {
    base.Hide();
    SingleBoughtWeaponPanel.ClearCurrentWeaponType();
    ModuleGraphicManager.instance.ChangeAllPipesToOriginalColor();
    Proxy.instance.HideWeaponBrackets();
  }

  public override void Show() {
    base.Show();
    // Show relies on SetWeaponType having run; boughtPanel is null before that.
    if (boughtPanel.GetWeaponType() != WeaponType.PrimaryTurret) {
      ShowWeaponModules(Proxy.instance.GetWeaponModel(boughtPanel.GetWeaponType()));
    }
  }

  public WeaponType? GetWeaponType() {
    return boughtPanel.GetWeaponType();
  }

  public void ShowWeaponModules(WeaponModel weaponModel) {
    boughtPanel.ShowModules(weaponModel.GetModulesBySlotIndex());
    Proxy.instance.ShowWeaponModulesInHelicarrier(weaponModel);
  }

  public void UpdateWeaponNumbers() {
    panel.FetchNumbers();
  }

  public void OnWeaponBuyMultiplierChange(int multiplier) {
    boughtPanel.OnBuyMultiplierChange(multiplier);
  }

  public void OnWeaponReassembled(WeaponType weaponType, int reassemblyNumber) {
    if (boughtPanel != null) {
      if (GetWeaponType() == weaponType) {
        boughtPanel.OnWeaponReassembled(reassemblyNumber);
      }
    }
  }

  public int GetBuyMultiplier() {
    // Returns 0 before any weapon has been set.
    if (boughtPanel == null) {
      return 0;
    }
    return boughtPanel.GetBuyMultiplier();
  }

  public IndividualBuyMultiplierButton GetBuyMultiplierButton() {
    return Find("BuyMultiplierButton").GetComponent<IndividualBuyMultiplierButton>();
  }

  public void OnWeaponDpsChange(IxdeniaNumber dps) {
    if (panel != null) {
      panel.SetDps(dps);
    }
  }

  public void OnPrimaryTurretDamageChange(IxdeniaNumber damage) {
    boughtPanel.SetPrimaryTurretDamage(damage);
  }

  public void OnReassembliesLoaded() {
    if (boughtPanel != null) {
      boughtPanel.UpdateReassemblies();
    }
  }

  public int GetSlotIndexWaitingForModule() {
    return slotIndexWaitingForModule;
  }

  void UpdateAffordabilities() {
    if (needsToUpdateAffordabilities) {
      panel.UpdateEnabledStatus();
      needsToUpdateAffordabilities = true;
    }
  }

  /// <summary>
  /// Only sets a flag; UpdateAffordabilities, scheduled every second from SetWeaponType, reads it.
  /// </summary>
  public void OnMoneyChange() {
    needsToUpdateAffordabilities = true;
  }

  public bool IsWaitingForModule() {
    return slotIndexWaitingForModule != -1;
  }

  public void SetSlotWaitingForModule(int slotIndex) {
    slotIndexWaitingForModule = slotIndex;
  }

  public void StopWaitingForModule() {
    slotIndexWaitingForModule = -1;
  }

}
