// Stands in for Unity IAP (UnityEngine.Purchasing): a store that knows the products the game registers and
// answers every purchase unpaid (OnPurchaseFailed). No purchase succeeds through it.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public interface IPurchasingModule { }
	public interface IStoreExtension { }

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public enum ProductType { Consumable, NonConsumable }
	public enum InitializationFailureReason { PurchasingUnavailable }
	public enum PurchaseFailureReason { PaymentDeclined }
	public enum PurchaseProcessingResult { Complete }

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}

	public class ConfigurationBuilder
	{
		internal List<Product> products = new List<Product>();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			// The product type argument is ignored and the store-specific id is always the same as
			// the id, unlike Unity IAP, which keeps the type in the definition.
			products.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = id } });
			return this;
		}
	}

	public class ProductDefinition
	{
		public string id { get; internal set; }
		public string storeSpecificId { get; internal set; }
	}

	public class ProductMetadata
	{
		/// <summary>
		/// These stay empty in this stub; in Unity IAP the store fills them, such as the localized
		/// price.
		/// </summary>
		public string localizedPriceString { get; internal set; } = string.Empty;
		public string localizedTitle { get; internal set; } = string.Empty;
		public string localizedDescription { get; internal set; } = string.Empty;
		public string isoCurrencyCode { get; internal set; } = string.Empty;
	}

	public class Product
	{
		public ProductDefinition definition { get; internal set; }
		public ProductMetadata metadata { get; internal set; } = new ProductMetadata();
		/// <summary>
		/// This is fixed at true in this stub; in Unity IAP it depends on what the store reports
		/// for the product.
		/// </summary>
		public bool availableToPurchase { get { return true; } }
		public string receipt { get; internal set; }
	}

	public class ProductCollection
	{
		internal List<Product> all;

		public Product WithID(string id)
		{
			return all.Find(p => p.definition.id == id);
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; internal set; }
	}

	public abstract class UnityPurchasing
	{
		/// <summary>The stand-in store connects at once with the products of the builder.</summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Store store = new Store { listener = listener, products = new ProductCollection { all = builder.products } };
			listener.OnInitialized(store, store);
		}
	}

	class Store : IStoreController, IExtensionProvider, IAppleExtensions
	{
		internal IStoreListener listener;
		public ProductCollection products { get; internal set; }

		/// <summary>Billing can't be had here: every purchase is answered unpaid.</summary>
		public void InitiatePurchase(Product product)
		{
			Debug.Log("Store: purchase of " + product.definition.id + " not paid");
			listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
		}

		public T GetExtension<T>() where T : IStoreExtension
		{
			return (T)(object)this;
		}

		public void RestoreTransactions(Action<bool> callback)
		{
			// This reports success at once without asking a store; Unity IAP answers after the
			// store has restored, and it can report false.
			callback(true);
		}
	}
}

namespace UnityEngine.Purchasing.Security
{
	public interface IPurchaseReceipt
	{
		string productID { get; }
	}

	public class IAPSecurityException : Exception
	{
		public IAPSecurityException(string message) : base(message) { }
	}

	/// <summary>The generated key data of the project is not in the repository: no key.</summary>
	public class GooglePlayTangle
	{
		public static byte[] Data()
		{
			return new byte[0];
		}
	}

	public class AppleTangle
	{
		public static byte[] Data()
		{
			return new byte[0];
		}
	}

	/// <summary>Without a store key no receipt can be checked, so every receipt is refused.</summary>
	public class CrossPlatformValidator
	{
		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

		public IPurchaseReceipt[] Validate(string unityIAPReceipt)
		{
			throw new IAPSecurityException("No store key to check the receipt with");
		}
	}
}
