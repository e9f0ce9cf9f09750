/*
 * Detail panel for one weapon that extends the main panel with a move button, a stats block, and a
 * static record of the weapon it currently shows. SetWeaponType stores that type for
 * GetCurrentWeaponType and hides the move button for the primary turret; ClearCurrentWeaponType
 * resets it to null. FetchNumbers fills the MoreInfo/Numbers texts from the weapon model and
 * refreshes the upgrade button.
 */
using UnityEngine;
using UnityEngine.UI;

public class SingleBoughtWeaponPanel : MainBoughtWeaponPanel
{
    /// <summary>
    /// Static, so one value is shared by every instance; null means no weapon is being shown.
    /// </summary>
    private static WeaponType? currentWeaponType = null;
    
    public override void Init()
    {
        base.Init();
        AddButtonClickListener("MoveButton", () => {
            // The panel closes and the field moves down before the weapon is selected for moving.
            SlideUpPanel.instance.CloseAndMoveFieldDown();
            Proxy.instance.SelectWeaponForMoving(GetWeaponType());
        });
    }

    public static WeaponType? GetCurrentWeaponType()
    {
        return currentWeaponType;
    }

    private IndividualBuyMultiplierButton GetBuyMultiplierButton()
    {
        // The multiplier button belongs to WeaponMenu, so GetBuyMultiplier needs
        // WeaponMenu.instance to be set.
        return WeaponMenu.instance.GetBuyMultiplierButton();
    }

    public override void FetchNumbers()
    {
        base.FetchNumbers();
        WeaponModel weaponModel = GetWeaponModel();
        SetMoreInfoText("Kills", "" + weaponModel.GetKills());
        SetMoreInfoText("BaseDps", weaponModel.GetDpsWithoutModules().ToFormattedString());
        SetMoreInfoText("ModuleDps", weaponModel.GetModuleDps().ToFormattedString());
        SetMoreInfoText("CriticalDamageMultiplier", weaponModel.GetCriticalDamageMultiplier().ToFormattedString());
        SetMoreInfoText("CriticalRate", "" + weaponModel.GetCriticalChance());
        SetMoreInfoText("CashMultiplier", "" + weaponModel.GetMoneyPerKillFactor());
        SetMoreInfoText("DamageDealt", "" + weaponModel.GetDamageDealtSinceBeginning().ToFormattedString());
        // Looks up the UpgradeButton child by name and refreshes both its form and its price and
        // enabled state.
        WeaponUpgradeButton upgradeButton = GetButton("UpgradeButton").GetComponent<WeaponUpgradeButton>();
        upgradeButton.UpdateBuyMultiplierAndForm();
        upgradeButton.UpdatePriceAndEnabledStatus();
    }

    private void SetMoreInfoText(string textName, string text)
    {
        // Example: textName "Kills" writes to the child path MoreInfo/Numbers/Kills.
        SetText("MoreInfo/Numbers/" + textName, text);
    }

    public int GetBuyMultiplier()
    {
        return GetBuyMultiplierButton().GetBuyMultiplier();
    }

    public override void SetWeaponType(WeaponType weaponType)
    {
        base.SetWeaponType(weaponType);
        currentWeaponType = weaponType;
        // The primary turret cannot be moved, so its move button is hidden.
        if (weaponType == WeaponType.PrimaryTurret)
        {
            GetButton("MoveButton").gameObject.SetActive(false);
        } else
        {
            GetButton("MoveButton").gameObject.SetActive(true);
        }
        // Updating ReassembliesButton on character set;
        Find("ReassembliesButton").GetComponent<ReassembliesButton>().Init(GetWeaponType());
    }

    public static void ClearCurrentWeaponType()
    {
        currentWeaponType = null;
    }
}
