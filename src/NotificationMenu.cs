/*
 * A modal notification used for money rewards, prestige rewards and plain alerts. It is shown
 * either over a rays background or over the dark outside overlay. The show methods store an
 * optional OK callback, and the OK listener set up in Start runs it once.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class NotificationMenu : Menu
{
    public static NotificationMenu instance;
    public GameObject raysBackground;

    private GameObject darkOutside;
    private Action okCallback;

    public void ShowMoneyRewardNotification(IxdeniaNumber moneyReward, Action okCallback = null)
    {
        var replacements = new Dictionary<string, string>();
        replacements["MONEY"] = moneyReward.ToFormattedString();

        var message = Localization.GetText("MONEY_REWARD", replacements);
        SetText(message);
        ShowWithRaysBackground();

        AudioManager.PlaySound(SoundEffectName.reward);
        // Stored after showing, because ShowWithRaysBackground resets okCallback to its own
        // default of null.
        this.okCallback = okCallback;
    }

    public void Init()
    {
    }

    /// <summary>
    /// OK hides before calling the callback, so a callback that opens the menu again is not hidden
    /// at once. The callback is cleared before it runs, so a later OK does not run it again.
    /// </summary>
    private void Start()
    {
        AddButtonClickListener("OkButton", () =>
        {
            Hide();
            if (okCallback != null)
            {
                Action callback = okCallback;
                AfterOkCallback();
                callback();
            }
        });
    }

    public void ClearOkCallback()
    {
        okCallback = null;
    }

    private void AfterOkCallback()
    {
        okCallback = null;
    }

	public override void Show()
	{
		base.Show();

	    // DarkOutside is looked up on first use and cached. Show turns it off, and
	    // ShowWithDarkOutside turns it on.
	    if (darkOutside == null)
	    {
	        darkOutside = FindGameObject("DarkOutside");
	    }

        darkOutside.SetActive(false);
	}

    public void SetText(string text)
    {
        SetText("Text", text);
    }

    public void Alert(string text)
    {
        SetText(text);
        ShowWithDarkOutside();
    }

    public void ShowWithDarkOutside()
    {
        // Calls base.Show rather than this class's Show, which would turn the overlay off.
        base.Show();

        if (darkOutside == null)
        {
            darkOutside = FindGameObject("DarkOutside");
        }

        darkOutside.SetActive(true);
    }

    public void ShowWithRaysBackground(Action okCallback = null)
	{
		Show();
        raysBackground.SetActive(true);
        this.okCallback = okCallback;
	}

	public override void Hide()
	{
		base.Hide();

        raysBackground.SetActive(false);
	}
}
