/*
 * Button in a bought weapon panel that upgrades the weapon. When Proxy reports a buyable
 * reassembly, it turns into a reassemble button with its own background and description. The
 * weapon type and the individual flag come from the parent panel; a SingleBoughtWeaponPanel parent
 * means individual. SetWeaponModel must be called before the first price update, which Init
 * schedules.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponUpgradeButton : IxdeniaButton {

  GameObject upgradeBackground;
  GameObject reassembleBackground;
  Text titleText;
  Text reassembleDescriptionText;
  Text priceText;
  WeaponModel weaponModel;

  public void Init() {
    upgradeBackground = transform.Find("UpgradeBackground").gameObject;
    reassembleBackground = transform.Find("ReassembleBackground").gameObject;
    titleText = transform.Find("Title").GetComponent<Text>();
    reassembleDescriptionText = transform.Find("ReassembleDescription").GetComponent<Text>();
    priceText = transform.Find("Price").GetComponent<Text>();
    // String-based Invoke with zero delay defers the first refresh rather than running it inside
    // Init.
    Invoke("UpdateBuyMultiplierAndForm", 0f);
    Invoke("UpdatePriceAndEnabledStatus", 0f);
    onClick.AddListener(delegate {
      // After the purchase attempt, the form, title, price and multipliers are all recomputed,
      // since an upgrade may make a reassembly buyable or change what money affords.
      WeaponType weaponType = GetWeaponType();
      Proxy.instance.UpgradeOrReassembleWeaponIfEnoughMoney(weaponType, IsIndividual());
      TransformAsCorresponds();
      UpdateBuyMultiplierAndForm();      
      UpdatePriceAndEnabledStatus();
      MainWeaponsMenu.instance.UpdateBuyMultipliers();      
    });
    playClickSound = false;
  }

  public void SetWeaponModel(WeaponModel weaponModel) {
    this.weaponModel = weaponModel;
  }

  public override void Unlock() {
    base.Unlock();
    UpdatePriceAndEnabledStatus();
  }

  void TransformAsCorresponds() {
    if (Proxy.instance.IsReassemblyBuyable(GetWeaponType())) {
      TransformIntoReassemblyButton();
    } else {
      TransformIntoUpgradeButton();
    }
  }

  WeaponType GetWeaponType() {
    WeaponType weaponType = transform.parent.GetComponent<MainBoughtWeaponPanel>().GetWeaponType();
    return weaponType;
  }

  void TransformIntoReassemblyButton() {
    // targetGraphic is switched so the button's tint applies to the background that is visible.
    targetGraphic = reassembleBackground.GetComponent<Image>();
    upgradeBackground.SetActive(false);
    reassembleBackground.SetActive(true);
    titleText.text = Localization.GetText("REASSEMBLE");
    reassembleDescriptionText.gameObject.SetActive(true);
    reassembleDescriptionText.text = Proxy.instance.GetBuyableReassemblyDescription(GetWeaponType());
  }
  
  void TransformIntoUpgradeButton() {
    targetGraphic = upgradeBackground.GetComponent<Image>();
    upgradeBackground.SetActive(true);
    reassembleBackground.SetActive(false);
    reassembleDescriptionText.gameObject.SetActive(false);
  }

  public void SetPrice(IxdeniaNumber price) {
    // Rejects a zero or negative price with an exception.
    if (price <= 0f) {
      throw new UnityException();
    }
    priceText.text = NumberConverter.Convert(price);
  }

  public void OnWeaponReassembled() {
    TransformIntoUpgradeButton();
  }

  public void OnBuyMultiplierChange(int multiplier) {
    UpdateBuyMultiplierAndForm();
    UpdatePriceAndEnabledStatus();
    MainWeaponsMenu.instance.UpdateBuyMultipliers();
  }

  public void UpdatePriceAndEnabledStatus() {
    // A button in a single-weapon panel uses the individual price; the button can be pressed when
    // money is at least the price.
    IxdeniaNumber price = weaponModel.CalculateNextUpgradePrice(IsIndividual());
    priceText.text = string.Empty + NumberConverter.Convert(price);
    interactable = price <= Model.instance.GetMoney();
  }

  public void PrestigeReset() {
    TransformAsCorresponds();
  }

  public void UpdateBuyMultiplierAndForm() {    
    // The title shows the affordable level count only in upgrade form, as the localized LVL text
    // followed by " +5" when five levels are affordable; TransformIntoReassemblyButton sets the
    // title in reassembly form.
    if (!Proxy.instance.IsReassemblyBuyable(GetWeaponType())) {
      int maxLevel = weaponModel.CalculateMaxAfforableBuyMultiplier(IsIndividual());
      titleText.text = Localization.GetText("LVL") + " +" + maxLevel;
    }
    TransformAsCorresponds();
  }

  bool IsIndividual() {
    return transform.parent.GetComponent<SingleBoughtWeaponPanel>() != null;
  }

}
