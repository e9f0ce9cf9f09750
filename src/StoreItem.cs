/*
 * Data for a store entry. Show sends module-tier items to the modules menu and all other items to
 * the general store menu. MustShow decides whether the entry should appear.
 */
using System;
using UnityEngine.Events;

public class StoreItem : StoreObject 
{
	public StoreItemType TYPE;
    public StoreItemClass CLASS;
    public Currency CURRENCY = Currency.None;
    public float PRICE;
    public float DISCOUNT;
    public string STORE_KEY = string.Empty;
    public bool isOneTimeOnly = true;
    public bool isPurchased = false;

    public override void Show()
    {
        if (IsModuleItem())
        {
            Proxy.instance.ShowStoreItemInModulesMenu(this);
        }
        else
        {
            try
            {
                Proxy.instance.ShowStoreItemInMenu(this);
            } 
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }

    public bool IsModuleItem()
    {
        return (TYPE == StoreItemType.Tier1To3Module || TYPE == StoreItemType.Tier3To4Module || TYPE == StoreItemType.Tier4To5Module);
    }

    public override bool MustShow()
    {
        if (TYPE == StoreItemType.DroneBundle && Model.instance.GetStoreModel().IsAnyDroneBought())
        {
            return false;
        }
        // A drone bundle is hidden once any drone is bought. Other items show unless they are
        // one-time and purchased. For example, an item with isOneTimeOnly false and isPurchased
        // true still shows.
        return ((!isOneTimeOnly) || (!isPurchased));
    }
}
