using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine.Events;

public class IAPProduct
{
	public string product_id;
	public string local_price_str;
	public ProductType type;
	public Action processor;
}

public class IxdeniaPurchaser : MonoBehaviour, IStoreListener
{
	public bool debug_mode = false;

	/// <summary>
	/// Static, so every instance shares one store connection once it is initialized.
	/// </summary>
	private static IStoreController store_controller;
	private static IExtensionProvider store_extension_provider;
	/// <summary>
	/// Products must be added before Init, because Init registers only the products present at that
	/// moment.
	/// </summary>
	private Dictionary<string, IAPProduct> products = new Dictionary<string, IAPProduct>();
	private bool is_initializing = false;
	private Action<bool, StoreItem> on_complete_buy_product_id;
	private StoreItem bought_product; 

	public void Init()
	{
		// Initialization is asynchronous; is_initializing stops a second Initialize call until
		// OnInitialized or OnInitializeFailed clears it.
		if (IsInitialized() || is_initializing) {
			return;
		}

		is_initializing = true;

		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		
		foreach (var keyvalue in products) {
			IAPProduct product = keyvalue.Value;
			builder.AddProduct(product.product_id, product.type);
		}

		UnityPurchasing.Initialize(this, builder);
	}

	public bool IsInitialized()
	{
		return store_controller != null && store_extension_provider != null;
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		// Purchasing has succeeded initializing.
		store_controller = controller;
		store_extension_provider = extensions;	
		
		is_initializing = false;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.LogWarning("IAPHandler Initialize Failed. Reason:" + error );
		is_initializing = false;
	}

	public void AddProduct(string product_id, string local_price_str, ProductType type, Action processor)
	{
		products.Add(product_id, new IAPProduct
		{
			product_id = product_id,
			local_price_str = local_price_str,
			type = type,
			processor = processor
		});
	}

	public IAPProduct GetProduct(string product_id)
	{
		return products[product_id];
	}

	public void BuyProductID(StoreItem item, Action<bool, StoreItem> on_complete = null, bool retry = false)
	{
		// Only one purchase may be outstanding, because a single callback and item slot are kept.
		// A second call fails at once and leaves the pending one untouched.
		if (on_complete_buy_product_id != null) {
			CallIfNotNull(on_complete, false, item);
			Debug.LogWarning("IAPHandler BuyProductID FAIL. Call outstanding.");
			return;
		}

		// If Purchasing has been initialized ...
		if (IsInitialized()) {
			// ... look up the Product reference with the general product identifier and the Purchasing 
			// system's products collection.
			Product product = store_controller.products.WithID(item.STORE_KEY);

			// Debug mode skips the store and runs the product's processor directly, reporting
			// success.
			if (debug_mode) {
				DoPurchase(product);
				CallIfNotNull(on_complete, true, item);
			} else {
				// If the look up found a product for this device's store and that product is ready to be sold ... 
				if (product != null && product.availableToPurchase) {
					Debug.Log(string.Format("IAPHandler Purchasing product asychronously: '{0}'", product.definition.id));
					// ... buy the product. Expect an asynchronous ProcessPurchase response.
					on_complete_buy_product_id = on_complete;
					bought_product = item;
					store_controller.InitiatePurchase(product);
				} else {
					CallIfNotNull(on_complete, false, item);
					NotificationMenu.instance.Alert(Localization.GetText("CANNOT_CONNECT_TO_THE_STORE", true));
					Debug.LogWarning("IAPHandler BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
				}
			}
		} else{
			// Init only starts the connection, so the single retry fails unless OnInitialized has
			// already run. retry:true stops the recursion after one extra attempt.
			if (retry) {
				CallIfNotNull(on_complete, false, item);
				Debug.LogWarning("IAPHandler BuyProductID FAIL. Not initialized.");
				NotificationMenu.instance.Alert(Localization.GetText("CANNOT_CONNECT_TO_THE_STORE", true));
			} else {
				Init();
				BuyProductID(item, on_complete, retry:true);
			}
		}
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		bool success = true;

		// Test the receipts if they are valid ...
		CrossPlatformValidator validator = new CrossPlatformValidator(GooglePlayTangle.Data(),
				AppleTangle.Data(), Application.identifier);

		try {
			var result = validator.Validate(args.purchasedProduct.receipt);
			// A receipt passes only if one of its validated entries has the purchased product id.
			success = result.Any(receipt => receipt.productID == args.purchasedProduct.definition.id);
		}
		catch (IAPSecurityException) {
			Debug.Log("invalid recipe");
			success = false;
		}

		if (success) {
			DoPurchase(args.purchasedProduct);
		}

		// Restored purchases also arrive here with no pending callback; CallIfNotNull skips the
		// null delegate.
		CallIfNotNull(on_complete_buy_product_id, success, bought_product);
		// Clears the pending slot so that BuyProductID accepts the next purchase.
		on_complete_buy_product_id = null;
		bought_product = null;

		// Return a flag indicating wither this product has completely been received, or if the application needs 
		// to be reminded of this purchase at next app launch. Is useful when saving purchased products to the cloud, and when that save is delayed. 
		return PurchaseProcessingResult.Complete;
	}

	private void DoPurchase(Product product) {
		string product_id = product.definition.id;
		IAPProduct iap_product = null;
		if (products.TryGetValue(product_id, out iap_product)) {
			iap_product.processor();
		} else {
			// The product purchased does not match any of our known products.
			Debug.LogWarning(string.Format("IAPHandler ProcessPurchase: FAIL. Unrecognized product: '{0}'", product_id));
		}
	}

	// The reason we need ot implement or deal with this is in case we get an error. Like we didn't connect in time or any error
	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		CallIfNotNull(on_complete_buy_product_id, false, bought_product);
		on_complete_buy_product_id = null;
		bought_product = null;

		Debug.LogWarning(string.Format("IAPHandler OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", 
			product.definition.storeSpecificId, failureReason));
	}
		
