// Stand-in for the Unity engine: GameObject (hierarchy membership, activation, components, prefabs).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal Transform tr;
		[NonSerialized] internal bool selfActive = true;
		[NonSerialized] internal bool isPrefabRoot;
		[NonSerialized] internal string scene;
		int m_layer;
		string m_tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, false) { foreach (var t in components) AddComponent(t); }
		internal GameObject(string name, bool prefab)
		{
			this.name = name;
			isPrefabRoot = prefab;
			tr = new Transform();
			tr.go = this;
			this.components.Add(tr);
			if (!prefab) { scene = Engine.currentScene ?? Engine.activeScene; Engine.AddRoot(this); }
		}

		/// <summary>Not Unity API: an asset object outside every scene. Parent children under it before adding their components.</summary>
		public static GameObject CreatePrefab(string name) { var g = new GameObject(name, true); Engine.assets.Add(g); return g; }

		public GameObject gameObject => this;
		public Transform transform { get { Check(); return tr; } }
		public int layer { get => m_layer; set => m_layer = value; }
		/// <summary>
		/// Any string is stored as the tag here, while Unity throws when the tag is not defined in
		/// its tag list.
		/// </summary>
		public string tag { get => m_tag; set => m_tag = value; }
		public bool CompareTag(string t) => m_tag == t;
		public bool activeSelf => selfActive;
		public bool activeInHierarchy => selfActive && (tr.parentTr == null || tr.parentTr.go.activeInHierarchy);
		internal bool IsAsset { get { Transform t = tr; while (t.parentTr != null) t = t.parentTr; return t.go.isPrefabRoot; } }
		internal bool IsLive => !destroyed && !IsAsset;

		public void SetActive(bool value)
		{
			Check();
			if (selfActive == value) return;
			bool wasActive = activeInHierarchy;
			selfActive = value;
			if (IsAsset || destroyed) return;
			if (!wasActive && activeInHierarchy) Engine.Activate(this);
			else if (wasActive && !activeInHierarchy) Engine.Deactivate(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		/// <summary>
		/// Components named by a RequireComponent attribute on the added type are not added here,
		/// whereas Unity adds them along with it.
		/// </summary>
		public Component AddComponent(Type type)
		{
			Check();
			if (type == typeof(Transform)) return tr;
			if (type == typeof(RectTransform)) { if (!(tr is RectTransform)) Engine.MakeRect(this); return tr; }
			if (typeof(EventSystems.UIBehaviour).IsAssignableFrom(type) || typeof(Canvas).IsAssignableFrom(type)) { if (!(tr is RectTransform)) Engine.MakeRect(this); }
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			Engine.version++;
			if (IsLive) Engine.ComponentAdded(c, activeInHierarchy);
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type) { Check(); foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c; return null; }
		public T[] GetComponents<T>() { var r = new List<T>(); foreach (var c in components) if (c is T t && !c.destroyed) r.Add(t); return r.ToArray(); }
		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return default(T);
			T c = GetComponent<T>();
			if (c != null && !(c is Object o && o == null)) return c;
			foreach (var ch in tr.children) { T r = ch.go.GetComponentInChildren<T>(includeInactive); if (r != null) return r; }
			return default(T);
		}
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) { var r = new List<T>(); Collect(r, includeInactive); return r.ToArray(); }
		void Collect<T>(List<T> r, bool inactive)
		{
			if (!inactive && !activeInHierarchy) return;
			r.AddRange(GetComponents<T>());
			foreach (var ch in tr.children) ch.go.Collect(r, inactive);
		}
		public T GetComponentInParent<T>() { for (Transform t = tr; t != null; t = t.parentTr) { T c = t.go.GetComponent<T>(); if (c != null) return c; } return default(T); }

		public void SendMessage(string methodName) { foreach (var c in components.ToArray()) if (c is MonoBehaviour) Engine.SendMessage(c, methodName); }

		public static GameObject Find(string name) => Engine.FindByName(name);
		/// <summary>
		/// An undefined tag just yields null in this stub, while Unity throws for it.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { foreach (var g in Engine.LiveObjects()) if (g.tag == tag && g.activeInHierarchy) return g; return null; }
	}
}
