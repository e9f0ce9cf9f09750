/*
 * Controls the starter pack button, whose visibility follows a state kept in StorageManager.data
 * and stored on every change. The button waits for a minimum sector and then shows. A click hides
 * it and opens the starter pack menu. Closing that menu or entering the app again brings the
 * button back, and buying the pack hides it.
 */
using UnityEngine;

public class SpecialButton : Menu
{
    public static SpecialButton instance;

    public void PostInit()
    {
        // Visibility is restored from the stored state before the click listener is added.
        OnApplicationEnter();

        AddButtonClickListener(string.Empty, () =>
        {
            Hide();
            BuyStarterPackMenu.instance.Show();
            SetState(SpecialButtonState.ShowingBuyStarterPackMenu);
        });
    }

    void SetState(SpecialButtonState state)
    {
        StorageManager.data.specialButtonState = state;
        StorageManager.Store();
    }

    SpecialButtonState GetState()
    {
        return StorageManager.data.specialButtonState;
    }

    public void OnSectorChange(int sector)
    {
        if (GetState() == SpecialButtonState.WaitingForSector)
        {
            // Shown only once, the first time the sector reaches the threshold while the state is
            // WaitingForSector.
            if (sector >= ModelConfiguration.data.MIN_SECTOR_TO_SHOW_SPECIAL_MENU)
            {
                Show();
                SetState(SpecialButtonState.ShowingStarterPackButton);
            }
        }
    }

    public void OnApplicationEnter()
    {
        // If the stored state is still ShowingBuyStarterPackMenu on entry, it changes back to
        // showing the button, so the button reappears.
        if (GetState() == SpecialButtonState.ShowingBuyStarterPackMenu)
        {
            SetState(SpecialButtonState.ShowingStarterPackButton);
        }

        if (GetState() == SpecialButtonState.ShowingStarterPackButton)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }

    /// <summary>
    /// Acts only while the starter pack menu is the current state.
    /// </summary>
    public void OnHideBuyStarterPackMenu()
    {
        if (GetState() == SpecialButtonState.ShowingBuyStarterPackMenu)
        {
            Show();
            SetState(SpecialButtonState.ShowingStarterPackButton);
        }
    }

    public void OnBuyStarterPack()
    {
        Hide();
        SetState(SpecialButtonState.StarterPackBought);
    }
}
