/*
 * Builds each menu scene by hand through the MenuScenes helpers, taps its buttons and checks the
 * resulting scene loads, saved prefs, AppState fields and analytics events. The how-to-play tests
 * cover first-run forcing, when Close appears and how the first game starts. Later tests cover the
 * main menu labels, difficulty select locking and auto-start, the custom and PRO wizards, the
 * loading scene, the async loader and the settings language picker. Static fields hold the buttons
 * and pickers made by DifficultySelect and ProWizard, so each call replaces them and later
 * assertions see the latest build.
 */
using System.Linq;
using SmartLocalization;
using TMPro;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Xunit;
using static MenuScenes;

public class MenuTests
{
	/// <summary>
	/// Index of the first child whose Animator has isActive set, or -1 if none; this is the slide
	/// being shown.
	/// </summary>
	static int ActiveMarker(GameObject markers)
	{
		return markers.transform.Cast<Transform>().ToList().FindIndex(t => t.GetComponent<Animator>().GetBool("isActive"));
	}

	[Fact]
	public void HowToPlayOnFirstRunKeepsClosingHiddenMovesBetweenSlidesAndForceStartsTheFirstGame()
	{
		Host.Fresh();
		GameObject sketches = Sketches();
		HowToPlayScene s = HowToPlay();
		Assert.True(s.Body.activeInHierarchy);
		Assert.True(s.Popup.GetComponent<Animator>().GetBool("showPopup"));
		Assert.Equal(1, Events("howToPlayForcedOnUser"));
		Assert.False(s.Close.activeInHierarchy);
		Assert.False(s.Panel.GetComponent<PopupPanel>().IsActive);
		// Only cloned children are slides, and their order here is the order the marker indexes
		// follow.
		Assert.Equal(new[] { "PhoneSlide1(Clone)", "PhoneSlide2(Clone)", "PhoneSlide3(Clone)", "ManualSlide(Clone)", "LastSlide(Clone)" },
			s.Body.transform.Cast<Transform>().Select(t => t.name).Where(n => n.EndsWith("(Clone)")));

		// From slide 0 the taps go 1, 2, 1, 2, 3, ending on the manual slide.
		foreach (StandardButton arrow in new[] { s.Right, s.Right, s.Left, s.Right, s.Right }) Tap(arrow);
		Assert.Equal(3, ActiveMarker(s.Markers));
		// Regaining application focus while on the manual slide moves the show on by itself.
		Engine.ApplicationFocus(true); // back from the manual's page: on to the last slide
		Engine.Run(0.2f, 0.05f);
		Assert.Equal(4, ActiveMarker(s.Markers));
		Assert.Equal(5, s.Right.gameObject.layer);
		// On a forced first run, Close stays hidden even on the last slide, so only the
		// confirmation button leads on.
		Assert.False(s.Close.activeInHierarchy);

		// Confirming on the forced run starts an unranked Normal/Begginer game through the loading
		// scene instead of returning to the menu.
		Tap(s.Body.GetComponentInChildren<HowToPlayConfrimationButton>());
		Assert.Equal("01h_LoadingScene", Engine.ActiveSceneName);
		Assert.True(PrefsManager.GetTutorialViewed());
		Assert.Equal(1, Events("howToPlayFinished"));
		Assert.Equal(TimeDifficulty.Normal, AppState.Instance.currentTimeDifficulty);
		Assert.Equal(ModulesDifficulty.Begginer, AppState.Instance.currentModuleDifficulty);
		Assert.False(AppState.Instance.isRankedGame);
		Assert.Equal("02a_MainNormal", AppState.Instance.sceneToLoad);
		Assert.Equal(1, PrefsManager.GetTotalGamesStartedCount());
		Assert.Equal(1, Analytics.Events.Single(e => e.Key == "gameStarted").Value["gameNumber"]);
		// The Sketches object is destroyed once a game starts; Unity's overloaded == makes a
		// destroyed object equal null.
		Assert.True(sketches == null);
	}

