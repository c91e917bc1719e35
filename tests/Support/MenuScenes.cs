// Menus (issue 6): builders of the menu objects the scripts look up, taps through TouchInput2D, the paid unlock.
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;

/// <summary>
/// Each builder creates its objects in whichever scene is being built at the time; Load registers a
/// scene's build action, loads it at once and then runs one frame.
/// </summary>
public static class MenuScenes
{
	/// <summary>
	/// The position is set after parenting, so x, y and z are local to the parent; with no parent
	/// they are world coordinates.
	/// </summary>
	public static GameObject Obj(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	public static void Cam()
	{
		GameObject cam = new GameObject("MainCamera");
		cam.AddComponent<Camera>();
		// The mask is the bit for layer 10, the same layer that Button, Hidden and the closing
		// panel put their objects on.
		cam.AddComponent<TouchInput2D>().touchInputMask = 1 << 10;
	}

	// A button on layer 10: its collider, a StandardButton (or FadingButton) and the game's script T.
	public static T Button<T>(string name, float x, float y, Transform parent = null, bool fading = false) where T : Component
	{
		GameObject go = Obj(name, parent, x, y);
		go.layer = 10;
		go.AddComponent<BoxCollider2D>();
		if (fading) go.AddComponent<FadingButton>(); else go.AddComponent<StandardButton>();
		// This returns the game's script T; the StandardButton or FadingButton on the same object
		// is still reachable through GetComponent, as HowToPlay does for the arrows.
		return go.AddComponent<T>();
	}

	public static CustomGameOptionArrow Arrow(string name, float x, float y, Component picker, ArrowDirection dir, Transform parent = null)
	{
		CustomGameOptionArrow a = Button<CustomGameOptionArrow>(name, x, y, parent);
		// The arrow keeps the picker's GameObject, not the component that was passed in.
		a.myPicker = picker.gameObject;
		a.myDirection = dir;
		return a;
	}

	// A touchable object without a StandardButton (hidden buttons, backdrops).
	public static T Hidden<T>(string name, float x, float y) where T : Component
	{
		GameObject go = Obj(name, null, x, y);
		go.layer = 10;
		go.AddComponent<BoxCollider2D>();
		return go.AddComponent<T>();
	}

	// A text revealed by MenuElementDecipher; it starts empty, so its own Start reveals nothing.
	public static MenuElementDecipher Label(string name, Transform parent = null)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<TextMeshProUGUI>();
		MenuElementDecipher d = go.AddComponent<MenuElementDecipher>();
		d.mode = DecypherMode.UseTextValue;
		return d;
	}

	public static string Text(Component c) { return c.GetComponent<TextMeshProUGUI>().text; }

