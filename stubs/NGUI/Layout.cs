// Stand-in for the NGUI toolkit: tables, scroll views, centring, wrapped lists, springs and position tweens.
using System;
using System.Collections.Generic;
using UnityEngine;

// Stacks its active children top to bottom in sibling order, each one's top-left at the running height.
public class UITable : UIWidgetContainer
{
	public Vector2 padding = Vector2.zero;
	bool mReposition;

	public bool repositionNow { set { if (value) mReposition = true; } }

	protected virtual void Start() { Reposition(); }
	protected virtual void LateUpdate() { if (mReposition) Reposition(); }

	public virtual void Reposition()
	{
		mReposition = false;
		float y = 0f;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeSelf) continue;
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t);
			Vector3 s = t.localScale, min = b.min, max = b.max;
			t.localPosition = new Vector3(padding.x - min.x * s.x, -y - padding.y - max.y * s.y, t.localPosition.z);
			y += (max.y - min.y) * s.y + padding.y * 2f;
		}
	}
}

// Scrolling moves this object by -d and the panel's clipOffset by +d (MoveRelative), so the clip region slides over the content.
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public bool restrictWithinPanel = true;
	public Vector3 currentMomentum = Vector3.zero;
	public OnDragNotification onDragFinished;
	bool mPressed, mDragged;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }
	public bool canMoveHorizontally { get { return movement != Movement.Vertical; } }
	public bool canMoveVertically { get { return movement != Movement.Horizontal; } }
	// Content bounds in this object's (the panel's) local space.
	public Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); } }

	public virtual void MoveRelative(Vector3 relative)
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(p.x + relative.x, p.y + relative.y, p.z + relative.z);
		UIPanel pn = panel;
		if (pn != null) pn.clipOffset = new Vector2(pn.clipOffset.x - relative.x, pn.clipOffset.y - relative.y);
		if (!mPressed) return;
		// A move during a touch is a drag; the wrapped lists of this view follow it (NGUI wraps them as the clip moves).
		mDragged = true;
		foreach (UIWrapContent w in GetComponentsInChildren<UIWrapContent>())
			if (w.wrapEnable && NGUITools.FindInParents<UIScrollView>(w.transform) == this) w.WrapContent();
	}

	public void DisableSpring()
	{
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
	}

	// Press(true) starts a touch; Press(false) ends it: if it was dragged, onDragFinished, the content is pulled back into the panel
	// and a UICenterOnChild below recentres; else the content is only pulled back.
	public void Press(bool pressed)
	{
		mPressed = pressed;
		if (pressed) { currentMomentum = Vector3.zero; DisableSpring(); return; }
		bool dragged = mDragged;
		mDragged = false;
		if (dragged && onDragFinished != null) onDragFinished();
		if (restrictWithinPanel) RestrictWithinBounds(true);
		UICenterOnChild center = GetComponentInChildren<UICenterOnChild>();
		if (dragged && center != null && NGUITools.FindInParents<UIScrollView>(center.transform) == this) center.Recenter();
	}

	bool ClipAndContent(out Vector4 clip, out Bounds b)
	{
		clip = Vector4.zero;
		b = bounds;
		UIPanel pn = panel;
		if (pn == null || !pn.hasClipping) return false;
		clip = pn.finalClipRegion;
		Vector3 size = b.size;
		return size.x > 0f || size.y > 0f;
	}

	// Content smaller than the clip region is aligned to its top-left; larger content may not leave a gap at an edge.
	public bool RestrictWithinBounds(bool instant)
	{
		Vector4 c; Bounds b;
		if (!ClipAndContent(out c, out b)) return false;
		Vector3 min = b.min, max = b.max;
		float left = c.x - c.z * 0.5f, right = c.x + c.z * 0.5f, top = c.y + c.w * 0.5f, bottom = c.y - c.w * 0.5f, dx = 0f, dy = 0f;
		if (canMoveHorizontally)
		{
			if (max.x - min.x <= c.z || min.x > left) dx = min.x - left;
			else if (max.x < right) dx = max.x - right;
		}
		if (canMoveVertically)
		{
			if (max.y - min.y <= c.w || max.y < top) dy = max.y - top;
			else if (min.y > bottom) dy = min.y - bottom;
		}
		if (Math.Abs(dx) < 0.001f && Math.Abs(dy) < 0.001f) return false;
		MoveRelative(new Vector3(-dx, -dy, 0f));
		return true;
	}

	// 0 shows the content's left/top edge, 1 its right/bottom edge.
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		Vector4 c; Bounds b;
		if (!ClipAndContent(out c, out b)) return;
		Vector3 min = b.min, max = b.max;
		float dx = 0f, dy = 0f;
		if (canMoveHorizontally)
		{
			float span = Math.Max(0f, max.x - min.x - c.z);
			dx = min.x + span * x - (c.x - c.z * 0.5f);
		}
		if (canMoveVertically)
		{
			float span = Math.Max(0f, max.y - min.y - c.w);
			dy = max.y - span * y - (c.y + c.w * 0.5f);
		}
		MoveRelative(new Vector3(-dx, -dy, 0f));
	}
}

