// Stand-in for the Unity engine: Object (destroyed-object == null), Instantiate, Destroy, attributes, exceptions, ScriptableObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 52, HideAndDontSave = 61 }

	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objectName = "";
		[NonSerialized] static int nextId;
		[NonSerialized] int instanceId = ++nextId;

		public virtual string name { get { Check(); return objectName; } set { Check(); objectName = value ?? ""; } }
		internal void Check() { if (destroyed) throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it."); }
		public HideFlags hideFlags { get; set; }
		public int GetInstanceID() => instanceId;

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
		public override int GetHashCode() => instanceId;
		public override string ToString() => destroyed ? "null" : objectName + " (" + GetType().FullName + ")";

		/// <summary>Takes effect at the end of the current frame, as in Unity.</summary>
		public static void Destroy(Object obj) { if (!IsNull(obj)) Engine.QueueDestroy(obj, 0); }
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.QueueDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			var g = target as GameObject ?? (target as Component)?.gameObject;
			// Marks the root of the whole hierarchy even when given a child, while Unity expects a
			// root object and warns otherwise.
			if (g != null) g.transform.root.gameObject.scene = "DontDestroyOnLoad";
		}
		public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original, null, null, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => Engine.Clone(original, parent, null, null);
		/// <summary>
		/// worldPositionStays is ignored, so the copy is parented the same way whichever value is
		/// passed, whereas in Unity true keeps its world position and false its local one.
		/// </summary>
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => Engine.Clone(original, parent, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Engine.Clone(original, null, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Engine.Clone(original, parent, position, rotation);
		public static T FindObjectOfType<T>() where T : Object { foreach (var o in Engine.FindLive(typeof(T), false)) return (T)o; return null; }
		public static T[] FindObjectsOfType<T>() where T : Object { var r = new List<T>(); foreach (var o in Engine.FindLive(typeof(T), false)) r.Add((T)o); return r.ToArray(); }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			Engine.SendMessage(so, "Awake");
			Engine.SendMessage(so, "OnEnable");
			return so;
		}
		public static ScriptableObject CreateInstance(string className)
		{
			Type t = Engine.FindType(className);
			return t == null ? null : CreateInstance(t);
		}
	}

	public class UnityException : Exception
	{
		public UnityException() { }
		public UnityException(string message) : base(message) { }
		public UnityException(string message, Exception inner) : base(message, inner) { }
	}

	public class MissingReferenceException : Exception
	{
		public MissingReferenceException() { }
		public MissingReferenceException(string message) : base(message) { }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	public abstract class PropertyAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public Type m_Type0; public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string menuName { get; set; } public string fileName { get; set; } public int order { get; set; } }
}