	[Fact]
	public void HowToPlayUnseenAfterEarlierGamesOffersClosingOnTheLastSlideAndReturnsToTheMenu()
	{
		Host.Fresh();
		// One game already started makes the tutorial unforced, so four right taps reach the last
		// slide and show Close with an active panel.
		PrefsManager.SetTotalGamesStartedCount(1);
		HowToPlayScene s = HowToPlay();
		Assert.False(s.Close.activeInHierarchy);
		for (int i = 0; i < 4; i++) Tap(s.Right);
		Assert.True(s.Close.activeInHierarchy && s.Panel.GetComponent<PopupPanel>().IsActive);
		Tap(s.Close.transform);
		Assert.Equal("01a_Start", LastLoad);
		Assert.True(PrefsManager.GetTutorialViewed());
		Assert.Equal(0, Events("gameStarted"));
	}

	[Fact]
	public void HowToPlayOpenedFromTheMenuClosesByItsButtonOrItsPanelBackToTheMenu()
	{
		Host.Fresh();
		// Tutorial already viewed: the scene counts as opened by the user, and Close is there from
		// the first slide.
		PrefsManager.SetTutorialViewed(true);
		PrefsManager.SetTotalGamesStartedCount(2);
		HowToPlayScene s = HowToPlay();
		Assert.Equal(1, Events("howToPlayOpenedByUser"));
		Assert.True(s.Close.activeInHierarchy);
		Animator popup = s.Popup.GetComponent<Animator>();
		Tap(s.Close.transform);
		Assert.False(popup.GetBool("showPopup"));
		Assert.Equal("01a_Start", LastLoad);

		// Second build checks the other exit: tapping the popup panel itself also returns to the
		// start scene.
		s = HowToPlay();
		Assert.True(s.Panel.GetComponent<PopupPanel>().IsActive);
		Tap(s.Panel.transform);
		Assert.Equal("01a_Start", LastLoad);
		Assert.Equal(0, Events("gameStarted"));
	}

