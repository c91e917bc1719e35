/*
 * Tests for the screens after a round and for the rating prompts. Each test starts with Fresh and
 * seeds PrefsManager values. It then records a won or lost round, loads the Win, Lose or
 * Difficulty scene, and drives time with Engine.Run or Engine.Frame while tapping named controls.
 * Assertions read back shown strings, sprite names, animator trigger logs, stored preferences, the
 * analytics event list, opened URLs and the active scene name. Expected localized text is built
 * from the same keys, with #NUMBER# and #NAME# replaced by hand. Steps within a test depend on
 * each other, because stored counters and flags carry forward from one step to the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using Xunit;
using static AfterRound;

public class AfterRoundTests
{
	/// <summary>
	/// Counts every recorded analytics event with this key, so repeated sends of one event give a
	/// count above one.
	/// </summary>
	static int Count(string evt) { return Analytics.Events.Count(e => e.Key == evt); }
	/// <summary>
	/// Needs both the popup's isVisible flag and its Body object active in the hierarchy, so a set
	/// flag with an inactive body does not count as shown.
	/// </summary>
	static bool Shown(string popup) { return Popup(popup).isVisible && O(popup + "Body").activeInHierarchy; }

	[Fact]
	public void WinScreenShowsTimeNewRecordDifficultyNewspaperAndTotals()
	{
		Fresh();
		PrefsManager.SetTotalLostCivilians(40);
		// A Challenge win of 83.5 s with 240 saved and the flag true. No best time is stored yet,
		// so this run sets the record.
		Won(TimeDifficulty.Challenge, true, 83.5f, 240);
		Load(Win, 1f);
		Assert.False(O("NewBestSign").activeInHierarchy);
		// The NewBestSign is still hidden right after the load and appears only once two more
		// seconds have run.
		Engine.Run(2f, 0.05f);
		Assert.True(O("NewBestSign").activeInHierarchy);
		Assert.Equal(83.5f, PrefsManager.GetBestTime(TimeDifficulty.Challenge));
		// 83.5 s formats as minutes, seconds and milliseconds: 1 min, 23 s and 500 ms give
		// 01:23.500.
		Assert.Equal("01:23.500", T("TimeValue"));
		Assert.Equal(Lang("1_MENU_DIFFICULTY_CHALLENGE"), T("DifficultyValue"));
		Assert.Equal("challenge", Img("DifficultyIcon").name);
		// The newspaper date is the day after today, in the current culture's long date pattern.
		Assert.Equal(DateTime.Now.AddDays(1).ToString("D"), T("Date"));
		Assert.Equal("foto_win_shop", Img("Photo").name);
		// With no user name stored, #NAME# takes the localized generic hero name.
		string hero = Lang("4_WIN_SCREEN_HERO_GENERIC_NAME");
		Assert.Equal(Lang("5_VENUE_SMALL_MALL_SUCCESS_TITLE").Replace("#NUMBER#", "240").Replace("#NAME#", hero), T("Title"));
		Assert.Equal(Lang("5_VENUE_SMALL_MALL_SUCCESS_BODY").Replace("#NUMBER#", "240").Replace("#NAME#", hero), T("Body"));
		Assert.Equal("240", T("Saved"));
		Assert.Equal("40", T("Lost"));
		Assert.Equal("01:23.500", T("BestChallenge"));
		Assert.Equal(" — — — — — —", T("BestNormal"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void NoNewRecordForASlowerOrUnrankedGameAndTheStoryNamesThePlayer()
	{
		Fresh();
		// The stored Expert best of 60 s beats the 75 s win below, so the record stays at 60 and
		// no sign shows.
		PrefsManager.SetBestTime(TimeDifficulty.Expert, 60f);
		PrefsManager.SetUserName("Ada");
		Won(TimeDifficulty.Expert, true, 75f, 10);
		Load(Win, 3f);
		Assert.Equal(60f, PrefsManager.GetBestTime(TimeDifficulty.Expert));
		Assert.False(O("NewBestSign").activeInHierarchy);
		Assert.Equal("expert", Img("DifficultyIcon").name);
		Assert.Equal(Lang("5_VENUE_SMALL_MALL_SUCCESS_TITLE").Replace("#NUMBER#", "10").Replace("#NAME#", "Ada"), T("Title"));
		UnityEngine.UI.InputField input = O("NameInput").GetComponent<UnityEngine.UI.InputField>();
		Assert.True(input.gameObject.activeInHierarchy && O("EnterName").activeInHierarchy);
		// Typing is played by setting text and then invoking both events. The body is rebuilt with
		// the new name, and the name is stored.
		input.text = "Bo"; // the player types a name
		input.onValueChanged.Invoke(input.text);
		input.onEndEdit.Invoke(input.text);
		Assert.Equal(Lang("5_VENUE_SMALL_MALL_SUCCESS_BODY").Replace("#NUMBER#", "10").Replace("#NAME#", "Bo"), T("Body"));
		Assert.True(input.gameObject.activeInHierarchy);
		Assert.Equal("Bo", PrefsManager.GetUserName());

		Fresh();
		// With the flag false the win counts as custom: no best time is stored for Normal, and
		// both the label and the icon read custom.
		Won(TimeDifficulty.Normal, false, 30f, 10);
		Load(Win, 3f);
		Assert.Equal(0f, PrefsManager.GetBestTime(TimeDifficulty.Normal));
		Assert.False(O("NewBestSign").activeInHierarchy);
		Assert.Equal(Lang("1_MENU_DIFFICULTY_CUSTOM"), T("DifficultyValue"));
		Assert.Equal("custom", Img("DifficultyIcon").name);
	}

	[Fact]
	public void LoseScreenCountsTheDeadShowsQuoteAndNewsThenPlaysItsSequence()
	{
		Fresh();
		// 30 lost before plus 120 lost in this round gives the 150 checked after the Lose load.
		PrefsManager.SetTotalLostCivilians(30);
		Lost(120);
		Load(Lose, 1f);
		Assert.Equal(150, PrefsManager.GetTotalLostCivilians());
		// Reads LoseQuote's private quotes list by reflection. Each entry pairs a localization key
		// at index 0 with an author at index 1. Single finds the one entry whose translated text
		// is on screen, so its author can be compared.
		var quotes = (List<string[]>)typeof(LoseQuote).GetField("quotes", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(O("LoseQuote").GetComponent<LoseQuote>());
		Assert.Equal(quotes.Single(q => Lang(q[0]) == T("Quote"))[1], T("Author"));
		Assert.Equal(DateTime.Now.AddDays(1).ToString("D"), T("Date"));
		Assert.Equal("foto_expl_buildings", Img("Photo").name);
		Assert.Equal(Lang("3_LOSE_SCREEN_NEWS_TITLE").Replace("#NUMBER#", "120"), T("Title"));
		Assert.Equal(Lang("3_LOSE_SCREEN_NEWS_BODY").Replace("#NUMBER#", "120"), T("Body"));
		Func<string, float> alpha = n => O(n).GetComponent<TMPro.TextMeshProUGUI>().color.a;
		Animator quoteAnim = O("QuoteAnimator").GetComponent<Animator>(), news = O("Newspaper").GetComponent<Animator>();
		AudioSource music = SoundManager.Instance.musicSource;
		// Each Run moves the sequence on. After 0.5 s the author has faded in. After 1.5 s the
		// quote has moved up and the newspaper has appeared, with the music still silent. After
		// 2.5 s LoseMusic plays. After 3.5 s TryAgain and BackToMain sit on layer 10 instead of 5.
		Assert.True(alpha("Quote") > 0f && alpha("Author") == 0f);
		Engine.Run(0.5f, 0.05f);
		Assert.True(alpha("Author") > 0f);
		Assert.Empty(quoteAnim.TriggerLog);
		Engine.Run(1f, 0.05f);
		Assert.Contains("moveUp", quoteAnim.TriggerLog);
		Assert.Contains("appear", news.TriggerLog);
		Assert.False(music.isPlaying);
		Engine.Run(1f, 0.05f);
		Assert.True(music.isPlaying && music.clip.name == "LoseMusic");
		Assert.Equal(5, O("TryAgain").layer);
		Engine.Run(1f, 0.05f);
		Assert.Equal(10, O("TryAgain").layer);
		Assert.Equal(10, O("BackToMain").layer);
	}

	[Fact]
	public void LoseSkipPanelShowsTheWholeSequenceAtOnce()
	{
		Fresh();
		Lost(5);
		Load(Lose, 0.2f);
		// Tapping the skip panel hides it and jumps straight to the end state: one moveUp, the
		// newspaper shown, music playing and TryAgain on layer 10.
		Tap("SkipPanel");
		Assert.False(O("SkipPanel").activeInHierarchy);
		Assert.Equal(new[] { "moveUp" }, O("QuoteAnimator").GetComponent<Animator>().TriggerLog);
		Assert.Contains("appear", O("Newspaper").GetComponent<Animator>().TriggerLog);
		Assert.True(SoundManager.Instance.musicSource.isPlaying);
		Assert.Equal(10, O("TryAgain").layer);
		Engine.Run(5f, 0.05f);
		// The timed sequence does not replay after a skip: five more seconds still leave a single
		// moveUp.
		Assert.Single(O("QuoteAnimator").GetComponent<Animator>().TriggerLog);
	}

	[Fact]
	public void TryAgainCountsTheGameAndReplaysIt()
	{
		Fresh();
		// From 4 games, TryAgain counts a fifth and sends gameStarted with gameNumber 5 and the
		// Normal module difficulty before loading the loading scene.
		PrefsManager.SetTotalGamesStartedCount(4);
		Won(TimeDifficulty.Normal, true, 50f, 10);
		Load(Win, 0.5f);
		Tap("TryAgain");
		Assert.Equal(5, PrefsManager.GetTotalGamesStartedCount());
		var evt = Analytics.Events.Single(e => e.Key == "gameStarted").Value;
		Assert.Equal(5, evt["gameNumber"]);
		Assert.Equal("Normal", evt["moduleDifficulty"]);
		Assert.Equal("01h_LoadingScene", Engine.ActiveSceneName);
	}

	[Fact]
	public void TryAgainProposesTheFullVersionOnceAfterAReview()
	{
		// Runs once with the full-version offer not yet made and once with it made. With the
		// review flag set, TryAgain goes to the about page and sets fullUnlockJustProposed only
		// while the offer is still unmade.
		foreach (bool proposed in new[] { false, true })
		{
			Fresh();
			PrefsManager.SetReviewGiven(true);
			PrefsManager.SetFullUnlockProposed(proposed); // the about page writes it once shown
			Load(Win, 0.5f);
			Tap("TryAgain");
			Assert.Equal(proposed ? "01h_LoadingScene" : "01i_AboutFull", Engine.ActiveSceneName);
			Assert.Equal(!proposed, AppState.Instance.fullUnlockJustProposed);
		}
	}

	[Fact]
	public void RateUsButtonOpensThePopupWhoseReviewUnlocksTwoModules()
	{
		Fresh(RuntimePlatform.Android);
		// Four wins with the last ask at three keep the button visible but the popup closed on
		// load.
		PrefsManager.SetTotalGamesWonCount(4);
		PrefsManager.SetLastReviewAskWonCount(3);
		Load(Difficulty, 0.5f);
		Assert.True(O("RateUsButton").activeInHierarchy);
		Assert.False(Shown("RateForReward"));
		Tap("RateUsButton");
		Assert.True(Shown("RateForReward") && !Shown("RateWithout"));
		Assert.True(O("RateForReward").GetComponent<Animator>().GetBool("showPopup"));
		Assert.Equal(1, Count("ratingPopupOpenedByUser"));
		Tap("RateForRewardLater");
		Assert.False(Popup("RateForReward").isVisible);
		Assert.Equal(1, Count("ratingPopupClosedByUser"));
		O("RateForReward").SendMessage("DisablePopup"); // the closing clip's event
		Tap("RateUsButton");
		// Yes swaps the button row for the reward section. Give then stores the flag, counts
		// reviewGiven once and opens AppModel's store URL.
		Tap("RateForRewardYes");
		Assert.False(O("RateForRewardButtons").activeInHierarchy);
		Assert.True(O("RateForRewardA").activeInHierarchy);
		Tap("RateForRewardGive");
		Assert.True(PrefsManager.GetReviewGiven());
		Assert.Equal(1, Count("reviewGiven"));
		Assert.Equal(AppModel.Instance.ReviewURL(), Application.OpenedURLs.Last());
		Assert.Equal(VersionState.FreeWithReview, AppModel.Instance.CurrentVersionState());
		// After the rating, the free module list has five paths in this order: types 7, 9, 12, 6
		// and 10.
		var free = ModuleDefinitions.ModuleListForVersionState(false).Select(m => m.LoadPath).ToArray();
		Assert.Equal(new[] { 7, 9, 12, 6, 10 }.Select(i => "_Prefabs/ModuleType" + i), free);
		// Regaining focus after the store page closes the popup and hides the button, without a
		// second ratingPopupClosedByUser event.
		Engine.ApplicationFocus(true); // back from the store page
		Engine.Frame(0.05f);
		Assert.False(Popup("RateForReward").isVisible);
		Assert.False(O("RateUsButton").activeInHierarchy);
		Assert.Equal(1, Count("ratingPopupClosedByUser"));
	}

	[Fact]
	public void RateUsShowsOnlyAfterAWinOnPhonesAndOpensOnTheFirstThreeWinsThenEveryFourth()
	{
		Fresh(RuntimePlatform.Android);
		Load(Difficulty, 0.2f);
		Assert.False(O("RateUsButton").activeInHierarchy);
		var opened = new List<int>();
		// Over nine wins on Android the popup auto-opens after wins 1, 2, 3, 5 and 9. That makes
		// five ratingPopupAutoOpened events and leaves the last ask at 9.
		for (int won = 1; won <= 9; won++)
		{
			Won(TimeDifficulty.Normal, true, 50f, 10);
			Load(Difficulty, 0.2f);
			Assert.True(O("RateUsButton").activeInHierarchy);
			if (Shown("RateForReward")) opened.Add(won);
		}
		Assert.Equal(new[] { 1, 2, 3, 5, 9 }, opened);
		Assert.Equal(5, Count("ratingPopupAutoOpened"));
		Assert.Equal(9, PrefsManager.GetLastReviewAskWonCount());
		// A load with no new win since the last ask does not reopen the popup.
		Load(Difficulty, 0.2f);
		Assert.False(Shown("RateForReward"));

		Fresh(); // a desktop player has no review system
		Won(TimeDifficulty.Normal, true, 50f, 10);
		Load(Difficulty, 0.2f);
		Assert.False(O("RateUsButton").activeInHierarchy);
	}

	[Fact]
	public void WinScreenOpensTheRewardPopupAndAJustGivenReviewSkipsTheFullVersionOffer()
	{
		Fresh(RuntimePlatform.Android);
		Won(TimeDifficulty.Normal, true, 50f, 10);
		Load(Win, 0.5f);
		// The first win opens the reward popup on the win screen itself and stores 1 as the last
		// ask.
		Assert.True(Shown("RateForReward"));
		Assert.Equal(1, Count("ratingPopupAutoOpened"));
		Assert.Equal(1, PrefsManager.GetLastReviewAskWonCount());
		Tap("RateForRewardYes");
		Tap("RateForRewardGive");
		// After the store round trip reviewJustGiven is set, so TryAgain skips the about page and
		// clears the flag.
		Engine.ApplicationFocus(true);
		Engine.Frame(0.05f);
		Assert.False(Popup("RateForReward").isVisible);
		Assert.True(AppState.Instance.reviewJustGiven);
		Tap("TryAgain");
		Assert.Equal("01h_LoadingScene", Engine.ActiveSceneName);
		Assert.False(AppState.Instance.reviewJustGiven);

		Fresh(RuntimePlatform.Android); // the fourth win opens nothing
		// Won count and last ask both at 3 make the coming win the fourth, which is absent from
		// the 1, 2, 3, 5, 9 pattern.
		PrefsManager.SetTotalGamesWonCount(3);
		PrefsManager.SetLastReviewAskWonCount(3);
		Won(TimeDifficulty.Normal, true, 50f, 10);
		Load(Win, 0.5f);
		Assert.False(Shown("RateForReward"));
	}

	[Fact]
	public void OnTheFullVersionOnlyThePopupWithoutRewardOpens()
	{
		Fresh(RuntimePlatform.Android);
		UnityPurchasing.Store = new PayingStore();
		new GameObject("IAP_Manager").AddComponent<IAP_Manager>();
		IAP_Manager.Instance.BuyNonConsumable();
		Assert.Equal(VersionState.FullUnlocked, AppModel.Instance.CurrentVersionState());
		Won(TimeDifficulty.Normal, true, 50f, 10);
		Load(Win, 0.5f);
		Assert.False(Shown("RateForReward"));
		// On the full version neither popup opens by itself, and the button opens only the variant
		// without a reward.
		Load(Difficulty, 0.5f);
		Assert.False(Shown("RateForReward") || Shown("RateWithout"));
		Tap("RateUsButton");
		Assert.True(Shown("RateWithout"));
		Assert.False(Shown("RateForReward"));
	}

	[Fact]
	public void ShareSendsTheEventAndOpensTheStorysShareAddress()
	{
		Fresh();
		Won(TimeDifficulty.Normal, true, 50f, 77);
		Load(Win, 2f);
		Tap("Share");
		Assert.Equal(1, Count("facebookShareClicked"));
		// Exactly one URL is opened. The title and body are escaped with Uri.EscapeDataString and
		// sit between & separators, and the URL carries the photo's file name.
		string url = Application.OpenedURLs.Single();
		Assert.StartsWith("https://www.facebook.com/dialog/feed?", url);
		Assert.Contains("&name=" + Uri.EscapeDataString(T("Title")) + "&", url);
		Assert.Contains("&description=" + Uri.EscapeDataString(T("Body")) + "&", url);
		Assert.Contains("foto_win_shop.png", url);
	}
}
