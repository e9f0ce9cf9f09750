/*
 * Shows a one-button popup after a helicarrier level-up, filling in that level's picture and slot
 * count and playing a reward sound. The Show and Hide overrides keep the rays background visible
 * exactly while the menu is visible. The OK button set up in Awake just hides the popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HelicarrierUpgradedMenu : Menu
{
    public static HelicarrierUpgradedMenu instance;
    public List<Sprite> helicarrierSprites;
    public GameObject raysBackground;

    void Awake()
    {
        AddButtonClickListener("OkButton", (() =>
        {
            Hide();
        }));
    }

    public void Show(int helicarrierLevel)
    {
        Show();
        Sprite sprite = GetHelicarrierSprite(helicarrierLevel);
        Find("HelicarrierImage").GetComponent<Image>().sprite = sprite;
        int slotCount = HelicarrierManager.GetHelicarrierSlotCount(helicarrierLevel);
        Dictionary<string, string> replacements = new Dictionary<string, string>();
        replacements["SLOTS"] = "" + slotCount;
        string descriptionText = Localization.GetText("HELICARRIER_UPGRADED_DESCRIPTION", replacements);
        SetText("DescriptionText", descriptionText);
        AudioManager.PlaySound(SoundEffectName.reward, false);
    }

    public static Sprite GetHelicarrierSprite(int helicarrierLevel)
    {
        // The sprite list starts at level 2, so level 2 reads element 0 and level 3 reads element
        // 1. A level below 2 or past the end of the list throws.
        return instance.helicarrierSprites[helicarrierLevel - 2];
    }

    public override void Hide()
    {
        base.Hide();
        raysBackground.SetActive(false);
    }

    public override void Show()
    {
        base.Show();
        raysBackground.SetActive(true);
    }

}
