/*
 * A confirmation menu for a prestige reset. It shows the prisoner reward and, while prisoners
 * cannot be earned yet, the minimum sector with both buttons disabled. Confirming shows the reward
 * notification, resets with a single reward and closes the panel. The double button passes the
 * reset to FreedomFightersMenu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ResetConfirmMenu : ConfirmMenu
{
    public static ResetConfirmMenu instance;

    private Text requirementText;

    public override void Init()
    {
        base.Init();

        requirementText = GetText("RequirementText");

        SetConfirmListener(() =>
        {
            // The notification reads the current sector before PrestigeReset runs.
            ShowRewardNotification(false);
            Proxy.instance.PrestigeReset(false);
            SlideUpPanel.instance.CloseAndMoveFieldDown();
            Hide();
        });

        AddButtonClickListener("DoubleButton", () =>
        {
            Hide();
            FreedomFightersMenu.instance.PrestigeResetWithDoubleReward();
        });
    }

    /// <summary>
    /// Computes the prisoner reward for the current sector, doubled when asked. It puts the result
    /// into the EARN_PRISONERS text and shows NotificationMenu with rays and no OK callback.
    /// </summary>
    public static void ShowRewardNotification(bool doubleReward)
    {
        var replacements = new Dictionary<string, string>();
        replacements["PRISONERS"] = PrisonersModel.CalculatePrestigeReward(Proxy.instance.GetSector(), doubleReward).ToFormattedString();

        var notificationText = Localization.GetText("EARN_PRISONERS", replacements);
        NotificationMenu.instance.SetText(notificationText);
        NotificationMenu.instance.ShowWithRaysBackground();
    }

    public override void Show()
    {
        base.Show();

        SetText("RewardText", "" + NumberConverter.Convert(Proxy.instance.GetPrestigeReward()));
        // Both buttons are enabled or disabled together. The requirement line shows only when they
        // are disabled.
        if (Proxy.instance.CanEarnPrisoners())
        {
            requirementText.gameObject.SetActive(false);
            GetButton("ConfirmButton").interactable = true;
            GetButton("DoubleButton").interactable = true;
        }
        else
        {
            requirementText.gameObject.SetActive(true);
            var replacements = new Dictionary<string, string>();
            replacements["SECTOR"] = GetMinSectorToPrestige().ToString();
            SetText("RequirementText", Localization.GetText("RESET_REQUIREMENT", replacements));
            GetButton("ConfirmButton").interactable = false;
            GetButton("DoubleButton").interactable = false;
        }
    }

    public static int GetMinSectorToPrestige()
    {
        return ModelConfiguration.data.MIN_SECTOR_TO_PRESTIGE;
    }
}
