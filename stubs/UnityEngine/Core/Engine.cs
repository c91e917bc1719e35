/*
 * Stand-in for the engine's player loop, driven by the host (the example and the tests).
 * Keeps the live objects, runs Awake/OnEnable/Start/Update/LateUpdate/OnDisable/OnDestroy,
 * coroutines and Invoke timers on a simulated clock, queues Destroy to the end of the frame,
 * loads scenes through builders the host registers, and keeps the assets Resources serves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		internal static bool BuildingAssets;
		static int deferAwake;
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static readonly Dictionary<string, SceneDef> scenesByName = new Dictionary<string, SceneDef>();
		static readonly Dictionary<int, SceneDef> scenesByIndex = new Dictionary<int, SceneDef>();
		static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();

		internal static float time;
		internal static float deltaTime;
		internal static float levelLoadTime;
		public static int FrameCount { get; private set; }

		/// <summary>Every scene load the game asked for, by name, in order.</summary>
		public static readonly List<string> SceneLoads = new List<string>();
		/// <summary>Exceptions the game's scripts threw (logged, as the engine does, and the frame goes on).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();
		internal static Scene activeScene;
		static string pendingScene;
		static AsyncOperation pendingOperation;

		class SceneDef { public string name; public int index; public Action build; }

		internal class InvokeEntry { public MonoBehaviour owner; public string method; public float due; public float repeat; }

		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator root;
			public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public bool done;
			public int yieldFrame;
			public float waitUntil = float.NegativeInfinity;
			public bool endOfFrame;
			public AsyncOperation operation;
			public Routine waitRoutine;
			public Coroutine handle;
		}

		// ---------- host API ----------

		/// <summary>Drops every object, asset, scene, timer and setting, as a fresh start of the player.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear(); behaviours.Clear(); routines.Clear(); invokes.Clear(); destroyQueue.Clear();
			assets.Clear(); scenesByName.Clear(); scenesByIndex.Clear();
			SceneLoads.Clear(); Exceptions.Clear();
			time = 0f; deltaTime = 0f; levelLoadTime = 0f; FrameCount = 0;
			pendingScene = null; pendingOperation = null; activeScene = new Scene("", -1);
			BuildingAssets = false;
			deferAwake = 0;
			foreach (Type t in typeof(Engine).Assembly.GetTypes())
			{
				MethodInfo m = t.GetMethod("ResetForHost", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public, null, Type.EmptyTypes, null);
				if (m != null && !t.ContainsGenericParameters) m.Invoke(null, null);
			}
		}

		/// <summary>Registers a scene: its build index, its name and the code that lays out its objects.</summary>
		public static void RegisterScene(int buildIndex, string name, Action build)
		{
			SceneDef def = new SceneDef { name = name, index = buildIndex, build = build };
			scenesByName[name] = def;
			if (buildIndex >= 0) scenesByIndex[buildIndex] = def;
		}
		public static void RegisterScene(string name, Action build) { RegisterScene(-1, name, build); }

		/// <summary>Builds a prefab (its objects are assets: no lifecycle, not found) and serves it at path.</summary>
		public static GameObject RegisterPrefab(string path, Func<GameObject> build)
		{
			GameObject go = BuildPrefab(build);
			assets[path] = go;
			return go;
		}
		/// <summary>Builds a prefab that is not served by Resources (referenced by a field).</summary>
		public static GameObject BuildPrefab(Func<GameObject> build)
		{
			bool was = BuildingAssets;
			BuildingAssets = true;
			try { return build(); }
			finally { BuildingAssets = was; }
		}
		/// <summary>Serves any asset (sprite, clip, text) at path.</summary>
		public static void RegisterAsset(string path, Object asset) { assets[path] = asset; }

		public static string ActiveSceneName { get { return activeScene.name; } }

		/// <summary>
		/// Lays out objects as a scene load does: every object exists and its fields are set before any
		/// Awake and OnEnable run (then they run, object by object, in creation order).
		/// </summary>
		public static void BuildScene(Action build)
		{
			deferAwake++;
			try { build(); }
			finally { deferAwake--; }
			if (deferAwake > 0) return;
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray()) Activate(c);
			}
		}

		/// <summary>Loads a scene at once (the player's start, or a test's own scene).</summary>
		public static void LoadSceneNow(string name) { SceneLoads.Add(name); LoadNow(name); }
		public static void LoadSceneNow(int buildIndex) { LoadSceneNow(SceneName(buildIndex)); }

		/// <summary>Advances the clock by dt and runs one frame.</summary>
		public static void Frame(float dt = 1f / 60f)
		{
			time += dt;
			deltaTime = dt;
			FrameCount++;
			RunStarts();
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.started && mb.isActiveAndEnabled) CallMessage(mb, "Update", null, false);
			}
			AudioSource.Advance(dt);
			// Trigger checks run once per frame, after Update and the audio step; Unity steps
			// physics in its fixed-timestep loop, which comes before Update.
			Physics2D.CheckTriggers();
			RunRoutines(false);
			RunInvokes();
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.started && mb.isActiveAndEnabled) CallMessage(mb, "LateUpdate", null, false);
			}
			RunRoutines(true);
			FlushDestroy();
			if (pendingScene != null && (pendingOperation == null || pendingOperation.allowSceneActivation))
			{
				string name = pendingScene;
				AsyncOperation op = pendingOperation;
				pendingScene = null; pendingOperation = null;
				LoadNow(name);
				if (op != null) op.done = true;
			}
			else if (pendingOperation != null)
			{
				pendingOperation._progress = 0.9f;
			}
			Input.EndFrame();
		}

		/// <summary>Runs frames of dt until seconds have passed.</summary>
		public static void Run(float seconds, float dt = 1f / 60f)
		{
			float end = time + seconds - dt * 0.5f;
			while (time < end) Frame(dt);
		}

		/// <summary>Runs frames until the condition holds or maxSeconds pass; tells whether it held.</summary>
		public static bool RunUntil(Func<bool> condition, float maxSeconds, float dt = 1f / 60f)
		{
			float end = time + maxSeconds;
			while (!condition())
			{
				if (time >= end) return false;
				Frame(dt);
			}
			return true;
		}

		/// <summary>Sends OnApplicationFocus to every active behaviour, as the player does.</summary>
		public static void ApplicationFocus(bool hasFocus)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.isActiveAndEnabled) CallMessage(mb, "OnApplicationFocus", hasFocus, true);
			}
		}

		/// <summary>All live scene objects, in creation order.</summary>
		public static IEnumerable<GameObject> AllObjects { get { return objects.Where(o => !o.destroyed); } }

		// ---------- scenes ----------

		internal static string SceneName(int buildIndex)
		{
			SceneDef def;
			return scenesByIndex.TryGetValue(buildIndex, out def) ? def.name : "#" + buildIndex;
		}

		internal static void RequestLoad(string name, AsyncOperation op)
		{
			SceneLoads.Add(name);
			pendingScene = name;
			pendingOperation = op;
		}

		static void LoadNow(string name)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyed && go.transform.parent == null && !go.dontDestroy) DestroyNow(go);
			}
			destroyQueue.RemoveAll(o => o == null);
			SceneDef def;
			scenesByName.TryGetValue(name, out def);
			Scene old = activeScene;
			activeScene = new Scene(name, def != null ? def.index : -1);
			levelLoadTime = time;
			if (def != null && def.build != null) BuildScene(def.build);
			SceneManager.RaiseActiveSceneChanged(old, activeScene);
		}

		// ---------- objects ----------

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static void ComponentAdded(Component c)
		{
			GameObject go = c.gameObject;
			if (go.isAsset) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			behaviours.Add(mb);
			if (deferAwake == 0) Activate(mb);
		}

		/// <summary>
		/// A component of an active object comes alive: Awake once, then OnEnable while it is enabled and
		/// Awake left its object active; an audio source set to play on awake starts.
		/// </summary>
		static void Activate(Component c)
		{
			if (c.destroyed || !c.gameObject.activeInHierarchy) return;
			if (c is AudioSource) ((AudioSource)c).Enabled();
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			Awake(mb);
			if (mb.enabled && !mb.onEnableCalled && !mb.destroyed && mb.gameObject.activeInHierarchy) { mb.onEnableCalled = true; CallMessage(mb, "OnEnable", null, false); }
		}

		static void Awake(MonoBehaviour mb)
		{
			if (mb.awoken) return;
			mb.awoken = true;
			CallMessage(mb, "Awake", null, false);
		}

		static void Preorder(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform t in go.transform.children.ToArray()) Preorder(t.gameObject, into);
		}

		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			if (go.isAsset || go.destroyed || deferAwake > 0) return;
			bool now = go.activeInHierarchy;
			if (now == wasActive) return;
			List<GameObject> all = new List<GameObject>();
			Preorder(go, all);
			foreach (GameObject g in all)
			{
				foreach (Component c in g.components.ToArray())
				{
					if (now) { Activate(c); continue; }
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.destroyed) continue;
					if (mb.onEnableCalled) { mb.onEnableCalled = false; CallMessage(mb, "OnDisable", null, false); }
					StopAllCoroutines(mb);
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || mb.destroyed || mb.gameObject.isAsset || deferAwake > 0 || !mb.gameObject.activeInHierarchy) return;
			if (mb.enabled && !mb.onEnableCalled) Activate(mb);
			else if (!mb.enabled && mb.onEnableCalled)
			{
				mb.onEnableCalled = false;
				CallMessage(mb, "OnDisable", null, false);
			}
		}

		internal static void MarkDontDestroy(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go == null) return;
			while (go.transform.parent != null) go = go.transform.parent.gameObject;
			go.dontDestroy = true;
		}

		internal static void QueueDestroy(Object obj)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null && go.isAsset && !BuildingAssets)
			{
				Debug.LogError("Destroying assets is not permitted to avoid data loss.");
				return;
			}
			if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
		}

		static void FlushDestroy()
		{
			while (destroyQueue.Count > 0)
			{
				Object[] batch = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in batch)
				{
					if (o == null) continue;
					if (o is GameObject) DestroyNow((GameObject)o);
					else if (o is Component) DestroyComponentNow((Component)o);
					else o.destroyed = true;
				}
			}
		}

		static void DestroyNow(GameObject go)
		{
			if (go.destroyed) return;
			List<GameObject> all = new List<GameObject>();
			Preorder(go, all);
			foreach (GameObject g in all)
			{
				foreach (Component c in g.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.onEnableCalled) { mb.onEnableCalled = false; CallMessage(mb, "OnDisable", null, false); }
				}
			}
			foreach (GameObject g in all)
			{
				foreach (Component c in g.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.awoken) CallMessage(mb, "OnDestroy", null, false);
				}
			}
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			foreach (GameObject g in all)
			{
				foreach (Component c in g.components) Forget(c);
				g.destroyed = true;
				objects.Remove(g);
			}
		}

		static void DestroyComponentNow(Component c)
		{
			if (c.destroyed || c is Transform) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				if (mb.onEnableCalled) { mb.onEnableCalled = false; CallMessage(mb, "OnDisable", null, false); }
				if (mb.awoken) CallMessage(mb, "OnDestroy", null, false);
			}
			c.gameObject.components.Remove(c);
			Forget(c);
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			behaviours.Remove(mb);
			StopAllCoroutines(mb);
			invokes.RemoveAll(i => i.owner == mb);
		}

		internal static GameObject FindGameObject(string name)
		{
			foreach (GameObject go in objects)
			{
				if (!go.destroyed && go.name == name && go.activeInHierarchy) return go;
			}
			return null;
		}

		internal static IEnumerable<Component> FindComponents(Type type)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
				{
					if (c.destroyed || !type.IsInstanceOfType(c)) continue;
					Behaviour b = c as Behaviour;
					if (b != null && !b.enabled) continue;
					yield return c;
				}
			}
		}

		// ---------- messages ----------

		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.AssemblyQualifiedName + ":" + name;
			MethodInfo[] found;
			if (methodCache.TryGetValue(key, out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters) list.Add(m);
				}
				if (list.Count > 0) break;
			}
			found = list.ToArray();
			methodCache[key] = found;
			return found;
		}

		/// <summary>Calls the named method of mb (private too), with the value when it takes one. Tells whether mb had it.</summary>
		internal static bool CallMessage(MonoBehaviour mb, string name, object value, bool passValue)
		{
			MethodInfo[] ms = Methods(mb.GetType(), name);
			if (ms.Length == 0) return false;
			MethodInfo m = ms.FirstOrDefault(x => x.GetParameters().Length == 1 && passValue && (value == null || x.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
				?? ms.FirstOrDefault(x => x.GetParameters().Length == 0) ?? ms[0];
			object[] args = null;
			if (m.GetParameters().Length == 1)
			{
				Type pt = m.GetParameters()[0].ParameterType;
				object arg = value != null && pt.IsInstanceOfType(value) ? value : (pt.IsValueType ? Activator.CreateInstance(pt) : null);
				args = new object[] { arg };
			}
			try
			{
				object result = m.Invoke(mb, args);
				// Only Start's returned enumerator is started as a coroutine here; Unity also runs
				// the coroutine form of some other messages, such as the collision callbacks.
				if (name == "Start" && result is IEnumerator) StartCoroutine(mb, (IEnumerator)result);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			return true;
		}

		static void RunStarts()
		{
			while (true)
			{
				List<MonoBehaviour> due = behaviours.Where(mb => mb.awoken && !mb.started && mb.isActiveAndEnabled).ToList();
				if (due.Count == 0) return;
				foreach (MonoBehaviour mb in due)
				{
					if (mb.started || !mb.isActiveAndEnabled) continue;
					mb.started = true;
					CallMessage(mb, "Start", null, false);
				}
			}
		}

		// ---------- coroutines ----------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (owner.destroyed || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Routine r = new Routine { owner = owner, root = routine };
			r.stack.Push(routine);
			r.handle = new Coroutine { routine = r };
			routines.Add(r);
			Step(r);
			return r.handle;
		}

		static void Step(Routine r)
		{
			while (!r.done)
			{
				IEnumerator top = r.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); r.done = true; return; }
				if (r.done) return;
				if (!moved)
				{
					r.stack.Pop();
					if (r.stack.Count == 0) { r.done = true; return; }
					continue;
				}
				object y = top.Current;
				r.yieldFrame = FrameCount;
				r.waitUntil = float.NegativeInfinity; r.endOfFrame = false; r.operation = null; r.waitRoutine = null;
				if (y is IEnumerator) { r.stack.Push((IEnumerator)y); continue; }
				// The realtime wait in the next branch reads the same simulated clock as
				// WaitForSeconds, whereas Unity measures WaitForSecondsRealtime in unscaled real
				// time.
				if (y is WaitForSeconds) r.waitUntil = time + ((WaitForSeconds)y).seconds;
				else if (y is WaitForSecondsRealtime) r.waitUntil = time + ((WaitForSecondsRealtime)y).seconds;
				else if (y is WaitForEndOfFrame) r.endOfFrame = true;
				else if (y is Coroutine) r.waitRoutine = ((Coroutine)y).routine;
				else if (y is AsyncOperation) r.operation = (AsyncOperation)y;
				return;
			}
		}

		static void RunRoutines(bool endOfFrame)
		{
			foreach (Routine r in routines.ToArray())
			{
				if (r.done) continue;
				if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { r.done = true; continue; }
				if (r.endOfFrame != endOfFrame) continue;
				if (!endOfFrame)
				{
					if (r.yieldFrame >= FrameCount) continue;
					if (time + 1e-4f < r.waitUntil) continue;
					if (r.operation != null && !r.operation.isDone) continue;
					if (r.waitRoutine != null && !r.waitRoutine.done) continue;
				}
				Step(r);
			}
			routines.RemoveAll(r => r.done);
		}

		internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Routine r in routines) if (r.owner == owner && (r.root == routine || r.stack.Contains(routine))) r.done = true;
		}
		internal static void StopCoroutine(MonoBehaviour owner, Coroutine routine)
		{
			if (routine != null && routine.routine != null) routine.routine.done = true;
		}
		internal static void StopAllCoroutines(MonoBehaviour owner)
		{
			foreach (Routine r in routines) if (r.owner == owner) r.done = true;
		}

		// ---------- Invoke ----------

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
		{
			invokes.Add(new InvokeEntry { owner = owner, method = method, due = time + delay, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in invokes.OrderBy(i => i.due).ToArray())
			{
				if (!invokes.Contains(e)) continue;
				if (e.owner.destroyed) { invokes.Remove(e); continue; }
				if (e.due > time + 1e-4f) continue;
				if (e.repeat > 0f) e.due += e.repeat; else invokes.Remove(e);
				if (!CallMessage(e.owner, e.method, null, false))
				{
					Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
				}
			}
		}

		// ---------- Instantiate ----------

		internal static Object Clone(Object original, Transform parent, bool setPosition, Vector3 position)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
			if (srcRoot == null) return original.ShallowCopy();
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CloneObject(srcRoot, map, pairs);
			root.name = srcRoot.name + "(Clone)";
			foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);
			if (parent != null)
			{
				root.transform._parent = parent;
				parent.children.Add(root.transform);
			}
			if (setPosition) root.transform.position = position;
			if (!BuildingAssets)
			{
				List<GameObject> all = new List<GameObject>();
				Preorder(root, all);
				foreach (GameObject g in all)
				{
					g.isAsset = false;
					objects.Add(g);
					foreach (Component c in g.components) if (c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
				}
				if (deferAwake == 0)
				{
					foreach (GameObject g in all) foreach (Component c in g.components.ToArray()) Activate(c);
				}
			}
			return original is GameObject ? (Object)root : map[original];
		}

		static GameObject CloneObject(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject go = new GameObject(src.name, true);
			go.layer = src.layer;
			go.activeSelf = src.activeSelf;
			map[src] = go;
			foreach (Component c in src.components)
			{
				if (c.destroyed) continue;
				Component nc;
				if (c is Transform)
				{
					if (c.GetType() != typeof(Transform))
					{
						nc = (Component)Activator.CreateInstance(c.GetType());
						nc.gameObject = go;
						go.components[0] = nc;
					}
					else nc = go.transform;
					Transform st = (Transform)c, nt = (Transform)nc;
					nt.localPosition = st.localPosition;
					nt.localScale = st.localScale;
				}
				else
				{
					nc = (Component)Activator.CreateInstance(c.GetType());
					nc.gameObject = go;
					go.components.Add(nc);
				}
				if (c is Behaviour) ((Behaviour)nc)._enabled = ((Behaviour)c)._enabled;
				map[c] = nc;
				pairs.Add(new KeyValuePair<Component, Component>(c, nc));
			}
			foreach (Transform child in src.transform.children)
			{
				if (child.destroyed) continue;
				GameObject cc = CloneObject(child.gameObject, map, pairs);
				cc.transform._parent = go.transform;
				go.transform.children.Add(cc.transform);
			}
			return go;
		}

		static readonly Assembly stubAssembly = typeof(Engine).Assembly;

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
			{
				CopyDeclaredFields(t, src, dst, map);
			}
		}

		static void CopyDeclaredFields(Type t, object src, object dst, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (f.IsInitOnly || f.IsNotSerialized) continue;
				bool serialized = t.Assembly == stubAssembly || f.IsPublic || f.IsDefined(typeof(SerializeField), false);
				if (!serialized) continue;
				object copy;
				if (TryCopyValue(f.FieldType, f.GetValue(src), map, out copy)) f.SetValue(dst, copy);
			}
		}

		/// <summary>Copies a serialized value; references into the cloned hierarchy point at the copy.</summary>
		static bool TryCopyValue(Type type, object value, Dictionary<Object, Object> map, out object copy)
		{
			copy = value;
			if (value == null) return type.IsClass || type.IsInterface;
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType) return true;
			if (value is Object)
			{
				Object mapped;
				copy = map.TryGetValue((Object)value, out mapped) ? mapped : value;
				return true;
			}
			if (type.IsArray)
			{
				Array a = (Array)value;
				Type et = type.GetElementType();
				Array na = Array.CreateInstance(et, a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					object e;
					if (!TryCopyValue(et, a.GetValue(i), map, out e)) return false;
					na.SetValue(e, i);
				}
				copy = na;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type et = type.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					object e;
					if (!TryCopyValue(et, item, map, out e)) return false;
					list.Add(e);
				}
				copy = list;
				return true;
			}
			Type vt = value.GetType();
			if (vt.Assembly != typeof(object).Assembly && vt.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(vt) && vt.GetConstructor(Type.EmptyTypes) != null)
			{
				object n = Activator.CreateInstance(vt);
				for (Type t = vt; t != null && t != typeof(object); t = t.BaseType) CopyDeclaredFields(t, value, n, map);
				copy = n;
				return true;
			}
			return false;
		}
	}
}