// Centres a direct child in the scroll view above it at once, then calls onCenter with it.
public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);
	public OnCenterCallback onCenter;
	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	public void CenterOn(Transform target)
	{
		if (target == null) return;
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(transform);
		UIPanel pn = sv != null ? sv.panel : null;
		if (pn != null)
		{
			Vector3 p = NGUIMath.Relative(sv.transform, target, Vector3.zero);
			Vector4 c = pn.finalClipRegion;
			sv.MoveRelative(new Vector3(sv.canMoveHorizontally ? c.x - p.x : 0f, sv.canMoveVertically ? c.y - p.y : 0f, 0f));
		}
		mCenteredObject = target.gameObject;
		if (onCenter != null) onCenter(mCenteredObject);
	}

	// Centres the active child nearest to the middle of the clip region along the scroll view's movement.
	public void Recenter()
	{
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(transform);
		UIPanel pn = sv != null ? sv.panel : null;
		if (pn == null) return;
		Vector4 c = pn.finalClipRegion;
		Transform best = null;
		float bestDist = float.MaxValue;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeSelf) continue;
			Vector3 p = NGUIMath.Relative(sv.transform, t, Vector3.zero);
			float d = (sv.canMoveHorizontally ? (p.x - c.x) * (p.x - c.x) : 0f) + (sv.canMoveVertically ? (p.y - c.y) * (p.y - c.y) : 0f);
			if (d < bestDist) { bestDist = d; best = t; }
		}
		if (best != null) CenterOn(best);
	}
}

// Lays its children out itemSize apart (down, or right in a horizontal scroll view), in name order from the first. While wrapEnable
// is on, a drag of the scroll view above wraps it: children that leave the clip region by more than half the pool's span jump to
// the other end and onInitializeItem rebinds them.
public class UIWrapContent : MonoBehaviour
{
	public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

	public int itemSize = 100;
	public int minIndex = 0;
	public int maxIndex = 0;
	public bool wrapEnable = true;
	public OnInitializeItem onInitializeItem;

	bool Horizontal()
	{
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(transform);
		return sv != null && sv.movement == UIScrollView.Movement.Horizontal;
	}

