/* The host's prefabs of bomb modules 1 to 5 (only what their scripts look up; art is blank). */
using System.Reflection;
using TMPro;
using UnityEngine;

/// <summary>
/// Each TypeN method builds a root that holds a Module and the module's own script, then fills in
/// only the fields and children that the script reads; RegisterAll maps the "_Prefabs/ModuleTypeN"
/// paths to these methods.
/// </summary>
public static class ModulePrefabs1to5
{
	public static GameObject Go(string name, Transform parent, float x = 0, float y = 0)
	{
		GameObject g = new GameObject(name);
		// SetParent with false keeps local values, and the next line then sets the local position.
		if (parent != null) g.transform.SetParent(parent, false);
		g.transform.localPosition = new Vector3(x, y, 0);
		return g;
	}

	/// <summary>A touchable part: sprite, box (or round) collider and the clickable marker.</summary>
	static GameObject Part(string name, Transform parent, float x, float y, float size = 0.12f, bool round = false)
	{
		GameObject g = Go(name, parent, x, y);
		g.AddComponent<SpriteRenderer>();
		// A round part gets a circle of radius size/2, so the default 0.12 gives 0.06, as wide as
		// the square box it replaces.
		if (round) g.AddComponent<CircleCollider2D>().radius = size / 2f;
		else g.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
		// Every Part carries a ClickableElement on top of its collider.
		g.AddComponent<ClickableElement>();
		return g;
	}

	static Sprite[] Sprites(string n, int k)
	{
		Sprite[] s = new Sprite[k];
		// Names run from n+"0" upward, for example "t1state0" to "t1state7" when k is 8.
		for (int i = 0; i < k; i++) s[i] = new Sprite(n + i);
		return s;
	}

