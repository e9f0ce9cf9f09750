/*
 * Registers each store item that has a STORE_KEY as a product and then calls Init. One-time items
 * are registered as non-consumable and all other items as consumable.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class IdleSpacePurchaser : IxdeniaPurchaser
{
	public static IdleSpacePurchaser instance;

	public void PostInit()
	{
		foreach (StoreItem storeItem in Model.instance.GetStoreModel().itemsByType.Values)
		{
			if (storeItem.STORE_KEY != string.Empty)
			{
				AddProduct(storeItem.STORE_KEY, string.Empty, (storeItem.isOneTimeOnly) ? ProductType.NonConsumable : ProductType.Consumable, delegate
				{
				});
			}
		}
		Init();
	}

}
