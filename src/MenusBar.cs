/*
 * Bottom bar in which each button toggles one slide-up menu through SlideUpPanel; the boosts,
 * modules and freedom fighters buttons also notify a tutorial. The public methods lock or unlock
 * single buttons by name, except achievements, which is handed to its own button.
 */
using UnityEngine;

public class MenusBar : IxdeniaBehaviour
{
    public static MenusBar instance;

    void Start()
    {
        this.AddButtonClickListener("BoostsButton", () =>
        {
            // ToggleIfAble decides whether the menu opens or closes, and the tutorial is told
            // about the click either way.
            SlideUpPanel.instance.ToggleIfAble(BoostsMenu.instance);
            ModulesTutorial.instance.OnBoostsButtonClick();
        });
        this.AddButtonClickListener("StoreButton", () =>
        {
            SlideUpPanel.instance.ToggleIfAble(StoreMenu.instance);
        });
        this.AddButtonClickListener("MainWeaponsButton", () =>
        {
            SlideUpPanel.instance.ToggleIfAble(MainWeaponsMenu.instance);
        });
        this.AddButtonClickListener("ModulesButton", () =>
        {
            SlideUpPanel.instance.ToggleIfAble(ModulesMenu.instance);
            ModulesTutorial.instance.OnModulesButtonClick();
        });
        this.AddButtonClickListener("FreedomFightersButton", () =>
        {
            SlideUpPanel.instance.ToggleIfAble(FreedomFightersMenu.instance);
            TutorialManager.instance.OnFreedomFightersButtonClick();
        });
    }

    public void LockModulesButton()
    {
        LockButton("ModulesButton");
    }

    public void LockFreedomFightersButton()
    {
        LockButton("FreedomFightersButton");
    }

    public void UnlockModulesButton()
    {
        UnlockButton("ModulesButton");
    }

    public void UnlockMainWeaponsButton()
    {
        UnlockButton("MainWeaponsButton");
    }

    public void UnlockBoostsButton()
    {
        UnlockButton("BoostsButton");
    }

    public void UnlockAchievementsButton()
    {
        // The achievements button is not looked up by name here; its own instance unlocks it.
        AchievementsButton.instance.Unlock();
    }

    public void UnlockStoreButton()
    {
        UnlockButton("StoreButton");
    }

    public void UnlockFreedomFightersButton()
    {
        UnlockButton("FreedomFightersButton");
    }

}