	[Fact]
	public void MainMenuShowsTotalsTimesAndVersionOpensAddressesAndGoesToDifficultySelect()
	{
		Host.Fresh();
		PrefsManager.SetTotalSavedCivilians(351);
		PrefsManager.SetTotalLostCivilians(12);
		PrefsManager.SetBestTime(TimeDifficulty.Normal, 83.5f);
		Application.version = "2.4.1";
		// Custom-module state and disabled distraction are set beforehand so the scene's
		// CustomModulesListResetter can be seen clearing and re-enabling them.
		AppState.Instance.customModulesList.Add(ModuleDefinitions.ModuleListForVersionState(true)[0]);
		AppState.Instance.useCustomModules = true;
		AppState.Instance.distractionEnabled = false;
		GameObject about = null;
		MenuElementDecipher saved = null, lost = null, normal = null, challenge = null, subtitle = null;
		TextMeshProUGUI gameVersion = null;
		Text appVersion = null;
		Component manual = null, url = null, play = null;
		Load("01a_Start", () =>
		{
			Cam();
			about = Obj("AboutFullVersion");
			Obj("State").AddComponent<StateHandler_MainMenu>().aboutFullVersionButton = about;
			saved = Label("Saved");
			lost = Label("Lost");
			normal = Label("Normal");
			challenge = Label("Challenge");
			CivilianInfoDisplay civilians = Obj("Civilians").AddComponent<CivilianInfoDisplay>();
			civilians.savedCiviliansLabed = saved;
			civilians.lostCiviliansLabel = lost;
			BestTimesDisplay best = Obj("BestTimes").AddComponent<BestTimesDisplay>();
			best.normalBestTime = normal;
			best.challangeBestTime = challenge;
			best.expertBestTime = Label("Expert");
			gameVersion = Obj("GameVersion").AddComponent<TextMeshProUGUI>();
			gameVersion.gameObject.AddComponent<GameVersionPrinter>();
			appVersion = Obj("AppVersion").AddComponent<Text>();
			appVersion.gameObject.AddComponent<AppVersionPrinter>();
			subtitle = Label("Subtitle");
			subtitle.gameObject.AddComponent<SubtitleVersionInfo>().personalVersionRootKey = "1_MENU_VERSION_PERSONAL";
			manual = Button<OpenManualInWeb>("Manual", -4f, -3f);
			url = Button<OpenUrlButton>("Url", 4f, -3f);
			((OpenUrlButton)url).urlToOpen = "https://game.example/press";
			play = Button<PlayButton>("Play", 0f, 0f);
			Obj("Resetter").AddComponent<CustomModulesListResetter>();
		});
		// Before settling, the saved label shows three characters from the localized cipher
		// alphabet rather than the final number.
		string chars = LanguageManager.Instance.GetTextValue("1_MENU_LANG_DECYPHER_CHARS");
		Assert.NotEqual("351", Text(saved));
		Assert.True(Text(saved).Length == 3 && Text(saved).All(ch => chars.Contains(ch)));
		Settle();
		Assert.Equal("351", Text(saved));
		Assert.Equal("12", Text(lost));
		// 83.5 s formats as minutes, seconds and milliseconds, 01:23.500; a difficulty with no
		// best time shows the dash placeholder.
		Assert.Equal("01:23.500", Text(normal));
		Assert.Equal(" — — — — — —", Text(challenge));
		Assert.Equal("PERSONAL VERSION", Text(subtitle));
		Assert.Equal("Game version:<b>2.4.1", gameVersion.text);
		Assert.Equal("2.4.1", appVersion.text);
		Assert.Empty(AppState.Instance.customModulesList);
		Assert.False(AppState.Instance.useCustomModules);
		Assert.True(AppState.Instance.distractionEnabled);

		Tap(manual);
		Tap(url);
		Assert.Equal(new[] { "https://gamesite.example/manual", "https://game.example/press" }, Application.OpenedURLs);
		Assert.Equal(1, Events("manualDownloadClicked"));
		// The about-full-version object stays visible until Unlock, which hides it without
		// reloading the scene.
		Assert.True(about.activeInHierarchy);
		Unlock();
		Assert.False(about.activeInHierarchy);
		Tap(play);
		Assert.Equal("01c_DifficultySelect", Engine.ActiveSceneName);
	}

	/// <summary>
	/// Set by each DifficultySelect build; a later build overwrites them.
	/// </summary>
	static UnLockableButton challengeButton, expertButton, customButton;
	static GameStarterButton normalButton;
	static GameObject ratingButton;

	/// <summary>
	/// Places a GameStarterButton at x on the middle row and gives it the difficulties and game
	/// scene it starts.
	/// </summary>
	static GameStarterButton Starter(string name, float x, ModulesDifficulty m, TimeDifficulty t, string scene)
	{
		GameStarterButton b = Button<GameStarterButton>(name, x, 0f);
		b.moduleDifficultyToSet = m;
		b.timeDifficultyToSet = t;
		b.sceneName = scene;
		return b;
	}

	static void DifficultySelect()
	{
		Load("01c_DifficultySelect", () =>
		{
			Cam();
			normalButton = Starter("Normal", -4f, ModulesDifficulty.Normal, TimeDifficulty.Normal, "02a_MainNormal");
			// Challenge, Expert and Custom also get an UnLockableButton, which the state handler
			// locks or unlocks.
			challengeButton = Starter("Challenge", 0f, ModulesDifficulty.Challenge, TimeDifficulty.Challenge, "02b_MainChallange").gameObject.AddComponent<UnLockableButton>();
			expertButton = Starter("Expert", 4f, ModulesDifficulty.Expert, TimeDifficulty.Expert, "02c_MainExpert").gameObject.AddComponent<UnLockableButton>();
			customButton = Button<CustomWizzardSceneLoader>("Custom", 0f, -3f).gameObject.AddComponent<UnLockableButton>();
			ratingButton = Obj("Rating");
			StateHandler_Difficulty state = Obj("State").AddComponent<StateHandler_Difficulty>();
			state.challangeButton = challengeButton;
			state.expertButton = expertButton;
			state.customDifficultyButton = customButton;
			state.ratingButton = ratingButton;
		});
	}

