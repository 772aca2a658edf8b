// Stand-in for Unity IAP (UnityEngine.Purchasing; not Unity): a billing stand-in that answers unpaid unless a test pays.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

	public interface IExtensionProvider { }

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

	public class ProductDefinition
	{
		public string id;
		public ProductType type;
	}

	public class ProductMetadata
	{
		public string localizedPriceString;
	}

	public class Product
	{
		public ProductDefinition definition;
		public ProductMetadata metadata;
		public bool availableToPurchase = true;
	}

	public class ProductCollection
	{
		public Product[] all;

		public Product WithID(string id) => Array.Find(all, p => p.definition.id == id);
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct;
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(new ProductDefinition { id = id, type = type });
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Product[] all = new Product[builder.products.Count];
			for (int i = 0; i < all.Length; i++)
				all[i] = new Product { definition = builder.products[i], metadata = new ProductMetadata { localizedPriceString = "$" + (i + 0.99).ToString("0.00", CultureInfo.InvariantCulture) } };
			// OnInitialized runs inside this call, not later as in Unity. Prices are made up by
			// order, so they read $0.99, $1.99, $2.99 and so on.
			listener.OnInitialized(new StoreStandIn.Controller { listener = listener, products = new ProductCollection { all = all } }, new StoreStandIn.Extensions());
		}
	}

	public static class StoreStandIn
	{
		static bool payNext;
		static string payId;

		internal class Extensions : IExtensionProvider { }

		internal class Controller : IStoreController
		{
			internal IStoreListener listener;
			public ProductCollection products { get; set; }

			/// <summary>
			/// The listener hears back before this returns, unlike Unity's later callback. Unless a
			/// PayNext is pending for this id or for any id, the purchase fails as declined.
			/// </summary>
			public void InitiatePurchase(Product product)
			{
				string id = product.definition.id;
				Engine.Log?.Invoke("Store purchase " + id);
				if (payNext && (payId == null || payId == id))
				{
					payNext = false;
					listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
				}
				else
					listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
			}
		}

		public static void PayNext(string productId)
		{
			payNext = true;
			payId = productId;
		}

		public static void ResetState()
		{
			payNext = false;
			payId = null;
		}
	}
}
