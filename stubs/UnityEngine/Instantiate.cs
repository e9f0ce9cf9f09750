// Stand-in for the Unity engine: Object.Instantiate (deep copy of a hierarchy and its components' serialized fields).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Cloner
	{
		static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		internal static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, bool root)
		{
			var g = new GameObject(root ? src.name + "(Clone)" : src.name, true);
			g.isPrefabRoot = root;
			g.layer = src.layer; g.tag = src.tag; g.selfActive = src.selfActive; g.hideFlags = src.hideFlags;
			if (src.tr is RectTransform) Engine.MakeRect(g);
			map[src] = g; map[src.tr] = g.tr;
			foreach (var c in src.components)
			{
				if (c is Transform) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.go = g;
				g.components.Add(copy);
				map[c] = copy;
			}
			foreach (var ch in src.tr.children)
			{
				var cg = CloneTree(ch.go, map, false);
				cg.tr.parentTr = g.tr;
				g.tr.children.Add(cg.tr);
			}
			return g;
		}

		internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				string ns = t.Namespace ?? "";
				bool engine = ns.StartsWith("UnityEngine") || ns.StartsWith("TMPro");
				bool plain = !(src is Object);
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!engine && !plain && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (CopyValue(f.GetValue(src), map, depth, out object v)) f.SetValue(dst, v);
				}
			}
		}

		static bool CopyValue(object v, Dictionary<Object, Object> map, int depth, out object result)
		{
			result = v;
			if (v == null || v is string || v.GetType().IsValueType) return true;
			if (v is Object o) { if (map.TryGetValue(o, out var m)) result = m; return true; }
			if (depth > 8) return true;
			Type t = v.GetType();
			if (v is Array a)
			{
				var na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { CopyValue(a.GetValue(i), map, depth + 1, out object e); na.SetValue(e, i); }
				result = na; return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (var e in (IList)v) { CopyValue(e, map, depth + 1, out object ce); nl.Add(ce); }
				result = nl; return true;
			}
			if (t.IsSerializable && !(v is IDictionary) && !(v is Delegate))
			{
				// A nested serializable object starts as a MemberwiseClone, so its private fields
				// without SerializeField still carry their values into the copy, while Unity
				// copies only serialized fields.
				var copy = memberwise.Invoke(v, null);
				CopyFields(v, copy, map, depth + 1);
				result = copy; return true;
			}
			return false;
		}

		internal static void Place(GameObject g, Transform parent, Vector3? pos, Quaternion? rot)
		{
			g.isPrefabRoot = false;
			Engine.version++;
			if (parent != null) { g.tr.parentTr = parent; parent.children.Add(g.tr); }
			else { g.scene = Engine.currentScene ?? Engine.activeScene; Engine.AddRoot(g); }
			if (pos.HasValue) g.tr.position = pos.Value;
			if (rot.HasValue) g.tr.rotation = rot.Value;
		}
	}

	public static partial class Engine
	{
		internal static T Clone<T>(T original, Transform parent, Vector3? pos, Quaternion? rot) where T : Object
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<Object, Object>();
			if (original is GameObject || original is Component)
			{
				var srcGo = original is GameObject sg ? sg : ((Component)(Object)original).gameObject;
				var g = Cloner.CloneTree(srcGo, map, true);
				foreach (var kv in map) if (kv.Key is Component c) Cloner.CopyFields(c, kv.Value, map, 0);
				Cloner.Place(g, parent, pos, rot);
				if (g.IsLive)
				{
					var list = LiveObjectsUnder(g);
					foreach (var x in list) foreach (var c in x.components) if (c is MonoBehaviour mb) behaviours.Add(mb);
					if (g.activeInHierarchy) Activate(g);
				}
				return (T)map[original];
			}
			var copy = (T)Activator.CreateInstance(original.GetType(), true);
			Cloner.CopyFields(original, copy, map, 0);
			copy.name = original.name + "(Clone)";
			return copy;
		}

		static List<GameObject> LiveObjectsUnder(GameObject g) { var l = new List<GameObject>(); AddTree(l, g); return l; }
	}
}
