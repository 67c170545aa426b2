// Stands in for Unity IAP (UnityEngine.Purchasing): a store that knows the products it was
// given and answers every purchase unpaid (PaymentDeclined). Only a test's own call to
// StandInStore.MarkPaid(productId) lets the next purchase of that product go through with a receipt.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

	public class ProductMetadata
	{
		public string localizedPriceString { get; internal set; }
		public string localizedTitle { get; internal set; }
		public string isoCurrencyCode { get; internal set; }
		public decimal localizedPrice { get; internal set; }
	}

	public class ProductDefinition
	{
		public string id { get; internal set; }
		public ProductType type { get; internal set; }
	}

	public class Product
	{
		public ProductDefinition definition { get; internal set; }
		public ProductMetadata metadata { get; internal set; }
		/// <summary>
		/// Always true in this stub; in Unity IAP it reflects whether the store offers the product.
		/// </summary>
		public bool availableToPurchase { get { return true; } }
		public string receipt { get; internal set; }
		public bool hasReceipt { get { return receipt != null; } }
		public string transactionID { get; internal set; }
	}

	public class ProductCollection
	{
		internal readonly List<Product> m_all = new List<Product>();
		public Product[] all { get { return m_all.ToArray(); } }
		public Product WithID(string id) { return m_all.FirstOrDefault(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; internal set; }
	}

	public interface IExtensionProvider { }

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
		void InitiatePurchase(string productId);
		void ConfirmPendingPurchase(Product product);
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public interface IPurchasingModule { }

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> m_products = new List<ProductDefinition>();
		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }
		public ConfigurationBuilder AddProduct(string id, ProductType type) { m_products.Add(new ProductDefinition { id = id, type = type }); return this; }
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new StandInStore(listener);
			// Every product gets a fixed price and its id as title, and OnInitialized fires before
			// Initialize returns; Unity IAP fetches metadata from the store asynchronously.
			foreach (var d in builder.m_products)
				store.products.m_all.Add(new Product { definition = d, metadata = new ProductMetadata { localizedPriceString = "$0.99", localizedTitle = d.id, isoCurrencyCode = "USD", localizedPrice = 0.99m } });
			listener.OnInitialized(store, new Extensions());
		}

		class Extensions : IExtensionProvider { }
	}

	public class StandInStore : IStoreController
	{
		static readonly HashSet<string> s_paid = new HashSet<string>();
		static int s_transactions;
		readonly IStoreListener m_listener;

		internal StandInStore(IStoreListener listener) { m_listener = listener; }

		/// <summary>Test hook: the next purchase of this product is paid.</summary>
		public static void MarkPaid(string productId) { s_paid.Add(productId); }

		public ProductCollection products { get; } = new ProductCollection();

		public void InitiatePurchase(string productId)
		{
			var p = products.WithID(productId);
			if (p == null) m_listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable);
			else InitiatePurchase(p);
		}

		public void InitiatePurchase(Product product)
		{
			if (!s_paid.Remove(product.definition.id)) { m_listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
			product.transactionID = "standin-" + (++s_transactions);
			product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"" + product.definition.id + "\"}";
			// The returned PurchaseProcessingResult is ignored, so a Pending answer has no effect;
			// Unity IAP keeps pending purchases until ConfirmPendingPurchase.
			m_listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
		}

		/// <summary>
		/// Does nothing here; Unity IAP finishes the pending transaction with the store.
		/// </summary>
		public void ConfirmPendingPurchase(Product product) { }
	}
}
