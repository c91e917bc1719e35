// Stand-in for the engine's in-app purchasing receipt validation (UnityEngine.Purchasing.Security).
// Holds no keys and accepts no receipt: Validate throws IAPSecurityException for every receipt.
using System;

namespace UnityEngine.Purchasing.Security
{
	public class IAPSecurityException : Exception
	{
		public IAPSecurityException(string message) : base(message)
		{
		}
	}

	public class CrossPlatformValidator
	{
		/// <summary>
		/// The keys and bundle id are ignored.
		/// </summary>
		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, byte[] unityChannelPublicKey, string appBundleId)
		{
		}

		public IPurchaseReceipt[] Validate(string unityIAPReceipt)
		{
			throw new IAPSecurityException("Receipt validation stand-in accepts no receipt");
		}
	}

	// The store's generated key classes; the stand-in holds no key.
	public class GooglePlayTangle { public static byte[] Data() { return new byte[0]; } }
	public class AppleTangle { public static byte[] Data() { return new byte[0]; } }
	public class UnityChannelTangle { public static byte[] Data() { return new byte[0]; } }

	public interface IPurchaseReceipt
	{
		string productID { get; }
		DateTime purchaseDate { get; }
		string transactionID { get; }
	}

	public enum GooglePurchaseState
	{
		Purchased
	}

	/// <summary>
	/// These receipt classes have nothing that sets their properties, so each one keeps its default
	/// value.
	/// </summary>
	public class GooglePlayReceipt : IPurchaseReceipt
	{
		public string productID { get; }
		public DateTime purchaseDate { get; }
		public string transactionID { get; }
		public string purchaseToken { get; }
		public GooglePurchaseState purchaseState { get; }
	}

	public class AppleInAppPurchaseReceipt : IPurchaseReceipt
	{
		public string productID { get; }
		public DateTime purchaseDate { get; }
		public string transactionID { get; }
		public string originalTransactionIdentifier { get; }
		public int quantity { get; }
	}

	public class UnityChannelReceipt : IPurchaseReceipt
	{
		public string productID { get; }
		public DateTime purchaseDate { get; }
		public string transactionID { get; }
	}
}
