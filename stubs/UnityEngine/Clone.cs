// Stand-in for the Unity engine: Object.Instantiate, a deep copy of a hierarchy whose inner references point at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Type[] engine = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(GameObject) };
		static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		internal static Object Clone(Object o)
		{
			if (o == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = o as GameObject ?? (o as Component)?.gameObject;
			if (src == null)
			{
				Object copy = (Object)memberwise.Invoke(o, null);
				if (copy is Texture2D t) t.data = (byte[])t.data.Clone();
				copy.name = o.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(src, null, map);
			root.name = src.name + "(Clone)";
			foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
				CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
			Player.Sync(root);
			return (Object)map[o];
		}

		static GameObject CloneTree(GameObject s, Transform parent, Dictionary<object, object> map)
		{
			GameObject g = new GameObject(s.name) { active = s.active };
			Transform t = g.transform;
			map[s] = g;
			map[s.transform] = t;
			t.localPosition = s.transform.localPosition;
			t.localScale = s.transform.localScale;
			t.localRotation = s.transform.localRotation;
			if (parent != null) { t.parentT = parent; parent.children.Add(t); }
			foreach (Component c in s.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = g;
				if (c is Behaviour b) ((Behaviour)n)._enabled = b._enabled;
				g.components.Add(n);
				map[c] = n;
			}
			foreach (Transform ch in s.transform.children) CloneTree(ch.gameObject, t, map);
			return g;
		}

		/// <summary>
		/// Every instance field declared below the engine classes is copied, private and
		/// non-serialized ones included. Values that Map does not recognise, such as dictionaries,
		/// delegates and System classes, stay shared with the original. Unity copies only
		/// serialized fields and leaves the others at a fresh instance's initial values.
		/// </summary>
		static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map)
		{
			for (Type k = type; k != null && Array.IndexOf(engine, k) < 0; k = k.BaseType)
				foreach (FieldInfo f in k.GetFields(Fields))
					f.SetValue(dst, Map(f.GetValue(src), map));
		}

		static object Map(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v is Object && !map.ContainsKey(v)) return v;
			if (map.TryGetValue(v, out object r)) return r;
			Type t = v.GetType();
			if (v is Array a)
			{
				Array n = (Array)a.Clone();
				map[v] = n;
				if (!t.GetElementType().IsPrimitive) for (int i = 0; i < n.Length; i++) n.SetValue(Map(a.GetValue(i), map), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				map[v] = n;
				foreach (object e in (IList)v) n.Add(Map(e, map));
				return n;
			}
			if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !t.FullName.StartsWith("System."))
			{
				object n = RuntimeHelpers.GetUninitializedObject(t);
				map[v] = n;
				CopyFields(v, n, t, map);
				return n;
			}
			return v;
		}
	}
}
