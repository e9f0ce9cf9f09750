// Stand-in for the Unity engine: layers, rays, Physics.Raycast (hits what the host tapped) and 2D circle contacts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		// The layers the code names; 9 and 16 are the enemy and dead-enemy layers (numbers in Enemy.cs/Shot.cs).
		static readonly Dictionary<string, int> layers = new Dictionary<string, int>
		{
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
			{ "FieldTapRegion", 8 }, { "Enemy", 9 }, { "ScreenRaycast", 10 }, { "FX", 11 }, { "DeadEnemy", 16 },
		};
		public int value;
		public static int NameToLayer(string layerName) => layers.TryGetValue(layerName, out int l) ? l : -1;
		public static int GetMask(params string[] layerNames) { int m = 0; foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; } return m; }
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
	}

	public struct Ray
	{
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 origin { get; set; }
		public Vector3 direction { get; set; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public float distance { get; set; }
		internal GameObject hitObject;
		public Transform transform => hitObject == null ? null : hitObject.transform;
	}

	public static class Physics
	{
		static GameObject Hit(int layerMask)
		{
			var t = Engine.tapTarget;
			return t != null && t.IsLive && t.activeInHierarchy && (layerMask & (1 << t.layer)) != 0 ? t : null;
		}
		/// <summary>True during a tap's frame when the tapped object's layer is in the mask.</summary>
		public static bool Raycast(Ray ray, float maxDistance, int layerMask) => Hit(layerMask) != null;
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			var g = Hit(layerMask);
			// point is the object's position rather than a surface point, and distance runs from
			// the ray origin to that position; the ray's direction and maxDistance play no part,
			// unlike Unity's cast.
			hitInfo = g == null ? default(RaycastHit) : new RaycastHit { point = g.transform.position, distance = Vector3.Distance(ray.origin, g.transform.position), hitObject = g };
			return g != null;
		}
	}

	public class Collider : Component { public bool enabled { get; set; } = true; public bool isTrigger { get; set; } }
	public class BoxCollider : Collider { public Vector3 center { get; set; } public Vector3 size { get; set; } = Vector3.one; }

	public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
	public sealed class Rigidbody2D : Component
	{
		public RigidbodyType2D bodyType { get; set; }
		public bool isKinematic { get => bodyType == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
		public float gravityScale { get; set; } = 1f;
		public Vector2 velocity { get; set; }
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset { get; set; }
		public bool isTrigger { get; set; }
	}

	/// <summary>Circles that overlap are sent OnCollisionEnter2D once per contact (checked each frame).</summary>
	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
		internal Vector2 WorldCenter => transform.TransformPoint(offset);
		internal float WorldRadius { get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
	}

	public class Collision2D
	{
		readonly Collider2D other;
		internal Collision2D(Collider2D other) { this.other = other; }
		public Collider2D collider => other;
		public GameObject gameObject => other.gameObject;
		public Transform transform => other.transform;
	}
}