	public static void Set(object o, string field, object v)
	{
		// This setter uses the same reflection as MenuScenes.Set and also fails with a null field
		// on an unknown name.
		o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, v);
	}

	static GameObject Root(string name, string moduleName)
	{
		GameObject r = Go(name, null);
		r.AddComponent<Module>().moduleName = moduleName;
		return r;
	}

	public static void RegisterAll()
	{
		Engine.RegisterPrefab("_Prefabs/ModuleType1", Type1);
		Engine.RegisterPrefab("_Prefabs/ModuleType2", Type2);
		Engine.RegisterPrefab("_Prefabs/ModuleType3", Type3);
		Engine.RegisterPrefab("_Prefabs/ModuleType4", Type4);
		Engine.RegisterPrefab("_Prefabs/ModuleType5", Type5);
	}

	static GameObject Type1()
	{
		GameObject r = Root("ModuleType1", "blinkingButtons");
		ModuleType1 m = r.AddComponent<ModuleType1>();
		// Each stage string has seven colon-separated groups, and each group holds three
		// bar-separated entries.
		m.stage1CorrectCollors = "B|R|Y:R|Y|B:Y|B|R:B|B|R:R|R|Y:Y|Y|B:B|Y|Y";
		m.stage2CorrectCollors = "R|B|Y:Y|R|B:B|Y|R:R|R|B:Y|Y|R:B|B|Y:Y|R|R";
		m.stage3CorrectCollors = "Y|B|R:B|R|Y:R|Y|B:Y|Y|R:B|B|R:R|R|Y:R|B|B";
		m.stage4CorrectCollors = "B|B|B:R|R|R:Y|Y|Y:B|R|B:R|Y|R:Y|B|Y:B|Y|B";
		// The four sequences are 4, 5, 4 and 5 entries long.
		m.sequenceOptions = new[] { "0/1/2/3", "3/2/1/0/2", "1/0/3/2", "2/3/0/1/3" };
		m.lightButtons = new Type1Button[3];
		for (int i = 0; i < 3; i++)
		{
			// The three buttons stand at x -0.3, 0 and 0.3, at y 0.2.
			GameObject b = Part("Button" + i, r.transform, -0.3f + 0.3f * i, 0.2f);
			Type1Button tb = b.AddComponent<Type1Button>();
			tb.myBody = b.GetComponent<SpriteRenderer>();
			// Each button gets eight state sprites of its own, and its body is its own renderer.
			tb.buttonStates = Sprites("t1state", 8);
			m.lightButtons[i] = tb;
		}
		GameObject l = Go("Letter", r.transform, 0, -0.2f);
		l.AddComponent<Animator>();
		m.myLetter = l.AddComponent<Type1Letter>();
		// The letter's Animator, script and renderer share one object below the buttons, with
		// seven letter sprites.
		m.myLetter.myLetter = l.AddComponent<SpriteRenderer>();
		m.myLetter.possibleLettersSprites = Sprites("t1letter", 7);
		return r;
	}

	static GameObject Type2()
	{
		GameObject r = Root("ModuleType2", "letterCode");
		ModuleType2 m = r.AddComponent<ModuleType2>();
		T02LetterSprites ls = r.AddComponent<T02LetterSprites>();
		// Fields named "A" to "Z" are set by reflection with 26 sprites ("t2A" to "t2Z"); one
		// missing field stops the build.
		for (char c = 'A'; c <= 'Z'; c++) Set(ls, c.ToString(), new Sprite("t2" + c));
		m.codeText = Go("Code", r.transform, 0, 0.4f).AddComponent<TextMeshPro>();
		Type2Picker[] p = new Type2Picker[5];
		for (int i = 0; i < 5; i++)
		{
			// The five pickers sit at x -0.4 to 0.4 in steps of 0.2 and are named Picker1 to
			// Picker5.
			GameObject g = Go("Picker" + (i + 1), r.transform, -0.4f + 0.2f * i, 0);
			p[i] = g.AddComponent<Type2Picker>();
			p[i].myLeter = Go("Letter", g.transform).AddComponent<SpriteRenderer>();
			// Each picker has a North arrow 0.15 above it and a South arrow 0.15 below it.
			Part("Up", g.transform, 0, 0.15f).AddComponent<T02arrow>().myArrowDirection = ArrowDirection.North;
			Part("Down", g.transform, 0, -0.15f).AddComponent<T02arrow>().myArrowDirection = ArrowDirection.South;
		}
		m.picker1 = p[0]; m.picker2 = p[1]; m.picker3 = p[2]; m.picker4 = p[3]; m.picker5 = p[4];
		GameObject s = Part("Submit", r.transform, 0, -0.4f);
		s.AddComponent<Type2SubmitButton>().buttonSpriteRenderer = s.GetComponent<SpriteRenderer>();
		return r;
	}

	static GameObject Type3()
	{
		GameObject r = Root("ModuleType3", "pizza");
		ModuleType3 m = r.AddComponent<ModuleType3>();
		m.blinkingTrianglesSets = new[] { "0,1,2,4,6", "2,3,0,5,6,4", "0,4,6,7,2", "6,1,2,3,4,0" }; // all hold 0,2,4,6: every removal shows
		m.triangles = new Type3Triangle[8];
		for (int i = 0; i < 8; i++)
		{
			// The eight triangles run from x -0.35 to 0.35 in steps of 0.1, each with a 0.08
			// collider.
			GameObject t = Part("Triangle" + i, r.transform, -0.35f + 0.1f * i, 0, 0.08f);
			// Each triangle has a Blink child (renderer and Animator) and a Led child with only a
			// renderer.
			GameObject blink = Go("Blink", t.transform);
			blink.AddComponent<SpriteRenderer>();
			blink.AddComponent<Animator>();
			Go("Led", t.transform).AddComponent<SpriteRenderer>();
			m.triangles[i] = t.AddComponent<Type3Triangle>();
		}
		GameObject lt = Go("LedTimer", r.transform, 0, 0.4f);
		m.ledTimer = lt.AddComponent<Type3LedTimer>();
		m.ledTimer.ledAnimators = new Animator[3];
		// The LED timer gets three animators, one for each child Led0 to Led2.
		for (int i = 0; i < 3; i++) m.ledTimer.ledAnimators[i] = Go("Led" + i, lt.transform).AddComponent<Animator>();
		return r;
	}

	/// <summary>Four direction areas (0..3) around the module, and four round discs, each with a pointer child (the only box).</summary>
	static GameObject Type4()
	{
		GameObject r = Root("ModuleType4", "rotatingDiscs");
		ModuleType4 m = r.AddComponent<ModuleType4>();
		m.areasColliders = new Collider2D[4];
		Vector2[] at = { new Vector2(0, 0.6f), new Vector2(0.6f, 0), new Vector2(0, -0.6f), new Vector2(-0.6f, 0) };
		for (int d = 0; d < 4; d++)
		{
			GameObject a = Go("Area" + d, r.transform, at[d].x, at[d].y);
			// Layer 2 is Unity's built-in Ignore Raycast layer; the areas are boxes with no
			// ClickableElement, placed at index 0 above, 1 right, 2 below and 3 left.
			a.layer = 2;
			BoxCollider2D c = a.AddComponent<BoxCollider2D>();
			c.size = new Vector2(0.2f, 0.2f);
			m.areasColliders[d] = c;
		}
		m.chevrons = new Type4Chevron[4];
		m.pointersColliders = new Collider2D[4];
		for (int i = 0; i < 4; i++)
		{
			// The discs stand at x -0.3, -0.1, 0.1 and 0.3, with y alternating between 0 and 0.1;
			// with size 0.1 each disc's radius is 0.05.
			GameObject disc = Part("Disc" + i, r.transform, -0.3f + 0.2f * i, 0.1f * (i % 2), 0.1f, true);
			disc.AddComponent<Animator>();
			m.chevrons[i] = disc.AddComponent<Type4Chevron>();
			m.chevrons[i].moduleType4 = m;
			// Discs 0 and 2 rotate right and discs 1 and 3 rotate left.
			m.chevrons[i].isRotatingRight = i % 2 == 0;
			// The pointer's 0.02 box is centred 0.06 up, so it spans 0.05 to 0.07, just outside
			// the disc's 0.05 radius; pointersColliders uses the same index as chevrons.
			GameObject ptr = Go("Pointer", disc.transform, 0, 0.06f);
			ptr.AddComponent<SpriteRenderer>();
			BoxCollider2D pc = ptr.AddComponent<BoxCollider2D>();
			pc.size = new Vector2(0.02f, 0.02f);
			m.pointersColliders[i] = pc;
		}
		return r;
	}

	static GameObject Type5()
	{
		GameObject r = Root("ModuleType5", "buttonsAndLight");
		ModuleType5 m = r.AddComponent<ModuleType5>();
		m.examples = new[] { "U/001/101 101 101 101 111", "K/101/101 110 100 110 101", "T/1/111 010 010 010 010", "N/10/101 111 111 111 101" };
		GameObject mo = Go("Morse", r.transform, 0, 0.45f);
		m.morse = mo.AddComponent<MorseDisplay>();
		// The light animator goes into the private field _lightAnimator by reflection.
		Set(m.morse, "_lightAnimator", Go("Light", mo.transform).AddComponent<Animator>());
		GameObject grid = Go("Buttons", r.transform);
		m.buttons = new Type5Button[15];
		for (int i = 0; i < 15; i++)
		{
			// The 15 buttons form 3 columns by 5 rows, with the column at i%3 and the row at i/3;
			// for example, i = 7 lands at column 1 and row 2, which is x 0 and y 0.
			GameObject b = Part("Button" + i, grid.transform, -0.15f + 0.15f * (i % 3), 0.3f - 0.15f * (i / 3));
			// Glow is an empty child with no components.
			Go("Glow", b.transform);
			m.buttons[i] = b.AddComponent<Type5Button>();
		}
		GameObject s = Part("Submit", r.transform, 0.4f, -0.4f);
		s.AddComponent<Type5SubmittButton>().bodySpriteRenderer = s.GetComponent<SpriteRenderer>();
		return r;
	}
}

