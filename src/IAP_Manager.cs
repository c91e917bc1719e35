using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine.Store;
using UnityEngine.Analytics;

public class PurchaseTransactionState
{
	public PurchaseTransactionState(TransactionStateType stateType, string userFriendlyMessage = "")
	{
		StateType = stateType;
		UserFriendlyMessage = userFriendlyMessage;
	}

	public TransactionStateType StateType {get;}

	public string UserFriendlyMessage {get;}
}

public class IAP_Manager : MonoBehaviour, IStoreListener
{
	public static IAP_Manager Instance;

	// the purchasing system
	private IStoreController m_Controller;

	// used for ios platform receipt validaton
	private IAppleExtensions m_AppleExtensions;

	// used for future automatic purchase detection
	private IMoolahExtension m_MoolahExtensions;
	private ISamsungAppsExtensions m_SamsungExtensions;
	private IMicrosoftExtensions m_MicrosoftExtensions;
	private IUnityChannelExtensions m_UnityChannelExtensions;

	// selected store & initialization states
	private bool m_IsGooglePlayStoreSelected;
	private bool m_IsSamsungAppsStoreSelected;
	private bool m_IsCloudMoolahStoreSelected;
	private bool m_IsUnityChannelSelected;

	// google paymetns parameters
	private string m_LastTransationID;
	private string m_LastReceipt;

	// cloud moolah parameters
	private string m_CloudMoolahUserName;

	// unity channel parameters
	[Serializable]
	public class UnityChannelPurchaseError
	{
		public string error;
		public UnityChannelPurchaseInfo purchaseInfo;
	}

	[Serializable]
	public class UnityChannelPurchaseInfo
	{
		public string productCode;
		public string gameOrderId;
		public string orderQueryToken;
	}

	private class UnityChannelLoginHandler : ILoginListener
	{
		internal System.Action initializeSucceededAction;
		internal System.Action<string> initializeFailedAction;
		internal System.Action<UserInfo> loginSucceededAction;
		internal System.Action<string> loginFailedAction;

		public void OnInitialized()
		{
			initializeSucceededAction();
		}

		public void OnInitializeFailed(string message)
		{
			initializeFailedAction(message);
		}

		public void OnLogin(UserInfo userInfo)
		{
			loginSucceededAction(userInfo);
		}

		public void OnLoginFailed(string message)
		{
			loginFailedAction(message);
		}
	}

	private UnityChannelLoginHandler unityChannelLoginHandler;

	// Whether Unity Channel receipts are validated when a purchase is processed
	private bool m_FetchReceiptPayloadOnPurchase = false;

	// Set while a purchase is in progress, so a second purchase is refused until the first one completes.
	private bool m_PurchaseInProgress;

	private Selectable m_InteractableSelectable;

	// Google/Apple receipt validator
	private CrossPlatformValidator validator;

	// event fired when initialization result is known
	// .Net 2 version of event declaration (because we sometimes have to fire in main thread)
	public delegate void InitializationResult(bool resultSuccess);
	public event InitializationResult OnInitResult;

	// event fired to express purchasing state
	public delegate void TransactionResult(PurchaseTransactionState resultState);
	public event TransactionResult OnTransactionResult;

	// General product identifier for the non-consumable product.
    static public string generalProductID = "fullUnlockNonConsumable";

    // Apple App Store-specific product identifier for the non-cosumable product.
    private static string appleiOSproductID = "com.teltalix.ThemBombs.FullGameUnlock";

	// Google Play Store-specific product identifier.
	private static string googlePlayProductID = "com.teltalix.thembombs.fullunlockgoogleplay";

