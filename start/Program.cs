// The start: registers the scenes and prefabs (Scenes.cs, Prefabs.cs), loads "Login" (or the scene named on the command line),
// runs frames and reads typed commands on standard input, one a line (README.md).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static partial class Program
{
	const int FramesPerCommand = 4, FramesAfterInput = 600;

	static int Main(string[] args)
	{
		Console.OutputEncoding = Encoding.UTF8;
		Prefabs();
		Player.RegisterScene("Login", () => { Login(); loaded = "Login"; });
		Player.RegisterScene("Main", () => { MainScene(); loaded = "Main"; });
		Player.RegisterScene("NullScene", () => { NullSceneBuild(); loaded = "NullScene"; });
		Player.LoadScene(args.Length > 0 ? args[0] : "Login");
		Run(FramesPerCommand);
		string line;
		while (!Player.QuitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			try { Command(line); } catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
			Run(FramesPerCommand);
		}
		Run(FramesAfterInput);
		return 0;
	}

	static void Run(int frames)
	{
		for (int i = 0; i < frames && !Player.QuitRequested; i++) { Player.Frame(); Watch(); }
	}

	// A new scene, toasts and tips appear on the screen (stdout) as they are shown; a scene without SoftManager (the splash)
	// with its labels.
	static string loaded;
	static float lastToast;
	static string lastTip = "";
	static void Watch()
	{
		SoftManager sm = SoftManager.Singleton();
		if (loaded != null)
		{
			Console.WriteLine("[scene " + loaded + "]");
			if (sm == null) foreach (GameObject r in Player.SceneRoots) Print(null, r);
			loaded = null;
		}
		if (sm == null) return;
		WindowTips wt = sm.m_windowTips;
		float t = (float)typeof(Toast).GetField("timer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(wt.toast);
		if (t > lastToast) Console.WriteLine("[toast] " + wt.toast.label.text);
		lastToast = t;
		string tip = wt.window.transform.localPosition == SoftGlobal.ScreenOut || wt.label_text.text == "" ? "" : (wt.label_title.text + ": " + wt.label_text.text).Replace("\n", " / ");
		if (tip != lastTip && tip != "") Console.WriteLine("[tip] " + tip);
		lastTip = tip;
	}

	static void Command(string line)
	{
		string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		string rest = line.Substring(w[0].Length).Trim();
		switch (w[0])
		{
			case "tap": Tap(Need(w, 1), w.Length > 2 ? w[2] : null, w.Length > 3 ? string.Join(" ", w.Skip(3)) : null); break;
			case "type":
				GameObject g = Find(Need(w, 1));
				string text = rest.Substring(w[1].Length).Trim();
				if (g.GetComponent<UIPopupList>() != null) g.GetComponent<UIPopupList>().value = text;
				else FindInput(g).value = text;
				break;
			case "submit": FindInput(Find(Need(w, 1))).Submit(); break;
			case "esc": Player.KeyDown(KeyCode.Escape); break;
			case "wait": Run((int)Math.Round(float.Parse(Need(w, 1), System.Globalization.CultureInfo.InvariantCulture) / Player.FrameSeconds)); break;
			case "picture":
				Phone.NextPicture = Path.GetFullPath(rest);
				if (!File.Exists(Phone.NextPicture)) Console.WriteLine("no such file: " + Phone.NextPicture + " (the picker will cancel)");
				break;
			case "show": Show(); break;
			case "cancel": cn.sharesdk.unity3d.ShareSDK.CancelNext = true; break; // the user backs out of the next third-party sign-in page
			case "swipe": Touch(ToPage(int.Parse(Need(w, 1)))); break; // a horizontal finger drag that comes to rest on page n of the current window
			case "pull": Touch(new Vector2(0, Math.Min(-250f, -300f - Find(Need(w, 1)).GetComponentInParentOf<UIScrollView>().transform.localPosition.y))); break; // pull a list down past the refresh point (y < -250) and let go
			default: Console.WriteLine("unknown command: " + w[0] + " (tap, type, submit, esc, wait, picture, cancel, show, swipe, pull)"); break;
		}
	}

	// A finger on the full-screen layer that takes the current window's drags (DragScrollAdaptor), as NGUI sends a touch to it.
	static void Touch(Vector2 delta)
	{
		GameObject layer = SoftManager.Singleton().GetScrollAdaptor().gameObject;
		layer.SendMessage("OnPress", true);
		layer.SendMessage("OnDrag", delta);
		layer.SendMessage("OnPress", false);
	}

	// The drag that brings page n (the nth child of the current window's centring strip, a child of its scroll view: a panel page,
	// a picture) to the middle of the scroll view's clip region.
	static Vector2 ToPage(int n)
	{
		Transform strip = SoftManager.Singleton().curPanel.centerHorizontal.transform;
		return new Vector2(strip.parent.GetComponent<UIPanel>().finalClipRegion.x - strip.localPosition.x - strip.GetChild(n).localPosition.x, 0);
	}

	static string Need(string[] w, int i)
	{
		if (w.Length <= i) throw new ArgumentException(w[0] + " needs an argument");
		return w[i];
	}

	// --- finding objects ---

	static IEnumerable<GameObject> Tree(Transform t)
	{
		yield return t.gameObject;
		foreach (Transform c in t) foreach (GameObject g in Tree(c)) yield return g;
	}

	static IEnumerable<GameObject> Active(GameObject under) { return Tree(under.transform).Where(g => g.activeInHierarchy); }

	static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

	static IEnumerable<MonoBehaviour> Behaviours(GameObject g) { return g.GetComponentsInChildren<MonoBehaviour>(true).Where(m => m.gameObject == g); }

	static bool HasClick(GameObject g) { return Behaviours(g).Any(m => Method(m.GetType(), "OnClick") != null); }

	// Pop-ups first, then the current window, then the bars; another window's objects are off screen (3).
	static int Rank(GameObject g)
	{
		SoftManager sm = SoftManager.Singleton();
		if (sm == null) return 0;
		WindowTips wt = g.GetComponentInParentOf<WindowTips>();
		if (wt != null) return wt.window.transform.localPosition == SoftGlobal.ScreenOut && ("/" + PathOf(g.transform) + "/").Contains("/" + PathOf(wt.window.transform) + "/") ? 3 : 0; // the tip window off screen
		PanelBase p = g.GetComponentInParentOf<PanelBase>();
		if (p == null) return 2;
		if (p != sm.curPanel) return 3;
		// Pages lie side by side: only the current one is on screen.
		for (int i = 0; i < p.childPanel.Length; i++)
			if (i != p.curPanelIndex && p.childPanel[i] != null && ("/" + PathOf(g.transform) + "/").Contains("/" + PathOf(p.childPanel[i].transform) + "/")) return 3;
		return 1;
	}

	static T GetComponentInParentOf<T>(this GameObject g) where T : Component { return NGUITools.FindInParents<T>(g.transform); }

	// By name or path ("Top/Wrap/00"), else by the text of an active label (the tappable object holding it).
	static GameObject Find(string spec)
	{
		List<GameObject> live = Player.SceneRoots.SelectMany(Active).ToList();
		List<GameObject> hits = live.Where(g => ("/" + PathOf(g.transform)).EndsWith("/" + spec)).ToList();
		if (hits.Count == 0)
			hits = live.Where(g => g.GetComponent<UILabel>() != null && g.GetComponent<UILabel>().text.Trim() == spec)
				.Select(g => { Transform t = g.transform; while (t != null && !HasClick(t.gameObject)) t = t.parent; return t != null ? t.gameObject : g; }).ToList();
		GameObject hit = hits.OrderBy(Rank).FirstOrDefault();
		if (hit == null) throw new ArgumentException("no active object " + spec);
		if (Rank(hit) == 3) throw new ArgumentException(spec + " is in a window not on screen");
		return hit;
	}

	// The input on g or above it (its label), else the first below it; typing selects it, as a touch on it does.
	static UIInput FindInput(GameObject g)
	{
		UIInput input = NGUITools.FindInParents<UIInput>(g) ?? g.GetComponentInChildren<UIInput>();
		if (input == null) throw new ArgumentException(g.name + " is not an input");
		UICamera.selectedObject = input.gameObject;
		return input;
	}

	// --- tapping: what a wired NGUI button does ---

	static MethodInfo Method(Type t, string name)
	{
		for (; t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
				.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			if (m != null) return m;
		}
		return null;
	}

	// The handler gets the tapped object where it takes a GameObject, else the typed argument converted to its parameter type.
	internal static void Call(MonoBehaviour target, string name, GameObject go, string arg)
	{
		MethodInfo m = Method(target.GetType(), name);
		ParameterInfo[] ps = m.GetParameters();
		object[] a = null;
		if (ps.Length == 1)
		{
			Type pt = ps[0].ParameterType;
			a = new[] { pt == typeof(GameObject) ? go : pt.IsEnum ? Enum.Parse(pt, arg) : arg == null ? (pt.IsValueType ? Activator.CreateInstance(pt) : null) : Convert.ChangeType(arg, pt) };
		}
		try { m.Invoke(target, a); }
		catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
	}

	static void Tap(string spec, string method, string arg)
	{
		GameObject go = Find(spec);
		if (method == null)
		{
			List<MonoBehaviour> receivers = Behaviours(go).Where(m => Method(m.GetType(), "OnClick") != null).ToList();
			if (receivers.Count == 0) Console.WriteLine(PathOf(go.transform) + " has no button: give the method, tap <object> <Method>");
			foreach (MonoBehaviour r in receivers) Call(r, "OnClick", go, null);
			return;
		}
		for (Transform t = go.transform; t != null; t = t.parent)
			foreach (MonoBehaviour mb in Behaviours(t.gameObject))
				if (Method(mb.GetType(), method) != null) { Call(mb, method, go, arg); return; }
		Console.WriteLine("no method " + method + " on " + PathOf(go.transform) + " or above it");
	}

	// --- show ---

	static void Show()
	{
		SoftManager sm = SoftManager.Singleton();
		if (sm == null)
		{
			Console.WriteLine("[scene] " + string.Join(", ", Player.SceneRoots.Select(r => r.name)));
			foreach (GameObject r in Player.SceneRoots) Print(null, r);
			return;
		}
		PanelBase p = sm.curPanel;
		Console.WriteLine("[window] " + sm.curWindowType + " (" + p.name + ", page " + p.curPanelIndex + ")");
		if (sm.m_pause.IsPause()) Console.WriteLine("[loading]");
		Print("top bar", sm.m_linkTitle.gameObject);
		Print(p.name, p.curPanelIndex < p.childPanel.Length ? p.childPanel[p.curPanelIndex] : p.gameObject);
		Print("paw", sm.m_windowPlam.gameObject);
		WindowTips wt = sm.m_windowTips;
		if (wt.window.transform.localPosition != SoftGlobal.ScreenOut) Print("tip", wt.window);
		foreach (Transform c in wt.transform)
			if (c.gameObject != wt.window && c != wt.toast.transform && c.gameObject.activeSelf) Print("pop-up " + c.name, c.gameObject);
		if (wt.toast.label.gameObject.activeInHierarchy && wt.toast.label.text != "") Console.WriteLine("[toast] " + wt.toast.label.text);
	}

	static string Name(GameObject g) { return g.name == "Label" && g.transform.parent != null ? g.transform.parent.name : g.name; }

	// The active labels (with their object names) and inputs under go, then the names of its buttons.
	static void Print(string title, GameObject go)
	{
		if (!go.activeInHierarchy) return;
		if (title != null) Console.WriteLine("[" + title + "]");
		List<string> buttons = new List<string>();
		foreach (GameObject g in Active(go))
		{
			UIInput input = g.GetComponent<UIInput>();
			UILabel label = g.GetComponent<UILabel>();
			if (input != null) Console.WriteLine("  " + g.name + " = \"" + input.value.Replace("\n", " / ") + "\"" + (input.value == "" && input.defaultText != "" ? " (" + input.defaultText + ")" : ""));
			else if (label != null && label.text.Trim() != "" && NGUITools.FindInParents<UIInput>(g) == null)
				Console.WriteLine("  " + Name(g) + ": " + label.text.Trim().Replace("\n", " / "));
			if (g.GetComponent<Btn>() != null && !g.GetComponentsInChildren<UILabel>().Any(l => l.text.Trim() != "")) buttons.Add(g.name);
		}
		if (buttons.Count > 0) Console.WriteLine("  buttons: " + string.Join("  ", buttons));
	}
}

// A wired NGUI button: a tap (OnClick) calls target's method by name, passing this object where it takes a GameObject.
// Plain fields, so Instantiate points target at the clone's component.
public class Btn : UIButton
{
	public MonoBehaviour target;
	public string method;

	public override void OnClick()
	{
		if (!enabled) return;
		if (target == null) base.OnClick();
		else Program.Call(target, method, gameObject, null);
	}
}
