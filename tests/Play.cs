using System;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The game's state is static (singletons, the engine stand-in's world): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does (the start's scenes on a new save folder) and drives it with the host's typed commands.
/// </summary>
public static class Play
{
	public static string AssetsFolder([CallerFilePath] string thisFile = "")
	{
		return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(thisFile), "..", "Assets"));
	}

	public static string NewSaveFolder()
	{
		return Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
	}

	/// <summary>A new game, or the game kept in saveFolder.</summary>
	public static string Start(string saveFolder = null)
	{
		Application.dataPath = AssetsFolder();
		saveFolder = saveFolder ?? NewSaveFolder();
		Host.Start(saveFolder);
		return saveFolder;
	}

	/// <summary>Runs the commands, one a line, and returns what they printed.</summary>
	public static string Do(params string[] commands)
	{
		string printed = "";
		foreach (string command in commands)
		{
			printed += Host.Run(command);
		}
		return printed;
	}

	/// <summary>Runs action on a device whose culture is name ("de-DE" writes a decimal comma).</summary>
	public static void InCulture(string name, Action action)
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo(name);
		try
		{
			action();
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}

	/// <summary>Nothing the game ran since the start threw.</summary>
	public static void NoErrors()
	{
		Assert.True(Engine.exceptions.Count == 0, string.Join("\n", Engine.exceptions));
	}
}