    // Amazon App-specific product identifier.
    private static string amazonAppsProductID = "com.teltalix.thembombs.fullunlockamazonapps";
	// Use this for initialization
	public void Awake () 
	{
		if(Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);

			if (AppModel.Instance.CurrentVersionState() != VersionState.FullUnlocked)
			{
				InitalizePurchasing();
			}
		}
		else if(Instance != this) 
		{
			Destroy(this.gameObject);
		}
	}

	public bool IsInitialized
	{
		get { return m_Controller != null; }
	}

	/// <summary>
	/// This is where you setup your first product and if the app can receive purchases
	/// </summary>
	public void InitalizePurchasing()
	{
        var Module = StandardPurchasingModule.Instance();

        // The FakeStore supports: no-ui (always succeeding), basic ui (purchase pass/fail), and
        // developer ui (initialization, purchase, failure code setting). These correspond to
        // the FakeStoreUIMode Enum values passed into StandardPurchasingModule.useFakeStoreUIMode.
        Module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;

        ConfigurationBuilder builder = ConfigurationBuilder.Instance(Module);

        m_IsGooglePlayStoreSelected = Application.platform == RuntimePlatform.Android && Module.appStore == AppStore.GooglePlay;
        m_IsCloudMoolahStoreSelected = Application.platform == RuntimePlatform.Android && Module.appStore == AppStore.CloudMoolah;
        m_IsUnityChannelSelected = Application.platform == RuntimePlatform.Android && Module.appStore == AppStore.XiaomiMiPay;

		builder.AddProduct(generalProductID, ProductType.NonConsumable, new IDs() {
            { appleiOSproductID, AppleAppStore.Name },
            { googlePlayProductID, GooglePlay.Name },
            { amazonAppsProductID, AmazonApps.Name },
        });

        if (UnityEngine.Debug.isDebugBuild)
        {
        	builder.Configure<IAmazonConfiguration>().WriteSandboxJSON(builder.products);
        }

        m_IsSamsungAppsStoreSelected = Application.platform == RuntimePlatform.Android && Module.appStore == AppStore.SamsungApps;

        //Create our validator
        string appIdentifier = Application.identifier;

        validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), UnityChannelTangle.Data(), appIdentifier);

        System.Action purchasingInitializationAction = delegate ()
        {
            UnityPurchasing.Initialize(this, builder);
        };

        if (!m_IsUnityChannelSelected)
        {
            if (Logging.IsEnabled) Debug.Log("IAP_MANAGER: Initializing Unity IAP...");

            purchasingInitializationAction();
		}
	}

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        // Overall Purchasing system, configured with products for this application.
        m_Controller = controller;
        // Store specific subsystem, for accessing device-specific store features.

        m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();
        m_SamsungExtensions = extensions.GetExtension<ISamsungAppsExtensions>();
        m_MoolahExtensions = extensions.GetExtension<IMoolahExtension>();
        m_MicrosoftExtensions = extensions.GetExtension<IMicrosoftExtensions>();
        m_UnityChannelExtensions = extensions.GetExtension<IUnityChannelExtensions>();

        m_AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);

        if (OnInitResult != null)
        {
			OnInitResult(true);
        }

        if (Logging.IsEnabled) Debug.Log("IAP_MANAGER: Unity IAP Initialized. Available products: ");
            
    	foreach (var product in controller.products.all)
        {
			if (product.availableToPurchase && Logging.IsEnabled)
			{
	        	Debug.Log(string.Join(" - ",
	            	    new [] {"PRODUCT: ",
	            	            product.metadata.localizedTitle,
	            	            product.metadata.localizedDescription,
	            	            product.metadata.isoCurrencyCode,
	            	            product.metadata.localizedPrice.ToString(),
	            	            product.metadata.localizedPriceString,
	            	            product.transactionID,
	            	            product.receipt}));
			}
        }
    }

	public void BuyNonConsumable()
	{
		BuyProductID(generalProductID);
	}

	// Purchase any product with constant product ID
	void BuyProductID(string productId)
	{
        if (!IsInitialized)
        {
            if (Logging.IsEnabled) Debug.Log("IAP_MANAGAER: Buing product failed - purchasing module not initialized.");
            if (OnTransactionResult != null)
            {
                OnTransactionResult(new PurchaseTransactionState(TransactionStateType.Failed, "Purchase failed. Cannot initalize purchasing module. Check your network connection"));
            }

        }
        else
        {
            // If Purchasing has been initialized ...
            if (m_PurchaseInProgress == true)
            {
                if (OnTransactionResult != null)
                {
                    OnTransactionResult(new PurchaseTransactionState(TransactionStateType.Failed, "Please wait... previous transaction still pending"));
                }

                return;
            }

            // Look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_Controller.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                m_PurchaseInProgress = true;

                // asynchronously.
                m_Controller.InitiatePurchase(product);

                if (Logging.IsEnabled) Debug.Log(string.Format("IAP_MANAGER: Purchasing product asychronously: '{0}'", product.definition.id));
            }
            // Otherwise ...
            else
            {
                if (OnTransactionResult != null)
                {
                    OnTransactionResult(new PurchaseTransactionState(TransactionStateType.Failed, "Purchase failed. Cannot find product with this id: " + productId));
                }
                // ... report the product look-up failure situation  
                if (Logging.IsEnabled) Debug.Log("IAP_MANAGER: Buing product failed - either product is not found or is not available for purchase");
            }
        }
    }


	//This is the nonconsumable price for main menu version button display
	public string NonConsumablePrice()
	{
		string tempPriceString = string.Empty;

		if (IsInitialized) 
		{
			tempPriceString = m_Controller.products.WithID(generalProductID).metadata.localizedPriceString;
			if (Logging.IsEnabled) Debug.Log("IAP_MANAGER: Price fetched. IAP is initialized. Price is: " + tempPriceString);
		} 
		else 
		{
			tempPriceString = string.Empty;
			if (Logging.IsEnabled) Debug.Log("IAP_MANAGER: Price fetched. IAP is not initiated. Setting price to empty string");
		}

		return tempPriceString;
	}

	public decimal NonConsumablePriceDecimal()
	{
		decimal price = 4.99m;
		if (IsInitialized)
		{
			price = m_Controller.products.WithID(generalProductID).metadata.localizedPrice;
			if (Logging.IsEnabled) Debug.Log("IAP_MANAGER: Price fetched. IAP is initialized. Price is: " + price);
		}
		else
		{
			if (Logging.IsEnabled) Debug.Log("IAP_MANAGER: Price fetched. IAP is not initiated. Setting price to 4.99");
		}

		return price;
	}

	public string CurrencyCode()
	{
		string currency_code = "USD";
		if (IsInitialized) {
			currency_code = m_Controller.products.WithID(generalProductID).metadata.isoCurrencyCode.ToUpper();
			if (Logging.IsEnabled) Debug.Log ("IAP_MANAGER: Currency code fetched. IAP is initialized. Code is: " + currency_code);
		} else {
			if (Logging.IsEnabled) Debug.Log ("IAP_MANAGER: IAP is not initiated. Currency code set to USD");
		}

		return currency_code;
	}

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (Logging.IsEnabled) Debug.Log("IAP_MANAGER: Purchase completed for product: " + args.purchasedProduct.definition.id);

        if(Logging.IsEnabled) Debug.Log("IAP_MANAGER: Receipt for purchased product: " + args.purchasedProduct.receipt);

        m_LastTransationID = args.purchasedProduct.transactionID;
        m_LastReceipt = args.purchasedProduct.receipt;
        m_PurchaseInProgress = false;
        // Receipt validation configuration.
        //
        // For more details see: https://docs.unity3d.com/Manual/UnityIAPValidatingReceipts.html

        bool validPurchase = true; // Presume valid for platforms with no R.V.


        // Unity IAP's validation logic is only included on these platforms.

        if (Logging.IsEnabled) Debug.Log("IAP_MANAGER: Validating receipt");

        if (m_IsGooglePlayStoreSelected ||
                (m_IsUnityChannelSelected && m_FetchReceiptPayloadOnPurchase) ||
            Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer ||
            Application.platform == RuntimePlatform.tvOS)
        {
            try
            {
                // On Google Play, result has a single product ID.
                // On Apple stores, result has one entry per product ID in the mixed
                // purchase cart.
                IPurchaseReceipt[] result = validator.Validate(args.purchasedProduct.receipt);
                // For informational purposes, we list the receipt(s)
                if (Logging.IsEnabled) Debug.Log("IAP_MANAGER: Receipt is valid. Contents follows...");
                foreach (IPurchaseReceipt productReceipt in result)
                {
                    if (Logging.IsEnabled) Debug.Log(productReceipt.productID);
                    if (Logging.IsEnabled) Debug.Log(productReceipt.purchaseDate);
                    if (Logging.IsEnabled) Debug.Log(productReceipt.transactionID);

                    GooglePlayReceipt google = productReceipt as GooglePlayReceipt;
                    if (null != google)
                    {
                        if (Logging.IsEnabled) Debug.Log("IAP_MANAGER: GoogleTransactionID: " + google.transactionID + " / GooglePurchaseState: " + google.purchaseState
                            + " / GooglePurchaseToken: " + google.purchaseToken);
                    }
                    else if (m_IsGooglePlayStoreSelected)
                    {
                        if (Logging.IsEnabled) Debug.Log("IAP_MANAGER: GoogleReceipt is null. Are You sandbox testing?");
                    }

                    UnityChannelReceipt unityChannel = productReceipt as UnityChannelReceipt;
                    if (null != unityChannel)
                    {
                        if (Logging.IsEnabled) Debug.Log("IAP_MANAGER: UnityChannel.productID: " + unityChannel.productID);
                        if (Logging.IsEnabled) Debug.Log("IAP_MANAGER: UnityChannel.purchaseDate: " + unityChannel.purchaseDate);
                        if (Logging.IsEnabled) Debug.Log("IAP_MANAGER: UnityChannel.transactionID: " + unityChannel.transactionID);
                    }

                    AppleInAppPurchaseReceipt apple1 = productReceipt as AppleInAppPurchaseReceipt;
                    if (null != apple1)
                    {
                        if (Logging.IsEnabled) Debug.Log("IAP_MANAGER: AppleTransactionID: " + apple1.originalTransactionIdentifier + " / AppleQuantity: " + apple1.quantity);
                    }
                        
                    if(m_IsGooglePlayStoreSelected)
                    {
                        if (productReceipt.productID != googlePlayProductID)
                        {
                            if (Logging.IsEnabled) Debug.Log("IAP_MANAGER: Receipt product ID invalid (on Android)");
                            validPurchase = false;
                        } else
                        {
                            if (Logging.IsEnabled) Debug.Log("IAP_MANAGER: Receipt product ID is valid (on Android)");
                        }
                    }
                }
            }
            catch (IAPSecurityException e)
            {
                if (Logging.IsEnabled) Debug.Log("IAP_MANAGER: Invalid receipt, not unlocking content for reason " + e);
                validPurchase = false;
                return PurchaseProcessingResult.Complete;
            }
        }

        // Always notify the rest of the codebase of a valid purchase
        // In here we will set up our main menu and hud only depending on if we have bought the non consumable
        if (validPurchase)
        {


            if (string.Equals(args.purchasedProduct.definition.id, generalProductID, StringComparison.Ordinal))
            {
                if (Logging.IsEnabled) Debug.Log(string.Format("IAP_MANAGER: ProcessPurchase PASSED. Product: '{0}' purchased", args.purchasedProduct.definition.id));

                PrefsManager.SetFullUnlocked(true, "IOwnThisGame");

                var desc = "fullGameInAppPurchased";
                var evtResult = Analytics.CustomEvent(desc).ToString();
                if (Debug.isDebugBuild || Logging.IsEnabled)  Debug.LogFormat("AnaliticsEvent sent | <color=#D6912AFF>{0}</color> | RESULT: {1}", desc, evtResult);

                if (OnTransactionResult != null)
                {
                    OnTransactionResult(new PurchaseTransactionState(TransactionStateType.Succesful));
                }

                StateHandler_MainMenu mainmenu = FindObjectOfType<StateHandler_MainMenu>();
                StateHandler_Difficulty difficulty = FindObjectOfType<StateHandler_Difficulty>();
                VersionState tempVersion = AppModel.Instance.CurrentVersionState();

                if (mainmenu != null)
                {
                    mainmenu.DisplayState();
                }
                else if (difficulty != null)
                {
                    difficulty.DisplayState(AppModel.Instance.CurrentVersionState());
                }
                else
                {
                    if (Logging.IsEnabled) Debug.Log("IAPManager: Cannot find any StateHandler");
                }

            }
            else
            {
                if (Logging.IsEnabled) Debug.Log(string.Format("IAP_MANAGER: ProcessPurchase FAILED. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));

                if (OnTransactionResult != null)
                {
                    OnTransactionResult(new PurchaseTransactionState(TransactionStateType.Failed, "Purchase failed, product not recognized: " + args.purchasedProduct.definition.id));
                }
            }

        } else if (!validPurchase)
        {
            if (Logging.IsEnabled) Debug.Log("IAP_MANAGER: ProcessPurchase FAILED. Purchase not valid");
            if (OnTransactionResult != null)
            {
                OnTransactionResult(new PurchaseTransactionState(TransactionStateType.Failed, "Purchase failed, receiped validation failed"));
            }
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still
        // saving purchased products to the cloud, and when that save is delayed.
        return PurchaseProcessingResult.Complete;
    }

    // Fire this when a purchase has failed
    public void OnPurchaseFailed(Product item, PurchaseFailureReason failureReason)
	{
		if (OnTransactionResult != null)
        {
            OnTransactionResult (new PurchaseTransactionState(TransactionStateType.Failed, "Purchase failed. Reason: " + failureReason));
		}

		if(Logging.IsEnabled) Debug.Log("IAP_MANAGER: Purchase failed for product: " + item.definition.id + " | reson: " + failureReason);
		m_PurchaseInProgress = false;


    }

    public void OnInitializeFailed (InitializationFailureReason error)
    {
        if (OnInitResult != null)
        {
			OnInitResult (false);
        }

        if(Logging.IsEnabled) Debug.Log("Billing failed to initialize!");

        switch (error)
        {
	        case InitializationFailureReason.AppNotKnown:
		        if(Logging.IsEnabled) Debug.LogWarning("Is your App correctly uploaded on the relevant publisher console?");
		        break;
	        case InitializationFailureReason.PurchasingUnavailable:
		        // Ask the user if billing is disabled in device settings.
		        if(Logging.IsEnabled) Debug.Log("Billing disabled!");
		        break;
	        case InitializationFailureReason.NoProductsAvailable:
		        // Developer configuration error; check product metadata.
		        if(Logging.IsEnabled) Debug.Log("No products available for purchase!");
		        break;
        }
    }

    private void OnTransactionsRestored(bool success)
    {
        string tempString = string.Empty;

        if (success)
        {
            tempString = "Transaction Restoration finished with succes";
            if (OnTransactionResult != null)
            {
                OnTransactionResult(new PurchaseTransactionState(TransactionStateType.Restored, tempString));
            }
        }
        else
        {
            tempString = "Transaction Restoration finished without succes";
            if (OnTransactionResult != null)
            {
                OnTransactionResult(new PurchaseTransactionState(TransactionStateType.Failed, tempString));
            }
        }

        if (Logging.IsEnabled) Debug.Log("IAP_MANAGER: " + tempString);
    }

    private void OnDeferred(Product item)
    {
        if (OnTransactionResult != null)
        {
			OnTransactionResult(new PurchaseTransactionState(TransactionStateType.Deferred, "Waiting for parent approval"));
        }

        if (Logging.IsEnabled) Debug.Log("IAP_MANAGER: Purchase deferred ('Ask to buy') for product: " + item.definition.id);
    }

    // Restoraton only neccessary for iOS, tvOS, Android (CloudMoolah, SamsungApps), WSA Platforms 
    private bool NeedRestoreButton()
    {
        return Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.tvOS ||
            Application.platform == RuntimePlatform.WSAPlayerX86 ||
            Application.platform == RuntimePlatform.WSAPlayerX64 ||
            Application.platform == RuntimePlatform.WSAPlayerARM ||
            m_IsSamsungAppsStoreSelected ||
            m_IsCloudMoolahStoreSelected;
    }

    // Restore purchases, currently sends result mainly with logging
    public void RestorePurchases()
    {
        if (!IsInitialized)
        {
            if (Logging.IsEnabled) Debug.Log("IAP_MANAGER: RestorePurchases FAIL. Not initialized.");
            if (OnTransactionResult != null)
            {
                OnTransactionResult(new PurchaseTransactionState(TransactionStateType.Failed, "Restoring Purchases failed - purchasing module not initialized"));
            }
        }
        // If we are running on an Android device ...
        else if (m_IsSamsungAppsStoreSelected)
        {
            // Begin the asynchronous process of restoring purchases.
            if (Logging.IsEnabled) Debug.Log("IAP_MANAGER: RestorePurchases started ...");

            //Expose extensions, this call is asynchronous and result expected in OnTransactionsRestored
            m_SamsungExtensions.RestoreTransactions(OnTransactionsRestored);
        }
        else if (Application.platform == RuntimePlatform.WSAPlayerX86 ||
                    Application.platform == RuntimePlatform.WSAPlayerX64 ||
                    Application.platform == RuntimePlatform.WSAPlayerARM)
        {
            if (Logging.IsEnabled) Debug.Log("IAP_MANAGER: RestorePurchases started ...");

            m_MicrosoftExtensions.RestoreTransactions();
        }

        else if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer ||
            Application.platform == RuntimePlatform.tvOS)
        {

            if (Logging.IsEnabled) Debug.Log("IAP_MANAGER: RestorePurchases started ...");

            //Expose extensions, this call is asynchronous and result expected in OnTransactionsRestored
            m_AppleExtensions.RestoreTransactions(OnTransactionsRestored);
        }
        else
        {
            if(Logging.IsEnabled) Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current platform = " + Application.platform);
            if (OnTransactionResult != null)
            {
                OnTransactionResult(new PurchaseTransactionState(TransactionStateType.Failed, "Restoring purchases not supported on this platform"));
            }
        }
    }

    //Just a debug function
    void LogProductDefinitions()
    {
        var products = m_Controller.products.all;
        foreach (var product in products)
        {
            if (Logging.IsEnabled) Debug.Log(string.Format("id: {0}\nstore-specific id: {1}\ntype: {2}\nenabled: {3}\n", product.definition.id,
                product.definition.storeSpecificId,
                product.definition.type.ToString(),
                product.definition.enabled ? "enabled" : "disabled"));
        }
    }
}
