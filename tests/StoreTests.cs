/*
 * Boots the store scenes and checks the full-version page, its prices and promotion, and the
 * purchase flow against whatever store UnityPurchasing.Store holds. Each test sets that store or
 * the remote settings before opening a scene, then taps through it and reads labels, analytics
 * events and the version state. HeldStore keeps a purchase pending until Answer is called.
 * NoFaults ends each test and allows only the discount report among logged exceptions.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using Xunit;
using static StoreScenes;

public class StoreTests
{
	// A test-only store that holds the purchase and later passes it to the stand-in's own store.

	class HeldStore : IStore
	{
		/// <summary>
		/// The field takes the store that is current when the HeldStore is made, so it has to be
		/// made before UnityPurchasing.Store is replaced with it.
		/// </summary>
		readonly IStore standIn = UnityPurchasing.Store;
		Action answer;
		/// <summary>
		/// The purchase isn't passed on yet; Answer later forwards it with the same product and
		/// listener.
		/// </summary>
		public void Purchase(Product product, IStoreListener listener) { answer = () => standIn.Purchase(product, listener); }
		public void Answer() { answer(); }
	}

	// Script faults land in Engine.Exceptions; only the game's own out-of-range discount report is expected.
	static void NoFaults() { Assert.All(Engine.Exceptions, e => Assert.StartsWith("Discount value cannot be set to: ", e.Message)); }
	static bool Sent(string name) { return Analytics.Events.Any(e => e.Key == name); }
	static bool Playing(AudioClip clip) { return SoundManager.Instance.sfxChannels.Any(s => s.clip == clip && s.isPlaying); }
	static bool Shown(string name) { return GameObject.Find(name).GetComponent<Animator>().TriggerLog.Contains("show"); }

	static void OpenAbout()
	{
		Engine.LoadSceneNow(About);
		Engine.Run(3f, 0.05f);
	}

	[Fact]
	public void AboutPageRevealsWithSoundsWritesProposedShowsThePriceAndBackGoesToTheMenu()
	{
		Boot();
		Engine.LoadSceneNow(About);
		Assert.True(Engine.RunUntil(() => Sent("fullVersionInfoOpened"), 1f, 0.05f));
		Assert.True(Engine.RunUntil(() => Screens[1].TriggerLog.Contains("show"), 1f, 0.05f));
		Assert.Single(SoundManager.Instance.sfxChannels, s => s.clip == ScreenSound);	// the second screen's sound is held back by its 0.4 s cool-down
		foreach (AudioClip clip in new[] { ScreenSound, FeatureSound, ButtonSound })
		{
			// The clips are awaited in turn, up to 4 s each, and the clip name is the failure
			// message.
			Assert.True(Engine.RunUntil(() => Playing(clip), 4f, 0.05f), clip.name);
		}
		Assert.All(Screens, a => Assert.Contains("show", a.TriggerLog));
		Assert.All(Icons, i => Assert.Equal(1f, i.color.a));
		// A feature text is fully written once its visible characters reach its length.
		Assert.All(Features, f => Assert.Equal(f.text.Length, f.maxVisibleCharacters));
		Assert.True(PrefsManager.GetFullUnlockProposed());
		Assert.Equal("$2.99", Text("ShortPriceLabel"));
		Assert.Null(GameObject.Find("FullPrice"));
		Assert.True(Shown("Buy"));

		Tap("Back");
		Assert.Equal(Menu, Engine.ActiveSceneName);
		NoFaults();
	}

	[Fact]
	public void APromotionShowsTheDiscountedStorePriceAndBackGoesToLoadingAfterTryAgain()
	{
		// Boot runs this action with the purchasing settings, so the store reports a price of 600
		// in yen.
		Boot(() => { UnityPurchasing.IsoCurrencyCode = "JPY"; UnityPurchasing.LocalizedPrice = 600m; });
		RemoteSettings.Set("PROMO_IS_ENABLED", true);
		// For a 100% setting the asserts expect 40% off and a pre-discount price of 1000, which
		// matches 600 / (1 - 0.40).
		RemoteSettings.Set("PROMO_PERCENTAGE_OFF_VALUE", 100);
		RemoteSettings.Set("PROMO_REASON_TEXT", "SPRING SALE");
		PrefsManager.SetReviewGiven(true);
		Camera2D();
		GameObject tryAgain = Button("TryAgain", 0f);
		// The button gets its script and is only then activated, so its start runs with the
		// settings above.
		tryAgain.AddComponent<ButtonTryAgain>();
		tryAgain.SetActive(true);
		Engine.Frame();
		Tap("TryAgain");
		Assert.Equal(About, Engine.ActiveSceneName);
		Engine.Run(3f, 0.05f);

		Assert.Null(GameObject.Find("ShortPrice"));
		Assert.Equal("¥600", Text("PostDiscountPrice"));
		Assert.Equal("¥1000", Text("PreDiscountPrice"));
		Assert.Equal("— 40%", Text("DiscountValue"));
		Assert.Equal("SPRING SALE", Text("PromoReason"));
		Assert.Equal("Limited Time Only", Text("PromoExpiery"));
		Tap("Back");
		// Having arrived through TryAgain, Back leads to the loading scene instead of the menu.
		Assert.Equal("01h_LoadingScene", Engine.ActiveSceneName);
		NoFaults();
	}

	[Fact]
	public void WhenTheStoreCannotStartThePageHasNoPriceAndBuyingFails()
	{
		Boot(() => UnityPurchasing.InitFailure = InitializationFailureReason.PurchasingUnavailable);
		OpenAbout();
		Assert.Equal("Can't get price info\nCheck network connection", Text("ShortPriceLabel"));
		Tap("Buy");
		Assert.Equal("error", Text("BuyMain"));
		Assert.Equal("Purchase failed. Cannot initalize purchasing module. Check your network connection", Text("BuyError"));
		NoFaults();
	}

	[Fact]
	public void BuyingFromTheStandInStoreIsNotPaidAndTheGameStaysFree()
	{
		Boot();
		OpenAbout();
		Tap("Buy");
		Assert.True(Sent("purchaseButtonClicked"));
		Assert.Equal("error", Text("BuyMain"));
		Assert.Equal("Purchase failed. Reason: PaymentDeclined", Text("BuyError"));
		Engine.Run(3f, 0.05f);
		Assert.Equal("GET NOW", Text("BuyMain"));
		Assert.Equal("", Text("BuyError"));
		Assert.Equal(VersionState.FreeNoReview, AppModel.Instance.CurrentVersionState());
		Assert.False(Sent("fullGameInAppPurchased"));
		NoFaults();
	}

	[Fact]
	public void ASecondPurchaseWhileTheFirstIsPendingIsRefused()
	{
		Boot();
		HeldStore store = new HeldStore();
		UnityPurchasing.Store = store;
		OpenAbout();
		Tap("Buy");
		// The held purchase leaves the button working with its collider off, so it can't be tapped
		// again on this page.
		Assert.Equal("working...", Text("BuyMain"));
		Assert.False(GameObject.Find("Buy").GetComponent<BoxCollider2D>().enabled);

		Tap("Back");
		// Reopening the page builds a new Buy button, and the pending purchase is still refused
		// there.
		Tap("AboutFullButton");
		Engine.Run(3f, 0.05f);
		Tap("Buy");
		Assert.Equal("error", Text("BuyMain"));
		Assert.Equal("Please wait... previous transaction still pending", Text("BuyError"));

		store.Answer();
		// Answering forwards to the store taken at construction, and its decline reaches the
		// reopened page's label.
		Assert.Equal("Purchase failed. Reason: PaymentDeclined", Text("BuyError"));
		Assert.Equal(VersionState.FreeNoReview, AppModel.Instance.CurrentVersionState());
		NoFaults();
	}

	[Fact]
	public void APayingStoreUnlocksTheFullGame()
	{
		Boot();
		RemoteSettings.Set("PROMO_IS_ENABLED", true);
		RemoteSettings.Set("PROMO_PERCENTAGE_OFF_VALUE", 30);
		Engine.LoadSceneNow(Difficulty);
		Engine.Frame();
		Assert.True(GameObject.Find("Challenge").GetComponent<UnLockableButton>().isLocked);
		// The free version lists three modules, and the purchase below raises that to twelve.
		Assert.Equal(3, ModuleDefinitions.ModuleListForVersionState(false).Count);
		Tap("Challenge");
		Assert.Equal(About, Engine.ActiveSceneName);
		// The paying store goes in after the page opens but before its 3 s run, and the Buy tap
		// below uses it.
		UnityPurchasing.Store = new PayingStore();
		Engine.Run(3f, 0.05f);

		Tap("Buy");
		Assert.Equal("success", Text("BuyMain"));
		Assert.True(Sent("fullGameInAppPurchased"));
		Assert.Equal(VersionState.FullUnlocked, AppModel.Instance.CurrentVersionState());
		Engine.Run(3f, 0.05f);
		Assert.Equal(Menu, Engine.ActiveSceneName);
		Assert.Null(GameObject.Find("AboutFullButton"));
		Engine.Run(2f, 0.05f);
		// With the game bought, the sale badge stays hidden even though the promotion is on.
		Assert.False(Shown("SaleBadge"));
		Assert.Equal(12, ModuleDefinitions.ModuleListForVersionState(false).Count);

		Engine.LoadSceneNow(Difficulty);
		Engine.Frame();
		Assert.All(new[] { "Challenge", "Expert", "Custom" }, n => Assert.False(GameObject.Find(n).GetComponent<StandardButton>().isLocked));
		NoFaults();
	}

	[Fact]
	public void TheSaleBadgeShowsThePromotionPercentageWithinOneToNinetyNine()
	{
		Boot();
		RemoteSettings.Set("PROMO_IS_ENABLED", true);
		// A setting of 150 is shown as 40, the same value the promotion test gets for 100.
		foreach ((int value, string shown) in new[] { (25, "25"), (150, "40") })
		{
			RemoteSettings.Set("PROMO_PERCENTAGE_OFF_VALUE", value);
			Engine.LoadSceneNow(Menu);
			Engine.Frame();
			Assert.Equal("-<size=120%>" + shown + "</size><size=80%>%</size>", Text("SaleLabel"));
			Assert.False(Shown("SaleBadge"));
			// The badge isn't shown one frame in, but it is within 1.3 s.
			Engine.Run(1.3f, 0.05f);
			Assert.True(Shown("SaleBadge"));
		}
		RemoteSettings.Set("PROMO_IS_ENABLED", false);
		Engine.LoadSceneNow(Menu);
		Engine.Run(1.3f, 0.05f);
		Assert.False(Shown("SaleBadge"));
		NoFaults();
	}

	[Fact]
	public void TheRestoreButtonRemovesItselfAndRestoreIsNotSupportedOnTheDesktop()
	{
		Boot();
		GameObject button = new GameObject("Restore");
		// The object stays inactive while its fields are set, because Unity holds back Awake and
		// OnEnable until activation.
		button.SetActive(false);
		RestorePurchaseButton restore = button.AddComponent<RestorePurchaseButton>();
		restore.fullVersionLabel = new GameObject("FullVersionLabel");
		restore.myLabel = button.AddComponent<TMPro.TextMeshProUGUI>();
		restore.errorLabel = new GameObject("RestoreError").AddComponent<TMPro.TextMeshProUGUI>();
		button.SetActive(true);
		Engine.Frame();
		// Unity's == treats destroyed objects as null, so this checks that the button and both
		// labels were destroyed.
		Assert.True(button == null && restore.fullVersionLabel == null && restore.errorLabel == null);

		PurchaseTransactionState result = null;
		IAP_Manager.Instance.OnTransactionResult += s => result = s;
		IAP_Manager.Instance.RestorePurchases();
		// The result arrives through OnTransactionResult before RestorePurchases returns.
		Assert.Equal(TransactionStateType.Failed, result.StateType);
		Assert.Equal("Restoring purchases not supported on this platform", result.UserFriendlyMessage);
		NoFaults();
	}
}
