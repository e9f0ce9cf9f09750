// Stand-in for the Unity engine: Debug, Time, Application, Screen and Input.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

	public static class Debug
	{
		/// <summary>Always false: a debug build would grant purchases for free.</summary>
		public static bool isDebugBuild => false;
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
		public static void LogException(Exception e) => Engine.LogException(e);
	}

	public static class Time
	{
		public static float time => (float)Engine.now;
		/// <summary>
		/// Here deltaTime does not change with timeScale, which nothing in this stub reads; Unity
		/// scales deltaTime by it.
		/// </summary>
		public static float deltaTime => Engine.FrameTime;
		public static float unscaledDeltaTime => Engine.FrameTime;
		public static float realtimeSinceStartup => (float)Engine.now;
		public static int frameCount => Engine.frameCount;
		public static float timeScale { get; set; } = 1f;
	}

	public static class Application
	{
		static string persistent, data, streaming;
		public static string persistentDataPath
		{
			get => persistent ?? (Environment.GetEnvironmentVariable("GAME_SAVE_DIR") is string s && s.Length > 0 ? s : Path.Combine(Directory.GetCurrentDirectory(), "save"));
			set => persistent = value;
		}
		public static string dataPath
		{
			get
			{
				if (data != null) return data;
				if (Environment.GetEnvironmentVariable("GAME_DATA_PATH") is string s && s.Length > 0) return s;
				for (var d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "Assets"))) return Path.Combine(d.FullName, "Assets");
				return Path.Combine(AppContext.BaseDirectory, "Assets");
			}
			set => data = value;
		}
		public static string streamingAssetsPath { get => streaming ?? Path.Combine(dataPath, "StreamingAssets"); set => streaming = value; }
		/// <summary>
		/// Always Android here, whatever the machine; Unity reports the real platform.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static string identifier => "com.example.idleshooter";
		public static string version => "1.0";
		public static bool isEditor => false;
		public static int targetFrameRate { get; set; } = 30;
		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
		/// <summary>Set by Quit(); the host ends the player when it sees it.</summary>
		internal static bool quitRequested;
		public static void Quit() { Console.WriteLine("Application.Quit"); quitRequested = true; }
	}

	public static class Screen
	{
		public static int width => 1080;
		public static int height => 1920;
		public static float dpi => 420f;
		public static Rect safeArea => new Rect(0, 0, width, height);
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 rawPosition { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int fingerId { get; set; }
		public int tapCount { get; set; }
	}

	/// <summary>Input is what the host's commands say: during a tap's frame, one touch that began at the tapped object.</summary>
	public static class Input
	{
		static List<Touch> touches = new List<Touch>();
		internal static void SetTouch(Touch t) { touches.Clear(); touches.Add(t); }
		internal static void Clear() => touches.Clear();
		public static int touchCount => touches.Count;
		public static Touch GetTouch(int index) => touches[index];
		public static Vector3 mousePosition => touches.Count > 0 ? (Vector3)touches[0].position : Vector3.zero;
		public static bool GetMouseButton(int button) => button == 0 && touches.Count > 0;
		public static bool GetMouseButtonDown(int button) => button == 0 && touches.Count > 0 && touches[0].phase == TouchPhase.Began;
		/// <summary>
		/// Always 0 in this stub; Unity returns the axis value set up for that name.
		/// </summary>
		public static float GetAxis(string axisName) => 0f;
	}

}
