/*
 * The host's part for the game scenes 02a_MainNormal, 02b_MainChallange and 02c_MainExpert (3, 4, 6 module
 * slots): the objects the round's scripts look up, the prefabs they load from Resources, a player's touches
 * (through TouchInput2D at the object's screen point) and the animation events the clips would send.
 * Bomb touch targets stay within |x| < 7, GUI touch targets outside, so one screen point never hits both.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>A part of the test's dummy module: a release reports the disarm as right or wrong.</summary>
public class DummyModulePart : MonoBehaviour
{
	/// <summary>
	/// Set true only on the "Right" part built by DummyModule, and it decides whether the release
	/// disarms or fails the module.
	/// </summary>
	public bool right;
	/// <summary>
	/// Looks up the Module on this object or on a parent, so the part must sit under a Module root,
	/// as DummyModule places it.
	/// </summary>
	void OnTouchUp() { GetComponentInParent<Module>().ResolveDisarm(right); }
}

/// <summary>
/// Build fills the public static fields on every scene load, and the helpers below read them, so
/// each of them refers to the most recently built scene only.
/// </summary>
public static class GameScene
{
	/// <summary>
	/// These exact strings are the keys under which Register registers the scenes and the names
	/// Load passes to Engine.LoadSceneNow, so all three uses must stay identical.
	/// </summary>
	public const string Normal = "02a_MainNormal", Challenge = "02b_MainChallange", Expert = "02c_MainExpert";
	/// <summary>
	/// The Resources path of the dummy module prefab. Register registers it, and Load puts it in
	/// every slot that no given module fills.
	/// </summary>
	public const string Dummy = "_Test/DummyModule";
	/// <summary>
	/// NavLayer holds the screws and NavButtons that the main camera's TouchInput2D hits (its mask
	/// is layers 8 and 9). GuiLayer is the GUI camera's only layer.
	/// </summary>
	public const int NavLayer = 8, GuiLayer = 10;
	/// <summary>
	/// Register builds one scene per entry with this slot count, and Load sizes the custom module
	/// list by it.
	/// </summary>
	public static readonly Dictionary<string, int> SlotCounts = new Dictionary<string, int> { { Normal, 3 }, { Challenge, 4 }, { Expert, 6 } };
	public static readonly string[] Venues = { "SMALL_MALL", "SMALL_SHIP", "NORMAL_HOSPITAL", "NORMAL_TRAIN", "SMALL_AIRPLANE", "NORMAL_MALL", "BIG_SHIP", "SMALL_STADIUM", "BIG_STADIUM", "HUGE_SHIP" };
	/// <summary>
	/// The simulated frame step in seconds that every helper passes to Engine. At 0.05, Hold(go,
	/// 1f) runs about 20 Stationary frames between Began and Ended.
	/// </summary>
	public static float Dt = 0.05f;

	public static ModulesManager Manager;
	public static Transform[] Slots;
	public static Camera Camera, GuiCamera;
	public static TouchInput2D Touch, GuiTouch;
	public static OverlayBehaviour Overlay;
	public static CountDownTimer Timer;
	public static MainCover Cover;
	public static GameObject Gui;
	/// <summary>
	/// The top-level objects that Root creates inactive in the current Build. Build activates them
	/// together at its end, after every reference is assigned.
	/// </summary>
	static readonly List<GameObject> roots = new List<GameObject>();

	/// <summary>Registers the three game scenes and the prefabs and assets their scripts load.</summary>
	public static void Register()
	{
		// Each scene's builder closes over its own slot count, so loading Expert calls Build(6).
		foreach (KeyValuePair<string, int> s in SlotCounts) { int n = s.Value; Engine.RegisterScene(s.Key, () => Build(n)); }
		// The hole and ghost prefabs are built once here and shared by every CoverScrew of every
		// cover prefab.
		GameObject hole = Engine.BuildPrefab(() => SpriteGo("ScrewHole", null));
		GameObject ghost = Engine.BuildPrefab(() => { GameObject g = SpriteGo("ScrewGhost", null); g.AddComponent<Animator>(); return g; });
		// Each colour registers one border cover and two main covers, with 4 and 6 screws, which
		// gives nine cover prefab paths.
		foreach (string color in new[] { "Green", "Red", "Blue" })
		{
			Engine.RegisterPrefab("Covers-Border/Prefabs/BorderCover" + color, () => SpriteGo("BorderCover" + color, null));
			foreach (int screws in new[] { 4, 6 })
				Engine.RegisterPrefab("Covers-Main/Prefabs/Cover" + screws + color, () =>
				{
					GameObject c = SpriteGo("Cover" + screws + color, null);
					for (int i = 0; i < screws; i++)
					{
						// Screw positions: 0 at (-6.4, 4.3), 1 at (6.4, 4.3), 2 at (-6.4, -4.3), 3
						// at (6.4, -4.3), 4 at (0, 4.3) and 5 at (0, -4.3). They sit on NavLayer
						// so the main camera's touch input reaches them.
						GameObject s = SpriteGo("Screw" + i, c.transform, i < 4 ? (i % 2 == 0 ? -6.4f : 6.4f) : 0f, i == 4 || i < 2 ? 4.3f : -4.3f, NavLayer);
						s.AddComponent<Animator>();
						s.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
						CoverScrew cs = s.AddComponent<CoverScrew>();
						cs.unscrewSounds = new[] { Clip("Unscrew") };
						cs.backCoverScrewHolePrefab = hole;
						cs.screwGhostPrefab = ghost;
					}
					return c;
				});
		}
		// Every battery and explosive path gets a plain sprite prefab named after its path. These
		// are the same arrays that Build hands to MainBattery and InitialExplosive.
		foreach (string p in BatteryPaths.Concat(ExplosivePaths)) Engine.RegisterPrefab(p, () => SpriteGo(p, null));
		// Venue ambience is registered as ready clips under VenueAmbience/ plus the venue name,
		// not as prefabs.
		foreach (string v in Venues) Engine.RegisterAsset("VenueAmbience/" + v, Clip(v));
		Engine.RegisterPrefab(Dummy, () => DummyModule("DummyModule", 60));
	}

	/// <summary>
	/// MainBattery receives this array in Build, so any path added here also gets a prefab from
	/// Register.
	/// </summary>
	public static readonly string[] BatteryPaths = { "Batteries/None", "Batteries/9V", "Batteries/Duo9V", "Batteries/Quad9V", "Batteries/Lit", "Batteries/Ntv" };
	public static readonly string[] ExplosivePaths = { "Explosives/C4", "Explosives/Dynamite", "Explosives/Semtex", "Explosives/Tnt", "Explosives/Nitro" };

	/// <summary>A module prefab with a Module and two touchable parts, "Right" and "Wrong", that disarm or fail it.</summary>
	public static GameObject DummyModule(string name, int seconds)
	{
		GameObject root = new GameObject(name);
		Module m = root.AddComponent<Module>();
		m.moduleName = name;
		// One time for all three difficulties, so the dummy gets the same seconds in every scene.
		m.normalTimeToDisarm = m.challangeTimeToDisarm = m.expertTimeToDisarm = seconds;
		for (int i = 0; i < 2; i++)
		{
			// The parts sit at x -0.6 and 0.6 with 0.8-wide colliders, spanning -1.0 to -0.2 and
			// 0.2 to 1.0, so a touch at either centre hits only one part.
			GameObject part = Go(i == 0 ? "Right" : "Wrong", root.transform, i == 0 ? -0.6f : 0.6f, 0f);
			part.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
			part.AddComponent<ClickableElement>();
			part.AddComponent<DummyModulePart>().right = i == 0;
		}
		return root;
	}

	/// <summary>Registers a dummy module at each path that has no prefab yet.</summary>
	public static void RegisterDummies(int seconds, params string[] paths)
	{
		// A path that already loads keeps its prefab, so only missing modules become dummies. Each
		// closure captures its own path.
		foreach (string p in paths) if (Resources.Load(p) == null) Engine.RegisterPrefab(p, () => DummyModule(p, seconds));
	}

	/// <summary>Registers everything and enters the scene (one frame: every Start ran). With module paths, the
	/// round takes them as the custom list (AppState.useCustomModules), the remaining slots get the dummy.</summary>
	public static void Load(string sceneName = Normal, params string[] modules)
	{
		Register();
		// Without module paths the AppState custom list is left as it was.
		if (modules.Length > 0)
		{
			AppState.Instance.useCustomModules = true;
			// Example: Load(Challenge, "A") sets four entries, A then three Dummy, all at Normal
			// difficulty. Paths beyond the slot count are dropped.
			AppState.Instance.customModulesList = Enumerable.Range(0, SlotCounts[sceneName])
				.Select(i => new ModuleDeffinition(i < modules.Length ? modules[i] : Dummy, ModuleDifficultyFlag.Normal, "")).ToList();
		}
		Engine.LoadSceneNow(sceneName);
		// One frame after loading, so the static fields and the scene's own objects are ready for
		// the caller.
		Engine.Frame(Dt);
	}

	/// <summary>Load, then past the starting story and the cover, until the countdown runs.</summary>
	public static void Play(string sceneName = Normal, params string[] modules)
	{
		Load(sceneName, modules);
		// The order matters: the story is closed before the cover screws are touched, and
		// RemoveCover's events enable the nav buttons before the countdown is awaited for up to 10
		// simulated seconds.
		SkipStory();
		RemoveCover();
		Engine.RunUntil(() => Timer.isTimerStarted, 10f, Dt);
	}

	/// <summary>
	/// Searches the slot and its children, so the Module must be placed under the slot transform.
	/// </summary>
	public static Module ModuleIn(int slot) { return Slots[slot].GetComponentInChildren<Module>(); }
	public static NavButton NavOf(int slot) { return Slots[slot].GetComponentInChildren<NavButton>(); }
	/// <summary>Any scene object by name, active or not.</summary>
	public static GameObject Find(string name) { return Engine.AllObjects.FirstOrDefault(o => o.name == name); }
	/// <summary>
	/// Runs for the given seconds in steps of Dt.
	/// </summary>
	public static void Run(float seconds) { Engine.Run(seconds, Dt); }

	// ---------- touches ----------

	/// <summary>The screen point of the object's collider centre, through the camera that shows it.</summary>
	public static Vector2 ScreenPoint(GameObject go)
	{
		Vector3 p = go.transform.position;
		BoxCollider2D bc = go.GetComponent<BoxCollider2D>();
		// The collider offset is scaled by the world scale, so a scaled parent still yields the
		// collider's centre. Rotation is not taken into account.
		if (bc != null) p += new Vector3(bc.offset.x * go.transform.lossyScale.x, bc.offset.y * go.transform.lossyScale.y, 0f);
		bool gui = false;
		// Walks up the parents, so anything under the GUI root is projected through the GUI camera
		// and everything else through the main camera.
		for (Transform t = go.transform; t != null; t = t.parent) gui |= t.gameObject == Gui;
		return (gui ? GuiCamera : Camera).WorldToScreenPoint(p);
	}

	/// <summary>One frame with one finger on the object in the given phase.</summary>
	public static void TouchAt(GameObject go, TouchPhase phase) { TouchAt(ScreenPoint(go), phase); }
	public static void TouchAt(Vector2 screen, TouchPhase phase)
	{
		// Replaces the current touches with a single finger, id 0, for the next frame only.
		Input.SetTouches(new UnityEngine.Touch(0, screen, phase));
		Engine.Frame(Dt);
	}

	/// <summary>A tap: a Began frame, then an Ended frame, at the same point.</summary>
	public static void Tap(GameObject go)
	{
		Vector2 p = ScreenPoint(go);
		TouchAt(p, TouchPhase.Began);
		TouchAt(p, TouchPhase.Ended);
	}
	public static void Tap(Component c) { Tap(c.gameObject); }

	/// <summary>Presses, holds still for the seconds, and releases.</summary>
	public static void Hold(GameObject go, float seconds)
	{
		Vector2 p = ScreenPoint(go);
		TouchAt(p, TouchPhase.Began);
		// Frames run at t = 0, Dt, 2·Dt… while t < seconds. After that one Ended frame releases
		// the finger.
		for (float t = 0; t < seconds; t += Dt) TouchAt(p, TouchPhase.Stationary);
		TouchAt(p, TouchPhase.Ended);
	}

	// ---------- a player's steps ----------

	/// <summary>Taps the story panel (skip), then OK, until the overlay has closed the story.</summary>
	public static void SkipStory()
	{
		// Gives the overlay 0.3 s of frames to bring up the story, whose objects start inactive.
		Run(0.3f);
		Tap(Find("SkipPanel"));
		Tap(Find("OkButton"));
		// Waits at most 3 simulated seconds for the overlay to report the story closed, then 0.3 s
		// more.
		Engine.RunUntil(() => Overlay.StartingStoryClosed, 3f, Dt);
		Run(0.3f);
	}

	/// <summary>Taps each screw, sends DestroyScrew as the "unscrew" clip would, then the "moveAway" clip's events.</summary>
	public static void RemoveCover()
	{
		// Each screw is tapped first, then DestroyScrew is sent by hand, because the Animator here
		// does not fire clip events.
		foreach (CoverScrew s in Object.FindObjectsOfType<CoverScrew>())
		{
			Tap(s);
			s.SendMessage("DestroyScrew");
		}
		Engine.Frame(Dt);
		// The "moveAway" clip's events, sent in this order to the MainCover.
		foreach (string e in new[] { "EnableNavButtons", "AdjustTickSoundOnTimer", "DestroyCover" }) Cover.SendMessage(e);
		// Extra simulated time after the cover is gone.
		Run(1.2f);
	}

	/// <summary>Taps the slot's NavButton and waits until the camera stands over it and its parts are touchable.</summary>
	public static void ZoomTo(int slot) { ZoomTo(NavOf(slot)); }
	public static void ZoomTo(NavButton nav)
	{
		Tap(nav);
		Vector3 target = nav.transform.position;
		// Exact equality: the camera must arrive precisely at the button's x and y and its
		// targetCamOrthoSize (2.2 for slots, 1.5 for the timer). The wait is capped at 5 s.
		Engine.RunUntil(() => Camera.transform.position.x == target.x && Camera.transform.position.y == target.y && Camera.orthographicSize == nav.targetCamOrthoSize, 5f, Dt);
		// A further 1.1 s after arrival before the module's parts are touched.
		Run(1.1f);
	}

	/// <summary>Taps the zoom-out icon and waits until the camera is back.</summary>
	public static void ZoomOut()
	{
		Tap(Find("ZoomOutIcon"));
		// The zoomed-out view is the origin with orthographic size 5.
		Engine.RunUntil(() => Camera.transform.position.x == 0f && Camera.transform.position.y == 0f && Camera.orthographicSize == 5f, 5f, Dt);
		Run(1.1f);
	}

	/// <summary>After the win's fade: waits for the "fadeIn" trigger, then sends WinAnimFinished as the clip would.</summary>
	public static void FinishWinFade()
	{
		GameObject panel = Find("WinFadePanel");
		// The wait checks that the Animator recorded the "fadeIn" trigger before the clip's event
		// is sent in its place.
		Engine.RunUntil(() => panel.GetComponent<Animator>().Triggers.Contains("fadeIn"), 10f, Dt);
		panel.SendMessage("WinAnimFinished");
		Engine.Frame(Dt);
	}

	/// <summary>Once the explode panel shows: its clip's PlayExplosionSound and LoadLooseScreen.</summary>
	public static void FinishExplosion()
	{
		GameObject panel = Find("ExplodePanel");
		Engine.RunUntil(() => panel.activeInHierarchy, 10f, Dt);
		// The explode clip's two events, sent in this order.
		panel.SendMessage("PlayExplosionSound");
		panel.SendMessage("LoadLooseScreen");
		Engine.Frame(Dt);
	}

	// ---------- the scene ----------

	static void Build(int slotCount)
	{
		// Only this build's roots are activated at the end.
		roots.Clear();
		// An existing SoundManager is reused, so only the first build creates one, with four sfx
		// channels and a music source.
		if (SoundManager.Instance == null)
		{
			GameObject sm = Root("SoundManager");
			SoundManager sound = sm.AddComponent<SoundManager>();
			sound.sfxChannels = Enumerable.Range(0, 4).Select(i => Go("Sfx" + i, sm.transform).AddComponent<AudioSource>()).ToArray();
			sound.musicSource = Go("Music", sm.transform).AddComponent<AudioSource>();
		}

		GameObject cam = Root("MainCamera", 0f, 0f, -10f);
		Camera = cam.AddComponent<Camera>();
		cam.AddComponent<CameraNavigation>();
		Touch = cam.AddComponent<TouchInput2D>();
		// TouchInput2D does not raycast on Start, and its mask covers layer 9 and NavLayer but not
		// GuiLayer.
		Touch.raycastOnStart = false;
		Touch.touchInputMask = (1 << NavLayer) | (1 << 9);
		cam.AddComponent<Animator>();
		cam.AddComponent<DistractionEffects>();
		// Fisheye and blur are added but start disabled.
		cam.AddComponent<Fisheye>().enabled = false;
		cam.AddComponent<BlurOptimized>().enabled = false;
		cam.AddComponent<ColorCorrectionCurves>();
		Go("Vignete", cam.transform).AddComponent<Canvas>();

		GameObject timer = Root("Timer", 0f, 4f);
		Timer = timer.AddComponent<CountDownTimer>();
		timer.AddComponent<Animator>();
		timer.AddComponent<AudioSource>();
		timer.AddComponent<DefuseTimer>();
		// Four digit renderers for the display and ten digit sprites indexed 0 to 9.
		Timer.digitPlaceholders = Enumerable.Range(0, 4).Select(i => SpriteGo("Digit" + i, timer.transform).GetComponent<SpriteRenderer>()).ToArray();
		Timer.digits = Enumerable.Range(0, 10).Select(i => new Sprite(i.ToString())).ToArray();
		Timer.normalTickSoundA = Clip("TickA"); Timer.normalTickSoundB = Clip("TickB");
		Timer.muffledTickSoundA = Clip("MuffledA"); Timer.muffledTickSoundB = Clip("MuffledB");
		Timer.finalBeepsSound = Clip("Beep"); Timer.fastTimeSound = Clip("Fast"); Timer.bombArmSound = Clip("Arm");
		Timer.backgroundTicksPlayerPrefab = Engine.BuildPrefab(() =>
		{
			GameObject t = new GameObject("BackgroundTicksPlayer");
			MenuBackgroundTicks mbt = t.AddComponent<MenuBackgroundTicks>();
			mbt.ticksAudioSource = Go("Ticks", t.transform).AddComponent<AudioSource>();
			mbt.ticksAudioSource.clip = new AudioClip("Ticks", 2f);
			mbt.ticksAudioSource.loop = mbt.ticksAudioSource.playOnAwake = true;
			mbt.musicAudioSource = Go("Music", t.transform).AddComponent<AudioSource>();
			return t;
		});
		// The timer's nav button is 2 by 1 and zooms to size 1.5, with the helper timer turned off
		// for it.
		NavButtonAt("TimerNavButton", timer.transform, 0f, 0f, new Vector2(2f, 1f), 1.5f).enableHelperTimer = false;

		GameObject bomb = Root("Bomb");
		Slots = new Transform[slotCount];
		int cols = slotCount == 4 ? 2 : 3;
		for (int i = 0; i < slotCount; i++)
		{
			// With 3 slots x is -5, 0, 5. With 4 slots (two columns) x alternates -3, 3. With 6
			// slots x is -5, 0, 5 in both rows.
			float x = cols == 2 ? (i % 2 == 0 ? -3f : 3f) : (i % 3 - 1) * 5f;
			// With 3 slots all sit at y -1.5. Otherwise the first row sits at 1.5 and the second
			// at -2.5. The 3-wide NavButtons therefore stay within |x| ≤ 6.5.
			float y = slotCount == 3 ? -1.5f : (i < cols ? 1.5f : -2.5f);
			Slots[i] = Go("ModuleSlot" + (i + 1), bomb.transform, x, y).transform;
			Go("ArmIndicator", Slots[i]).AddComponent<Animator>();
			NavButtonAt("NavButton", Slots[i], 0f, 0f, new Vector2(3f, 3f), 2.2f);
		}
		Go("BorderCover", bomb.transform);
		Go("InteriorBackground", bomb.transform);
		// The cover sits at z -1, in front of the slots.
		GameObject cover = Go("MainCover", bomb.transform, 0f, 0f, -1f);
		Cover = cover.AddComponent<MainCover>();
		cover.AddComponent<Animator>();
		MainBattery battery = Go("Battery", bomb.transform).AddComponent<MainBattery>();
		battery.batteryPaths = BatteryPaths;
		MainSerialNumber serial = Go("SerialNumber", bomb.transform).AddComponent<MainSerialNumber>();
		serial.serialNoText = Go("SerialText", serial.transform).AddComponent<TextMeshPro>();
		serial.serialNumbers = new[] { "AB12CD", "IO0ANE", "XY34ZW", "PQ56RS", "LM78KN" };
		InitialExplosive explosive = Go("Explosive", bomb.transform).AddComponent<InitialExplosive>();
		explosive.eplosivePrefabsPaths = ExplosivePaths;
		explosive.bigFontSuffix = "_big";
		Manager = Go("ModulesManager", bomb.transform).AddComponent<ModulesManager>();
		// The manager holds the same array as Slots, so ModuleIn reads the slots that the manager
		// fills.
		Manager.moduleSlots = Slots;
		Manager.winnerMusic = Clip("Winner");

		BuildGui(slotCount);
		// Activation happens here, after every reference in the bomb and GUI is assigned.
		foreach (GameObject r in roots) r.SetActive(true);
	}

	static void BuildGui(int slotCount)
	{
		// The GUI root sits at x 100, away from the bomb, and its camera is a child at local (0,
		// 0, -10).
		Gui = Root("GUI", 100f, 0f);
		Transform g = Gui.transform;
		Overlay = Gui.AddComponent<OverlayBehaviour>();
		GameObject gc = Go("GUICamera", g, 0f, 0f, -10f);
		GuiCamera = gc.AddComponent<Camera>();
		GuiTouch = gc.AddComponent<TouchInput2D>();
		GuiTouch.raycastOnStart = false;
		// The GUI touch input hits GuiLayer only.
		GuiTouch.touchInputMask = 1 << GuiLayer;

		// The starting story (inactive until the overlay starts it)
		GameObject story = Go("StartingStory", g);
		// The story starts inactive, and the overlay turns it on.
		story.SetActive(false);
		StartingStory ss = story.AddComponent<StartingStory>();
		ss.overlay = Overlay;
		// Seven story intervals of 1 second each.
		ss.intervals = new[] { 1f, 1f, 1f, 1f, 1f, 1f, 1f };
		ss.phoneVibration = Clip("Vibration");
		ss.background = Img("Background", story.transform);
		ss.phoneImage = Img("Phone", story.transform);
		ss.messageCloud = Img("Cloud", story.transform);
		ss.mainVenueDescription = Txt("VenueDescription", story.transform);
		// Each story text gets a TranslateText with TranslateAtStart turned off.
		ss.venueDescription = Translated(ss.mainVenueDescription);
		ss.evacuationStatus = Txt("EvacStatus", story.transform);
		ss.evacStatus = Translated(ss.evacuationStatus);
		ss.drTiNTsMessageFader = Txt("TintMessage", story.transform);
		ss.drTiNTsText = Translated(ss.drTiNTsMessageFader);
		ss.drTiNTsMessageAnim = ss.drTiNTsMessageFader.gameObject.AddComponent<Animator>();
		ss.killedLabel = Txt("KillCount", story.transform);
		// The skip panel is on GuiLayer with a 17 by 9 rect and sits at local z 1.
		GameObject skip = Go("SkipPanel", story.transform, 0f, 0f, 1f, GuiLayer);
		skip.AddComponent<RectTransform>().sizeDelta = new Vector2(17f, 9f);
		skip.AddComponent<BoxCollider2D>();
		skip.AddComponent<StartingStoryPanel>().startingStory = ss;
		ss.skipPanel = skip;
		ss.okButton = Button<FadingButton>("OkButton", story.transform, 0f, -3.5f, 5);
		ss.okButton.gameObject.AddComponent<StartingStoryOkButton>();
		ss.okButton.myImage = Img("OkButtonImage", ss.okButton.transform);

		CivilianCasulties civ = Go("CivilianCounter", g).AddComponent<CivilianCasulties>();
		// The counter writes into the story's KillCount label.
		civ.killCountText = ss.killedLabel.GetComponent<TextMeshProUGUI>();
		// The story and the overlay share one casualty counter.
		ss.civCounter = Overlay.civCounter = civ;

		// Buttons and indicators
		Overlay.GUICameraTouchInput = GuiTouch;
		Overlay.startingStory = story;
		Overlay.quitButton = Button<FadingButton>("QuitButton", g, 8.2f, 4.5f, 5);
		Overlay.quitButton.gameObject.AddComponent<QuitButton>();
		// The zoom-out icon is a StandardButton that also carries the ZoomOutIconBehaviour, which
		// the overlay references.
		Overlay.zoomOutIcon = Button<StandardButton>("ZoomOutIcon", g, -8.2f, 4.5f, 5).gameObject.AddComponent<ZoomOutIconBehaviour>();
		Overlay.zoomOutIcon.bodyAnimator = Go("Body", Overlay.zoomOutIcon.transform).AddComponent<Animator>();
		Overlay.zoomOutIcon.outlineAnim = Go("Outline", Overlay.zoomOutIcon.transform).AddComponent<Animator>();
		GameObject ht = Go("HelperTimer", g, 0f, 4.5f);
		ht.AddComponent<Animator>();
		Overlay.helperTimer = ht.AddComponent<HelperTimer>();
		Go("Bg", ht.transform);
		Go("HelperFront", ht.transform).AddComponent<TextMeshProUGUI>();
		Go("HelperBack", ht.transform).AddComponent<TextMeshProUGUI>();
		GameObject tsd = Go("TimeSubtraction", g, 0f, 3.5f);
		tsd.AddComponent<Animator>();
		TimeSubtractionDisplay sub = tsd.AddComponent<TimeSubtractionDisplay>();
		sub.frontDigits = Go("Front", tsd.transform).AddComponent<TextMeshProUGUI>();
		sub.backDigits = Go("Back", tsd.transform).AddComponent<TextMeshProUGUI>();
		sub.panicSound = Clip("Panic");

		GameObject eyes = Go("EyeLids", g);
		Animator eyeAnim = eyes.AddComponent<Animator>();
		Overlay.eyeEffect = eyes.AddComponent<EyeLidsEffect>();
		GameObject heart = Go("StressIndicator", g, 7f, -4.5f);
		Overlay.stressHeartIcon = heart.AddComponent<StressIndicator>();
		Overlay.stressHeartIcon.heartIcon = Go("Heart", heart.transform).AddComponent<Image>();
		Overlay.stressHeartIcon.normalPulseAnim = Overlay.stressHeartIcon.heartIcon.gameObject.AddComponent<Animator>();
		Overlay.stressHeartIcon.specialPulseAnim = Go("SpecialPulse", heart.transform).AddComponent<Animator>();

		FlashlightStatusButton fl = Touchable("FlashlightStatus", g, -8.2f, 0f, 5).AddComponent<FlashlightStatusButton>();
		Overlay.flashLightStatus = fl.gameObject;
		fl.buttonAnimator = fl.gameObject.AddComponent<Animator>();
		fl.myButtonBackground = Img("Bg", fl.transform);
		fl.myButtonIcon = Img("Icon", fl.transform);
		fl.iconAnimator = fl.myButtonIcon.gameObject.AddComponent<Animator>();
		fl.myInstructionText = Txt("Instruction", fl.transform);
		fl.myHoldTimerFader = Txt("HoldTimer", fl.transform);
		fl.myHoldTimerText = fl.myHoldTimerFader.GetComponent<TextMeshProUGUI>();
		fl.batteryChangeFader = Img("BatteryChange", fl.transform);
		fl.batteryChangeImage = fl.batteryChangeFader.GetComponent<Image>();
		fl.highlightOutline = Go("Highlight", fl.transform);
		fl.holdTimerTexts = new[] { "3", "2", "1" };
		fl.batteryChangeSprites = new[] { new Sprite("B1"), new Sprite("B2"), new Sprite("B3") };
		fl.batteryReplaceSounds = new[] { Clip("Battery") };

		ReduceStressButton rs = Touchable("ReduceStress", g, 8.2f, 0f, 5).AddComponent<ReduceStressButton>();
		// The stress button drives the same eyelid Animator as the EyeLidsEffect.
		rs.eyeLidAnimator = eyeAnim;
		rs.buttonAnimator = rs.gameObject.AddComponent<Animator>();
		rs.myButtonBackground = Img("Bg", rs.transform);
		rs.myButtonIcon = Img("Icon", rs.transform);
		rs.iconAnimator = rs.myButtonIcon.gameObject.AddComponent<Animator>();
		rs.myInstructionText = Txt("Instruction", rs.transform);
		rs.highlightOutline = Go("Highlight", rs.transform);

		CoverInstruction ci = Txt("CoverInstruction", g).gameObject.AddComponent<CoverInstruction>();
		Overlay.coverInstruction = ci;

		// The quit dialog: its body holds the buttons and the two hidden debug spots
		GameObject quit = Go("QuitOverlay", g);
		quit.AddComponent<Animator>();
		// Both the body and the closing panel start inactive.
		StandardPopup popup = Overlay.quitOverlay = quit.AddComponent<StandardPopup>();
		popup.myBody = Go("QuitDialog", quit.transform);
		popup.myBody.SetActive(false);
		popup.myClosingPanel = Go("ClosingPanel", quit.transform);
		popup.myClosingPanel.SetActive(false);
		popup.myClosingButton = Button<StandardButton>("KeepPlaying", popup.myBody.transform, -2f, 0f, 2);
		popup.myClosingButton.gameObject.AddComponent<QuitKeepPlaying>();
		Button<StandardButton>("QuitConfirm", popup.myBody.transform, 2f, 0f, GuiLayer).gameObject.AddComponent<QuitConfirmButton>();
		// The two hidden spots sit at the body's lower corners, x -8.2 and 8.2 at y -4.5.
		QuitHiddenButton qh = Touchable("QuitHiddenButton", popup.myBody.transform, -8.2f, -4.5f, GuiLayer).AddComponent<QuitHiddenButton>();
		Touchable("PrepareScreenHiddenButton", popup.myBody.transform, 8.2f, -4.5f, GuiLayer).AddComponent<PrepareScreenHiddenButton>();

		GameObject explode = Go("ExplodePanel", g);
		// The panel starts inactive. FinishExplosion waits until it becomes active.
		explode.SetActive(false);
		Overlay.explodePanel = explode.AddComponent<FinalExplosion>();
		Overlay.explodePanel.explosionSound = Clip("Explosion");
		GameObject win = Go("WinFadePanel", g);
		win.AddComponent<Animator>();
		win.AddComponent<WinFadePanel>();

		// Debug tools (development builds)
		GameObject dip = Go("DebugInfoPanel", g);
		dip.AddComponent<RectTransform>();
		dip.AddComponent<Image>();
		// The overlay and the hidden quit button share one debug panel.
		DebugInfoPanel info = Overlay.debugInfoPanel = qh.debugInfoPanel = dip.AddComponent<DebugInfoPanel>();
		// Six slot labels, the most slots any scene builds.
		info.slotInfos = Enumerable.Range(1, 6).Select(i => Go("Slot" + i, dip.transform).AddComponent<Text>()).ToArray();
		info.coverInfo = Go("CoverInfo", dip.transform).AddComponent<Text>();
		info.batteryInfo = Go("BatteryInfo", dip.transform).AddComponent<Text>();
		info.serialNoInfo = Go("SerialInfo", dip.transform).AddComponent<Text>();
		info.explosiveInfo = Go("ExplosiveInfo", dip.transform).AddComponent<Text>();
		Button<StandardButton>("AutoWinButton", g, -8.2f, -2.5f, GuiLayer).gameObject.AddComponent<AutoWinButton>();
		DebugGenerateButton gen = Go("DebugGenerateButton", g).AddComponent<DebugGenerateButton>();
		gen.slotPickers = Go("SlotPickers", gen.transform);
		gen.coverDropdown = Go("Cover", gen.transform).AddComponent<Dropdown>();
		gen.batteryDropdown = Go("Battery", gen.transform).AddComponent<Dropdown>();
		gen.serialDropdown = Go("Serial", gen.transform).AddComponent<Dropdown>();
		gen.explosiveDropdown = Go("Explosive", gen.transform).AddComponent<Dropdown>();
		// The prefab that DebugGenerateButton instantiates for each slot picker, a label and a
		// type dropdown.
		gen.dropdownsPrefab = Engine.BuildPrefab(() =>
		{
			GameObject p = new GameObject("SlotPicker");
			DebugSlotPickersBehaviour b = p.AddComponent<DebugSlotPickersBehaviour>();
			b.typeText = Go("Label", p.transform).AddComponent<Text>();
			b.typeDropdown = Go("Type", p.transform).AddComponent<Dropdown>();
			return p;
		});
	}

	// ---------- builders ----------

	static GameObject Root(string name, float x = 0f, float y = 0f, float z = 0f)
	{
		GameObject go = new GameObject(name);
		// Roots are created inactive and collected in roots, so Build can activate them all at
		// once.
		go.SetActive(false);
		go.transform.position = new Vector3(x, y, z);
		roots.Add(go);
		return go;
	}

	static GameObject Go(string name, Transform parent, float x = 0f, float y = 0f, float z = 0f, int layer = 0)
	{
		GameObject go = new GameObject(name);
		go.layer = layer;
		// The parent is attached without keeping world position, so the given x, y and z are local
		// to the parent. With no parent the object stays at the top level.
		if (parent != null) go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static GameObject SpriteGo(string name, Transform parent, float x = 0f, float y = 0f, int layer = 0)
	{
		GameObject go = Go(name, parent, x, y, 0f, layer);
		// The sprite is named after the object.
		go.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
		return go;
	}

	/// <summary>
	/// Every clip lasts 1 second.
	/// </summary>
	static AudioClip Clip(string name) { return new AudioClip(name, 1f); }

	static GameObject Touchable(string name, Transform parent, float x, float y, int layer)
	{
		GameObject go = Go(name, parent, x, y, 0f, layer);
		go.AddComponent<BoxCollider2D>();
		return go;
	}

	static T Button<T>(string name, Transform parent, float x, float y, int layer) where T : StandardButton
	{
		// A button is a touchable collider plus an Animator and the requested StandardButton type.
		GameObject go = Touchable(name, parent, x, y, layer);
		go.AddComponent<Animator>();
		return go.AddComponent<T>();
	}

	static FaderUIImage Img(string name, Transform parent)
	{
		GameObject go = Go(name, parent);
		go.AddComponent<Image>();
		return go.AddComponent<FaderUIImage>();
	}

	static FaderUITMText Txt(string name, Transform parent)
	{
		GameObject go = Go(name, parent);
		go.AddComponent<TextMeshProUGUI>();
		return go.AddComponent<FaderUITMText>();
	}

	static TranslateText Translated(Component c)
	{
		TranslateText t = c.gameObject.AddComponent<TranslateText>();
		// Turned off so the text is not translated at Start.
		t.TranslateAtStart = false;
		return t;
	}

	static NavButton NavButtonAt(string name, Transform parent, float x, float y, Vector2 size, float ortho)
	{
		// Nav buttons are on NavLayer, so only the main camera's touch input reaches them. Each
		// one carries a ZoomInIcon child with its own outline Animator.
		GameObject go = Go(name, parent, x, y, 0f, NavLayer);
		go.AddComponent<BoxCollider2D>().size = size;
		NavButton nav = go.AddComponent<NavButton>();
		nav.targetCamOrthoSize = ortho;
		GameObject icon = Go("ZoomInIcon", go.transform);
		ZoomInIconBehaviour zi = icon.AddComponent<ZoomInIconBehaviour>();
		zi.myAnim = icon.AddComponent<Animator>();
		zi.outlineAnim = Go("Outline", icon.transform).AddComponent<Animator>();
		return nav;
	}
}
