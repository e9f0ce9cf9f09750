// Stands in for the Reporter of the "Unity Logs Viewer" asset (the in-game log viewer that ReporterGUI forwards
// OnGUI to): while it lives it keeps the lines the game logs (what Debug.Log* print); its window is not drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class Reporter : MonoBehaviour
{
	public List<string> logs = new List<string>();
	TextWriter output, error;

	void Awake()
	{
		output = Console.Out;
		error = Console.Error;
		Console.SetOut(new LogCopy(output, logs));
		Console.SetError(new LogCopy(error, logs));
	}

	void OnDestroy()
	{
		Console.SetOut(output);
		Console.SetError(error);
	}

	/// <summary>Draws the log window; nothing is drawn here.</summary>
	public void OnGUIDraw() { }

	/// <summary>Writes through to the console and keeps each line written.</summary>
	class LogCopy : TextWriter
	{
		TextWriter inner;
		List<string> lines;
		StringBuilder line = new StringBuilder();

		public LogCopy(TextWriter inner, List<string> lines)
		{
			this.inner = inner;
			this.lines = lines;
		}

		public override Encoding Encoding { get { return inner.Encoding; } }

		public override void Write(char c)
		{
			inner.Write(c);
			if (c != '\n') line.Append(c);
			else
			{
				lines.Add(line.ToString().TrimEnd('\r'));
				line.Clear();
			}
		}
	}
}
