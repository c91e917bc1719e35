// Stand-in for the engine's in-app purchasing service (UnityEngine.Purchasing): entry point and store seam.
// Not a billing service: Initialize answers at once with the products the game configured, priced from
// the settings below; every purchase is answered as not paid. Only a test may install a paying IStore.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	// Host seam: the store that answers IStoreController.InitiatePurchase.
	public interface IStore
	{
		void Purchase(Product product, IStoreListener listener);
	}

	// The default store: nothing is ever paid.
	internal sealed class UnpaidStore : IStore
	{
		public void Purchase(Product product, IStoreListener listener)
		{
			listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
		}
	}

	public static class UnityPurchasing
	{
		// Store that answers purchases (default: unpaid).
		public static IStore Store = new UnpaidStore();

		// Metadata given to every configured product.
		public static decimal LocalizedPrice = 2.99m;
		public static string LocalizedPriceString = "$2.99";
		public static string IsoCurrencyCode = "USD";
		public static string LocalizedTitle = "Full version";
		public static string LocalizedDescription = "Unlocks the full game";
		// When set, initialisation fails with this reason (the store could not start).
		public static InitializationFailureReason? InitFailure;

		// Answers synchronously, before returning.
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var products = new List<Product>();
			foreach (ProductDefinition definition in builder.products)
			{
				products.Add(new Product(definition, new ProductMetadata(LocalizedPriceString, LocalizedTitle, LocalizedDescription, IsoCurrencyCode, LocalizedPrice)));
			}
			if (InitFailure != null || products.Count == 0)
			{
				listener.OnInitializeFailed(InitFailure ?? InitializationFailureReason.NoProductsAvailable);
				return;
			}
			listener.OnInitialized(new StoreController(new ProductCollection(products.ToArray()), listener), new ExtensionProvider());
		}

		internal static void ResetForHost()
		{
			Store = new UnpaidStore();
			LocalizedPrice = 2.99m;
			LocalizedPriceString = "$2.99";
			IsoCurrencyCode = "USD";
			LocalizedTitle = "Full version";
			LocalizedDescription = "Unlocks the full game";
			InitFailure = null;
		}
	}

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

	internal sealed class StoreController : IStoreController
	{
		private readonly IStoreListener m_Listener;

		public StoreController(ProductCollection products, IStoreListener listener)
		{
			this.products = products;
			m_Listener = listener;
		}

		public ProductCollection products { get; }

		public void InitiatePurchase(Product product)
		{
			UnityPurchasing.Store.Purchase(product, m_Listener);
		}
	}

	public class PurchaseEventArgs
	{
		public PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}

		public Product purchasedProduct { get; }
	}

	public enum InitializationFailureReason
	{
		PurchasingUnavailable,
		NoProductsAvailable,
		AppNotKnown
	}

	public enum PurchaseFailureReason
	{
		PaymentDeclined
	}

	public enum PurchaseProcessingResult
	{
		Complete
	}
}
