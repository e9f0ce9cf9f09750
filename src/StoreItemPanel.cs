/*
 * The base panel for one store item. FetchComponents finds the texts and the optional gem and
 * discount objects, and must run before SetInfo, which writes to them. SetInfo fills the panel
 * from a StoreItem and registers it with the matching special-purchase menu. The buy button runs
 * BuyItem, which completes gem and free items at once and sends dollar items through the
 * purchaser. In debug builds, or when store IAPs are free, dollar items go straight to
 * PurchaseCallback.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class StoreItemPanel : IxdeniaBehaviour 
{
	private StoreItem item;
    private StoreItemType type;

    private Text buyButtonText;
    private TMPro.TextMeshProUGUI nameText;
    private GameObject priceGem;
    private GameObject discount;
    private GameObject highlight;
    private TMPro.TextMeshProUGUI descriptionTextPro;
    private Text descriptionText;

    public virtual void FetchComponents()
    {
        FetchTexts();
        priceGem = FindGameObject("BuyButton/Gem");
        discount = FindGameObject("BuyButton/Discount");
    }

    protected void FetchTexts()
    {
        buyButtonText = Find("BuyButton/Text").GetComponent<Text>();
        AddButtonClickListener("BuyButton", OnBuyButtonClick);
        nameText = Find("NameText").GetComponent<TMPro.TextMeshProUGUI>(); 
        // DescriptionText is optional. A TextMeshPro component is used when found, and a legacy
        // Text only when it is not.
        if (transform.Find("DescriptionText") != null)
        {
            descriptionTextPro = GetTextMeshPro("DescriptionText");            
            if (descriptionTextPro == null)
            {
                descriptionText = GetText("DescriptionText");                
            }
        }
    }	

	public virtual void SetInfo(StoreItem item)
	{
        // Starter pack, epic pack, disable-ads and drone bundle panels are stored in static fields
        // of their menus, and all but disable-ads also pass on the price. Other drone-class items
        // only give their price to BuyDroneMenu.
        if (item.TYPE == StoreItemType.StarterPack)
        {
            BuyStarterPackMenu.starterPackItemPanel = this;
            BuyStarterPackMenu.instance.SetPrice(item.PRICE);
        }
        else if (item.TYPE == StoreItemType.EpicPack)
        {
            BuyEpicPackMenu.epicPackItemPanel = this;
            BuyEpicPackMenu.instance.SetPrice(item.PRICE);
        }
        else if (item.TYPE == StoreItemType.DisableAds)
        {
            WelcomeBackMenu.disableAdsItemPanel = this;
        }
        else if (item.TYPE == StoreItemType.DroneBundle)
        {
            BuyDroneBundleMenu.droneBundleItemPanel = this;
            BuyDroneBundleMenu.instance.SetPrice(item.PRICE);
            Debug.Log("SET PRICE");
        }
        else if (item.CLASS == StoreItemClass.Drone)
        {
            BuyDroneMenu.instance.SetPrice(item.PRICE);
        }

        this.item = item;
        this.type = item.TYPE;
        nameText.text = Localization.GetText("STORE_ITEM_NAME_" + type, true);
        // Panels without any description object have neither field set and show no description.
        if (descriptionText != null)
        {
            descriptionText.text = Localization.GetText("STORE_ITEM_DESCRIPTION_" + type, true);
        }
        else if (descriptionTextPro != null)
        {
            descriptionTextPro.text = Localization.GetText("STORE_ITEM_DESCRIPTION_" + type, true);
        }

        // Only pack panels look up Highlight here, so ShowHighlight and HideHighlight need a panel
        // for a pack item.
        if (item.CLASS == StoreItemClass.Pack)
        {
            highlight = FindGameObject("Highlight");
            highlight.SetActive(false);
        }

        // A price of 0 shows the shared enabled-buy text. Gems show the bare number, and any other
        // currency shows a dollar sign, so PRICE 4.99 in Dollars shows $4.99.
        if (item.PRICE == 0) 
        {
			buyButtonText.text = TapjoyItemPanel.GetEnabledBuyButtonText();
        } 
        else
        {
            if(item.CURRENCY == Currency.Gems)
            {
                buyButtonText.text = string.Empty + item.PRICE;
            }
            else
            {
                buyButtonText.text = "$" + item.PRICE;
            }
        }

        // Panels that fetched only texts have no discount object and skip this. A DISCOUNT of 20
        // shows -20%.
        if (discount != null)
        {
            if (item.DISCOUNT == 0) 
            {
                discount.SetActive(false);
            } 
            else 
            {
                discount.SetActive(true);
                discount.transform.Find("Text").GetComponent<Text>().text = "-" + item.DISCOUNT + "%";
            }
        }
	}

	/// <summary>
	/// If the item cannot be bought, the store opens on its gems section, except while the modules
	/// tutorial is running.
	/// </summary>
	public void OnBuyButtonClick()
    {   
        if (Proxy.instance.CanBuyStoreItem(type))
        {
            BuyItem();
            // The tutorial is told after BuyItem, so the module has already been bought and its
            // menu shown.
            if (type == StoreItemType.Tier1To3Module)
            {
				ModulesTutorial.instance.OnSmallModuleBuyButtonClick();
            }
        }
        else
        {
            if (StorageManager.data.tutorialState != TutorialStorageState.DoingModulesTutorial)
            {
                SlideUpPanel.instance.ToggleIfAble(StoreMenu.instance);
                StoreMenu.instance.ShowGemsSection();
            }
        }
    }

    protected virtual void BuyItem()
    {
        if ((item.CURRENCY == Currency.Gems) || (item.CURRENCY == Currency.None))
        {
            // Unity's Destroy takes effect after the current update, so the rest of this method
            // still runs.
            if (IsOneTimeOnly())
            {
                Destroy(gameObject);
            }

            if(type.mIsAnyOf(StoreItemType.Tier1To3Module, StoreItemType.Tier3To4Module, StoreItemType.Tier4To5Module))
            {
                // For module tiers, a random module is bought and shown in NewModuleMenu before
                // BuyStoreItem records the purchase.
                Module module = Proxy.instance.BuyRandomModule(type);
                NewModuleMenu.instance.SetModule(module);            
                NewModuleMenu.instance.Show();
            }

            Proxy.instance.BuyStoreItem(type);

            if (highlight != null)
            {
                highlight.SetActive(false);
            }
        }
        else if(item.CURRENCY == Currency.Dollars)
        {
            if (Debug.isDebugBuild || StoreMenu.instance.AreIapsFree())
            {
                PurchaseCallback(true, item);
            }
            else
            {
                IdleSpacePurchaser.instance.BuyProductID(item, PurchaseCallback);
            }         
        }        
    }    

    public void PurchaseCallback(bool completed, StoreItem item)
    {
        // If completed is false, the method returns with nothing changed.
        if (!completed)
        {
            return;
        }

        // One-time panels are also removed from StoreMenu's list here, which the gem path in
        // BuyItem does not do.
        if (IsOneTimeOnly())
        {
            StoreMenu.instance.RemoveItemPanel(this);
            Destroy(gameObject);
        }

        Proxy.instance.BuyStoreItem(type);

        if (highlight != null)
        {
            highlight.SetActive(false);
        }

        // Buying ad removal while the welcome back menu is on switches that menu to its
        // ads-disabled mode.
        if (completed && item.TYPE == StoreItemType.DisableAds && WelcomeBackMenu.instance.IsOn())
        {
            WelcomeBackMenu.instance.TransformToAdsDisabledMode();
        }

        // Reports the purchase with the item's store key and its price as a string.
        AppsflayerIxdenia.instance.Purchase("POWER_FORCE", item.STORE_KEY, item.PRICE.ToString());
    }

    private bool IsOneTimeOnly()
    {
        return item.isOneTimeOnly;
    }

    public void ShowHighlight()
    {
        highlight.SetActive(true);
    }
    
    public void HideHighlight()
    {
        highlight.SetActive(false);
    }

    public StoreItemType GetStoreItemType()
    {
        return type;
    }
    
    public StoreItemClass GetStoreItemClass()
    {
        return item.CLASS;
    }
	
	public void SetImageSprite(Sprite sprite)
	{
        Find("Image").GetComponent<Image>().sprite = sprite;
	}
	
	public void HideImage()
	{
        Find("ImageFrame").gameObject.SetActive(false);
        Find("Image").gameObject.SetActive(false);
	}

    protected Text GetBuyButtonText()
    {
        return buyButtonText;
    }
}
