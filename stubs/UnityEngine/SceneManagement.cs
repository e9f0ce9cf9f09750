// Stand-in for the Unity engine: UnityEngine.SceneManagement (scene loads run the project's start code through sceneLoader).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene { public string name { get; internal set; } }

	public static class SceneManager
	{
		/// <summary>Not Unity API: builds the objects of the named scene (the project's SceneBuilder.Build).</summary>
		public static Action<string> sceneLoader;
		internal static List<AsyncOperation> pending = new List<AsyncOperation>();

		/// <summary>At the end of this frame (or at once outside a frame): drops every scene object, then builds the scene.</summary>
		public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			if (Engine.inFrame) Engine.QueueLoad(() => Engine.LoadNow(sceneName, mode == LoadSceneMode.Single));
			else Engine.LoadNow(sceneName, mode == LoadSceneMode.Single);
		}
		/// <summary>The scene is built at the end of this frame; the operation is done on the next frame.</summary>
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			var op = new AsyncOperation { doneFrame = Engine.frameCount + 1 };
			pending.Add(op);
			Engine.QueueLoad(() => Engine.LoadNow(sceneName, mode == LoadSceneMode.Single));
			if (!Engine.inFrame) { Engine.LoadNow(sceneName, mode == LoadSceneMode.Single); Engine.DropPendingLoad(); }
			return op;
		}
		public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
	}
}
