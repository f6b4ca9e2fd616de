// Stand-in for the Unity IAP billing service (UnityEngine.Purchasing). The store offers the products the
// builder added, but no purchase is ever paid: InitiatePurchase answers OnPurchaseFailed (payment declined)
// and restoring transactions answers false.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable }
	public enum PurchaseProcessingResult { Complete }
	public enum PurchaseFailureReason { PaymentDeclined }
	public enum InitializationFailureReason { }

	public class ProductDefinition
	{
		/// <summary>
		/// The product type is ignored in this stub; Unity IAP's ProductDefinition keeps it.
		/// </summary>
		public ProductDefinition(string id, ProductType type) { this.id = id; storeSpecificId = id; }
		public string id { get; }
		public string storeSpecificId { get; }
	}

	public class ProductMetadata
	{
		public ProductMetadata(string localizedPriceString) { this.localizedPriceString = localizedPriceString; }
		public string localizedPriceString { get; }
	}

	public class Product
	{
		public Product(ProductDefinition definition, string price) { this.definition = definition; metadata = new ProductMetadata(price); }
		public ProductDefinition definition { get; }
		public ProductMetadata metadata { get; }
		public bool availableToPurchase => true;
	}

	public class ProductCollection
	{
		public ProductCollection(IEnumerable<Product> products) { all = products.ToArray(); }
		public Product[] all { get; }
		public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
	}

	public class PurchaseEventArgs
	{
		public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
		public Product purchasedProduct { get; }
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreExtension { }

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
		public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();
		public ConfigurationBuilder AddProduct(string id, ProductType type) { products.Add(new ProductDefinition(id, type)); return this; }
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			// Every product gets the same fixed price string here, whatever the store.
			var store = new Store(listener, builder.products.Select(d => new Product(d, "$0.99")));
			// This stub calls OnInitialized before Initialize returns, while Unity IAP initializes
			// asynchronously and answers later.
			listener.OnInitialized(store, store);
		}

		class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			readonly IStoreListener listener;
			public Store(IStoreListener listener, IEnumerable<Product> products) { this.listener = listener; this.products = new ProductCollection(products); }
			public ProductCollection products { get; }
			public void InitiatePurchase(Product product) => listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
			public T GetExtension<T>() where T : IStoreExtension => this is T extension ? extension : default;
			public void RestoreTransactions(Action<bool> callback) => callback(false);
		}
	}
}
