/*
 * Menu for a module in the inventory, offering either a discard for gems or attaching the module
 * to a weapon. Discard hides this menu and hands off to the shared confirm dialog, whose cancel
 * reopens this menu. Attach hides the module menus, shows the tap-a-weapon sign and puts the menu
 * into a waiting state that the sign's cancel ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainModuleMenu : ModuleMenu
{
    public static MainModuleMenu instance;
    
    protected override void AddGeneralButtonListeners()
    {
        AddButtonClickListener("DiscardButton", (() =>
        {
            Hide();
            ConfirmMenu.instance.Show();
            ConfirmMenu.instance.SetConfirmListener((() =>
            {
                // The module is removed before the gems are added, and the refund is recomputed at
                // confirm time from the current module's tier.
                RemoveModule();
                Proxy.instance.AddGems(GetModuleDiscardPrice(), true);
            }));
            ConfirmMenu.instance.SetCancelListener((() =>
            {
                Show();
            }));
            ConfirmMenu.instance.SetQuestionText(GetConfirmQuestionText());
        }));
        AddButtonClickListener("Outside", (() =>
        {
            Hide();
        }));
    }

    protected override void AddSpecificButtonListeners()
    {
        AddButtonClickListener("AttachToWeaponButton", (() =>
        {
            Hide();
            ModulesMenu.instance.Hide();
            SlideUpPanel.instance.CloseAndMoveFieldDown();
            InstructionsSign.instance.Show(Localization.GetText("TAP_A_WEAPON", true));
            // The cancel listener is set before waiting starts, so pressing Cancel on the sign
            // ends the waiting state that this click begins.
            InstructionsSign.instance.AddCancelListener((() =>
            {
                StopWaitingToAttachModule();
            }));
            StartWaitingToAttachModule();
            ModulesTutorial.instance.OnAttachToWeaponButtonClick();
        }));
    }

    protected virtual void RemoveModule()
    {
        Proxy.instance.RemoveModuleFromInventory(GetModule());
    }

    private string GetConfirmQuestionText()
    {
        Dictionary<string, string> replacements = new Dictionary<string, string>();
        replacements["GEMS"] = "" + GetModuleDiscardPrice();
        return Localization.GetText("DISCARD_MODULE_CONFIRM", replacements);
    }

    private int GetModuleDiscardPrice()
    {
        // The price comes from the configuration field named after the tier; for example, a tier 2
        // module reads TIER_2_MODULE_DISCARD_PRICE.
        int price = IxdeniaUtils.GetFieldValue<int, ModelConfigurationData>(ModelConfiguration.data, "TIER_" + GetModule().TIER + "_MODULE_DISCARD_PRICE");
        return price;
    }

    protected override bool HasScroll()
    {
        return false;
    }

    public override void SetModule(Module module)
    {
        // Base SetModule must run first, so that GetModule returns the new module when the price
        // in the button label is computed.
        base.SetModule(module);
        Dictionary<string, string> replacements = new Dictionary<string, string>();
        replacements["GEMS"] = "" + GetModuleDiscardPrice();
        Find("DiscardButton/Text").GetComponent<Text>().text = Localization.GetText("DISCARD_MODULE_BUTTON", replacements);
    }

    public void LockDiscardButton()
    {
        LockButton("DiscardButton");
    }

    public void UnlockAttachToWeaponButton()
    {
        UnlockButton("AttachToWeaponButton");
    }

}