	[Fact]
	public void DifficultySelectOnTheFreeVersionSendsLockedTapsToAboutFullAndStartsTheTappedGame()
	{
		Host.Fresh();
		GameObject sketches = Sketches();
		DifficultySelect();
		foreach (UnLockableButton b in new[] { challengeButton, expertButton, customButton })
			Assert.True(b.isLocked && b.GetComponent<StandardButton>().isLocked);
		Assert.True(ratingButton.activeInHierarchy);
		// A locked tap routes to the about-full scene and starts no game.
		Tap(challengeButton);
		Assert.Equal("01i_AboutFull", LastLoad);
		Assert.Equal(0, Events("gameStarted"));

		DifficultySelect();
		Tap(normalButton);
		Assert.Equal("01h_LoadingScene", LastLoad);
		Assert.Equal(ModulesDifficulty.Normal, AppState.Instance.currentModuleDifficulty);
		Assert.Equal(TimeDifficulty.Normal, AppState.Instance.currentTimeDifficulty);
		// Normal started from this screen is ranked, unlike the forced first game and the custom
		// wizard.
		Assert.True(AppState.Instance.isRankedGame);
		Assert.Equal("02a_MainNormal", AppState.Instance.sceneToLoad);
		Assert.Equal(1, PrefsManager.GetTotalGamesStartedCount());
		Assert.Equal("Normal", Analytics.Events.Single(e => e.Key == "gameStarted").Value["moduleDifficulty"]);
		Assert.True(sketches == null);
	}

	[Fact]
	public void DifficultySelectHidesRatingAfterAReviewUnlocksOnPurchaseAndAutoStartsOnlyTheFirstFullGame()
	{
		Host.Fresh();
		PrefsManager.SetReviewGiven(true);
		DifficultySelect();
		Assert.False(ratingButton.activeInHierarchy);
		Assert.True(expertButton.isLocked);
		// Unlock releases both lock flags on buttons already built.
		Unlock();
		Assert.False(expertButton.isLocked || expertButton.GetComponent<StandardButton>().isLocked);

		DifficultySelect(); // no game started yet: Normal/Normal starts by itself
		Assert.Equal("01h_LoadingScene", LastLoad);
		Assert.Equal("02a_MainNormal", AppState.Instance.sceneToLoad);
		Assert.Equal(1, Events("gameStarted"));

		// With one game started, the next build stays put: after 0.2 s the last load is still this
		// scene, so the Expert tap starts game two.
		DifficultySelect();
		Engine.Run(0.2f, 0.05f);
		Assert.Equal("01c_DifficultySelect", LastLoad);
		Tap(expertButton);
		Assert.Equal("01h_LoadingScene", LastLoad);
		Assert.Equal(ModulesDifficulty.Expert, AppState.Instance.currentModuleDifficulty);
		Assert.Equal("02c_MainExpert", AppState.Instance.sceneToLoad);
		Assert.Equal(2, PrefsManager.GetTotalGamesStartedCount());
	}

