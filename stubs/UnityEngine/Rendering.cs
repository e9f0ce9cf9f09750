// Stand-in for the Unity engine: cameras, canvases, renderers, materials, sprites, particles, gizmos (state only, nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
	public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }

	public class Camera : Behaviour
	{
		/// <summary>
		/// When no camera is tagged MainCamera, this stub returns the first live camera; Unity
		/// returns null in that case.
		/// </summary>
		public static Camera main { get { foreach (var o in Engine.FindLive(typeof(Camera), false)) if (((Camera)o).tag == "MainCamera") return (Camera)o; foreach (var o in Engine.FindLive(typeof(Camera), false)) return (Camera)o; return null; } }
		public int cullingMask { get; set; } = -1;
		public RenderTexture targetTexture { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		/// <summary>Screen points are world x/y: the ray starts at the camera's depth and looks along +z.</summary>
		public Ray ScreenPointToRay(Vector3 pos) => new Ray(new Vector3(pos.x, pos.y, transform.position.z), Vector3.forward);
	}

	public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

	public sealed class Canvas : Behaviour
	{
		public Rect pixelRect => new Rect(0, 0, Screen.width, Screen.height);
		public RenderMode renderMode { get; set; }
		public float scaleFactor { get; set; } = 1f;
		public int sortingOrder { get; set; }
		public static void ForceUpdateCanvases() { }
	}

	public sealed class Light : Behaviour { public Color color { get; set; } = Color.white; public float intensity { get; set; } = 1f; }

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material material { get; set; }
		/// <summary>
		/// Here material and sharedMaterial are the same object; in Unity, reading material first
		/// makes a copy for this renderer.
		/// </summary>
		public Material sharedMaterial { get => material; set => material = value; }
		public int sortingOrder { get; set; }
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer { public Sprite sprite { get; set; } public Color color { get; set; } = Color.white; }
	public class LineRenderer : Renderer
	{
		Vector3[] points = new Vector3[2];
		public int positionCount { get => points.Length; set => Array.Resize(ref points, value); }
		public void SetPosition(int index, Vector3 position) { if (index >= points.Length) Array.Resize(ref points, index + 1); points[index] = position; }
		public Vector3 GetPosition(int index) => points[index];
	}
	/// <summary>
	/// Here mesh and sharedMesh are the same object; in Unity, reading mesh first makes a copy for
	/// this filter.
	/// </summary>
	public sealed class MeshFilter : Component { public Mesh mesh { get; set; } public Mesh sharedMesh { get => mesh; set => mesh = value; } }
	public sealed class Mesh : Object { }

	public class Material : Object
	{
		Dictionary<string, float> floats = new Dictionary<string, float>();
		public Material() { }
		public Material(Material source) { if (source != null) { floats = new Dictionary<string, float>(source.floats); color = source.color; name = source.name; } }
		public Color color { get; set; } = Color.white;
		public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
		public void SetFloat(string name, float value) => floats[name] = value;
	}

	public sealed class Sprite : Object { }
	public class Texture : Object { public FilterMode filterMode { get; set; } public int width { get; set; } public int height { get; set; } }
	public class Texture2D : Texture { }
	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer) => new RenderTexture { width = width, height = height };
		public static void ReleaseTemporary(RenderTexture temp) { }
	}
	public class Font : Object { public Material material { get; set; } = new Material(); }

	public sealed class TextMesh : Component
	{
		public string text { get; set; }
		public Font font { get; set; }
		public int fontSize { get; set; }
		public TextAnchor anchor { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public sealed class ParticleSystem : Component
	{
		public struct Particle { public Vector3 position { get; set; } public Vector3 velocity { get; set; } }
		bool playing;
		public bool isPlaying => playing;
		public bool isStopped => !playing;
		public void Play() => playing = true;
		public void Play(bool withChildren) => playing = true;
		public void Stop() => playing = false;
		public void Stop(bool withChildren) => playing = false;
		public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) => playing = false;
		public void Clear() { }
		/// <summary>
		/// Always 0 in this stub, and Clear does nothing, while Unity counts and clears live
		/// particles.
		/// </summary>
		public int particleCount => 0;
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public static class Graphics { public static void Blit(Texture source, RenderTexture dest) { } }
}
