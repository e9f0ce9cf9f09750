// Stand-in for the Unity player: the program's entry (starts the game and feeds it typed commands).
using System;
using System.Collections.Generic;
using System.IO;

public static class Program
{
	/// <summary>
	/// `serve-sheets ...` runs the spreadsheet stand-in server. Otherwise: [--save DIR] [SCRIPT]: starts the game
	/// and runs the commands of SCRIPT (or standard input), one a line; the end of the input quits like `quit`.
	/// </summary>
	public static void Main(string[] args)
	{
		if (args.Length > 0 && args[0] == "serve-sheets")
		{
			SheetServer.Run(args);
			return;
		}
		string saveDir = null, script = null;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--save" && i + 1 < args.Length) saveDir = args[++i];
			else if (script == null) script = args[i];
		}
		Host.Start(saveDir);
		Console.WriteLine("ready");
		TextReader input = script != null ? new StreamReader(script) : Console.In;
		string line;
		while (!Host.quit && (line = input.ReadLine()) != null)
		{
			string output = Host.Run(line);
			if (output.Length > 0) Console.Write(output.EndsWith("\n") ? output : output + "\n");
		}
		if (!Host.quit) Console.Write(Host.Run("quit"));
	}
}
