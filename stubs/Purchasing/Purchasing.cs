// Stand-in for Unity IAP (UnityEngine.Purchasing): a store with no payment. Initialize hands the listener
// the products the builder added; every purchase answers OnPurchaseFailed (unpaid).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreExtension { }

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public class ProductDefinition
	{
		public string id { get; internal set; }
		public string storeSpecificId { get; internal set; }
		public ProductType type { get; internal set; }
	}

	public class ProductMetadata
	{
		public string localizedTitle { get; internal set; }
		public string localizedPriceString { get; internal set; }
	}

	public class Product
	{
		public ProductDefinition definition { get; internal set; }
		public ProductMetadata metadata { get; internal set; }
		public bool availableToPurchase { get; internal set; }
	}

	public class ProductCollection
	{
		public Product[] all { get; internal set; }
		public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; }
		internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
	}

	public class ConfigurationBuilder
	{
		internal readonly List<Product> products = new List<Product>();

		/// <summary>
		/// The modules passed in are ignored here.
		/// </summary>
		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

		// The store has no titles or prices of its own: the title is the id and the price is empty.
		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(new Product
			{
				definition = new ProductDefinition { id = id, storeSpecificId = id, type = type },
				metadata = new ProductMetadata { localizedTitle = id, localizedPriceString = string.Empty },
				availableToPurchase = true
			});
			return this;
		}
	}

	class StoreController : IStoreController, IExtensionProvider, IAppleExtensions
	{
		public ProductCollection products { get; set; }
		public IStoreListener listener;

		/// <summary>
		/// The failure arrives inside this call, with no store purchase flow shown.
		/// </summary>
		public void InitiatePurchase(Product product) => listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
		public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;
		/// <summary>
		/// Nothing is restored and the callback gets false at once, where Apple's store restores
		/// earlier purchases and then reports success.
		/// </summary>
		public void RestoreTransactions(Action<bool> callback) => callback(false);
	}

	public static class UnityPurchasing
	{
		static StoreController controller;

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			// OnInitialized runs before Initialize returns and no store is contacted; Unity IAP
			// initializes asynchronously and fetches product data from the store.
			controller = new StoreController { listener = listener, products = new ProductCollection { all = builder.products.ToArray() } };
			listener.OnInitialized(controller, controller);
		}

		// For tests only (nothing in the host or the game calls it): the store approves a payment for
		// this product and hands it to the initialized listener's ProcessPurchase.
		public static PurchaseProcessingResult TestApprovePurchase(string productId)
		{
			return controller.listener.ProcessPurchase(new PurchaseEventArgs(controller.products.WithID(productId)));
		}
	}
}
