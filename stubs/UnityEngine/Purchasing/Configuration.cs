// Stand-in for the engine's in-app purchasing service (UnityEngine.Purchasing): module, store names,
// configuration builder and the store extensions (restore finds nothing).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum AppStore
	{
		NotSpecified,
		GooglePlay,
		SamsungApps,
		CloudMoolah,
		XiaomiMiPay
	}

	public enum FakeStoreUIMode
	{
		StandardUser
	}

	public interface IPurchasingModule
	{
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		private StandardPurchasingModule()
		{
		}

		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}

		// A desktop player has no app store.
		public AppStore appStore { get { return AppStore.NotSpecified; } }
		public FakeStoreUIMode useFakeStoreUIMode { get; set; }
	}

	public static class AppleAppStore { public const string Name = "AppleAppStore"; }
	public static class GooglePlay { public const string Name = "GooglePlay"; }
	public static class AmazonApps { public const string Name = "AmazonAppStore"; }

	// Store name -> store-specific product id.
	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		private readonly Dictionary<string, string> m_Ids = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (string store in stores)
			{
				m_Ids[store] = id;
			}
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return m_Ids.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class ConfigurationBuilder
	{
		private ConfigurationBuilder()
		{
		}

		/// <summary>
		/// The modules are ignored.
		/// </summary>
		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		public HashSet<ProductDefinition> products { get; } = new HashSet<ProductDefinition>();

		/// <summary>
		/// The store IDs are dropped; only the id and type are kept.
		/// </summary>
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			products.Add(new ProductDefinition(id, type));
			return this;
		}

		public T Configure<T>()
		{
			return (T)(object)new StoreConfiguration();
		}
	}

	public interface IAmazonConfiguration
	{
		void WriteSandboxJSON(HashSet<ProductDefinition> products);
	}

	internal sealed class StoreConfiguration : IAmazonConfiguration
	{
		/// <summary>
		/// Nothing is written.
		/// </summary>
		public void WriteSandboxJSON(HashSet<ProductDefinition> products)
		{
		}
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>();
	}

	public interface IAppleExtensions
	{
		void RestoreTransactions(Action<bool> callback);
		void RegisterPurchaseDeferredListener(Action<Product> callback);
	}

	public interface ISamsungAppsExtensions
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IMicrosoftExtensions
	{
		void RestoreTransactions();
	}

	public interface IMoolahExtension
	{
	}

	public interface IUnityChannelExtensions
	{
	}

	internal sealed class ExtensionProvider : IExtensionProvider
	{
		private readonly StoreExtensions m_Extensions = new StoreExtensions();

		/// <summary>
		/// One object is returned for every T, so a T that StoreExtensions does not implement
		/// throws InvalidCastException.
		/// </summary>
		public T GetExtension<T>()
		{
			return (T)(object)m_Extensions;
		}
	}

	// Nothing is ever restored and no purchase is ever deferred.
	internal sealed class StoreExtensions : IAppleExtensions, ISamsungAppsExtensions, IMicrosoftExtensions, IMoolahExtension, IUnityChannelExtensions
	{
		public void RestoreTransactions(Action<bool> callback)
		{
			callback(false);
		}

		public void RegisterPurchaseDeferredListener(Action<Product> callback)
		{
		}

		public void RestoreTransactions()
		{
		}
	}
}