	List<Transform> Children()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++) list.Add(transform.GetChild(i));
		return list;
	}

	public void SortAlphabetically()
	{
		List<Transform> list = Children();
		list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		ResetChildPositions(list);
	}

	void ResetChildPositions(List<Transform> list)
	{
		bool h = Horizontal();
		for (int i = 0; i < list.Count; i++)
		{
			Transform t = list[i];
			t.localPosition = h ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
			UpdateItem(t, i, h);
		}
	}

	void UpdateItem(Transform t, int index, bool h)
	{
		if (onInitializeItem == null) return;
		float v = h ? t.localPosition.x : -t.localPosition.y;
		onInitializeItem(t.gameObject, index, (int)Math.Round(v / itemSize));
	}

	public void WrapContent()
	{
		UIPanel pn = NGUITools.FindInParents<UIPanel>(transform);
		if (pn == null || !pn.hasClipping || itemSize <= 0) return;
		List<Transform> list = Children();
		list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		bool h = Horizontal();
		Vector4 c = pn.finalClipRegion;
		Vector3 center = NGUIMath.Relative(transform, pn.transform, new Vector3(c.x, c.y, 0f));
		float ext = itemSize * list.Count * 0.5f;
		for (int i = 0; i < list.Count; i++)
		{
			Transform t = list[i];
			for (int guard = 0; guard < list.Count; guard++)
			{
				Vector3 p = t.localPosition;
				float dist = h ? p.x - center.x : p.y - center.y;
				float shift = dist < -ext ? ext * 2f : dist > ext ? -ext * 2f : 0f;
				if (shift == 0f) break;
				Vector3 np = h ? new Vector3(p.x + shift, p.y, p.z) : new Vector3(p.x, p.y + shift, p.z);
				int real = (int)Math.Round((h ? np.x : -np.y) / itemSize);
				if (minIndex != maxIndex && (real < minIndex || real > maxIndex)) break;
				t.localPosition = np;
				UpdateItem(t, i, h);
			}
		}
	}
}

public class SpringPanel : MonoBehaviour { }

// Springs this object's localPosition to target (about 1 - e^(-strength * dt) of the way each frame), then turns itself off
// and calls onFinished and eventReceiver.SendMessage(callWhenFinished). Both stay set across Begin calls.
public class SpringPosition : MonoBehaviour
{
	public delegate void OnFinished();
	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public GameObject eventReceiver;
	public string callWhenFinished;
	public OnFinished onFinished;

	void Update()
	{
		Vector3 p = transform.localPosition;
		float k = 1f - (float)Math.Exp(-strength * Time.deltaTime);
		p = new Vector3(p.x + (target.x - p.x) * k, p.y + (target.y - p.y) * k, p.z + (target.z - p.z) * k);
		float dx = target.x - p.x, dy = target.y - p.y, dz = target.z - p.z;
		if (dx * dx + dy * dy + dz * dz > 1f) { transform.localPosition = p; return; }
		transform.localPosition = target;
		enabled = false;
		if (onFinished != null) onFinished();
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
	}

	public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPosition sp = go.GetComponent<SpringPosition>();
		if (sp == null) sp = go.AddComponent<SpringPosition>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}
}

// Runs its factor from 0 to 1 over duration seconds of game time, then turns itself off and
// calls onFinished and eventReceiver.SendMessage(callWhenFinished).
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	public GameObject eventReceiver;
	public string callWhenFinished;
	float mFactor;

	protected virtual void Update()
	{
		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		mFactor += step;
		if (mFactor < 1f - 1e-5f) { Sample(mFactor, false); return; }
		mFactor = 1f;
		Sample(mFactor, true);
		enabled = false;
		EventDelegate.Execute(onFinished);
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
	}

	public void Sample(float factor, bool isFinished) { OnUpdate(factor, isFinished); }
	protected abstract void OnUpdate(float factor, bool isFinished);

	protected void Restart(float duration)
	{
		this.duration = duration;
		mFactor = 0f;
		enabled = true;
		if (duration > 0f) return;
		Sample(1f, true);
		enabled = false;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }

	protected override void OnUpdate(float f, bool isFinished)
	{
		value = new Vector3(from.x + (to.x - from.x) * f, from.y + (to.y - from.y) * f, from.z + (to.z - from.z) * f);
	}

	// Tweens go's localPosition from where it is now to pos over duration seconds.
	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition tp = go.GetComponent<TweenPosition>();
		if (tp == null) tp = go.AddComponent<TweenPosition>();
		tp.from = tp.value;
		tp.to = pos;
		tp.eventReceiver = null; tp.callWhenFinished = null; // a Begin drops the callback of an earlier tween
		tp.Restart(duration);
		return tp;
	}
}
