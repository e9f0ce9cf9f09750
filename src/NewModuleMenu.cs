/*
 * Shows a newly bought module over a rays background and plays the new module sound. Its OK button
 * hands control to ModulesTutorial. Its attach button closes the panel and waits for the player to
 * tap a weapon. Hiding the menu also runs the exit listener, if one is set.
 */
using System;
using UnityEngine;

public class NewModuleMenu : ModuleMenu
{
    public static NewModuleMenu instance;
    private Action exitListener;
    private IxdeniaButton attachToWeaponButton;

    public GameObject raysBackground;

    protected override void AddSpecificButtonListeners()
    {
        AddButtonClickListener("AttachToWeaponButton", () =>
        {
            Hide();
            SlideUpPanel.instance.CloseAndMoveFieldDown();
            InstructionsSign.instance.Show(Localization.GetText("TAP_A_WEAPON"));
            // Cancelling from the instruction sign stops the wait that begins on the next line.
            InstructionsSign.instance.AddCancelListener(() => { StopWaitingToAttachModule(); });
            StartWaitingToAttachModule();
        });

        AddButtonClickListener("OkButton", () =>
        {
            Hide();
            ModulesTutorial.instance.OnNewModuleOkButtonClick();
        });

        // The reference is kept so that ModulesTutorial can hide the button during the tutorial
        // and show it again.
        attachToWeaponButton = GetButton("AttachToWeaponButton");
    }

    /// <summary>
    /// Only one listener is kept, and a new call replaces the old one. It runs on every later Hide
    /// until it is replaced.
    /// </summary>
    public void AddExitListener(Action listener)
    {
        this.exitListener = listener;
    }

	public override void Hide()
	{
		base.Hide();

        raysBackground.SetActive(false);

        if (exitListener != null)
        {
            exitListener();
        }
	}

	public override void Show()
	{
		base.Show();

	    raysBackground.SetActive(true);

        AudioManager.PlaySound(SoundEffectName.new_module);
	}

    public void HideAttachToWeaponButton()
    {
        attachToWeaponButton.gameObject.SetActive(false);
    }

    public void ShowAttachToWeaponButton()
    {
        attachToWeaponButton.gameObject.SetActive(true);
    }
}
