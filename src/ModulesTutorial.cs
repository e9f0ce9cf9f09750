/*
 * Runs a one-time guided walkthrough of buying a module and attaching it to a weapon. It works as
 * a state machine whose current step is kept in StorageManager.data and stored on every change.
 * StartTutorial begins it, and each public On... handler is called from a UI click but acts only
 * when the stored state matches the step it expects. A handler that acts moves the state on, moves
 * the tutorial arrow and locks or unlocks buttons so that the next target is the one to use. The
 * steps run: modules button, store buy button, small module buy button, new module OK, modules
 * button again, module, attach button, weapon tap, then Done.
 */
using UnityEngine;

public class ModulesTutorial : IxdeniaBehaviour
{
    public static ModulesTutorial instance;

    private const bool ENABLE = true;
    /// <summary>
    /// In seconds. GetInitialWaitDuration returns this value, or 0 while the cheat bar's modules
    /// tutorial cheat is on.
    /// </summary>
    private const float INITIAL_WAIT_DURATION = 15;
    /// <summary>
    /// In seconds. The same delay is used to hide the done message and to unlock and point to the
    /// boosts button, so both happen at the same moment.
    /// </summary>
    private const float TUTORIAL_DONE_POPUP_DURATION = 7;

    private float GetInitialWaitDuration()
    {
        if (CheatsBar.instance.isModulesTutorialCheatOn)
        {
            return 0;
        }
        return INITIAL_WAIT_DURATION;
    }

    public void StartTutorial()
    {
        SetState(ModulesTutorialState.PointingToModulesButton);
        GoToStep_PointToModulesButton();
        // Modules are cleared after the first step is set up, so the tutorial starts with nothing
        // in the module inventory or store.
        Proxy.instance.RemoveAllModulesFromInventoryAndStore();
    }

    private void GoToStep_PointToModulesButton()
    {
        // If the slide-up panel is open on any menu other than the modules menu, it is closed
        // before pointing. An open modules menu is left as it is.
        if (SlideUpPanel.instance.IsOpened() && SlideUpPanel.instance.GetMenu() != ModulesMenu.instance)
        {
            SlideUpPanel.instance.CloseAndMoveFieldDown();
        }
        PointToModulesButtonStep();
        TutorialSign.instance.ShowText("MODULES_TUTORIAL_BUTTON");
        // Weapon slots stay locked until OnAttachToWeaponButtonClick. The new module menu's attach
        // button stays hidden until the tutorial is Done.
        Proxy.instance.LockAllWeaponSlots();
        NewModuleMenu.instance.HideAttachToWeaponButton();
    }

    private void PointToModulesButtonStep()
    {
        UnlockModulesButton();
        PointToModulesButton();
        // The order matters: every bar button is locked first, and then the modules button is
        // unlocked, so it is left as the usable one.
        MenusBar.instance.LockAllButtons();
        MenusBar.instance.UnlockModulesButton();
    }

    private ModulesTutorialState GetState()
    {
        return StorageManager.data.modulesTutorialState;
    }

    /// <summary>
    /// Called by the new module menu's OK button. After the small module is bought the state is
    /// NewModuleMenu, and this sends the player back to the modules button.
    /// </summary>
    public void OnNewModuleOkButtonClick()
    {
        if (GetState() == ModulesTutorialState.NewModuleMenu)
        {
            GoToPointingToModulesButtonAgainState();
        }
    }

    /// <summary>
    /// Leaving in any unfinished state clears modules, just as StartTutorial does when it begins.
    /// </summary>
    public void OnExitGame()
    {
        if (GetState() != ModulesTutorialState.Done)
        {
            Proxy.instance.RemoveAllModulesFromInventoryAndStore();
        }
    }

    /// <summary>
    /// Clears modules only in the states that come after the small module is bought and before
    /// Done.
    /// </summary>
    private void RemoveModuleIfCorresponds()
    {
        if (
            GetState() == ModulesTutorialState.NewModuleMenu ||
            GetState() == ModulesTutorialState.PointingToModule ||
            GetState() == ModulesTutorialState.PointingToModulesButtonAgain ||
            GetState() == ModulesTutorialState.PointingToAttachToWeaponButton ||
            GetState() == ModulesTutorialState.WaitingToSelectWeapon
        )
        {
            Proxy.instance.RemoveAllModulesFromInventoryAndStore();
        }
    }

    public void OnModulesButtonClick()
    {
        if (GetState() == ModulesTutorialState.PointingToModulesButton)
        {
            SetState(ModulesTutorialState.PointingToModulesBuyButton);
            TutorialSign.instance.Hide();
            SlideUpPanel.instance.LockAllButtons("BuyButton");
            TutorialArrows.instance.HideArrows();
            // The buy button arrow appears after a 0.2 second delay. The arrows hidden just above
            // stay hidden until then.
            Invoke(PointToBuyButton, 0.2f);
            MenusBar.instance.LockAllButtons();
        }
        else if (GetState() == ModulesTutorialState.PointingToModulesButtonAgain)
        {
            TutorialSign.instance.Hide();
            SetState(ModulesTutorialState.PointingToModule);
            PointToModule();
            MenusBar.instance.LockAllButtons();
        }
    }

    private void PointToBuyButton()
    {
        TutorialArrows.instance.ShowArrow(TutorialArrowType.BuyButton);
    }

