/*
 * A store panel for pack items that fetches only its texts. The gem and discount objects that the
 * base panel looks up therefore stay unset, and SetInfo skips them.
 */
using UnityEngine;
using UnityEngine.UI;

public class PackItemPanel : StoreItemPanel
{
    public override void FetchComponents()
    {
        FetchTexts();
    }

    public override void SetInfo(StoreItem item)
    {
        base.SetInfo(item);
    }

    /// <summary>
    /// Looks at the first three children under Icons and activates only the one named after this
    /// panel's item type.
    /// </summary>
    private void SelectIcons()
    {
        var icons = Find("Icons");
        for (int i = 0; i < 3; i++)
        {
            var icon = icons.GetChild(i);
            if (icon.name == GetStoreItemType().ToString())
            {
                icon.gameObject.SetActive(true);
            }
            else
            {
                icon.gameObject.SetActive(false);
            }
        }
    }
}