	public static void Set(object target, string field, object value)
	{
		// Type.GetField returns null for an unknown name, so a misspelt field fails here with a
		// NullReferenceException; private fields are reached as well.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}

	// The menu background that stays across menu scenes until a game starts.
	public static GameObject Sketches()
	{
		GameObject go = new GameObject("MenuBackgroundSketches");
		go.AddComponent<MenuBackgroundSketches>();
		// DontDestroyOnLoad keeps this object through every later scene load.
		UnityEngine.Object.DontDestroyOnLoad(go);
		return go;
	}

	public static void Load(string scene, Action build)
	{
		Engine.RegisterScene(scene, build);
		Engine.LoadSceneNow(scene);
		// One frame of 0.05 seconds runs right after the load.
		Engine.Frame(0.05f);
	}

	public static void Tap(Component c)
	{
		// The tap point is projected through Camera.main, so the scene needs the camera that Cam
		// builds.
		Vector2 p = Camera.main.WorldToScreenPoint(c.transform.position);
		// Began and Ended come in separate frames, and then 0.3 seconds more (six 0.05 steps) run
		// so the tap's results can play out.
		Input.SetTouches(new Touch(0, p, TouchPhase.Began));
		Engine.Frame(0.05f);
		Input.SetTouches(new Touch(0, p, TouchPhase.Ended));
		Engine.Frame(0.05f);
		Engine.Run(0.3f, 0.05f);
	}

	/// <summary>
	/// 2.5 seconds at 0.05 seconds per frame is 50 frames.
	/// </summary>
	public static void Settle() { Engine.Run(2.5f, 0.05f); }
	/// <summary>
	/// Enumerable.Last throws InvalidOperationException when no scene has been loaded yet.
	/// </summary>
	public static string LastLoad { get { return Engine.SceneLoads.Last(); } }
	public static int Events(string name) { return Analytics.Events.Count(e => e.Key == name); }

	// The full version as the game reaches it: a purchase the test's store pays, processed by IAP_Manager.
	public static void Unlock()
	{
		// The paying store is installed before the purchase starts, so BuyNonConsumable goes
		// through it.
		UnityPurchasing.Store = new PayingStore();
		// A manager is added only when no instance exists, so repeated unlocks reuse the same one.
		if (IAP_Manager.Instance == null) new GameObject("IAP_Manager").AddComponent<IAP_Manager>();
		IAP_Manager.Instance.BuyNonConsumable();
	}

	public class HowToPlayScene { public GameObject Popup, Body, Close, Panel, Markers; public StandardButton Left, Right; }

	public static HowToPlayScene HowToPlay()
	{
		// Five slide prefabs are registered under "HowToPlay/" paths; only LastSlide gets a
		// confirm button, a fading one 3 units below the slide's origin.
		foreach (string s in new[] { "PhoneSlide1", "PhoneSlide2", "PhoneSlide3", "ManualSlide", "LastSlide" })
		{
			Engine.RegisterPrefab("HowToPlay/" + s, () =>
			{
				// Since C# 5, a foreach variable is fresh on each pass, so each lambda builds its
				// own slide name.
				GameObject slide = new GameObject(s);
				if (s == "LastSlide") Button<HowToPlayConfrimationButton>("Confirm", 0f, -3f, slide.transform, true);
				return slide;
			});
		}
		// One marker prefab is built here and handed to the slide controller inside the scene.
		GameObject marker = Engine.BuildPrefab(() => { GameObject m = new GameObject("Marker"); m.AddComponent<Animator>(); return m; });
		// The fields of r are filled by the build action when Load runs it, not before.
		HowToPlayScene r = new HowToPlayScene();
		Load("01a_HowToPlay", () =>
		{
			Cam();
			r.Popup = Obj("HowToPlayPopup");
			r.Popup.AddComponent<Animator>();
			StandardPopup popup = r.Popup.AddComponent<StandardPopup>();
			r.Popup.AddComponent<HowToPlayOpeningScript>();
			r.Popup.AddComponent<HowToPlayClosingScript>();
			// The closing panel sits at z 1 behind the body and takes a 16 by 9 RectTransform
			// along with its collider.
			r.Panel = Obj("ClosingPanel", r.Popup.transform, 0f, 0f, 1f);
			r.Panel.layer = 10;
			r.Panel.AddComponent<RectTransform>().sizeDelta = new Vector2(16f, 9f);
			r.Panel.AddComponent<BoxCollider2D>();
			r.Panel.AddComponent<PopupPanel>().controlledPopup = r.Popup;
			// The panel and the body both start inactive.
			r.Panel.SetActive(false);
			r.Body = Obj("Body", r.Popup.transform);
			r.Body.SetActive(false);
			PopupSlidesController slides = r.Body.AddComponent<PopupSlidesController>();
			r.Markers = Obj("Markers", r.Body.transform);
			slides.currentSlideController = r.Markers.AddComponent<CurrentSlideController>();
			slides.currentSlideController.markerPrefab = marker;
			PopupArrowButton left = Button<PopupArrowButton>("Left", -6f, 0f, r.Body.transform, true);
			PopupArrowButton right = Button<PopupArrowButton>("Right", 6f, 0f, r.Body.transform, true);
			left.slidesController = right.slidesController = slides;
			// Only the left arrow sets isRight; the right arrow keeps its default.
			left.isRight = false;
			r.Left = slides.leftArrow = left.GetComponent<FadingButton>();
			r.Right = slides.rightArrow = right.GetComponent<FadingButton>();
			// Only the right arrow is active on start.
			slides.rightArrow.isActiveOnStart = true;
			ClosePopupButton close = Button<ClosePopupButton>("Close", 6f, 4f, r.Body.transform);
			close.controlledPopup = r.Popup;
			r.Close = slides.closingButton = close.gameObject;
			slides.closingPanel = r.Panel;
			slides.popup = r.Popup;
			popup.myBody = r.Body;
			popup.myClosingPanel = r.Panel;
			popup.myClosingButton = close.GetComponent<StandardButton>();
		});
		return r;
	}
}