/// <summary>Driving modules 1 to 5 in slot 0 of the normal game scene.</summary>
public static class ModuleDrive
{
	public static T Get<T>(object o, string field)
	{
		return (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);
	}

	/// <summary>Plays a round with the module in slot 0 (dummies elsewhere) and zooms in on it.</summary>
	public static T Play<T>(int n, bool zoom = true) where T : Component
	{
		// The prefabs are registered again on every call, before the round is played.
		ModulePrefabs1to5.RegisterAll();
		GameScene.Play(GameScene.Normal, "_Prefabs/ModuleType" + n);
		if (zoom) GameScene.ZoomTo(0);
		return GameScene.ModuleIn(0).GetComponent<T>();
	}

	/// <summary>The debug panel's way: sets the cover, battery and serial rolls and spawns a fresh module in slot 0.</summary>
	public static T Regenerate<T>(int n, int cover, int battery, int serial) where T : Component
	{
		// The debug rolls are set in the order cover, battery, serial, and only then is the module
		// spawned.
		Object.FindObjectOfType<MainCover>().GenerateDebugCover(cover);
		Object.FindObjectOfType<MainBattery>().GenerateDebugBattery(battery);
		Object.FindObjectOfType<MainSerialNumber>().GenerateDebugSerialNumber(serial);
		GameScene.Manager.GenerateDebugModule(0, Resources.Load("_Prefabs/ModuleType" + n) as GameObject);
		Camera c = GameScene.Camera;
		// This waits up to 6 seconds, in GameScene.Dt steps, for the camera to return to size 5 at
		// the origin, then runs 0.6 seconds more before zooming in.
		Engine.RunUntil(() => c.orthographicSize == 5f && c.transform.position.x == 0f && c.transform.position.y == 0f, 6f, GameScene.Dt);
		GameScene.Run(0.6f);
		GameScene.ZoomTo(0);
		return GameScene.ModuleIn(0).GetComponent<T>();
	}

