// The full version's scenes built in code (about page, main menu, difficulty select), holding what their scripts look up.
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds three scenes in code for tests and keeps the about scene's sounds, screen animators,
/// icons and feature texts in static fields so tests can inspect them. Boot resets the host, runs
/// the optional setup, registers each builder with Engine under its scene name, then starts the
/// game, so each builder runs when its scene loads. Tap drives input by touching an object's screen
/// position and stepping frames. Builders fill private fields of the scene scripts through
/// reflection. Every button sits on layer 10, the only layer the camera's touch input listens to.
/// </summary>
public static class StoreScenes
{
	/// <summary>
	/// These names are both the keys the builders are registered under and the targets the
	/// SceneChangeButtons load.
	/// </summary>
	public const string About = "01i_AboutFull", Menu = "01a_Start", Difficulty = "01c_DifficultySelect";
	public static AudioClip ScreenSound, FeatureSound, ButtonSound;
	public static Animator[] Screens;
	public static Image[] Icons;
	public static TextMeshProUGUI[] Features;

	/// <summary>A fresh player with these scenes registered, started through the first scene; setup runs before it.</summary>
	public static void Boot(System.Action setup = null)
	{
		Host.Fresh();
		// Setup runs after the reset but before any scene is registered or built, so whatever it
		// changes is already in place when the first scene's scripts start.
		setup?.Invoke();
		Engine.RegisterScene(About, BuildAbout);
		Engine.RegisterScene(Menu, BuildMenu);
		Engine.RegisterScene(Difficulty, BuildDifficulty);
		Host.StartGame();
	}

	public static void Tap(string name)
	{
		// GameObject.Find only finds active objects, so a missing or inactive name gives null and
		// the next access throws.
		Vector3 p = Camera.main.WorldToScreenPoint(GameObject.Find(name).transform.position);
		// Began and Ended are sent in separate 0.05 s frames so the press and the release are seen
		// as two distinct touches, and the extra 0.3 s run lets whatever the tap starts carry on.
		Input.SetTouches(new Touch(0, p, TouchPhase.Began));
		Engine.Frame(0.05f);
		Input.SetTouches(new Touch(0, p, TouchPhase.Ended));
		Engine.Frame(0.05f);
		Engine.Run(0.3f, 0.05f);
	}

	public static string Text(string name) { return GameObject.Find(name).GetComponent<TextMeshProUGUI>().text; }

	public static void Camera2D()
	{
		// 1 << 10 is 1024, the mask bit for layer 10, the layer Button puts every button on.
		new GameObject("MainCamera").AddComponent<Camera>().gameObject.AddComponent<TouchInput2D>().touchInputMask = 1 << 10;
	}

	/// <summary>An inactive touchable button (activate it once its parts are set).</summary>
	public static GameObject Button(string name, float x)
	{
		GameObject go = new GameObject(name) { layer = 10 };
		// The object stays inactive so that scripts the caller adds afterward do not wake until
		// their fields are filled.
		go.SetActive(false);
		go.transform.position = new Vector3(x, 0f, 0f);
		go.AddComponent<BoxCollider2D>();
		go.AddComponent<StandardButton>();
		return go;
	}

