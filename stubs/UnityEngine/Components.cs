// Stand-in for the Unity engine: Component, Behaviour, Transform and RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World = 0, Self = 1 }

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		public GameObject gameObject { get { Check(); return go; } }
		public Transform transform { get { Check(); return go == null ? null : go.tr; } }
		public override string name { get => go == null ? base.name : go.name; set { if (go != null) go.name = value; else base.name = value; } }
		public string tag { get => go.tag; set => go.tag = value; }
		/// <summary>
		/// A tag that was never defined just compares unequal here, while Unity reports an error
		/// for it.
		/// </summary>
		public bool CompareTag(string t) => go.tag == t;
		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type type) => go.GetComponent(type);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public T GetComponentInChildren<T>(bool includeInactive) => go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
		public void SendMessage(string methodName) => go.SendMessage(methodName);
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;
		public bool enabled
		{
			get => m_enabled;
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (go != null && go.IsLive && go.activeInHierarchy && this is MonoBehaviour mb) Engine.EnabledChanged(mb, value);
			}
		}
		public bool isActiveAndEnabled => m_enabled && go != null && go.activeInHierarchy;
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentTr;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		Vector3 m_localPosition;
		Quaternion m_localRotation = Quaternion.identity;
		Vector3 m_localScale = Vector3.one;

		public Transform parent { get => parentTr; set => SetParent(value, true); }
		public Transform root { get { Transform t = this; while (t.parentTr != null) t = t.parentTr; return t; } }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
		public void SetSiblingIndex(int i) { Engine.version++; if (parentTr == null) return; parentTr.children.Remove(this); parentTr.children.Insert(Math.Max(0, Math.Min(i, parentTr.children.Count)), this); }
		public void SetAsFirstSibling() => SetSiblingIndex(0);
		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

		public Vector3 localPosition { get => m_localPosition; set => m_localPosition = value; }
		public Quaternion localRotation { get => m_localRotation; set => m_localRotation = value; }
		public Vector3 localScale { get => m_localScale; set => m_localScale = value; }
		public Vector3 localEulerAngles { get => m_localRotation.eulerAngles; set => m_localRotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => parentTr == null ? m_localScale : Vector3.Scale(parentTr.lossyScale, m_localScale);
		public Quaternion rotation
		{
			get => parentTr == null ? m_localRotation : parentTr.rotation * m_localRotation;
			set => m_localRotation = parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 position
		{
			get => parentTr == null ? m_localPosition : parentTr.TransformPoint(m_localPosition);
			set => m_localPosition = parentTr == null ? value : parentTr.InverseTransformPoint(value);
		}
		/// <summary>
		/// Scales by the product of local scales, then rotates, instead of applying each level's
		/// full matrix in turn. This matches Unity only when no rotated ancestor has non-uniform
		/// scale.
		/// </summary>
		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p - position); Vector3 s = lossyScale;
			return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 forward => rotation * Vector3.forward;

		public void Translate(Vector3 translation) => Translate(translation, Space.Self);
		public void Translate(Vector3 translation, Space relativeTo) => position += relativeTo == Space.World ? translation : rotation * translation;
		public void Rotate(Vector3 axis, float angle) => Rotate(axis, angle, Space.Self);
		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			if (relativeTo == Space.Self) m_localRotation = m_localRotation * Quaternion.AngleAxis(angle, axis);
			else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
		}
		public void Rotate(Vector3 eulers) => m_localRotation = m_localRotation * Quaternion.Euler(eulers);
		public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));

		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentTr) return;
			Vector3 pos = position; Quaternion rot = rotation;
			bool wasActive = go.activeInHierarchy, wasLive = go.IsLive;
			if (parentTr != null) parentTr.children.Remove(this); else Engine.RemoveRoot(go);
			parentTr = p;
			if (p != null) p.children.Add(this); else { if (go.scene == null) go.scene = Engine.currentScene; Engine.AddRoot(go); }
			if (worldPositionStays) { position = pos; rotation = rot; }
			Engine.Reparented(go, wasLive, wasActive);
		}
		public void DetachChildren() { foreach (var c in children.ToArray()) c.SetParent(null, true); }

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform found = null;
				foreach (var c in t.children) if (c.go.name == part) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}

		internal void CopyFrom(Transform o)
		{
			m_localPosition = o.m_localPosition; m_localRotation = o.m_localRotation; m_localScale = o.m_localScale;
			parentTr = o.parentTr; children = o.children;
		}
	}

	public class RectTransform : Transform
	{
		Vector2 m_sizeDelta = new Vector2(100, 100);
		Vector2 m_anchorMin = new Vector2(0.5f, 0.5f), m_anchorMax = new Vector2(0.5f, 0.5f), m_pivot = new Vector2(0.5f, 0.5f);
		// The anchored position is the local position (anchors meet at the parent's pivot).
		public Vector2 anchoredPosition { get => new Vector2(localPosition.x, localPosition.y); set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
		public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
		public Vector2 sizeDelta { get => m_sizeDelta; set => m_sizeDelta = value; }
		public Vector2 anchorMin { get => m_anchorMin; set => m_anchorMin = value; }
		public Vector2 anchorMax { get => m_anchorMax; set => m_anchorMax = value; }
		public Vector2 pivot { get => m_pivot; set => m_pivot = value; }
		/// <summary>
		/// offsetMin and offsetMax are plain stored values here, not linked to sizeDelta, anchors
		/// or anchoredPosition as they are in Unity.
		/// </summary>
		public Vector2 offsetMin { get; set; }
		public Vector2 offsetMax { get; set; }
		/// <summary>
		/// The rect comes from sizeDelta and pivot alone, ignoring the anchors. In Unity, stretched
		/// anchors add the parent's size to it.
		/// </summary>
		public Rect rect => new Rect(-m_sizeDelta.x * m_pivot.x, -m_sizeDelta.y * m_pivot.y, m_sizeDelta.x, m_sizeDelta.y);
		public enum Axis { Horizontal = 0, Vertical = 1 }
		public void GetWorldCorners(Vector3[] corners)
		{
			Rect r = rect;
			corners[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0));
			corners[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0));
			corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0));
			corners[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0));
		}
	}
}
