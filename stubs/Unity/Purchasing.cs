// Stands in for Unity's engine API: UnityEngine.Purchasing (the in-app billing service, not
// rebuilt). Initialises with the products it was given and answers every purchase unpaid
// (OnPurchaseFailed, UserCancelled); only a test's StoreStandIn.PayNext() makes the next purchase
// paid, which then reaches ProcessPurchase. Restore answers as a store with nothing to restore.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public interface IPurchasingModule { }
	public interface IStoreExtension { }
	public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ProductDefinition
	{
		public ProductDefinition(string id, ProductType type) { this.id = id; storeSpecificId = id; this.type = type; }
		public string id { get; private set; }
		public string storeSpecificId { get; private set; }
		public ProductType type { get; private set; }
	}

	public class Product
	{
		internal Product(ProductDefinition definition) { this.definition = definition; }
		public ProductDefinition definition { get; private set; }
		/// <summary>
		/// Always true in this stub; in Unity it is false when the store gave no metadata for the
		/// product.
		/// </summary>
		public bool availableToPurchase { get { return true; } }
	}

	public class ProductCollection
	{
		readonly List<Product> products = new List<Product>();
		internal ProductCollection(IEnumerable<ProductDefinition> definitions) { foreach (ProductDefinition d in definitions) products.Add(new Product(d)); }
		public Product WithID(string id) { return products.Find(p => p.definition.id == id); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();
		/// <summary>
		/// The modules are ignored in this stub; in Unity they choose the store the purchases go
		/// to.
		/// </summary>
		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }
		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			definitions.RemoveAll(d => d.id == id);
			definitions.Add(new ProductDefinition(id, type));
			return this;
		}
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product p) { purchasedProduct = p; }
		public Product purchasedProduct { get; private set; }
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			StoreStandIn store = new StoreStandIn(listener, builder.definitions);
			Debug.Log("[Store] initialised with " + builder.definitions.Count + " products");
			// OnInitialized is called at once, inside Initialize; in Unity it comes later, once
			// the store has answered.
			listener.OnInitialized(store, store);
		}
	}

	/// <summary>Stand-in only: the store the game talks to.</summary>
	public class StoreStandIn : IStoreController, IExtensionProvider, IAppleExtensions
	{
		static bool payNext;
		/// <summary>Stand-in only: the next purchase (only that one) is paid.</summary>
		public static void PayNext() { payNext = true; }
		internal static void Reset() { payNext = false; }

		readonly IStoreListener listener;
		readonly ProductCollection collection;
		internal StoreStandIn(IStoreListener listener, IEnumerable<ProductDefinition> definitions)
		{
			this.listener = listener;
			collection = new ProductCollection(definitions);
		}

		public ProductCollection products { get { return collection; } }
		public void InitiatePurchase(Product product)
		{
			if (product == null) return;
			if (!payNext)
			{
				Debug.Log("[Store] purchase of " + product.definition.id + " not paid");
				listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
				return;
			}
			payNext = false;
			Debug.Log("[Store] purchase of " + product.definition.id + " paid");
			// The result of ProcessPurchase is dropped here; in Unity, Pending leaves the purchase
			// open until ConfirmPendingPurchase is called.
			listener.ProcessPurchase(new PurchaseEventArgs(product));
		}
		public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }
		public void RestoreTransactions(Action<bool> callback) { callback(true); }
	}
}