	static T Add<T>(string name, Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent);
		return go.AddComponent<T>();
	}

	static void Set(object o, string field, object value)
	{
		// Only non-public instance fields declared on the object's own type are found. A wrong
		// name makes GetField return null, and SetValue then throws.
		o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);
	}

	static void BuildAbout()
	{
		Camera2D();
		ScreenSound = new AudioClip("ScreenShow", 1f);
		FeatureSound = new AudioClip("FeatureShow", 1f);
		ButtonSound = new AudioClip("ButtonShow", 1f);
		GameObject back = Button("Back", -3f);
		back.AddComponent<SceneChangeButton>().sceneToGoToName = Menu;
		back.SetActive(true);
		GameObject buy = Button("Buy", 3f);
		BuyFullVersion b = buy.AddComponent<BuyFullVersion>();
		Animator buyAnimator = buy.AddComponent<Animator>();
		Set(b, "_myMainLabel", Add<TextMeshProUGUI>("BuyMain", buy.transform));
		Set(b, "_mySecondaryLabel", Add<TextMeshProUGUI>("BuyPrice", buy.transform));
		// The error label is left unparented, unlike the two labels under the buy button.
		Set(b, "_errorLabel", Add<TextMeshProUGUI>("BuyError"));
		Set(b, "_myAnimator", buyAnimator);
		buy.SetActive(true);

		AboutFullController c = Add<AboutFullController>("AboutFull");
		// Four screens, four icons and four feature texts are made, each named with its index,
		// e.g. "Screen0" to "Screen3".
		Screens = Enumerable.Range(0, 4).Select(i => Add<Animator>("Screen" + i)).ToArray();
		Icons = Enumerable.Range(0, 4).Select(i => Add<Image>("Icon" + i)).ToArray();
		Features = Enumerable.Range(0, 4).Select(i => Add<TextMeshProUGUI>("Feature" + i)).ToArray();
		foreach (TextMeshProUGUI f in Features) f.text = "All modules";
		Set(c, "_screenAnimators", Screens);
		// The controller gets FaderUIImage components added onto the icon objects, not the Image
		// components themselves.
		Set(c, "_bombIcons", Icons.Select(i => i.gameObject.AddComponent<FaderUIImage>()).ToArray());
		Set(c, "_featureTexts", Features);
		Set(c, "_backButton", back.GetComponent<SceneChangeButton>());
		Set(c, "_priceButtonLayoutGroup", Add<VerticalLayoutGroup>("PriceLayout"));
		Set(c, "_buyButtonAnimator", buyAnimator);
		CanvasGroup shortBox = Add<CanvasGroup>("ShortPrice"), fullBox = Add<CanvasGroup>("FullPrice");
		Set(c, "_shortPriceContainer", shortBox);
		Set(c, "_shortPricePriceLabel", Add<TextMeshProUGUI>("ShortPriceLabel", shortBox.transform));
		Set(c, "_fullPriceContainer", fullBox);
		foreach (string f in new[] { "PostDiscountPrice", "PreDiscountPrice", "DiscountValue", "PromoReason", "PromoExpiery" })
		{
			// The field name is built from each entry, so "PromoReason" fills
			// "_fullPricePromoReasonLabel".
			Set(c, "_fullPrice" + f + "Label", Add<TextMeshProUGUI>(f, fullBox.transform));
		}
		Set(c, "_screenShowSound", ScreenSound);
		Set(c, "_featureShowSound", FeatureSound);
		Set(c, "_buttonShowSound", ButtonSound);
		Set(c, "_initialDelay", 0.5f);
		// Eight delays of 0.2 s each follow the 0.5 s initial delay.
		Set(c, "_delays", Enumerable.Repeat(0.2f, 8).ToArray());
	}

	static void BuildMenu()
	{
		Camera2D();
		GameObject about = Button("AboutFullButton", 0f);
		about.AddComponent<SceneChangeButton>().sceneToGoToName = About;
		about.SetActive(true);
		GameObject menu = new GameObject("MainMenu");
		// Inactive while the handler is added, so aboutFullVersionButton is set before the handler
		// wakes.
		menu.SetActive(false);
		menu.AddComponent<StateHandler_MainMenu>().aboutFullVersionButton = about;
		menu.SetActive(true);
		FullVersionSaleInfo sale = Add<FullVersionSaleInfo>("SaleBadge");
		Set(sale, "_animator", sale.gameObject.AddComponent<Animator>());
		Set(sale, "_label", Add<TextMeshProUGUI>("SaleLabel", sale.transform));
	}

	static void BuildDifficulty()
	{
		Camera2D();
		GameObject go = new GameObject("Difficulty");
		go.SetActive(false);
		StateHandler_Difficulty d = go.AddComponent<StateHandler_Difficulty>();
		d.challangeButton = Lockable("Challenge", -3f);
		d.expertButton = Lockable("Expert", 0f);
		d.customDifficultyButton = Lockable("Custom", 3f);
		go.SetActive(true);
	}

	static UnLockableButton Lockable(string name, float x)
	{
		GameObject go = Button(name, x);
		// Activated before the UnLockableButton is added, so that component wakes at once as it is
		// added.
		go.SetActive(true);
		return go.AddComponent<UnLockableButton>();
	}
}
