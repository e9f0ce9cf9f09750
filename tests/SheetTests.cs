/*
 * Runs each sheet reader against a CSV that is written to a temporary folder and served over
 * loopback HTTP by SheetServer. It then checks the fields, saved asset, generated class text or
 * localization file the reader produced. The constructor gives every test its own folder, a free
 * port and an Application.dataPath under that folder, and Dispose undoes the paths, the
 * environment variable and the folder. Read<T> is the shared path: it writes the CSV, builds the
 * reader, pumps Engine frames until the reader's GameObject is gone, and returns the captured
 * console output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

// The five sheet readers end to end, from Read() on a CSV that SheetServer serves in-process.
public class SheetTests : IDisposable
{
	/// <summary>
	/// A new GUID per instance, and xUnit builds a new instance for every test, so tests never
	/// share a folder.
	/// </summary>
	readonly string dir = Path.Combine(Path.GetTempPath(), "sheets-" + Guid.NewGuid().ToString("N"));
	/// <summary>
	/// oldCwd is taken at field initialization, and two tests change the working directory. Dispose
	/// restores it before deleting the folder, so the process no longer sits inside the folder
	/// being deleted.
	/// </summary>
	readonly string oldDataPath, oldCwd = Directory.GetCurrentDirectory();
	readonly SheetServer server;

	public SheetTests()
	{
		Engine.Reset();
		oldDataPath = Application.dataPath;
		Directory.CreateDirectory(Path.Combine(dir, "Assets", "StreamingAssets"));
		Application.dataPath = Path.Combine(dir, "Assets");
		// Binding port 0 lets the OS choose a free loopback port. The listener is started only to
		// learn that number, which is then handed to SheetServer.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		server = SheetServer.Start(Path.Combine(dir, "sheets"), port);
		// Points the readers at the in-process server; Dispose sets the variable back to null so
		// it does not outlive the test.
		Environment.SetEnvironmentVariable("GAME_SHEETS_URL", "http://127.0.0.1:" + port);
	}

	public void Dispose()
	{
		server.Stop();
		Environment.SetEnvironmentVariable("GAME_SHEETS_URL", null);
		Application.dataPath = oldDataPath;
		Directory.SetCurrentDirectory(oldCwd);
		Directory.Delete(dir, true);
		Engine.Reset();
	}

	/// <summary>Serves the csv as sheet key/gid, runs the reader's Read() until it removes itself; returns what was logged.</summary>
	string Read<T>(string name, string csv, Action<T> setUp = null) where T : GDocReaderBase
	{
		string key = "key" + typeof(T).Name;
		Directory.CreateDirectory(Path.Combine(dir, "sheets", key));
		File.WriteAllText(Path.Combine(dir, "sheets", key, "7.csv"), csv);
		GameObject go = new GameObject("reader");
		T reader = go.AddComponent<T>();
		reader.key = key;
		reader.gid = "7";
		reader.name = name;
		// setUp runs after key, gid and name are set and before Read, so a test can change options
		// such as createAsset.
		if (setUp != null) setUp(reader);
		// Console output is redirected to collect the reader's log, and the finally restores it
		// even when Read or a frame throws.
		TextWriter output = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			reader.Read();
			// At most 500 frames with a 10 ms sleep each, roughly five seconds, give the server
			// thread time to answer. The loop ends as soon as go compares equal to null.
			for (int i = 0; i < 500 && go != null; i++)
			{
				Engine.Frame();
				Thread.Sleep(10);
			}
		}
		finally
		{
			Console.SetOut(output);
		}
		Assert.True(go == null, "the reader did not finish");
		return log.ToString();
	}

	[Fact]
	public void ValuesSetFieldsByTypeAndSkipHeaderIncompleteRowsAndUnknownKeys()
	{
		// The project's own asset is loaded and, with createAsset = false, is expected to be
		// updated in place, so the asset reference taken here must show the new values.
		Application.dataPath = Play.AssetsFolder();
		ModelConfigurationData asset = ModelConfiguration.data;
		// On a device whose culture writes a decimal comma.
		string log = null;
		// Trace: the header row is skipped and 42 and 2.5 are set. Under de-DE, 2.5 must still
		// read as 2.5. The quoted value keeps its comma, doubled quotes and line break.
		// NOT_IN_CODE is only logged. The last INITIAL_MONEY row has no VALUE, so it must not
		// replace 42.
		Play.InCulture("de-DE", () => log = Read<ConfigurationUpdateValues>("ModelConfiguration",
			"KEY,TYPE,VALUE\nINITIAL_MONEY,int,42\nREASSEMBLE_PRICE_FACTOR,float,2.5\nENABLE_TUTORIALS,string,\"Hi, \"\"you\"\"\nthere\"\nNOT_IN_CODE,int,3\nINITIAL_MONEY,int,\n",
			r => r.createAsset = false));
		Assert.Equal(42, asset.INITIAL_MONEY);
		Assert.Equal(2.5f, asset.REASSEMBLE_PRICE_FACTOR);
		Assert.Equal("Hi, \"you\"\nthere", asset.ENABLE_TUTORIALS);
		Assert.Equal("keyConfigurationUpdateValues", asset.gSheetKey);
		Assert.Contains("Configuration variable is in spreadsheet but not in code: NOT_IN_CODE", log);

		// Left at its default, createAsset saves a new asset where the game loads it.
		Directory.SetCurrentDirectory(dir);
		// With the working directory and dataPath both in the temp folder, the new asset goes
		// where the game loads it. After Engine.Reset the test reads ModelConfiguration.data
		// again, so 7 shows the saved asset is the one loaded.
		Application.dataPath = Path.Combine(dir, "Assets");
		Read<ConfigurationUpdateValues>("ModelConfiguration", "KEY,TYPE,VALUE\nINITIAL_MONEY,int,7\n");
		Engine.Reset();
		Assert.Equal(7, ModelConfiguration.data.INITIAL_MONEY);
		Assert.Equal("keyConfigurationUpdateValues", ModelConfiguration.data.gSheetKey);
	}

	[Fact]
	public void TableValuesAreStoredRowMajorWithoutHeaderAndKeyColumn()
	{
		Application.dataPath = Play.AssetsFolder();
		ModuleChancesConfigurationData asset = ModuleChancesConfiguration.data;
		// Trace: the header and key column are dropped, leaving FIRST → "1", "2,5" and SECOND →
		// empty, "4". The empty cell becomes null, and the quoted comma stays inside its value.
		Read<ConfigurationTableUpdateValues>("ModuleChancesConfiguration", "ROW,A,B\nFIRST,1,\"2,5\"\nSECOND,,4\n", r => r.createAsset = false);
		Assert.Equal(new List<string> { "1", "2,5", null, "4" }, asset.values);
	}

	[Fact]
	public void ClassGeneratorsWriteTheClassTextUnderDataPath()
	{
		Read<ConfigurationUpdateClase>("Game", "KEY,TYPE,VALUE\nSPEED,float,1.5\nLIVES,int,3\n");
		string text = File.ReadAllText(Path.Combine(dir, "Assets", "GameData.cs"));
		Assert.Contains("public class GameData : ConfigurationScriptableObject", text);
		Assert.Contains("public float SPEED;", text);
		Assert.Contains("public int LIVES;", text);
		Assert.DoesNotContain("KEY", text);

		// width counts the columns after the key column, so COL_A and COL_B give 2. Row and column
		// names become enum members numbered from 0.
		Read<ConfigurationTableUpdateClase>("Grid", "ROW,COL_A,COL_B\nFIRST,1,2\nSECOND,3,4\n");
		text = File.ReadAllText(Path.Combine(dir, "Assets", "GridData.cs"));
		Assert.Contains("public class GridData : ConfigurationTableScriptableObject", text);
		Assert.Contains("public int width = 2;", text);
		Assert.Contains("FIRST = 0,\n\t\tSECOND = 1,", text);
		Assert.Contains("COL_A = 0,\n\t\tCOL_B = 1,", text);
		// The generated float getter turns a decimal comma into a dot and parses with the
		// invariant culture, matching cells such as "2,5".
		Assert.Contains("return float.Parse(GetString(row, column).Replace(',','.'), CultureInfo.InvariantCulture);", text);
	}

	[Fact]
	public void LocalizationUpdaterWritesTheSheetAsLocalizationFile()
	{
		Directory.SetCurrentDirectory(dir);
		string csv = "KEY,English,Spanish\nHELLO,\"Hello, friend\",Hola\n";
		// The name is empty here. The file is expected under the working directory's
		// Assets/StreamingAssets, created in the constructor, as the CSV plus one trailing
		// Environment.NewLine.
		Read<LocalizationUpdater>(string.Empty, csv);
		Assert.Equal(csv + Environment.NewLine, File.ReadAllText(Path.Combine(dir, "Assets", "StreamingAssets", "localization.csv")));
	}
}