	[Fact]
	public void CustomWizardStepsEachPickerAndStartsThatGame()
	{
		Host.Fresh();
		GameStarterButton start = null;
		CustomTimeDiffPicker time = null;
		CustomModuleDifPicker mod = null;
		CustomNoOfModulesPicker count = null;
		CustomDistractionsEnabledPicker distraction = null;
		Component timeUp = null, modDown = null, countUp = null, distractionUp = null, pro = null;
		// Kept as a delegate so the wizard can be rebuilt for the PRO switch at the end.
		System.Action build = () =>
		{
			Cam();
			start = Button<GameStarterButton>("Start", 0f, -4f);
			start.isRankedGame = false;
			MenuElementDecipher[] labels = { Label("TimeText"), Label("ModulesText"), Label("CountText"), Label("DistractionText") };
			time = Obj("Time").AddComponent<CustomTimeDiffPicker>();
			mod = Obj("Modules").AddComponent<CustomModuleDifPicker>();
			count = Obj("Count").AddComponent<CustomNoOfModulesPicker>();
			distraction = Obj("Distraction").AddComponent<CustomDistractionsEnabledPicker>();
			time.myText = labels[0];
			mod.myText = labels[1];
			count.myText = labels[2];
			distraction.myText = labels[3];
			// The distraction picker gets no start button; the other three pickers share one.
			time.startButton = mod.startButton = count.startButton = start;
			timeUp = Arrow("TimeUp", -6f, 2f, time, ArrowDirection.North);
			modDown = Arrow("ModulesDown", -2f, 2f, mod, ArrowDirection.South);
			countUp = Arrow("CountUp", 2f, 2f, count, ArrowDirection.North);
			distractionUp = Arrow("DistractionUp", 6f, 2f, distraction, ArrowDirection.North);
			pro = Hidden<SwitchToPROHiddenButton>("ProHidden", 7f, -4f);
		};
		Load("01g_CustomDifficultyWizzard", build);
		Settle();
		// Defaults after the labels settle: easy time and bomb, 3 modules, stress effects on,
		// starting the normal scene.
		Assert.Equal(new[] { "TIME: EASY", "BOMB: EASY", "3", "STRESS EFFECTS: ON" }, new[] { time.myText, mod.myText, count.myText, distraction.myText }.Select(Text));
		Assert.Equal("02a_MainNormal", start.sceneName);
		// One step up from 3 modules already moves the start button to the challenge scene.
		Tap(countUp);
		Assert.Equal("02b_MainChallange", start.sceneName);
		// countUp is tapped a second time here, so the module count ends two steps above the
		// default.
		foreach (Component arrow in new[] { timeUp, modDown, countUp, distractionUp }) Tap(arrow);
		Assert.Equal("02c_MainExpert", start.sceneName);
		Assert.False(AppState.Instance.distractionEnabled);
		Settle();
		Assert.Equal(new[] { "TIME: NORMAL", "BOMB: HARD", "6", "STRESS EFFECTS: OFF" }, new[] { time.myText, mod.myText, count.myText, distraction.myText }.Select(Text));

		Tap(start);
		Assert.Equal("01h_LoadingScene", LastLoad);
		// The labels' TIME: NORMAL maps to TimeDifficulty.Challenge and BOMB: HARD to
		// ModulesDifficulty.Expert; the wizard's games are unranked.
		Assert.Equal(TimeDifficulty.Challenge, AppState.Instance.currentTimeDifficulty);
		Assert.Equal(ModulesDifficulty.Expert, AppState.Instance.currentModuleDifficulty);
		Assert.Equal("02c_MainExpert", AppState.Instance.sceneToLoad);
		Assert.False(AppState.Instance.isRankedGame);

		Load("01g_CustomDifficultyWizzard", build);
		Tap(pro);
		Assert.Equal("01g_CustomDifficultyWizzard_Pro", LastLoad);
	}

	/// <summary>
	/// Set by each ProWizard build and read by Module and Locked.
	/// </summary>
	static PROSlotPicker[] slots;
	static Component countUp, countDown, proStart, nonPro;