	/// <summary>
	/// The arm indicator is looked up under slot 0 on each access.
	/// </summary>
	public static Animator Arm { get { return GameScene.Slots[0].Find("ArmIndicator").GetComponent<Animator>(); } }

	/// <summary>
	/// Began and Ended are sent at the object back to back, with no frame run between them.
	/// </summary>
	public static void Press(Component c) { GameScene.TouchAt(c.gameObject, TouchPhase.Began); GameScene.TouchAt(c.gameObject, TouchPhase.Ended); }

	/// <summary>Disarmed: armOff after the feedback delay, nothing else failed.</summary>
	public static void AssertDisarmed(Module m, int fails = 0)
	{
		// 0.7 seconds cover the feedback delay before the checks.
		GameScene.Run(0.7f);
		Xunit.Assert.False(m.isArmed);
		Xunit.Assert.Contains("armOff", Arm.TriggerLog);
		Xunit.Assert.Equal(fails, m.noOfDisarmFails);
		Xunit.Assert.Empty(Engine.Exceptions);
	}

	/// <summary>The wrong input costs the module's penalty: disarmFail and the countdown cut by it beyond the seconds run.</summary>
	public static void AssertPenalty(Module m, System.Action wrong)
	{
		int before = GameScene.Timer.currentTimeLeft;
		float t0 = Time.time;
		wrong();
		GameScene.Run(2.5f);
		Xunit.Assert.True(m.isArmed);
		// The trigger log must hold exactly one disarmFail and nothing else.
		Xunit.Assert.Equal(new[] { "disarmFail" }, Arm.TriggerLog);
		Xunit.Assert.Equal(1, m.noOfDisarmFails);
		// The whole seconds that ran are taken out of the timer drop, and the range allows for
		// rounding; for example, with 300 left, a penalty of 10 and 2.6 seconds run, a timer at
		// 287 gives 300-287-2 = 11, which lies within 9 to 12.
		Xunit.Assert.InRange(before - GameScene.Timer.currentTimeLeft - (int)(Time.time - t0), m.baseDisarmFailTimePenalty - 1, m.baseDisarmFailTimePenalty + 2);
	}
}