	/// <summary>
	/// These lookups need an initialized store and a product id it knows; otherwise
	/// store_controller or the product is null.
	/// </summary>
	public string GetLocalizedPrice(string product_id)
	{
		return store_controller.products.WithID(product_id).metadata.localizedPriceString;
	}

	public string GetCurrencyCode(string product_id)
	{
		return store_controller.products.WithID(product_id).metadata.isoCurrencyCode;
	}
		
	public string GetLocalizedName(string product_id)
	{
		return store_controller.products.WithID(product_id).metadata.localizedTitle;
	}

	public string GetLocalizedDescription(string product_id)
	{
		return store_controller.products.WithID(product_id).metadata.localizedDescription;
	}

	public void RestorePurchases()
	{
		// If Purchasing has not yet been set up ...
		if (!IsInitialized()) {
			// ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
			Debug.LogWarning("IAPHandler RestorePurchases FAIL. Not initialized.");
			return;
		}


		// If we are running on an Apple device ... 
		if (Application.platform == RuntimePlatform.IPhonePlayer || 
			Application.platform == RuntimePlatform.OSXPlayer) {
			// Fetch the Apple store-specific subsystem.
			IAppleExtensions apple = store_extension_provider.GetExtension<IAppleExtensions>();
			// Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
			// the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
			apple.RestoreTransactions(result => {
				// The first phase of restoration. If no more responses are received on ProcessPurchase then 
				// no purchases are available to be restored.
				Debug.Log("IAPHandler RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		}
		else
		{
			Debug.LogWarning("IAPHandler RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}

	public static void CallIfNotNull(Delegate fun) {
		if (fun != null ) {
			fun.DynamicInvoke();
		}
	}

	/// <summary>
	/// DynamicInvoke needs args to match the delegate's parameters in count and type. The purchase
	/// callbacks pass a bool and a StoreItem.
	/// </summary>
	public static void CallIfNotNull(Delegate fun, params object[] args) {
		if (fun != null ) {
			fun.DynamicInvoke(args);
		}
	}
}
