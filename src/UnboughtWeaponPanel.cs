/*
 * Shows a weapon that is not bought yet: its name, image, price and DPS, and a BuyButton that can
 * be pressed only when money covers the price. Init must run before SetWeaponType, which caches
 * the WeaponModel that every later update reads.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UnboughtWeaponPanel : IxdeniaBehaviour {

  WeaponModel weaponModel;
  Text nameText;
  Text priceText;
  Text dpsText;

  public virtual void Init() {
    nameText = transform.Find("NameText").GetComponent<Text>();
    // The price text is found through the component's Find helper, the other two through
    // transform.Find; all three paths must exist in the prefab.
    priceText = Find("BuyButton/Text").GetComponent<Text>();
    dpsText = transform.Find("DpsText").GetComponent<Text>();
  }

  public void SetWeaponType(WeaponType weaponType) {
    weaponModel = Proxy.instance.GetWeaponModel(weaponType);
    nameText.text = WeaponsModel.GetWeaponName(weaponType);
    UpdateEnabledStatus();
    Sprite sprite = MainWeaponsMenu.instance.GetWeaponSprite(weaponType);
    Find("WeaponImage").GetComponent<Image>().sprite = sprite;
  }

  void SetPrice(IxdeniaNumber price) {
    priceText.text = NumberConverter.Convert(price);
  }

  public void SetDps(IxdeniaNumber dps) {
    dpsText.text = Localization.GetText("DPS") + ": " + NumberConverter.Convert(dps);
  }

  public WeaponType GetWeaponType() {
    return weaponModel.TYPE;
  }

  /// <summary>
  /// Passes false for the flag that WeaponUpgradeButton fills from IsIndividual; the button stays
  /// disabled while money is below the price.
  /// </summary>
  public void UpdateEnabledStatus() {
    IxdeniaNumber price = weaponModel.CalculateNextUpgradePrice(false);
    GetButton("BuyButton").interactable = (price <= Model.instance.GetMoney());
  }

  public void FetchNumbers() {
    SetPrice(weaponModel.GetNextPrice(false));
    SetDps(weaponModel.CalculateDps(false));
  }

}
