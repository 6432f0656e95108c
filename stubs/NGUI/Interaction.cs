// Stand-in for the NGUI toolkit: event delegates, buttons, text inputs, popup lists and the UI camera's selection.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;
	MonoBehaviour mTarget;
	string mMethodName;

	public EventDelegate(Callback call) { mCallback = call; }
	// Calls target's method by name (private ones too), as an EventDelegate wired in the editor does.
	public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

	public bool Execute()
	{
		if (mCallback != null) { mCallback(); return true; }
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
		for (Type t = mTarget.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (m == null) continue;
			try { m.Invoke(mTarget, null); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			return true;
		}
		return false;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; i++)
		{
			EventDelegate d = list[i];
			if (d == null) continue;
			d.Execute();
		}
	}

	bool Same(Callback call) { return mCallback != null && mCallback.Equals(call); }

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		foreach (EventDelegate d in list) if (d != null && d.Same(callback)) return d;
		EventDelegate ed = new EventDelegate(callback);
		list.Add(ed);
		return ed;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev)
	{
		if (list != null && ev != null && !list.Contains(ev)) list.Add(ev);
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		list.Clear();
		return Add(list, callback);
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		int i = list.FindIndex(d => d != null && d.Same(callback));
		if (i < 0) return false;
		list.RemoveAt(i);
		return true;
	}
}

public abstract class UIWidgetContainer : MonoBehaviour { }

public class UIButtonColor : UIWidgetContainer { }

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	// A tap on the button (NGUI sends OnClick to the tapped object).
	public virtual void OnClick()
	{
		if (!enabled) return;
		EventDelegate.Execute(onClick);
	}
}

public class UICamera : MonoBehaviour
{
	// The object holding input focus (an input being typed into); null when nothing is selected.
	public static GameObject selectedObject { get; set; }
}

// The label shows value, or defaultText while value is empty. Setting value runs onChange; Submit() runs onSubmit.
public class UIInput : MonoBehaviour
{
	public UILabel label;
	public bool selectAllTextOnFocus = true;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public List<EventDelegate> onSubmit = new List<EventDelegate>();

	string mValue = "";
	string mDefaultText;

	void Start() { Init(); }

	// Until set, the default text is what the label shows at first.
	void Init() { if (mDefaultText == null) mDefaultText = label != null ? label.text : ""; }

	public string defaultText
	{
		get { Init(); return mDefaultText; }
		set { Init(); mDefaultText = value ?? ""; UpdateLabel(); }
	}

	public string value
	{
		get { Init(); return mValue; }
		set
		{
			Init();
			value = value ?? "";
			if (mValue == value) return;
			mValue = value;
			UpdateLabel();
			EventDelegate.Execute(onChange);
		}
	}

	// Ends editing as the Enter key does: runs onSubmit.
	public void Submit() { EventDelegate.Execute(onSubmit); }

	void UpdateLabel() { if (label != null) label.text = mValue.Length > 0 ? mValue : mDefaultText; }
}

public class UIPopupList : UIWidgetContainer
{
	public List<string> items = new List<string>();
	// The chosen item.
	public string value;
}
