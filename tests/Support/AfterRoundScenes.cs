// The host's part after a round: the state a round leaves, the scenes 03a_Win and 03b_Lose, and the
// difficulty screen's rating button with its popups, holding only what the scripts look up.
using System;
using System.Linq;
using SmartLocalization;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Builds the win, lose and difficulty scenes from scratch for the engine, and adds helpers that
/// set a round's outcome, find objects by name and tap them.
/// </summary>
public static class AfterRound
{
	/// <summary>
	/// This is the layer for every tappable object; the camera's TouchInput2D mask is 1 &lt;&lt; 10
	/// = 1024, so this is the only layer in it.
	/// </summary>
	const int UI = 10;
	public const string Win = "03a_Win", Lose = "03b_Lose", Difficulty = "01c_DifficultySelect";

	/// <summary>A fresh player with the persistent sound manager, as the first scene leaves it.</summary>
	public static void Fresh(RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
	{
		Host.Fresh();
		Application.platform = platform;
		// The sound manager gets four effect channels and one music source, all built as its
		// children.
		SoundManager s = Go("SoundManager").AddComponent<SoundManager>();
		s.sfxChannels = Enumerable.Range(0, 4).Select(i => Go("Sfx" + i, s.transform).AddComponent<AudioSource>()).ToArray();
		s.musicSource = Go("Music", s.transform).AddComponent<AudioSource>();
		Engine.RegisterScene(Win, BuildWin);
		Engine.RegisterScene(Lose, BuildLose);
		Engine.RegisterScene(Difficulty, BuildDifficulty);
		// Registers the two image names that Mall's venue carries, each under VenueImages/.
		foreach (string img in new[] { "foto_win_shop", "foto_expl_buildings" }) Engine.RegisterAsset("VenueImages/" + img, new Sprite(img));
	}

	/// <summary>What a won round writes (ModulesManager, DefuseTimer, StartingStory's venue).</summary>
	public static void Won(TimeDifficulty td, bool ranked, float time, int saved)
	{
		AppState s = AppState.Instance;
		// timeToSpare is always set to 42, whatever the round; the other fields come from the
		// arguments.
		s.currentTimeDifficulty = td; s.isRankedGame = ranked; s.lastDefuseTime = time; s.savedOrKilledCivilians = saved; s.timeToSpare = 42;
		s.currentVenue = Mall();
		// The won count and the saved total are added to, not set, so calling Won twice with saved
		// 5 adds two wins and 10 saved.
		PrefsManager.SetTotalGamesWonCount(PrefsManager.GetTotalGamesWonCount() + 1);
		PrefsManager.SetTotalSavedCivilians(PrefsManager.GetTotalSavedCivilians() + saved);
	}

	/// <summary>What a lost round writes (OverlayBehaviour, StartingStory's venue).</summary>
	public static void Lost(int killed)
	{
		// Only the casualty count and the venue change; unlike Won, no totals are written.
		AppState.Instance.savedOrKilledCivilians = killed;
		AppState.Instance.currentVenue = Mall();
	}

	static Venue Mall() { return new Venue("SMALL_MALL", TimeDifficulty.Normal, 100, 300, true, 3, 19, "foto_win_shop", "foto_expl_buildings"); }

	public static void Load(string scene, float seconds)
	{
		Engine.LoadSceneNow(scene);
		// The scene runs for the given seconds in 0.05 s frames, so Load(Win, 1f) steps about
		// twenty frames.
		Engine.Run(seconds, 0.05f);
	}

	/// <summary>
	/// First throws when no object has the name, and when several share a name it takes the first.
	/// </summary>
	public static GameObject O(string name) { return Engine.AllObjects.First(g => g.name == name); }
	public static string T(string name) { return O(name).GetComponent<TextMeshProUGUI>().text; }
	public static Sprite Img(string name) { return O(name).GetComponent<Image>().sprite; }
	public static RatingPopup Popup(string name) { return O(name).GetComponent<RatingPopup>(); }
	/// <summary>
	/// Reads the localised text for a key, so it can be compared with a label.
	/// </summary>
	public static string Lang(string key) { return LanguageManager.Instance.GetTextValue(key); }

	/// <summary>A finger down and up on the object (through TouchInput2D), then the button's action delay.</summary>
	public static void Tap(string name)
	{
		// The object's world position becomes a screen point through the main camera, which Cam
		// places at z -10.
		Vector2 p = Camera.main.WorldToScreenPoint(O(name).transform.position);
		// Began and Ended each get their own 0.05 s frame, so the press spans two frames.
		Input.SetTouches(new Touch(0, p, TouchPhase.Began)); Engine.Frame(0.05f);
		Input.SetTouches(new Touch(0, p, TouchPhase.Ended)); Engine.Frame(0.05f);
		Engine.Run(0.3f, 0.05f);
	}

	static GameObject Go(string n, Transform parent = null)
	{
		GameObject g = new GameObject(n);
		if (parent != null) g.transform.SetParent(parent);
		return g;
	}

	static TextMeshProUGUI Tmp(string n) { return Go(n).AddComponent<TextMeshProUGUI>(); }

	static MenuElementDecipher Dec(string n)
	{
		MenuElementDecipher d = Tmp(n).gameObject.AddComponent<MenuElementDecipher>();
		d.mode = DecypherMode.UseTextValue;
		return d;
	}

	static GameObject Btn(string n, float x, float y, Transform parent, params Type[] parts)
	{
		GameObject g = Go(n, parent);
		// The UI layer puts the button inside the camera's touch mask, and the BoxCollider2D gives
		// the touch something to hit.
		g.layer = UI;
		g.transform.position = new Vector3(x, y, 0f);
		g.AddComponent<BoxCollider2D>();
		// With no parts the button is a bare StandardButton. A list whose first part derives from
		// StandardButton is added as it stands. Any other list gets StandardButton added in front
		// of it.
		foreach (Type t in parts.Length > 0 && parts[0].IsSubclassOf(typeof(StandardButton)) ? parts : parts.Prepend(typeof(StandardButton))) g.AddComponent(t);
		return g;
	}

	static void Cam()
	{
		GameObject cam = Go("MainCamera");
		cam.transform.position = new Vector3(0f, 0f, -10f);
		cam.AddComponent<Camera>();
		cam.AddComponent<TouchInput2D>().touchInputMask = 1 << UI;
	}

	/// <summary>A rating popup: start page with two calls to action (A holds the review button), close and later.</summary>
	static RatingPopup Rating(string n, float x)
	{
		GameObject root = Go(n);
		root.AddComponent<Animator>();
		RatingPopup p = root.AddComponent<RatingPopup>();
		p.myBody = Go(n + "Body", root.transform);
		p.myClosingPanel = Go(n + "ClosingPanel", root.transform);
		p.buttons = Go(n + "Buttons", p.myBody.transform);
		p.callToActionA = Go(n + "A", p.myBody.transform);
		p.callToActionB = Go(n + "B", p.myBody.transform);
		// Yes goes at x and No at x + 2, both on y 2. Each opens its own call-to-action page, and
		// both share the buttons group.
		foreach (var (name, page, dx) in new[] { ("Yes", p.callToActionA, 0f), ("No", p.callToActionB, 2f) })
		{
			RatingCallToActionButton c = Btn(n + name, x + dx, 2f, p.buttons.transform, typeof(RatingCallToActionButton)).GetComponent<RatingCallToActionButton>();
			c.allButtons = p.buttons;
			c.myCallToAction = page;
		}
		Btn(n + "Give", x, 0f, p.callToActionA.transform, typeof(GiveReviewButton));
		p.myClosingButton = Btn(n + "Close", x, -2f, p.myBody.transform, typeof(ClosePopupButton)).GetComponent<StandardButton>();
		p.laterButton = Btn(n + "Later", x + 2f, -2f, p.myBody.transform, typeof(ClosePopupButton)).GetComponent<StandardButton>();
		// Both closing buttons close the popup's root object.
		p.myClosingButton.GetComponent<ClosePopupButton>().controlledPopup = root;
		p.laterButton.GetComponent<ClosePopupButton>().controlledPopup = root;
		// The body and closing panel are turned off only after every button exists, so the popup
		// starts hidden with its parts already built.
		p.myBody.SetActive(false);
		p.myClosingPanel.SetActive(false);
		return p;
	}

	public static void BuildWin()
	{
		Cam();
		MenuElementDecipher time = Dec("TimeValue");
		WinDefuseTimeDisplay w = Go("WinDefuseTime").AddComponent<WinDefuseTimeDisplay>();
		w.timeValue = time;
		w.newBestSign = Go("NewBestSign");
		MenuElementDecipher dv = Dec("DifficultyValue");
		WinDifficulty d = Go("WinDifficulty").AddComponent<WinDifficulty>();
		d.difficultyValue = dv;
		d.difficultyIcon = Go("DifficultyIcon").AddComponent<Image>();
		// There are four separate sprites, one per difficulty, so a test can tell by name which
		// icon was set.
		d.customIcon = new Sprite("custom"); d.normalIcon = new Sprite("normal"); d.challangeIcon = new Sprite("challenge"); d.expertIcon = new Sprite("expert");
		GameObject news = Go("Newspaper");
		news.AddComponent<Animator>();
		WinNeewsfeedStory s = news.AddComponent<WinNeewsfeedStory>();
		s.articleTitle = Tmp("Title"); s.articleBody = Tmp("Body"); s.neewspaperDate = Tmp("Date");
		s.neewspaperImage = Go("Photo").AddComponent<Image>();
		s.nameInputField = Go("NameInput").AddComponent<InputField>();
		s.enterNameLabel = Go("EnterName");
		s.appearSound = new AudioClip("NewsAppear", 1f);
		MenuElementDecipher saved = Dec("Saved"), lost = Dec("Lost");
		CivilianInfoDisplay c = Go("Civilians").AddComponent<CivilianInfoDisplay>();
		c.savedCiviliansLabed = saved; c.lostCiviliansLabel = lost;
		MenuElementDecipher bn = Dec("BestNormal"), bc = Dec("BestChallenge"), be = Dec("BestExpert");
		BestTimesDisplay b = Go("BestTimes").AddComponent<BestTimesDisplay>();
		b.normalBestTime = bn; b.challangeBestTime = bc; b.expertBestTime = be;
		Btn("TryAgain", -6f, -4f, null, typeof(ButtonTryAgain));
		Btn("Share", 6f, -4f, null, typeof(FBShareLink));
		// The win rating popup sits at x -6, so its buttons at y 2, 0 and -2 stay clear of
		// TryAgain and Share at y -4.
		Go("WinRateUs").AddComponent<WinRateUsController>().rateForRewardPopup = Rating("RateForReward", -6f);
	}

	public static void BuildLose()
	{
		Cam();
		Go("LoseCivilians").AddComponent<LoseCiviliansCount>();
		TextMeshProUGUI quote = Tmp("Quote"), author = Tmp("Author");
		TranslateText tt = quote.gameObject.AddComponent<TranslateText>();
		tt.TranslateAtStart = false;
		LoseQuote q = Go("LoseQuote").AddComponent<LoseQuote>();
		q.quote = tt; q.author = author;
		GameObject news = Go("Newspaper");
		news.AddComponent<Animator>();
		LoseNeewsfeed n = news.AddComponent<LoseNeewsfeed>();
		n.articleTitle = Tmp("Title"); n.articleBody = Tmp("Body"); n.neewspaperDate = Tmp("Date");
		n.neewspaperImage = Go("Photo").AddComponent<Image>();
		n.appearSound = new AudioClip("NewsAppear", 1f);
		LoseEffects fx = Go("LoseEffects").AddComponent<LoseEffects>();
		fx.loseMusic = new AudioClip("LoseMusic", 60f);
		fx.quoteText = quote.gameObject.AddComponent<FaderUITMText>();
		fx.quoteAuthor = author.gameObject.AddComponent<FaderUITMText>();
		fx.quoteAnimator = Go("QuoteAnimator").AddComponent<Animator>();
		fx.loseNeewsfeed = n;
		fx.tryAgainButton = Btn("TryAgain", -6f, -4f, null, typeof(FadingButton), typeof(ButtonTryAgain)).GetComponent<FadingButton>();
		fx.backToMainButton = Btn("BackToMain", 6f, -4f, null, typeof(FadingButton), typeof(SceneChangeButton)).GetComponent<FadingButton>();
		fx.intervals = new[] { 1f, 1f, 1f, 1f };
		GameObject skip = Go("SkipPanel");
		// The skip panel is a 4 by 4 area at (0, 2) on the UI layer, above the two buttons at y
		// -4, so a tap on it hits the panel and not them.
		skip.AddComponent<RectTransform>().sizeDelta = new Vector2(4f, 4f);
		skip.transform.position = new Vector3(0f, 2f, 0f);
		skip.layer = UI;
		skip.AddComponent<BoxCollider2D>();
		skip.AddComponent<LoseSkipPanel>().loseEffects = fx;
	}

	/// <summary>The difficulty screen's rating part: the rate-us button and its two popups.</summary>
	public static void BuildDifficulty()
	{
		Cam();
		RateUsButton r = Btn("RateUsButton", 7f, 4f, null, typeof(RateUsButton)).GetComponent<RateUsButton>();
		// The two popups sit at x -6 and 2, so their buttons, spanning x to x + 2, share no
		// position with each other or with the rate-us button at (7, 4).
		r.rateForRewardPopup = Rating("RateForReward", -6f);
		r.rateWithoutRewardPopup = Rating("RateWithout", 2f);
	}
}