	static void ProWizard()
	{
		Load("01g_CustomDifficultyWizzard_Pro", () =>
		{
			Cam();
			slots = new PROSlotPicker[6];
			for (int i = 0; i < 6; i++)
			{
				// Six slots 3 units apart, from x = -7.5 to 7.5, each with value and slot labels
				// and unlockable up and down arrows.
				PROSlotPicker p = slots[i] = Obj("Slot" + i, null, -7.5f + 3f * i, 0f).AddComponent<PROSlotPicker>();
				p.myValueLabel = Label("Value", p.transform).GetComponent<TextMeshProUGUI>();
				p.mySlotLabel = Obj("SlotLabel", p.transform).AddComponent<TextMeshProUGUI>();
				p.rightArrow = Arrow("Up", 0f, 1.5f, p, ArrowDirection.North, p.transform).gameObject.AddComponent<UnLockableButton>();
				p.leftArrow = Arrow("Down", 0f, -1.5f, p, ArrowDirection.South, p.transform).gameObject.AddComponent<UnLockableButton>();
			}
			PROSlotPickersController controller = Obj("Slots").AddComponent<PROSlotPickersController>();
			controller.slotPickers = slots;
			PROGameStarterButton start = Button<PROGameStarterButton>("Start", 6f, -4f);
			start.pickersController = controller;
			proStart = start;
			MenuElementDecipher countText = Label("CountText");
			CustomNoOfModulesPicker count = Obj("Count").AddComponent<CustomNoOfModulesPicker>();
			count.myText = countText;
			count.pickersController = controller;
			count.proStartButton = start;
			countUp = Arrow("CountUp", 0f, -4f, count, ArrowDirection.North);
			countDown = Arrow("CountDown", 2f, -4f, count, ArrowDirection.South);
			nonPro = Hidden<SwitchToNonPROHiddenButton>("NonProHidden", -7f, -4f);
		});
	}

	/// <summary>
	/// LoadPath of the slot's current module; a random slot reports random.
	/// </summary>
	static string Module(int slot) { return slots[slot].currentModule.LoadPath; }
	/// <summary>
	/// A slot counts as locked only if the right arrow's own flag and the left arrow's
	/// StandardButton flag are both set.
	/// </summary>
	static bool Locked(int slot) { return slots[slot].rightArrow.isLocked && slots[slot].leftArrow.GetComponent<StandardButton>().isLocked; }

	[Fact]
	public void ProWizardOffersFreeModulesPerSlotAndStartsWithTheChosenOnesFirst()
	{
		Host.Fresh(3);
		ProWizard();
		Settle();
		Assert.All(slots, p => Assert.Equal("RANDOM", Text(p.myValueLabel)));
		// With the starting count only the first three slots are open; a locked slot also dims its
		// value label to alpha 0.4.
		Assert.Equal(new[] { false, false, false, true, true, true }, Enumerable.Range(0, 6).Select(Locked));
		Assert.Equal(0.4f, slots[3].myValueLabel.color.a, 3);
		Tap(slots[0].rightArrow);
		Tap(slots[1].rightArrow); // ModuleType1 is taken by slot 0
		// Left from random wraps to the last module.
		Tap(slots[2].leftArrow);
		// Raising the module count opens slot 3.
		Tap(countUp);
		Tap(slots[3].rightArrow); // 1 and 2 are taken
		Assert.Equal(new[] { "_Prefabs/ModuleType1", "_Prefabs/ModuleType2", "_Prefabs/ModuleType12", "_Prefabs/ModuleType3" }, Enumerable.Range(0, 4).Select(Module));
		Assert.False(Locked(3));
		Settle();
		Assert.Equal(LanguageManager.Instance.GetTextValue("1_MODULE_NAME_01_3_BLINKING_BUTTONS"), Text(slots[0].myValueLabel));

		Tap(proStart);
		Assert.Equal("01h_LoadingScene", LastLoad);
		var list = AppState.Instance.customModulesList.Select(m => m.LoadPath).ToList();
		// Chosen modules lead the list in slot order; the list holds 12 distinct load paths in
		// all.
		Assert.Equal(new[] { "_Prefabs/ModuleType1", "_Prefabs/ModuleType2", "_Prefabs/ModuleType12", "_Prefabs/ModuleType3" }, list.Take(4));
		Assert.Equal(12, list.Distinct().Count());
		Assert.True(AppState.Instance.useCustomModules);
		Assert.False(AppState.Instance.isRankedGame);
		// With four chosen slots the game runs in the challenge scene.
		Assert.Equal("02b_MainChallange", AppState.Instance.sceneToLoad);

		ProWizard();
		Tap(nonPro);
		Assert.Equal("01g_CustomDifficultyWizzard", LastLoad);
	}

