/*
 * Stand-in for the engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
 * Transform and RectTransform. Lifecycle messages (Awake, OnEnable, Start, Update, ...) are found by
 * name and run by Engine's frame loop, as the engine does.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		string _name = "";
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) && IsNull(b)) return true;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && destroyed); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		internal Object ShallowCopy() { Object o = (Object)MemberwiseClone(); o.destroyed = false; return o; }

		public static void Destroy(Object obj) { Engine.QueueDestroy(obj); }
		public static void DontDestroyOnLoad(Object target) { Engine.MarkDontDestroy(target); }

		public static Object Instantiate(Object original) { return Engine.Clone(original, null, false, Vector3.zero); }
		public static Object Instantiate(Object original, Transform parent) { return Engine.Clone(original, parent, false, Vector3.zero); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, false, Vector3.zero); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Engine.Clone(original, parent, false, Vector3.zero); }
		/// <summary>
		/// The rotation argument is ignored in this stub and the clone only gets the position,
		/// while Unity also applies the rotation.
		/// </summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Engine.Clone(original, null, true, position); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Engine.Clone(original, parent, true, position); }

		public static Object FindObjectOfType(Type type) { foreach (Component c in Engine.FindComponents(type)) return c; return null; }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (Component c in Engine.FindComponents(typeof(T))) found.Add((T)(Object)c);
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool isAsset;
		internal bool dontDestroy;
		internal bool destroyQueued;
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, Engine.BuildingAssets) { }
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			Transform t = new Transform();
			t.gameObject = this;
			components.Add(t);
			if (!isAsset) Engine.Register(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || !activeSelf) return false;
				Transform p = transform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			bool wasActive = activeInHierarchy;
			activeSelf = value;
			Engine.ActiveChanged(this, wasActive);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				// Only the first type named by each RequireComponent is added here, while Unity
				// also adds the second and third types that the attribute can name.
				if (req.m_Type0 != null && GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
			}
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			if (c is Transform)
			{
				Transform old = transform;
				Transform nt = (Transform)c;
				nt.TakeOver(old);
				components[0] = nt;
			}
			else
			{
				components.Add(c);
			}
			Engine.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			CollectInChildren(this, typeof(T), includeInactive, found);
			return found.ToArray();
		}
		static void CollectInChildren<T>(GameObject go, Type type, bool includeInactive, List<T> found)
		{
			if (go.destroyed || (!includeInactive && !go.activeInHierarchy)) return;
			foreach (Component c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) found.Add((T)(object)c);
			foreach (Transform child in go.transform.children.ToArray()) CollectInChildren(child.gameObject, type, includeInactive, found);
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				if (!t.gameObject.activeInHierarchy) continue;
				Component c = t.gameObject.GetComponent(typeof(T));
				if (c != null) return (T)(object)c;
			}
			return default(T);
		}

		public static GameObject Find(string name) { return Engine.FindGameObject(name); }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy)
			{
				foreach (Component c in components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.destroyed) continue;
					if (Engine.CallMessage(mb, methodName, value, true)) received = true;
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}
	}

	public class Component : Object
	{
		internal GameObject _gameObject;
		public GameObject gameObject { get { return _gameObject; } internal set { _gameObject = value; } }
		public Transform transform { get { return _gameObject.transform; } }
		public override string name { get { return _gameObject != null ? _gameObject.name : base.name; } set { if (_gameObject != null) _gameObject.name = value; else base.name = value; } }

		public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return _gameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return _gameObject.GetComponentInParent<T>(); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { _gameObject.SendMessage(methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { _gameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value) { _gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName) { _gameObject.SendMessage(methodName); }
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				Engine.EnabledChanged(this);
			}
		}
		public bool isActiveAndEnabled { get { return !destroyed && _enabled && _gameObject != null && _gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal bool onEnableCalled;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutine(this, routine); }
		public void StopCoroutine(Coroutine routine) { Engine.StopCoroutine(this, routine); }
		public void StopAllCoroutines() { Engine.StopAllCoroutines(this); }

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 _localPosition;
		Vector3 _localScale = Vector3.one;

		internal void TakeOver(Transform old)
		{
			_parent = old._parent;
			_localPosition = old._localPosition;
			_localScale = old._localScale;
			children.AddRange(old.children);
			foreach (Transform c in children) c._parent = this;
			if (_parent != null)
			{
				int i = _parent.children.IndexOf(old);
				if (i >= 0) _parent.children[i] = this;
			}
			old.destroyed = true;
		}

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }
		public Vector3 lossyScale { get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); } }
		public Vector3 position
		{
			// World position here combines only parent positions and scales, while Unity also
			// applies parent rotations, which this Transform does not store.
			get { return _parent == null ? _localPosition : _parent.position + Vector3.Scale(_parent.lossyScale, _localPosition); }
			set
			{
				if (_parent == null) { _localPosition = value; return; }
				Vector3 s = _parent.lossyScale;
				Vector3 d = value - _parent.position;
				_localPosition = new Vector3(s.x != 0 ? d.x / s.x : d.x, s.y != 0 ? d.y / s.y : d.y, s.z != 0 ? d.z / s.z : d.z);
			}
		}

		public Transform parent { get { return _parent; } set { SetParent(value, true); } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Transform Find(string n)
		{
			string[] parts = n.Split('/');
			Transform current = this;
			foreach (string part in parts)
			{
				Transform next = null;
				foreach (Transform c in current.children) if (c.gameObject.name == part) { next = c; break; }
				if (next == null) return null;
				current = next;
			}
			return current;
		}

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, _parent)) return;
			Vector3 world = position;
			bool wasActive = gameObject.activeInHierarchy;
			if (_parent != null) _parent.children.Remove(this);
			_parent = p;
			if (p != null) p.children.Add(this);
			// Only the world position is preserved and localScale is left as it was, while Unity
			// also adjusts local scale and rotation so that the world ones stay the same.
			if (worldPositionStays) position = world;
			if (gameObject.activeInHierarchy != wasActive) Engine.ActiveChanged(gameObject, wasActive);
		}
	}

	public class RectTransform : Transform
	{
		/// <summary>
		/// These are plain fields in this stub, not linked to localPosition, while in Unity setting
		/// anchoredPosition moves the transform.
		/// </summary>
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta;
		/// <summary>
		/// This is always centred on the origin with size sizeDelta, while Unity derives rect from
		/// the anchors, the pivot and the parent's size, and it matches this only when the pivot is
		/// at the centre and the anchors coincide.
		/// </summary>
		public Rect rect { get { return new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y); } }
	}
}
