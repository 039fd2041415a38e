// Stand-in for Unity IAP (UnityEngine.Purchasing): the store initialises at once with the products
// the game configured, priced from a ladder of store price tiers in the order they were added
// ($0.99, $1.99, $4.99, $9.99, $19.99, $49.99, $99.99, then $99.99 on). No payment can be taken
// here, so every purchase fails as unpaid (OnPurchaseFailed, PaymentDeclined); only a test may
// set UnityPurchasing.testPurchasesSucceed, and then a purchase is handed to ProcessPurchase.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable }
	public enum PurchaseProcessingResult { Complete }
	public enum PurchaseFailureReason { UserCancelled, PaymentDeclined, ProductUnavailable }
	// The store here always initialises, so it never gives a reason for failing.
	public enum InitializationFailureReason { }

	public class ProductDefinition
	{
		public string id { get; private set; }
		internal ProductDefinition(string id) { this.id = id; }
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; private set; }
		internal ProductMetadata(string localizedPriceString) { this.localizedPriceString = localizedPriceString; }
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		public bool availableToPurchase { get; private set; }
		internal Product(ProductDefinition definition, ProductMetadata metadata, bool availableToPurchase)
		{
			this.definition = definition; this.metadata = metadata; this.availableToPurchase = availableToPurchase;
		}
	}

	public class ProductCollection
	{
		readonly List<Product> products;
		internal ProductCollection(List<Product> products) { this.products = products; }
		public Product[] all { get { return products.ToArray(); } }
		public Product WithID(string id) { return products.FirstOrDefault(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }
		internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
	}

	public interface IExtensionProvider { }

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(string productId);
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public class StandardPurchasingModule
	{
		StandardPurchasingModule() { }
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		ConfigurationBuilder() { }
		public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			if (!products.Any(p => p.id == id)) products.Add(new ProductDefinition(id));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		static readonly string[] priceTiers = { "$0.99", "$1.99", "$4.99", "$9.99", "$19.99", "$49.99", "$99.99" };

		/// <summary>For tests only: true makes purchases succeed (as if paid). Nothing in the game sets it.</summary>
		public static bool testPurchasesSucceed;

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var products = builder.products.Select((d, i) => new Product(d, new ProductMetadata(priceTiers[Mathf.Min(i, priceTiers.Length - 1)]), true)).ToList();
			listener.OnInitialized(new StoreController(listener, new ProductCollection(products)), new ExtensionProvider());
		}

		sealed class ExtensionProvider : IExtensionProvider { }

		sealed class StoreController : IStoreController
		{
			readonly IStoreListener listener;
			public ProductCollection products { get; private set; }

			public StoreController(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }

			public void InitiatePurchase(string productId)
			{
				var product = products.WithID(productId);
				if (product == null)
				{
					listener.OnPurchaseFailed(new Product(new ProductDefinition(productId), new ProductMetadata(""), false), PurchaseFailureReason.ProductUnavailable);
					return;
				}
				if (testPurchasesSucceed) listener.ProcessPurchase(new PurchaseEventArgs(product));
				else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
			}
		}
	}
}