	[Fact]
	public void ProSlotsWrapThroughRandomAndASlotLockedAgainDropsItsModule()
	{
		Host.Fresh();
		ProWizard();
		// Left from random wraps to ModuleType12, and right from there wraps back to random.
		Tap(slots[0].leftArrow);
		Assert.Equal("_Prefabs/ModuleType12", Module(0));
		Tap(slots[0].rightArrow);
		Assert.Equal("random", Module(0));
		Tap(countUp);
		Tap(slots[3].rightArrow);
		Assert.Equal("_Prefabs/ModuleType1", Module(3));
		// Lowering the count locks slot 3 again and drops its module back to random.
		Tap(countDown);
		Assert.Equal("random", Module(3));
		Assert.True(Locked(3));
		Tap(proStart);
		Assert.Equal(12, AppState.Instance.customModulesList.Count);
		// With three open slots the start picks the normal scene and still builds 12 modules.
		Assert.Equal("02a_MainNormal", AppState.Instance.sceneToLoad);
	}

	[Fact]
	public void LoadingSceneFadesMenuMusicDropsSketchesAndLoadsTheGameOnceTheTextIsRevealed()
	{
		Host.Fresh();
		AppState.Instance.sceneToLoad = "02c_MainExpert";
		GameObject sketches = Sketches();
		// Menu music built outside the loaded scene, playing at volume 0.5, so the loading scene's
		// fade can be watched.
		GameObject ticks = new GameObject("MenuBackgroundTicks");
		MenuBackgroundTicks t = ticks.AddComponent<MenuBackgroundTicks>();
		t.musicAudioSource = Obj("Music", ticks.transform).AddComponent<AudioSource>();
		t.musicAudioSource.volume = 0.5f;
		t.musicAudioSource.clip = new AudioClip("MenuMusic", 60f);
		t.musicAudioSource.Play();
		TextMeshProUGUI text = null;
		Load("01h_LoadingScene", () =>
		{
			GameObject loader = Obj("Loading");
			text = loader.AddComponent<TextMeshProUGUI>();
			text.text = "LOADING";
			loader.AddComponent<MenuElementDecipher>().mode = DecypherMode.UseTextValue;
			loader.AddComponent<SceneLoader>();
		});
		Assert.True(sketches == null);
		// Right after loading, MenuElementDecipher shows scrambled text in place of LOADING.
		Assert.NotEqual("LOADING", text.text);
		Engine.Run(1f, 0.05f);
		// After one second the game scene isn't loaded yet, and the music is fading but still
		// playing.
		Assert.Equal("01h_LoadingScene", LastLoad);
		Assert.True(t.musicAudioSource.volume < 0.5f && t.musicAudioSource.isPlaying);
		// The game scene loads within three more seconds, once the text reads LOADING again.
		Assert.True(Engine.RunUntil(() => LastLoad == "02c_MainExpert", 3f, 0.05f));
		Assert.Equal("LOADING", text.text);
		Engine.Run(5f, 0.05f);
		// Five seconds later the fade has reached zero and playback has stopped.
		Assert.False(t.musicAudioSource.isPlaying);
		Assert.Equal(0f, t.currentVolume);
	}

	[Fact]
	public void AsyncLoaderMovesItsProgressBarWhileTheSceneLoads()
	{
		Host.Fresh();
		AsyncLoader loader = null;
		Load("01h_LoadingScene", () =>
		{
			loader = Obj("Loader").AddComponent<AsyncLoader>();
			loader.progressBar = Obj("Bar").AddComponent<Slider>();
			loader.progressBar.gameObject.SetActive(false);
		});
		Slider bar = loader.progressBar;
		// 0.7 set beforehand shows that the loader resets the bar.
		bar.value = 0.7f;
		loader.LoadAsynchronously("02b_MainChallange");
		Assert.True(bar.gameObject.activeInHierarchy);
		Assert.Equal("02b_MainChallange", AppState.Instance.sceneToLoad);
		// First frame: the bar is at 0 and the loading scene is still active; second frame: the
		// bar is at 1 and the target scene is active.
		Engine.Frame(0.05f);
		Assert.Equal(0f, bar.value);
		Assert.Equal("01h_LoadingScene", Engine.ActiveSceneName);
		Engine.Frame(0.05f);
		Assert.Equal(1f, bar.value);
		Assert.Equal("02b_MainChallange", Engine.ActiveSceneName);
	}

