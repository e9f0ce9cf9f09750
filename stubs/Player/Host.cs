// Stand-in for the Unity player: the host's frame loop and typed commands (wait, frames, click, tap, show, pause, resume, quit).
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host
{
	public static bool quit;

	/// <summary>Engine.Reset, the save folder, the project's start code as scene loader, "startup" loaded, then frames until the HUD shows.</summary>
	public static void Start(string saveDir = null)
	{
		Engine.Reset();
		quit = false;
		Application.quitRequested = false;
		if (saveDir != null) Application.persistentDataPath = saveDir;
		SceneManager.sceneLoader = SceneBuilder.Build;
		SceneManager.LoadScene("startup");
		// StartUpScript hides its loading screen once HUD, Field and Background are loaded.
		for (int i = 0; i < 30 * 120; i++)
		{
			Engine.Frame();
			var startUp = UnityEngine.Object.FindObjectOfType<StartUpScript>();
			if (startUp == null || startUp.loadingScreen == null || !startUp.loadingScreen.activeInHierarchy) break;
		}
		Engine.Frame();
	}

	/// <summary>Runs one typed command and returns what it printed.</summary>
	public static string Run(string commandLine)
	{
		string line = (commandLine ?? "").Trim();
		if (line.Length == 0 || line.StartsWith("#")) return "";
		int space = line.IndexOf(' ');
		string cmd = space < 0 ? line : line.Substring(0, space), arg = space < 0 ? "" : line.Substring(space + 1).Trim();
		string result;
		switch (cmd)
		{
			case "wait":
				if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float s)) return "usage: wait SECONDS\n";
				Engine.Seconds(s);
				result = "";
				break;
			case "frames":
				if (!int.TryParse(arg, out int n)) return "usage: frames N\n";
				Engine.Frames(n);
				result = "";
				break;
			case "click":
			{
				var go = Engine.Find(arg);
				if (go == null) return "not found: " + arg + "\n";
				if (!go.activeInHierarchy) return "inactive: " + arg + "\n";
				var selectable = go.GetComponentInParent<UnityEngine.UI.Selectable>();
				// Read before the click, which may lock the button it went through.
				bool interactable = selectable == null || selectable.IsInteractable();
				bool handled = Engine.Click(go);
				result = !handled ? "nothing to click at " + arg + "\n" : !interactable ? "not interactable: " + arg + "\n" : "";
				Engine.Frame();
				break;
			}
			case "tap":
			{
				var go = Engine.Find(arg);
				if (go == null) return "not found: " + arg + "\n";
				if (!go.activeInHierarchy) return "inactive: " + arg + "\n";
				Engine.Tap(go);
				result = "";
				break;
			}
			case "show":
				result = Engine.Dump(arg);
				break;
			case "pause":
				Engine.Broadcast("OnApplicationPause", new object[] { true });
				result = "";
				break;
			case "resume":
				Engine.Broadcast("OnApplicationPause", new object[] { false });
				result = "";
				break;
			case "quit":
				Engine.Broadcast("OnApplicationQuit", null);
				quit = true;
				return "bye\n";
			default:
				return "unknown command: " + cmd + " (wait S, frames N, click PATH, tap PATH, show [PATH], pause, resume, quit)\n";
		}
		if (Application.quitRequested && !quit) result += Run("quit");
		return result;
	}
}
