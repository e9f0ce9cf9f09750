/*
 * Banner that shows instruction text during weapon placement, with a Cancel button that hides it,
 * cancels placement in the proxy and then runs one optional listener. Opening another menu takes
 * the same cancel path.
 */
using System;
using UnityEngine;

public class InstructionsSign : Menu
{
    public static InstructionsSign instance;
    private IxdeniaButton cancelButton;
    /// <summary>
    /// Only one listener is kept: AddCancelListener replaces any earlier one instead of adding to
    /// it, and the listener is not cleared after it runs.
    /// </summary>
    private Action cancelListener;

    public override void Init()
    {
        base.Init();
        cancelButton = GetButton("CancelButton");
        AddButtonClickListener("CancelButton", (() =>
        {
            Cancel();
        }));
    }

    private void Cancel()
    {
        Hide();
        Proxy.instance.CancelWeaponPlacement();
        if (cancelListener != null)
        {
            cancelListener();
        }
    }

    protected override bool HasScroll()
    {
        return false;
    }

    public void HideCancelButton()
    {
        cancelButton.gameObject.SetActive(false);
    }

    public void ShowCancelButton()
    {
        cancelButton.gameObject.SetActive(true);
    }

    public void Show(string text)
    {
        base.Show();
        SetText("Text", text);
    }

    public void ShowWithTapASlotText()
    {
        Show(Localization.GetText("TAP_A_SLOT", true));
    }

    public void AddCancelListener(Action listener)
    {
        cancelListener = listener;
    }

    public void OnAnotherMenuOpened()
    {
        Cancel();
    }

}