	[Fact]
	public void SettingsStepsThroughShippedLanguagesAndSavesTheChoiceOnBack()
	{
		Host.Fresh();
		LanguagePicker picker = null;
		Component up = null, down = null, back = null;
		Text follower = null;
		GameObject cursor = null, cursorLabel = null, vsync = null, vsyncLabel = null;
		TextMeshProUGUI title = null;
		// The start scene is registered with a translated title so the language change can be seen
		// after Back.
		Engine.RegisterScene("01a_Start", () =>
		{
			title = Obj("Title").AddComponent<TextMeshProUGUI>();
			title.gameObject.AddComponent<TranslateText>().rootKey = "1_MENU_DIFFICULTY_NORMAL";
		});
		Load("01b_Settings", () =>
		{
			Cam();
			picker = Obj("LanguagePicker").AddComponent<LanguagePicker>();
			picker.myText = Label("Language", picker.transform);
			SettingsController settings = Obj("Settings").AddComponent<SettingsController>();
			settings.languagePicker = picker;
			SettingsLanguageArrow a = Button<SettingsLanguageArrow>("Up", 0f, 2f);
			a.myPicker = picker;
			a.myDirection = ArrowDirection.North;
			up = a;
			a = Button<SettingsLanguageArrow>("Down", 0f, -2f);
			a.myPicker = picker;
			a.myDirection = ArrowDirection.South;
			down = a;
			back = Button<SettingsBack>("Back", -6f, -4f);
			((SettingsBack)back).settingsController = settings;
			follower = Obj("Follower").AddComponent<SmartLocalization.Editor.LocalizedText>().GetComponent<Text>();
			follower.GetComponent<SmartLocalization.Editor.LocalizedText>().localizedKey = "1_MENU_DIFFICULTY_NORMAL";
			cursorLabel = Obj("CursorLabel");
			cursor = Obj("SoftwareCursor");
			Set(cursor.AddComponent<SoftwareCursorToggle>(), "_myLabel", cursorLabel);
			vsyncLabel = Obj("VSyncLabel");
			vsync = Obj("VSync");
			Set(vsync.AddComponent<VSyncToggle>(), "_myLabel", vsyncLabel);
		});
		// The cursor and VSync toggles and their labels are destroyed on load; Unity's == null
		// holds for destroyed objects.
		Assert.True(cursor == null && cursorLabel == null && vsync == null && vsyncLabel == null);
		Settle();
		Assert.Equal("English", Text(picker.myText));
		Assert.Equal("NORMAL", follower.text);
		// Down from English gives yy, up brings back en, and another up gives xx.
		Tap(down);
		Assert.Equal("yy", picker.currentlySelectedCulture.languageCode);
		Tap(up);
		Assert.Equal("en", picker.currentlySelectedCulture.languageCode);
		Tap(up);
		Settle();
		Assert.Equal("xx", Text(picker.myText));

		// Back saves and loads the chosen language, re-translates text already shown and opens the
		// start scene, whose title is translated too.
		Tap(back);
		Assert.Equal("xx", PrefsManager.GetGameLanguage());
		Assert.Equal("xx", LanguageManager.Instance.CurrentlyLoadedCulture.languageCode);
		Assert.Equal("NORMALNY", follower.text);
		Assert.Equal("01a_Start", Engine.ActiveSceneName);
		Assert.Equal("NORMALNY", title.text);
	}
}
