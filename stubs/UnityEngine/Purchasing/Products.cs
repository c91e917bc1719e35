// Stand-in for the engine's in-app purchasing service (UnityEngine.Purchasing): products and their data.
using System;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		NonConsumable
	}

	public class ProductDefinition
	{
		public ProductDefinition(string id, ProductType type)
		{
			this.id = id;
			this.type = type;
		}

		public string id { get; }
		// The desktop store has no store-specific identifiers.
		public string storeSpecificId { get { return id; } }
		public ProductType type { get; }
		public bool enabled { get { return true; } }
	}

	public class ProductMetadata
	{
		public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal localizedPrice)
		{
			localizedPriceString = priceString;
			localizedTitle = title;
			localizedDescription = description;
			isoCurrencyCode = currencyCode;
			this.localizedPrice = localizedPrice;
		}

		public string localizedPriceString { get; }
		public string localizedTitle { get; }
		public string localizedDescription { get; }
		public string isoCurrencyCode { get; }
		public decimal localizedPrice { get; }
	}

	public class Product
	{
		public Product(ProductDefinition definition, ProductMetadata metadata, string receipt = null, string transactionID = null)
		{
			this.definition = definition;
			this.metadata = metadata;
			this.receipt = receipt;
			this.transactionID = transactionID;
		}

		public ProductDefinition definition { get; }
		public ProductMetadata metadata { get; }
		/// <summary>
		/// This is always true here, while in Unity it depends on what the store reports.
		/// </summary>
		public bool availableToPurchase { get { return true; } }
		public string receipt { get; }
		public string transactionID { get; }
	}

	public class ProductCollection
	{
		internal ProductCollection(Product[] products)
		{
			all = products;
		}

		public Product[] all { get; }

		public Product WithID(string id)
		{
			return Array.Find(all, p => p.definition.id == id);
		}
	}
}
