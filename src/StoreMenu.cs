/*
 * Store screen that turns store items into panels inside a scrolling list and lets a three-tab bar
 * filter them by item class. ShowItem picks a prefab, fills it and assigns a sprite, and records
 * each panel in a shared list. Tab filtering, item hiding and drone buy clicks all search that
 * list. Closing the store clears the disable-ads highlight and can hand control back to the
 * welcome-back menu.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class StoreMenu : Menu
{

    public static StoreMenu instance;

    /// <summary>
    /// Indexed through itemSpriteIndicesByType; with the mapping built in Init it needs at least
    /// ten entries, index 0 to 9.
    /// </summary>
    public List<Sprite> itemSprites;

    /// <summary>
    /// Maps an item type to its slot in itemSprites; types absent here keep the image from their
    /// prefab.
    /// </summary>
    Dictionary<StoreItemType, int> itemSpriteIndicesByType;

    /// <summary>
    /// Set by SetFreeIaps and read by AreIapsFree; no shown code clears it.
    /// </summary>
    bool freeIaps;

    /// <summary>
    /// Every panel made by CreateItemPanel, in creation order; RemoveItemPanel is the only shown
    /// way entries leave.
    /// </summary>
    List<StoreItemPanel> panels;

    public override void Init()
    {
        base.Init();

        itemSpriteIndicesByType = new Dictionary<StoreItemType, int>();

        itemSpriteIndicesByType[StoreItemType.SmallGemPack] = 0;
        itemSpriteIndicesByType[StoreItemType.MediumGemPack] = 1;
        itemSpriteIndicesByType[StoreItemType.LargeGemPack] = 2;
        itemSpriteIndicesByType[StoreItemType.MassiveGemPack] = 3;

        itemSpriteIndicesByType[StoreItemType.ReaperDrone] = 4;
        itemSpriteIndicesByType[StoreItemType.BombardDrone] = 5;
        itemSpriteIndicesByType[StoreItemType.PiercerDrone] = 6;

        itemSpriteIndicesByType[StoreItemType.DisableAds] = 7;

        itemSpriteIndicesByType[StoreItemType.Tapjoy] = 8;
        itemSpriteIndicesByType[StoreItemType.DroneBundle] = 9;

        panels = new List<StoreItemPanel>();

        // Section tabs are wired only for the main store; a ModulesStoreMenu instance gets just
        // the sprite map and the panel list.
        if (!(this is ModulesStoreMenu))
        {
            // Opens on the Bundles section, with the same filter and highlight the Bundles button
            // applies.
            Invoke(() =>
            {
                HideItems(except: StoreItemClass.Pack);
                HighlightSectionButton("Bundles");
            }, 0f);

            AddButtonClickListener("Bar/BundlesButton", () =>
            {
                HideItems(except: StoreItemClass.Pack);
                HighlightSectionButton("Bundles");
            });
            
            AddButtonClickListener("Bar/GemsButton", () =>
            {

                // The Gems tab also keeps the Tapjoy panel visible, since Tapjoy is its own item
                // class.
                HideItems(except: StoreItemClass.GemPack, except2 : StoreItemClass.Tapjoy);
                HighlightSectionButton("Gems");
            });

            AddButtonClickListener("Bar/DronesButton", () =>
            {
                HideItems(except: StoreItemClass.Drone);
                HighlightSectionButton("Drones");
            });
        }
    }

    void HighlightSectionButton(string aSectionName)
    {
        // Each tab's first child is its highlight marker; only the named tab's marker ends up
        // active, and an unknown name turns all three off.
        List<string> sectionNameList = new List<string>();
        sectionNameList.Add("Bundles");
        sectionNameList.Add("Gems");
        sectionNameList.Add("Drones");
        foreach (string sectionName in sectionNameList)
        {
            IxdeniaButton button = GetButton("Bar/" + sectionName + "Button");
            button.transform.GetChild(0).gameObject.SetActive(sectionName == aSectionName);
        }
    }

    void HideItems(StoreItemClass except, StoreItemClass? except2 = null)
    {
        foreach (StoreItemPanel panel in panels)
        {
            // Panels of the kept classes are switched on only when the model still wants the item
            // shown; if it does not, the panel keeps whatever state it had. All other panels are
            // switched off.
            if (panel.GetStoreItemClass() == except || (except2 != null && panel.GetStoreItemClass() == except2))
            {
                if (Proxy.instance.MustShowStoreItem(panel.GetStoreItemType()))
                {
                    panel.gameObject.SetActive(true);
                }
            } else
            {
                panel.gameObject.SetActive(false);
            }
        }
    }

    public void ShowSection(StoreSectionType sectionType)
    {
        // Headings are appended to the same scroll content as item panels, so they sit among them
        // in call order.
        Transform tr = InstantiateFromPrefab("StoreSectionPanel", null).transform;
        
        tr.SetParent(GetScrollContentTransform(), false);
        tr.GetComponent<StoreSectionPanel>().FetchTitle(sectionType);
    }

    /// <summary>
    /// Picks the prefab by name: the two big packs have their own, everything else uses its class
    /// name, so StoreItemClass.GemPack gives "GemPackItemPanel". The panel is appended to the
    /// scroll content and to panels.
    /// </summary>
    Transform CreateItemPanel(StoreItem item)
    {
        string panelName;
        if (item.TYPE == StoreItemType.EpicPack)
        {
            panelName = "EpicPackItemPanel";
        }
        else if (item.TYPE == StoreItemType.StarterPack)
        {
            panelName = "StarterPackItemPanel";
        }
        else
        {
            panelName = item.CLASS.ToString() + "ItemPanel";
        }
        
        Transform tr = InstantiateFromPrefab(panelName, null).transform;

        tr.SetParent(GetScrollContentTransform(), false);
        panels.Add(tr.GetComponent<StoreItemPanel>());

        return tr;
    }

    public virtual StoreItemPanel ShowItem(StoreItem item)
    {
        Transform tr = CreateItemPanel(item);

        StoreItemPanel panel = tr.GetComponent<StoreItemPanel>();
        // A prefab without a StoreItemPanel component stops here with the item type in the
        // message.
        if (panel == null)
        {
            throw new UnityException("Panel of item " + item.TYPE + " has no StoreItemPanel component");
        }

        panel.FetchComponents();
        panel.SetInfo(item);

        // Example: LargeGemPack maps to 2, so the panel gets itemSprites[2]; EpicPack and module
        // items have no entry and keep their prefab sprite.
        if (itemSpriteIndicesByType.ContainsKey(item.TYPE))
        {
            int itemSpriteIndex = itemSpriteIndicesByType[item.TYPE];
            Sprite itemSprite = itemSprites[itemSpriteIndex];
            panel.SetImageSprite(itemSprite);
        }

        return panel;
    }

    public void RemoveAllItems()
    {
    }

    public override void Hide()
    {
        base.Hide();

        // Searches the live hierarchy rather than panels, hidden sections included, so it returns
        // null if the disable-ads panel is not present.
        StoreItemPanel panel = GetItemPanel(StoreItemType.DisableAds);

        if (panel != null)
        {
            panel.HideHighlight();
        }

        // When the welcome-back menu reports it is looking at disable ads in the store, closing
        // the store shows that menu again.
        if (WelcomeBackMenu.instance.IsLookingAtDisableAdsOnStore())
        {
            WelcomeBackMenu.instance.Show();
        }
    }

    StoreItemPanel GetItemPanel(StoreItemType storeItemType)
    {
        List<StoreItemPanel> panels = new List<StoreItemPanel>(GetScrollContentTransform().GetComponentsInChildren<StoreItemPanel>(true));

        StoreItemPanel result = panels.Find(x => x.GetStoreItemType() == storeItemType);
        return result;
    }

    public void HighlightItem(StoreItemType storeItemType)
    {
        // No null check here, so the item must already have a panel in the scroll content.
        GetItemPanel(storeItemType).ShowHighlight();
    }

    public void ScrollToBundles()
    {
        IxdeniaUtils.SetAnchoredY(GetScrollContentTransform(), 0);
    }

    public void ScrollToDisableAds()
    {
        IxdeniaUtils.SetAnchoredY(GetScrollContentTransform(), 152);
    }
    
    public void ShowGemsSection()
    {
        // Same filter and highlight as the Gems tab, for callers outside the tab bar.
        HideItems(StoreItemClass.GemPack, except2 : StoreItemClass.Tapjoy);
        HighlightSectionButton("Gems");
    }

    public void ScrollToGemPacks()
    {
        // Target is the content height minus 280. Example: with a zero measured height and 15
        // children, 801 - 280 = 521.
        IxdeniaUtils.SetAnchoredY(GetScrollContentTransform(), GetScrollContentHeight() - 280);
    }

    public override void Show()
    {
        base.Show();

        // Refreshes the Tapjoy buy button against the offerwall connection each time the store
        // opens.
        TapjoyItemPanel.instance.OnStoreMenuShow();
    }

    float GetScrollContentHeight()
    {
        float result = (GetScrollContentTransform() as RectTransform).rect.height;
        // A zero measured height is replaced by a fixed value chosen by child count; counts other
        // than 13, 14 or 15 still return 0.
        if (result == 0.0f)
        {
            if (GetScrollContentTransform().childCount == 15)
            {
                result = 801.0f;
            } else if (GetScrollContentTransform().childCount == 14)
            {
                result = 739.7f;
            } else if (GetScrollContentTransform().childCount == 13)
            {
                result = 678.4f;
            }
        }

        return result;
    }

    public void SetFreeIaps()
    {
        freeIaps = true;
    }

    public bool AreIapsFree()
    {
        return freeIaps;
    }

    public void RemoveItemPanel(StoreItemPanel panel)
    {
        // Only drops the reference; the panel's game object is not touched here.
        panels.Remove(panel);
    }

    public List<StoreItemPanel> GetPanels()
    {
        // Returns the field itself, not a copy, so changes by callers affect later filtering.
        return panels;
    }

    public void HideAllDroneItemPanels()
    {
        HideItem(StoreItemType.ReaperDrone);
        HideItem(StoreItemType.BombardDrone);
        HideItem(StoreItemType.PiercerDrone);
    }

    public void HideItem(StoreItemType itemType)
    {
        // find this way because it could be invoked from model layer, before view is rebuilt
        StoreItemPanel panel = panels.Find(x => x.GetStoreItemType() == itemType);
        if (panel != null)
        {
            panel.Hide();
        }
    }

    public void ClickDroneItemBuyButton(DroneType droneType)
    {
        // Converts by enum name, so DroneType.BombardDrone becomes StoreItemType.BombardDrone;
        // each drone type needs a store item type of the same name.
        StoreItemType itemType = IxdeniaUtils.GetEnumFromString<StoreItemType>(droneType.ToString());
        StoreItemPanel panel = panels.Find(x => x.GetStoreItemType() == itemType);
        panel.OnBuyButtonClick();
    }
}

/// <summary>
/// Catalog entry contract: ShowObjects asks MustShow and calls Show only when it returns true.
/// </summary>
public abstract class StoreObject
{
    public abstract void Show();

    public abstract bool MustShow();
}
