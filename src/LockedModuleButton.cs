/*
 * Click handler for a locked module slot that shows a tooltip naming the level that unlocks the
 * slot, chosen by the parent object's name.
 */
using System.Collections.Generic;
using UnityEngine;

public class LockedModuleButton : IxdeniaButton
{

    void Start()
    {
        onClick.AddListener((() =>
        {
            Dictionary<string, string> replacements = new Dictionary<string, string>();
            int levelToUnlock;
            // Slot1 needs level 50, Slot2 level 150 and Slot3 level 10000; any other parent name
            // throws when the button is clicked.
            switch (transform.parent.name)
            {
                case "Slot1":
                    levelToUnlock = 50;
                    break;
                case "Slot2":
                    levelToUnlock = 150;
                    break;
                case "Slot3":
                    levelToUnlock = 10000;
                    break;
                default:
                    throw new UnityException();
            }
            replacements["LEVEL"] = "" + levelToUnlock;
            string tooltipText = Localization.GetText("UNLOCKED_AT_LEVEL", replacements);
            TooltipController.AddTooltip(tooltipText, true, gameObject);
        }));
    }

}
