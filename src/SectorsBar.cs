/*
 * Sector navigation bar. Init binds the previous, next and autonext buttons to Proxy sector
 * actions, and the setters update the zone label, the waves-left text, the autonext indicator and
 * each button's interactable state. Every click is ignored while the clouds transition is running,
 * and the tap sound plays only when the click acts. The interactable setters skip buttons that
 * Init has not yet looked up.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SectorsBar : IxdeniaBehaviour
{
    public static SectorsBar instance;
    public TextMeshProUGUI sectorText;
    public GameObject autonextOnGraphic;
    public Text wavesUntilNextSectorText;
    IxdeniaButton previousButton;
    IxdeniaButton nextButton;
    IxdeniaButton autoNextButton;

    public void Init()
    {
        // Buttons are cached for the interactable setters; they stay null until Init runs.
        previousButton = GetButton("PreviousButton");
        nextButton = GetButton("NextButton");
        autoNextButton = GetButton("AutonextButton");

        AddButtonClickListener("NextButton", () =>
        {
            if (!Proxy.instance.IsCloudsTransitionOn())
            {
                Proxy.instance.NextSector();
                AudioManager.PlaySound(SoundEffectName.button_tap);
            }
        });
        AddButtonClickListener("PreviousButton", () =>
        {
            if (!Proxy.instance.IsCloudsTransitionOn())
            {
                Proxy.instance.PreviousSector();
                AudioManager.PlaySound(SoundEffectName.button_tap);
            }
        });
        AddButtonClickListener("AutonextButton", () =>
        {
            if (!Proxy.instance.IsCloudsTransitionOn())
            {
                Proxy.instance.ToggleAutonext();
                // Toggling autonext also hides the boss button.
                BossButton.instance.Hide();
                AudioManager.PlaySound(SoundEffectName.button_tap);
            }
        });
    }

    private Text GetWavesUntilNextSectorText()
    {
        return wavesUntilNextSectorText;
    }

    public void SetWavesUntilNextSector(int waves)
    {
        // The text is the localized WAVES_LEFT string, a space, and the count.
        GetWavesUntilNextSectorText().text = Localization.GetText("WAVES_LEFT") + " " + waves;
    }

    public void SetAutonext(bool autonext)
    {
        autonextOnGraphic.SetActive(autonext);
    }

    public void SetSector(int sector)
    {
        // The text is the localized ZONE string, a space, and the sector number.
        sectorText.text = Localization.GetText("ZONE") + " " + sector;
    }

    public void SetPreviousButtonInteractable(bool isInteractable) {
        // Null until Init runs; calls made before then do nothing.
        if (previousButton != null) {
            previousButton.interactable = isInteractable;
        }
    }

    public void SetAutoNextButtonInteractable(bool isInteractable)
    {
        if (autoNextButton != null)
        {
            autoNextButton.interactable = isInteractable;
        }
    }

    public void SetNextButtonInteractable(bool isInteractable)
    {
        if (nextButton != null)
        {
            nextButton.interactable = isInteractable;
        }
    }
}
