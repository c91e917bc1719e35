/* Prefabs of bomb modules 6 (trap button), 7 (wires) and 8 (electric locks), built in code as the scripts look them up. */
using System;
using UnityEngine;

/// <summary>
/// Register maps the three prefab paths to builders; each builder makes a root with a Module and
/// the module's script, then the parts that script reads.
/// </summary>
public static class ModulePrefabs6to8
{
	public static void Register()
	{
		Engine.RegisterPrefab("_Prefabs/ModuleType6", Module6);
		Engine.RegisterPrefab("_Prefabs/ModuleType7", Module7);
		Engine.RegisterPrefab("_Prefabs/ModuleType8", Module8);
	}

	static GameObject Node(string name, GameObject parent, float x = 0f, float y = 0f)
	{
		GameObject go = new GameObject(name);
		// Children keep local values, so x and y are relative to the parent.
		if (parent != null) go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}

	/// <summary>
	/// Trigger colliders get no ClickableElement; only the buzz wires use that case.
	/// </summary>
	static GameObject Touchable(GameObject go, float w, float h, bool trigger = false)
	{
		BoxCollider2D c = go.AddComponent<BoxCollider2D>();
		c.size = new Vector2(w, h);
		c.isTrigger = trigger;
		if (!trigger) go.AddComponent<ClickableElement>();
		return go;
	}

	static SpriteRenderer Sr(GameObject go) { return go.AddComponent<SpriteRenderer>(); }
	static Sprite[] Sprites(string name, int n) { Sprite[] s = new Sprite[n]; for (int i = 0; i < n; i++) s[i] = new Sprite(name + i); return s; }

	static T Root<T>(string name, out GameObject root) where T : Component
	{
		root = Node(name, null);
		// Here moduleName is the root's own name, "ModuleType6" and so on.
		root.AddComponent<Module>().moduleName = name;
		return root.AddComponent<T>();
	}

	static GameObject Module6()
	{
		GameObject root;
		ModuleType6 m = Root<ModuleType6>("ModuleType6", out root);
		m.buttonTexts = Sprites("trapText", 3);
		GameObject b = Touchable(Node("Button", root), 0.8f, 0.8f);
		b.AddComponent<Animator>();
		// The button's text renderer sits on a Text child and uses the three trap text sprites.
		b.AddComponent<Type6Button>().textRenderer = Sr(Node("Text", b));
		return root;
	}

	static GameObject Module7()
	{
		GameObject root;
		ModuleType7 m = Root<ModuleType7>("ModuleType7", out root);
		m.wireSlots = new Transform[6];
		m.wirePrefabs = new GameObject[6];
		m.possibleWireColors = new Color[6];
		// The six colours differ only in red, from 0 to 5/6, with green, blue and alpha all at 1.
		for (int i = 0; i < 6; i++) m.possibleWireColors[i] = new Color(i / 6f, 1f, 1f, 1f);;
		for (int i = 0; i < 6; i++)
		{
			// The six slots run down from y 0.75 in steps of 0.3, ending at -0.75.
			m.wireSlots[i] = Node("WireSlot" + i, root, 0f, 0.75f - 0.3f * i).transform;
			m.wirePrefabs[i] = Engine.BuildPrefab(() => Wire("Wire" + i));
		}
		return root;
	}

	static GameObject Wire(string name)
	{
		GameObject go = Touchable(Node(name, null), 0.8f, 0.1f);
		T07Wire w = go.AddComponent<T07Wire>();
		w.insulationBody = Sr(Node("Insulation", go));
		w.shadowBody = Sr(Node("Shadow", go));
		// Both cut sparks start inactive.
		w.cutSparkA = Node("SparkA", go); w.cutSparkA.SetActive(false);
		w.cutSparkB = Node("SparkB", go); w.cutSparkB.SetActive(false);
		// The plus connector sits at x -0.7 and the minus connector at 0.7.
		w.myPlusConnector = Plate("Plus", go, -0.7f, true);
		w.myMinusConnector = Plate("Minus", go, 0.7f, false);
		return go;
	}

