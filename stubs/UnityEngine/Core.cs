// Stand-in for the Unity engine: Object, GameObject, Component, Transform, Behaviour, MonoBehaviour and the small components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum RuntimePlatform { WindowsEditor, WindowsPlayer, IPhonePlayer, Android }
	public enum KeyCode { None, Escape = 27 }

	public class Object
	{
		string _name = "";
		internal bool destroyed;
		public virtual string name { get { return _name; } set { _name = value; } }
		public static void Destroy(Object obj) { if (obj != null) Player.QueueDestroy(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject g = obj as GameObject ?? (obj as Component)?.gameObject;
			if (g != null) g.transform.root.gameObject.keepOnLoad = true;
		}
		public static Object Instantiate(Object original) { return Cloner.Clone(original); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, asset, keepOnLoad;
		Transform _transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			asset = Player.prefabDepth > 0;
			_transform = new Transform();
			_transform.go = this;
			components.Add(_transform);
			Player.all.Add(this);
		}
		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); } }
		internal bool InScene { get { return !destroyed && !_transform.root.gameObject.asset; } }
		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Player.Sync(this);
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type t)
		{
			Component c = (Component)Activator.CreateInstance(t, true);
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour mb) mb.Sync();
			return c;
		}
		public T GetComponent<T>() { return (T)(object)components.FirstOrDefault(c => c is T && !c.destroyed); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			Collect(found, includeInactive);
			return found.ToArray();
		}
		void Collect<T>(List<T> found, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in components) if (c is T t && !c.destroyed) found.Add(t);
			foreach (Transform ch in _transform.children.ToArray()) ch.go.Collect(found, includeInactive);
		}
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool any = false;
			foreach (Component c in components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				var m = Player.FindMethod(c.GetType(), methodName);
				if (m == null) continue;
				any = true;
				Player.Invoke(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public static GameObject Find(string name)
		{
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject g in Player.all.ToArray())
			{
				if (g.destroyed || !g.InScene || !g.activeInHierarchy || g.name != path[path.Length - 1]) continue;
				Transform t = g.transform;
				int i = path.Length - 1;
				while (i > 0 && t.parent != null && t.parent.name == path[i - 1]) { t = t.parent; i--; }
				if (i == 0 && (!name.StartsWith("/") || t.parent == null)) return g;
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition, localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return parentT; }
			set { SetParent(value); }
		}
		void SetParent(Transform p)
		{
			if (p == parentT) return;
			Vector3 pos = position, scale = lossyScale;
			if (parentT != null) parentT.children.Remove(this);
			parentT = p;
			if (p != null) p.children.Add(this);
			position = pos;
			localScale = Div(scale, p == null ? Vector3.one : p.lossyScale);
			Player.Sync(go);
		}
		public Transform root { get { return parentT == null ? this : parentT.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public void SetAsFirstSibling() { if (parentT != null) { parentT.children.Remove(this); parentT.children.Insert(0, this); } }
		public void SetAsLastSibling() { if (parentT != null) { parentT.children.Remove(this); parentT.children.Add(this); } }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
		// Rotation is kept but not applied: the code only ever sets the identity.
		public Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }
		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.position + Vector3.Scale(parentT.lossyScale, localPosition); }
			set { localPosition = parentT == null ? value : Div(value - parentT.position, parentT.lossyScale); }
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
		static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z)); }
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;
		public bool enabled
		{
			get { return _enabled; }
			set { if (_enabled == value) return; _enabled = value; if (this is MonoBehaviour mb) mb.Sync(); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, live, started;
		internal readonly List<Coroutine> routines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!go.activeInHierarchy || destroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = this, e = routine };
			routines.Add(c);
			Player.routines.Add(c);
			c.Step();
			return c;
		}
		public void StopAllCoroutines() { foreach (Coroutine c in routines) c.dead = true; routines.Clear(); }

		internal void Sync()
		{
			if (Player.building > 0) return;
			bool goActive = !destroyed && go.activeInHierarchy && go.InScene;
			if (goActive && !awoken) { awoken = true; Player.Message(this, "Awake"); goActive = !destroyed && go.activeInHierarchy && go.InScene; }
			if (!goActive) StopAllCoroutines();
			bool want = goActive && enabled;
			if (want == live) return;
			live = want;
			if (want) { Player.live.Add(this); Player.Message(this, "OnEnable"); }
			else { Player.live.Remove(this); Player.Message(this, "OnDisable"); }
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size;
	}

	public class AnimationState
	{
		public string name;
	}

	// Clips "play" and finish at once: nothing here animates.
	public class Animation : Behaviour
	{
		public AnimationState PlayQueued(string name) { return new AnimationState { name = name }; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		internal byte[] data = new byte[0];
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public bool LoadImage(byte[] bytes)
		{
			data = bytes ?? new byte[0];
			// Only PNG data is recognised here, and its size is read big-endian from the header's
			// width and height fields. JPG bytes, which Unity's LoadImage decodes, give false and
			// an 8x8 size here.
			bool png = data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
			width = png ? BE(data, 16) : 8;
			height = png ? BE(data, 20) : 8;
			return png;
		}
		static int BE(byte[] b, int i) { return (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3]; }
		/// <summary>
		/// Gives back the bytes last passed to LoadImage unchanged, or an empty array if LoadImage
		/// was never called. Unity instead encodes the texture's current pixels as a new PNG.
		/// </summary>
		public byte[] EncodeToPNG() { return data; }
		public bool Resize(int width, int height) { this.width = width; this.height = height; return true; }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		/// <summary>
		/// Any path starting with "Arts/" yields one cached 8x8 Texture2D named after the last
		/// segment, so "Arts/UI/icon" gives a texture named "icon" whatever the caller expects.
		/// Every other path gives null, while Unity loads the real asset stored under a Resources
		/// folder.
		/// </summary>
		public static Object Load(string path)
		{
			if (assets.TryGetValue(path, out Object o)) return o;
			if (!path.StartsWith("Arts/")) return null;
			return assets[path] = new Texture2D(8, 8) { name = path.Substring(path.LastIndexOf('/') + 1) };
		}
		/// <summary>
		/// Frees nothing and returns nothing, while Unity unloads unreferenced assets and returns
		/// an operation that can be waited on.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}
}
