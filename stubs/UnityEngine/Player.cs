// Stand-in for the Unity engine: the frame loop (Player, the stand-in's driver, not Unity API), coroutines, Time, Input, Application, Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator e;
		internal object wait;
		internal float until;
		internal int stepFrame;
		internal bool done, dead;
		Coroutine waiter;

		internal void Step()
		{
			stepFrame = Time.frameCount;
			try
			{
				if (!e.MoveNext()) { Finish(); return; }
			}
			catch (Exception ex) { Debug.LogException(ex); dead = true; owner.routines.Remove(this); return; }
			object y = e.Current;
			if (y is IEnumerator nested) y = owner.StartCoroutine(nested);
			if (y is WaitForSeconds w) until = Time.time + w.seconds;
			if (y is Coroutine c && !c.done) c.waiter = this;
			wait = y;
		}
		void Finish()
		{
			done = true;
			owner.routines.Remove(this);
			if (waiter != null && !waiter.dead) waiter.Step();
		}
		internal bool Ready()
		{
			if (Time.frameCount <= stepFrame) return false;
			if (wait is WaitForSeconds) return Time.time >= until;
			if (wait is WWW www) return www.isDone;
			if (wait is Coroutine c) return c.done;
			return true;
		}
	}

	public static class Player
	{
		public static float FrameSeconds = 0.05f;
		public static bool QuitRequested;
		internal static int prefabDepth, building;
		internal static bool inFrame;
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static readonly HashSet<KeyCode> keysNow = new HashSet<KeyCode>(), keysNext = new HashSet<KeyCode>();
		static string pendingScene;

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static void LoadScene(string name)
		{
			if (!scenes.ContainsKey(name)) { Debug.LogError("Level '" + name + "' couldn't be loaded"); return; }
			if (inFrame) { pendingScene = name; return; }
			foreach (GameObject g in SceneRoots.ToList()) if (!g.keepOnLoad) DestroyNow(g);
			building++;
			try { scenes[name](); }
			finally { building--; }
			foreach (GameObject g in SceneRoots.ToList()) Sync(g);
		}

		public static GameObject Prefab(string path, Action<GameObject> build)
		{
			prefabDepth++;
			try
			{
				GameObject root = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
				build(root);
				Resources.assets[path] = root;
				return root;
			}
			finally { prefabDepth--; }
		}

		public static IEnumerable<GameObject> SceneRoots { get { return all.Where(g => g.transform.parent == null && g.InScene).ToList(); } }

		public static void KeyDown(KeyCode k) { keysNext.Add(k); }

		public static void Frame()
		{
			Time.frameCount++;
			Time.clock += FrameSeconds;
			Time.time = (float)Time.clock;
			Time.deltaTime = FrameSeconds;
			keysNow.Clear();
			keysNow.UnionWith(keysNext);
			keysNext.Clear();
			inFrame = true;
			try
			{
				foreach (MonoBehaviour mb in live.ToList())
					if (mb.live && !mb.started) { mb.started = true; Message(mb, "Start"); }
				foreach (MonoBehaviour mb in live.ToList())
					if (mb.live && mb.started) Message(mb, "Update");
				foreach (Coroutine c in routines.ToList())
					if (!c.dead && !c.done && c.Ready()) c.Step();
				routines.RemoveAll(c => c.dead || c.done);
				foreach (MonoBehaviour mb in live.ToList())
					if (mb.live && mb.started) Message(mb, "LateUpdate");
				while (destroyQueue.Count > 0)
				{
					Object o = destroyQueue[0];
					destroyQueue.RemoveAt(0);
					DestroyNow(o);
				}
			}
			finally { inFrame = false; keysNow.Clear(); }
			if (pendingScene != null) { string s = pendingScene; pendingScene = null; LoadScene(s); }
		}

		internal static void QueueDestroy(Object o) { if (!destroyQueue.Contains(o)) destroyQueue.Add(o); }

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				bool wasActive = g.active;
				g.active = false;
				Sync(g);
				g.active = wasActive;
				foreach (Transform t in g.transform.children.ToList()) DestroyNow(t.gameObject);
				foreach (Component c in g.components.ToList()) DestroyComponent(c);
				if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
				g.destroyed = true;
				all.Remove(g);
			}
			else if (o is Transform) DestroyNow(((Component)o).gameObject);
			else if (o is Component c) { DestroyComponent(c); c.gameObject.components.Remove(c); }
			else o.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour mb)
			{
				mb.destroyed = true;
				mb.Sync();
				if (mb.awoken) Message(mb, "OnDestroy");
			}
			c.destroyed = true;
		}

		internal static void Sync(GameObject g)
		{
			foreach (Component c in g.components.ToList()) if (c is MonoBehaviour mb) mb.Sync();
			foreach (Transform t in g.transform.children.ToList()) Sync(t.gameObject);
		}

		internal static MethodInfo FindMethod(Type t, string name)
		{
			if (methods.TryGetValue((t, name), out MethodInfo m)) return m;
			for (Type k = t; k != null && m == null; k = k.BaseType)
				m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return methods[(t, name)] = m;
		}

		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (Exception e) { Debug.LogException(e); }
			return null;
		}

		internal static void Message(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null || m.GetParameters().Length != 0) return;
			if (Invoke(mb, m, null) is IEnumerator e && mb.live) mb.StartCoroutine(e);
		}
	}

	public static class Time
	{
		internal static double clock;
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; } = 0.05f;
		public static int frameCount { get; internal set; }
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Player.keysNow.Contains(key); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); }
	}

	public static class Application
	{
		static string persistent, data;
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string persistentDataPath
		{
			get
			{
				if (persistent != null) return persistent;
				string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Path.GetTempPath(), "unity-persistent");
				Directory.CreateDirectory(p);
				return persistent = p;
			}
		}
		public static string dataPath
		{
			get
			{
				if (data != null) return data;
				string p = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
				if (string.IsNullOrEmpty(p))
				{
					DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory);
					while (d != null && !Directory.Exists(Path.Combine(d.FullName, "StreamingAssets"))) d = d.Parent;
					p = d == null ? AppContext.BaseDirectory : d.FullName;
				}
				return data = p.TrimEnd('/', '\\');
			}
		}
		public static string streamingAssetsPath { get { return "jar:file://" + dataPath + "!/assets"; } }
		public static void LoadLevel(string name) { Player.LoadScene(name); }
		public static void Quit() { Player.QuitRequested = true; }
		public static void OpenURL(string url) { Console.WriteLine("[open url] " + url); }
	}
}