	static T07ConnectorPlate Plate(string name, GameObject parent, float x, bool plus)
	{
		GameObject go = Touchable(Node(name, parent, x), 0.2f, 0.2f);
		Sr(go);
		Sr(Node("Led", go));
		T07ConnectorPlate p = go.AddComponent<T07ConnectorPlate>();
		p.isPlus = plus;
		return p;
	}

	static GameObject Module8()
	{
		GameObject root;
		ModuleType8 m = Root<ModuleType8>("ModuleType8", out root);
		Module module = root.GetComponent<Module>();
		m.breakSymbols = Sprites("break", 5);
		m.passSymbols = Sprites("pass", 5);
		m.symbolPlaceholders = new SpriteRenderer[5];
		// One spark prefab is shared by all ten contact plates.
		GameObject spark = Engine.BuildPrefab(() => { GameObject s = Node("Spark", null); s.AddComponent<Type8Spark>(); return s; });

		GameObject answer = Node("AnswerPlates", root, 0f, -0.9f);
		Type8AnswerPlates a = answer.AddComponent<Type8AnswerPlates>();
		a.LedAnimator = Node("Led", answer, 0.5f).AddComponent<Animator>();
		a.myModule = module;
		a.myModuleType = m;
		a.northPlates = new Type8ContactPlate[5];
		// A single plate is a holder with a touchable Switch child, and the switch's own renderer
		// is its body.
		a.singlePlatePrefab = Engine.BuildPrefab(() =>
		{
			GameObject holder = Node("SinglePlate", null);
			GameObject sw = Touchable(Node("Switch", holder), 0.4f, 0.2f);
			sw.AddComponent<T08SingleSwitchOnPlate>().bodySpriteRenderer = Sr(sw);
			return holder;
		});

		for (int i = 0; i < 5; i++)
		{
			// The five locks stand at x -0.8 to 0.8 in steps of 0.4.
			GameObject lk = Node("Lock" + i, root, -0.8f + 0.4f * i, 0.1f);
			Type8ContactPlate n = ContactPlate(Node("NorthHolder", lk, 0f, 0.25f), true, spark);
			Type8ContactPlate s = ContactPlate(Node("SouthHolder", lk, 0f, -0.25f), false, spark);
			// The north and south plates of a lock point to each other.
			n.myTwin = s; s.myTwin = n;
			// Only the north plates are listed in the answer plates.
			a.northPlates[i] = n;
			GameObject iso = Touchable(Node("Isolator", lk), 0.3f, 0.15f);
			Sr(iso);
			Type8IsolatorPlaceholder ip = iso.AddComponent<Type8IsolatorPlaceholder>();
			ip.myNorthContactPlate = n; ip.mySouthContactPlate = s;
			GameObject hider = Node("Hider", lk);
			Sr(hider);
			Type8Hider h = hider.AddComponent<Type8Hider>();
			h.myNorthContact = n; h.mySouthContact = s; h.animationFrames = Sprites("hider", 4);
			m.symbolPlaceholders[i] = Sr(Node("Symbol", lk, 0f, -0.55f));
			// The buzz wire is a trigger above the lock and holds the module itself.
			Touchable(Node("BuzzWire", lk, 0f, 0.75f), 0.3f, 0.2f, true).AddComponent<Type8BuzzWire>().module = module;
		}
		return root;
	}

	static Type8ContactPlate ContactPlate(GameObject holder, bool north, GameObject spark)
	{
		GameObject go = Touchable(Node(north ? "North" : "South", holder), 0.3f, 0.3f);
		Sr(go);
		Type8ContactPlate p = go.AddComponent<Type8ContactPlate>();
		p.isNorthern = north;
		p.sparkPrefab = spark;
		return p;
	}
}