    public void OnModulesBuyButtonClick()
    {
        if (GetState() == ModulesTutorialState.PointingToModulesBuyButton)
        {
            SetState(ModulesTutorialState.PointingToSmallModuleBuyButton);
            // The store menu stays immobilized from here until Mobilize is called at Done.
            ModulesStoreMenu.instance.Immobilize();
            TutorialArrows.instance.ShowArrow(TutorialArrowType.SmallModuleBuyButton);
            // The small module is free for this step only. OnSmallModuleBuyButtonClick restores
            // the normal price.
            Proxy.instance.SetSmallModulePriceToZero();
        }
    }

    /// <summary>
    /// StoreItemPanel calls this after a Tier1To3Module purchase, which has already shown the new
    /// module menu. That menu's OK button then moves the tutorial on.
    /// </summary>
    public void OnSmallModuleBuyButtonClick()
    {
        if (GetState() == ModulesTutorialState.PointingToSmallModuleBuyButton)
        {
            SetState(ModulesTutorialState.NewModuleMenu);
            TutorialArrows.instance.HideArrows();
            Proxy.instance.SetSmallModulePriceToNormal();
        }
    }

    public void OnModuleClick()
    {
        if (GetState() == ModulesTutorialState.PointingToModule)
        {
            TutorialArrows.instance.HideArrows();
            SetState(ModulesTutorialState.PointingToAttachToWeaponButton);
            PointToAttachToWeaponButton();
            MainModuleMenu.instance.LockAllButtons();
            MainModuleMenu.instance.UnlockAttachToWeaponButton();
        }
    }

    public void OnAttachToWeaponButtonClick()
    {
        if (GetState() == ModulesTutorialState.PointingToAttachToWeaponButton)
        {
            TutorialArrows.instance.HideArrows();
            // The cancel button on the instruction sign is hidden while the tutorial waits for a
            // weapon tap. It is shown again at Done.
            InstructionsSign.instance.HideCancelButton();
            SetState(ModulesTutorialState.WaitingToSelectWeapon);
            Proxy.instance.UnlockAllWeaponSlots();
        }
    }

    /// <summary>
    /// Finishing undoes the locks and hidden buttons set along the way, tells TutorialManager the
    /// tutorial is finished, adds the remaining module items and restores the attach button.
    /// </summary>
    public void OnModuleAttachedToWeaponInField()
    {
        if (GetState() == ModulesTutorialState.WaitingToSelectWeapon)
        {
            InstructionsSign.instance.ShowCancelButton();
            SetState(ModulesTutorialState.Done);
            TutorialSign.instance.ShowText("MODULES_TUTORIAL_DONE");
            Invoke(HideSign, TUTORIAL_DONE_POPUP_DURATION);
            ModulesMenu.instance.UnlockAllButtons();
            MainModuleMenu.instance.UnlockAllButtons();
            MenusBar.instance.UnlockMainWeaponsButton();
            MenusBar.instance.UnlockModulesButton();
            Invoke(UnlockBoostsButtonAndShowBoostsArrow, TUTORIAL_DONE_POPUP_DURATION);
            MainWeaponsMenu.instance.ShowWeaponModuleSlots();
            TutorialManager.instance.FinishModulesTutorial();
            ModulesStoreMenu.instance.Mobilize();
            Proxy.instance.AddAndShowRestOfModuleItems();
            Proxy.instance.UnlockAllWeaponSlots();
            AchievementsButton.instance.Unlock();
            SlideUpPanel.instance.UnlockAllButtons();
            NewModuleMenu.instance.ShowAttachToWeaponButton();
        }
    }

    private void UnlockBoostsButtonAndShowBoostsArrow()
    {
        MenusBar.instance.UnlockBoostsButton();
        TutorialArrows.instance.ShowArrow(TutorialArrowType.BoostsButton);
    }

    public void OnBoostsButtonClick()
    {
        TutorialArrows.instance.HideArrows();
    }

    /// <summary>
    /// Each state change is written to storage at once, so a restart resumes at the same step.
    /// </summary>
    private void SetState(ModulesTutorialState state)
    {
        StorageManager.data.modulesTutorialState = state;
        StorageManager.Store();
    }

    private void LockModulesButton()
    {
        MenusBar.instance.LockModulesButton();
    }

    public void UnlockModulesButton()
    {
        MenusBar.instance.UnlockModulesButton();
    }

    private void PointToModulesButton()
    {
        TutorialArrows.instance.ShowArrow(TutorialArrowType.ModulesButton);
    }

    private void PointToModule()
    {
        TutorialArrows.instance.ShowArrow(TutorialArrowType.Module);
    }

    private void PointToAttachToWeaponButton()
    {
        TutorialArrows.instance.ShowArrow(TutorialArrowType.AttachToWeaponButton);
    }

    private void HideSign()
    {
        TutorialSign.instance.Hide();
    }

    /// <summary>
    /// IsActive and IsRunning return the same value. AllowsPrimaryTurretTap returns the opposite,
    /// so turret taps are allowed only once the state is Done.
    /// </summary>
    public bool IsActive()
    {
        return GetState() != ModulesTutorialState.Done;
    }

    public bool AllowsPrimaryTurretTap()
    {
        return GetState() == ModulesTutorialState.Done;
    }

    public bool IsRunning()
    {
        return GetState() != ModulesTutorialState.Done;
    }

    /// <summary>
    /// Closes the slide-up panel, points to the modules button again, and locks the modules menu
    /// buttons and the weapon slots. The next modules button click then takes the second branch of
    /// OnModulesButtonClick.
    /// </summary>
    public void GoToPointingToModulesButtonAgainState()
    {
        SetState(ModulesTutorialState.PointingToModulesButtonAgain);
        SlideUpPanel.instance.CloseAndMoveFieldDown();
        PointToModulesButtonStep();
        ModulesMenu.instance.LockButtons();
        Proxy.instance.LockAllWeaponSlots();
    }
}
