/* Prefabs of bomb modules 9 (triple safe) and 10 (twenty-four dots), built in code, and the taps on their parts. */
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Register maps the paths for modules 9 and 10 to builders that wire the controllers, buttons and
/// doors to each other as the scripts read them.
/// </summary>
public static class ModulePrefabs9to10
{
	public static void Register()
	{
		Engine.RegisterPrefab("_Prefabs/ModuleType9", Module9);
		Engine.RegisterPrefab("_Prefabs/ModuleType10", Module10);
	}

	static GameObject Go(string name, Transform parent, float x = 0f, float y = 0f)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent, false);
		g.transform.localPosition = new Vector3(x, y, 0f);
		return g;
	}

	// A touchable part: sprite, small collider, clickable marker and its script.
	static T Part<T>(string name, Transform parent, float x, float y) where T : Component
	{
		GameObject g = Go(name, parent, x, y);
		g.AddComponent<SpriteRenderer>();
		// Every part gets a 0.2 box collider and a ClickableElement before its own script.
		g.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.2f);
		g.AddComponent<ClickableElement>();
		return g.AddComponent<T>();
	}

	static Sprite[] Sprites(string name, int n) { return Enumerable.Range(0, n).Select(i => new Sprite(name + i)).ToArray(); }

	static GameObject Module9()
	{
		GameObject root = Go("ModuleType9", null);
		// The Module is kept so the colour buttons and the date controller can hold it.
		Module module = root.AddComponent<Module>();
		ModuleType9 m = root.AddComponent<ModuleType9>();
		m.famousName = Go("Name", root.transform).AddComponent<TMPro.TextMeshPro>();
		m.mainGreekLetter = Go("Greek", root.transform).AddComponent<SpriteRenderer>();
		m.mainGreekLetterOptions = Sprites("gate", 3);
		// name | date | colour counts (green, blue, red) for each main gate letter
		m.nameColorsCombinations = new[] { "Ada|1815|2,1,0|1,1,1|0,2,3", "Alan|1912|1,0,2|3,1,0|2,2,2" };
		// door colour | four letter sets, one of them required
		m.colorToGreekLetersCombinations = new[] { "0|αβγ|δεζ|ηθι|κλμ", "1|νξο|πρσ|τυφ|χψω" };

		Type9ColorButtonsController colors = m.colorController = Go("Colors", root.transform).AddComponent<Type9ColorButtonsController>();
		colors.sprites = Sprites("color", 6);
		// There are three sound pitches, while there are six colour sprites.
		colors.colorSoundPitches = new[] { 1f, 1.1f, 1.2f };
		// The 12 colour buttons run from x -1.65 to 1.65 in steps of 0.3 at y 1.2, and each gets
		// the Module.
		colors.buttons = Enumerable.Range(0, 12).Select(i => Part<Type9ColorButton>("Color" + i, colors.transform, -1.65f + 0.3f * i, 1.2f)).ToArray();
		foreach (Type9ColorButton b in colors.buttons) b.myModule = module;

		Type9MainDoor mainDoor = colors.mainDoor = Go("MainDoor", root.transform).AddComponent<Type9MainDoor>();
		// a door part passes the shredder trigger as the door opens, and is hidden
		GameObject part = Go("DoorPart", mainDoor.transform, 3f, 0.3f);
		part.AddComponent<SpriteRenderer>();
		part.AddComponent<BoxCollider2D>().size = new Vector2(0.1f, 0.1f);
		part.AddComponent<T09_MainDoorPart>();
		// The shredder hangs from the root rather than the door, so it stays put while the door
		// and its part move.
		GameObject shredder = Go("Shredder", root.transform, 3f, 1.5f);
		shredder.AddComponent<BoxCollider2D>().isTrigger = true;
		shredder.AddComponent<T09_MainDoorShredder>();

		Type9LetterButtonsController letters = m.letterController = Go("Letters", root.transform, 0f, 0.6f).AddComponent<Type9LetterButtonsController>();
		// The letters get 24 Greek sprites, two door colour sprites and a single second-door
		// renderer.
		letters.greekLeters = Sprites("greek", 24);
		letters.secondDoorParts = Sprites("doorColor", 2);
		letters.secondDoorSpriteRenderers = new[] { Go("DoorSprite", root.transform).AddComponent<SpriteRenderer>() };
		letters.letterButtons = Enumerable.Range(0, 6).Select(i =>
		{
			// The six letter buttons run from x -0.75 to 0.75 in steps of 0.3, each with a Glyph
			// renderer child.
			Type9LetterButton b = Part<Type9LetterButton>("Letter" + i, letters.transform, -0.75f + 0.3f * i, 0f);
			Go("Glyph", b.transform).AddComponent<SpriteRenderer>();
			return b;
		}).ToArray();

		Type9SecondDoor secondDoor = letters.secondDoor = Go("SecondDoor", root.transform).AddComponent<Type9SecondDoor>();
		// One date controller is shared by the module, the second door and the main door.
		Type9DateButtonsController date = m.dateController = secondDoor.dateController = mainDoor.dateButtonsController =
			Go("Date", root.transform, 0f, -0.8f).AddComponent<Type9DateButtonsController>();
		date.myModule = module;
		date.mainDoor = mainDoor;
		date.datePickers = Enumerable.Range(0, 4).Select(i =>
		{
			// The four pickers stand at x -0.6 to 0.6 in steps of 0.4, each with ten digit sprites
			// and up and down arrows 0.3 away.
			T09_DatePicker p = Go("Picker" + i, date.transform, -0.6f + 0.4f * i, 0f).AddComponent<T09_DatePicker>();
			p.digits = Sprites("digit", 10);
			p.myDigitSprite = Go("Digit", p.transform).AddComponent<SpriteRenderer>();
			Part<T09_DateArrow>("Up", p.transform, 0f, 0.3f).myArrowDirection = ArrowDirection.North;
			Part<T09_DateArrow>("Down", p.transform, 0f, -0.3f).myArrowDirection = ArrowDirection.South;
			return p;
		}).ToArray();
		// dateDigits holds the same renderers as the pickers' myDigitSprite, in picker order.
		date.dateDigits = date.datePickers.Select(p => p.myDigitSprite).ToArray();
		return root;
	}

	static GameObject Module10()
	{
		GameObject root = Go("ModuleType10", null);
		root.AddComponent<Module>();
		T10stageController stages = root.AddComponent<T10stageController>();
		// One stage controller is shared by ModuleType10 and the dots.
		root.AddComponent<ModuleType10>().stageController = stages;

		T10dotsController dots = Go("Dots", root.transform).AddComponent<T10dotsController>();
		dots.stageController = stages;
		// The 24 dots form 6 columns by 4 rows, with the column at i%6 and the row at i/6; for
		// example, i = 13 sits at x -0.75 and y 0.
		dots.myDots = Enumerable.Range(0, 24).Select(i => Part<T10dot>("Dot" + i, dots.transform, -1.25f + 0.5f * (i % 6), 1f - 0.5f * (i / 6))).ToArray();
		// Each dot gets its own array of ten sprites.
		foreach (T10dot d in dots.myDots) d.colorSprites = Sprites("dot", 10);

		T10colorPickersController pickers = Go("Pickers", root.transform).AddComponent<T10colorPickersController>();
		pickers.colorPickers = Enumerable.Range(0, 4).Select(i => Part<T10colorPicker>("Picker" + (i + 1), pickers.transform, -0.75f + 0.5f * i, -1.5f)).ToArray();
		// Colour indices run from 1 to 4, not from 0.
		for (int i = 0; i < 4; i++) pickers.colorPickers[i].myColorIndex = i + 1;

		T10letter letter = Go("Letter", root.transform, 0f, 1.6f).AddComponent<T10letter>();
		letter.letters = Sprites("letter", 8);
		// The letter's renderer and Animator share its object, with eight letter sprites.
		letter.myLetterSprite = letter.gameObject.AddComponent<SpriteRenderer>();
		letter.myAnim = letter.gameObject.AddComponent<Animator>();
		return root;
	}

	/// <summary>A private field of a module's own set-up (the answer it chose).</summary>
	public static T Own<T>(object target, string field)
	{
		// A missing field fails with a null reference, and a wrong T fails the cast.
		return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
	}
}
