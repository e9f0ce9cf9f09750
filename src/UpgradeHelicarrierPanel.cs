/*
 * Panel for upgrading the helicarrier, whose level is read from
 * StorageManager.data.helicarrierLevel and capped at MAX_LEVEL 7. PostInit fills in level, price,
 * image and description. It then wires the upgrade button to upgrade through Proxy and refresh
 * them. At the cap the button is replaced by the maxed text and the description is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeHelicarrierPanel : IxdeniaBehaviour {

  const int MAX_LEVEL = 7;

  IxdeniaButton upgradeButton;
  Text maxedText;

  public void PostInit() {
    upgradeButton = GetButton("UpgradeButton");
    maxedText = GetText("MaxedText");
    // The maxed text starts hidden and is turned on only by UpdateLevel, once the stored level
    // equals MAX_LEVEL.
    maxedText.gameObject.SetActive(false);
    UpdateLevel();
    UpdatePrice();
    UpdateHelicarrierImage();
    UpdateDescription();
    AddButtonClickListener("UpgradeButton", delegate {
      Proxy.instance.UpgradeHelicarrier();
      UpdateLevel();
      UpdateHelicarrierImage();
      UpdateDescription();
      // Price and affordability are refreshed only below the cap; at the cap UpdateLevel has
      // already hidden the button.
      if (IsUpgradable()) {
        UpdateUpgradeButtonEnabledStatus();
        UpdatePrice();
      }
    });
  }

  /// <summary>
  /// Shows the sprite for the level an upgrade would reach, or the current one at the cap; level 3
  /// shows sprite 4, level 7 shows sprite 7.
  /// </summary>
  void UpdateHelicarrierImage() {
    int helicarrierLevel;
    if (IsUpgradable()) {
      helicarrierLevel = StorageManager.data.helicarrierLevel + 1;
    } else {
      helicarrierLevel = StorageManager.data.helicarrierLevel;
    }
    Sprite newSprite = HelicarrierUpgradedMenu.GetHelicarrierSprite(helicarrierLevel);
    Find("HelicarrierImage").GetComponent<Image>().sprite = newSprite;
  }

  void UpdateLevel() {
    // Hides the button only on exact equality with MAX_LEVEL; this method never shows it again.
    if (StorageManager.data.helicarrierLevel == MAX_LEVEL) {
      upgradeButton.gameObject.SetActive(false);
      maxedText.gameObject.SetActive(true);
    }
    string currentLevelText = Localization.GetText("CURRENT_LEVEL") + " " + StorageManager.data.helicarrierLevel;
    SetText("LevelText", currentLevelText);
  }

  void UpdatePrice() {
    if (IsUpgradable()) {
      IxdeniaNumber price = Proxy.instance.GetNextHelicarrierUpgradePrice();
      SetText("UpgradeButton/PriceText", price.ToFormattedString());
    }
  }

  public void UpdateUpgradeButtonEnabledStatus() {
    if (IsUpgradable()) {
      upgradeButton.interactable = Proxy.instance.IsHelicarrierUpgradeAffordable();
    }
  }

  bool IsUpgradable() {
    return StorageManager.data.helicarrierLevel < MAX_LEVEL;
  }

  void UpdateDescription() {
    if (StorageManager.data.helicarrierLevel == MAX_LEVEL) {
      FindGameObject("DescriptionText").SetActive(false);
    } else {
      int valueIncrease;
      // The last upgrade, from level 6 to 7, adds 5 weapon slots; every earlier one adds 3.
      if (StorageManager.data.helicarrierLevel == (MAX_LEVEL - 1)) {
        valueIncrease = 5;
      } else {
        valueIncrease = 3;
      }
      SetText("DescriptionText", "+" + valueIncrease + " " + Localization.GetText("WEAPON_SLOTS"));
    }
  }

}
