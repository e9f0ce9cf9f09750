/*
 * Holds the store catalog and the player's gem balance. PostInit loads gems from storage, then
 * builds every item, marks stored one-time purchases, indexes items by type and shows those whose
 * MustShow holds, all through Proxy calls to the view. BuyStoreItem spends gems for gem-priced
 * items, records the purchase in storage and grants the contents. Balance changes flow to Proxy,
 * and SetStorageVariables copies the balance back for saving.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoreModel
{
    /// <summary>
    /// Normal gem price of Tier1To3Module, restored by SetSmallModulePriceToNormal after
    /// SetSmallModulePriceToZero.
    /// </summary>
    const float SMALL_MODULE_NORMAL_PRICE = 25f;

    /// <summary>
    /// Every catalog entry, in the order ShowObjects visits it.
    /// </summary>
    private List<StoreObject> objects;

    /// <summary>
    /// Lookup for purchase, price and visibility calls; filled in ShowObjects and
    /// AddRestOfModuleItems, so lookups before PostInit throw KeyNotFoundException.
    /// </summary>
    public Dictionary<StoreItemType, StoreItem> itemsByType;

    /// <summary>
    /// Live balance; storage only receives it when SetStorageVariables copies it back.
    /// </summary>
    private int gems;

    public StoreModel()
    {
        objects = new List<StoreObject>();
        itemsByType = new Dictionary<StoreItemType, StoreItem>();
    }

    public void PostInit()
    {
        // The balance is loaded before items are shown and pushed to the view once afterwards.
        gems = StorageManager.data.gems;

        ShowAllUnboughtItems();

        Proxy.instance.OnGemsChange(gems);
    }

    void ShowAllUnboughtItems()
    {
        // The menu is cleared first; every item below is added, and ShowObjects decides per item
        // which ones appear.
        Proxy.instance.RemoveAllStoreItemsFromMenu();

        StoreItem item;

        item = new StoreItem();
        item.TYPE = StoreItemType.StarterPack;
        item.CLASS = StoreItemClass.Pack;
        item.PRICE = 9.99f;
        item.CURRENCY = Currency.Dollars;
        item.DISCOUNT = 30;
        item.STORE_KEY = "pf_starter_pack";
        item.isOneTimeOnly = true;
        objects.Add(item);

        item = new StoreItem();
        item.TYPE = StoreItemType.EpicPack;
        item.CLASS = StoreItemClass.Pack;
        item.PRICE = 29.99f;
        item.CURRENCY = Currency.Dollars;
        item.STORE_KEY = "pf_epic_pack";
        item.isOneTimeOnly = true;
        objects.Add(item);

        item = new StoreItem();
        item.TYPE = StoreItemType.DisableAds;
        item.CLASS = StoreItemClass.Pack;
        item.STORE_KEY = "pf_disable_ads";
        item.PRICE = 9.99f;
        item.CURRENCY = Currency.Dollars;
        item.isOneTimeOnly = true;
        objects.Add(item);

        // No price and Currency.None, so CanBuyItem allows Tapjoy without a balance check.
        item = new StoreItem();
        item.TYPE = StoreItemType.Tapjoy;
        item.CLASS = StoreItemClass.Tapjoy;
        item.PRICE = 0;
        item.CURRENCY = Currency.None;
        item.isOneTimeOnly = false;
        objects.Add(item);

        item = new StoreItem();
        item.TYPE = StoreItemType.DroneBundle;
        item.CLASS = StoreItemClass.Drone;
        item.STORE_KEY = "pf_drone_bundle";
        item.PRICE = 23.99f;
        item.CURRENCY = Currency.Dollars;
        item.isOneTimeOnly = true;
        objects.Add(item);

        item = new StoreItem();
        item.TYPE = StoreItemType.ReaperDrone;
        item.CLASS = StoreItemClass.Drone;
        item.STORE_KEY = "pf_reaper_drone";
        item.PRICE = 9.99f;
        item.CURRENCY = Currency.Dollars;
        item.isOneTimeOnly = true;
        objects.Add(item);

        item = new StoreItem();
        item.TYPE = StoreItemType.BombardDrone;
        item.CLASS = StoreItemClass.Drone;
        item.STORE_KEY = "pf_bombard_drone";
        item.PRICE = 9.99f;
        item.CURRENCY = Currency.Dollars;
        item.isOneTimeOnly = true;
        objects.Add(item);

        item = new StoreItem();
        item.TYPE = StoreItemType.PiercerDrone;
        item.CLASS = StoreItemClass.Drone;
        item.STORE_KEY = "pf_piercer_drone";
        item.PRICE = 9.99f;
        item.CURRENCY = Currency.Dollars;
        item.isOneTimeOnly = true;
        objects.Add(item);

        item = new StoreItem();
        item.TYPE = StoreItemType.SmallGemPack;
        item.CLASS = StoreItemClass.GemPack;
        item.STORE_KEY = "pf_small_gem_pack";
        item.PRICE = 4.99f;
        item.CURRENCY = Currency.Dollars;
        item.isOneTimeOnly = false;
        objects.Add(item);
        
        item = new StoreItem();
        item.TYPE = StoreItemType.MediumGemPack;
        item.CLASS = StoreItemClass.GemPack;
        item.STORE_KEY = "pf_medium_gem_pack";
        item.PRICE = 9.99f;
        item.CURRENCY = Currency.Dollars;
        item.isOneTimeOnly = false;
        objects.Add(item);

        item = new StoreItem();
        item.TYPE = StoreItemType.LargeGemPack;
        item.CLASS = StoreItemClass.GemPack;
        item.STORE_KEY = "pf_large_gem_pack";
        item.PRICE = 19.99f;
        item.CURRENCY = Currency.Dollars;
        item.isOneTimeOnly = false;
        objects.Add(item);

        item = new StoreItem();
        item.TYPE = StoreItemType.MassiveGemPack;
        item.CLASS = StoreItemClass.GemPack;
        item.STORE_KEY = "pf_massive_gem_pack";
        item.PRICE = 29.99f;
        item.CURRENCY = Currency.Dollars;
        item.isOneTimeOnly = false;
        objects.Add(item);

        item = new StoreItem();
        item.TYPE = StoreItemType.Tier1To3Module;
        item.CLASS = StoreItemClass.Module;
        item.PRICE = SMALL_MODULE_NORMAL_PRICE;
        item.CURRENCY = Currency.Gems;
        item.isOneTimeOnly = false;
        objects.Add(item);

        // Higher module tiers join the catalog only once the tutorial is done or waiting on
        // prestige; otherwise AddAndShowRestOfModuleItems adds them later.
        if (IxdeniaUtils.mIsAnyOf(StorageManager.data.tutorialState, TutorialStorageState.AllDone, TutorialStorageState.WaitingToUnlockPrestige))
        {
            AddRestOfModuleItems();
        }

        ShowObjects();
    }

    void ShowObjects()
    {
        foreach (StoreObject e in objects)
        {
            StoreItem storeItem = e as StoreItem;
            if (storeItem != null)
            {
                // Only one-time items read the stored bought flag; repeatable ones such as gem
                // packs are not marked purchased here.
                if (storeItem.isOneTimeOnly && StorageManager.data.isStoreItemBought[storeItem.TYPE])
                {
                    storeItem.isPurchased = true;
                }

                // Indexed before MustShow is asked, so every item is in itemsByType whether or not
                // it is shown; a repeated type overwrites the earlier entry.
                itemsByType[storeItem.TYPE] = storeItem;
            }

            if (e.MustShow())
            {
                e.Show();
            }
        }
    }

    public void BuyStoreItem(StoreItemType type)
    {
        // Throws KeyNotFoundException for a type not in the catalog.
        StoreItem item = itemsByType[type];

        // Modules and the two packs play no buy sound here.
        if (!item.IsModuleItem() && type != StoreItemType.StarterPack && type != StoreItemType.EpicPack)
        {
            AudioManager.PlaySound(SoundEffectName.buy_item);
        }

        // Gems are taken without a balance check, so callers use CanBuyItem first. Example:
        // Tier1To3Module costs 25 gems, or 0 after SetSmallModulePriceToZero; the int cast
        // truncates any fractional price.
        if (item.CURRENCY == Currency.Gems)
        {
            SubtractGems((int)item.PRICE);
        }

        // Every type is marked and persisted as bought, repeatable gem packs included; ShowObjects
        // ignores the flag for those.
        itemsByType[type].isPurchased = true;
        StorageManager.data.isStoreItemBought[type] = true;
        StorageManager.Store();

        // Gem pack sizes are 100, 250, 560 and 1020 gems, each counted into gemsBought by AddGems.
        if (type == StoreItemType.SmallGemPack)
        {
            AddGems(100);
        }
        else if (type == StoreItemType.MediumGemPack)
        {
            AddGems(250);
        } else if (type == StoreItemType.LargeGemPack)
        {
            AddGems(560);
        } else if (type == StoreItemType.MassiveGemPack)
        {
            AddGems(1020);
        } else if (type == StoreItemType.StarterPack)
        {
            GiveStarterPack();
        } else if (type == StoreItemType.EpicPack)
        {
            GiveEpicPack();
        } else if (type == StoreItemType.DisableAds)
        {
            StorageManager.data.disableAds = true;
            StorageManager.Store();

            Proxy.instance.OnAdsDisabled();
        }
    }

    public void GiveStarterPack()
    {
        // Pack gem amounts come from ModelConfiguration rather than constants in this class.
        int gems = ModelConfiguration.data.STARTER_PACK_GEMS;
        Model.instance.AddGems(gems);
        StorageManager.data.hasStarterPack = true;
        StorageManager.Store();

        Model.instance.GetWeaponsModel().OnPackBought();

        // Removes the starter pack panel from its dedicated menu, then records the purchase in
        // storage.
        BuyStarterPackMenu.instance.DestroyStarterPackItemPanel();

        MarkItemAsPurchased(StoreItemType.StarterPack);

        // Beacons may not exist, so the refresh is guarded.
        if (Beacons.instance != null)
        { 
            Beacons.instance.UpdateBeaconsState();
        }
    }

    public void GiveEpicPack()
    {
        int gems = ModelConfiguration.data.EPIC_PACK_GEMS;
        Model.instance.AddGems(gems);
        StorageManager.data.hasEpicPack = true;
        StorageManager.Store();

        Model.instance.GetWeaponsModel().OnPackBought();

        BuyEpicPackMenu.instance.DestroyEpicPackItemPanel();

        MarkItemAsPurchased(StoreItemType.EpicPack);

        if (Beacons.instance != null)
        {
            Beacons.instance.UpdateBeaconsState();
        }
    }

    public void SubtractGems(int gemsToSubtract)
    {
        // Goes through SetGems so the view hears the new balance, then adds the amount to
        // gemsSpent.
        SetGems(gems - gemsToSubtract);

        StatsTracker.GetData().gemsSpent += gemsToSubtract;
    }

    public void SetGems(int gems)
    {
        // Replaces the balance and notifies the view; stats are left unchanged.
        this.gems = gems;
        
        Proxy.instance.OnGemsChange(this.gems);
    }

    public bool CanBuyItem(StoreItemType type)
    {
        StoreItem item = itemsByType[type];
        // Real-money and free items return true; gem items need balance >= price, so 149 gems
        // against the 150 price of Tier3To4Module returns false. Any other currency throws.
        if (item.CURRENCY == Currency.Dollars || item.CURRENCY == Currency.None)
        {
            return true;

        } else if (item.CURRENCY == Currency.Gems)
        {
            return gems >= item.PRICE;
        }
        else
        {
            throw new UnityException();
        }
    }

    public void AddGems(int addedGems, bool showEarnGemsMenu = true)
    {
        // Reports both the new total and the added amount, and counts every call toward
        // gemsBought.
        gems += addedGems;
        Proxy.instance.OnGemsAdded(gems, addedGems, showEarnGemsMenu);

        StatsTracker.GetData().gemsBought += addedGems;
    }

    public bool CanAffordDoublePrestigeReward()
    {
        return gems >= ModelConfiguration.data.DOUBLE_PRESTIGE_REWARD_PRICE;
    }

    public int GetGems()
    {
        return gems;
    }

    public void SetStorageVariables()
    {
        // Copies only; writing to disk needs a later StorageManager.Store call.
        StorageManager.data.gems = gems;
    }

    public static StoreItemType GetDroneStoreItemType(DroneType droneType)
    {
        // Explicit mapping; any other drone type throws.
        switch (droneType)
        {
            case DroneType.ReaperDrone: return StoreItemType.ReaperDrone;
            case DroneType.BombardDrone: return StoreItemType.BombardDrone;
            case DroneType.PiercerDrone: return StoreItemType.PiercerDrone;
            default: throw new UnityException();
        }
    }

    public void AddRestOfModuleItems()
    {
        StoreItem item = new StoreItem();
        item.TYPE = StoreItemType.Tier3To4Module;
        item.CLASS = StoreItemClass.Module;
        item.CURRENCY = Currency.Gems;
        item.PRICE = 150;
        item.CURRENCY = Currency.Gems;
        item.isOneTimeOnly = false;
        objects.Add(item);
        // Indexed here as well as in ShowObjects, because AddAndShowRestOfModuleItems reads these
        // entries without ShowObjects running again.
        itemsByType[item.TYPE] = item;

        item = new StoreItem();
        item.TYPE = StoreItemType.Tier4To5Module;
        item.CLASS = StoreItemClass.Module;
        item.PRICE = 400;
        item.CURRENCY = Currency.Gems;
        item.isOneTimeOnly = false;
        objects.Add(item);
        itemsByType[item.TYPE] = item;
    }

    public void AddAndShowRestOfModuleItems()
    {
        AddRestOfModuleItems();

        // Shown directly, without a MustShow check, then the modules menu moves its empty panel
        // below them.
        itemsByType[StoreItemType.Tier3To4Module].Show();
        itemsByType[StoreItemType.Tier4To5Module].Show();

        ModulesStoreMenu.instance.MoveEmptyPanelDown();
    }

    public void SetSmallModulePriceToZero()
    {
        SetItemPrice(StoreItemType.Tier1To3Module, 0f);
    }

    public void SetSmallModulePriceToNormal()
    {
        SetItemPrice(StoreItemType.Tier1To3Module, SMALL_MODULE_NORMAL_PRICE);
    }

    void SetItemPrice(StoreItemType itemType, float price)
    {
        StoreItem item = itemsByType[itemType];

        item.PRICE = price;
        // The view gets the updated item, and later CanBuyItem and BuyStoreItem calls use the new
        // price.
        Proxy.instance.UpdateModuleItemPrice(item);
    }

    void MarkItemAsPurchased(StoreItemType itemType)
    {
        // Each call stores to disk separately.
        itemsByType[itemType].isPurchased = true;
        StorageManager.data.isStoreItemBought[itemType] = true;
        StorageManager.Store();
    }

    public void MarkAllDroneItemsAsPurchased()
    {
        MarkItemAsPurchased(StoreItemType.ReaperDrone);
        MarkItemAsPurchased(StoreItemType.BombardDrone);
        MarkItemAsPurchased(StoreItemType.PiercerDrone);

        // DroneBundle is neither marked nor hidden here.
        Proxy.instance.HideAllDroneItemPanels();
    }

    public bool MustShowStoreItem(StoreItemType itemType)
    {
        StoreItem item = itemsByType[itemType];

        return item.MustShow();
    }

    public bool IsAnyDroneBought()
    {
        // Reads the stored flags rather than itemsByType; DroneBundle does not count.
        return StorageManager.data.isStoreItemBought[StoreItemType.ReaperDrone] ||
            StorageManager.data.isStoreItemBought[StoreItemType.BombardDrone] ||
            StorageManager.data.isStoreItemBought[StoreItemType.PiercerDrone];
    }
}
