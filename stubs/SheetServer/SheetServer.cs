// Stands in for the spreadsheet export of docs.google.com: an HTTP server on 127.0.0.1 that answers
// GET /spreadsheets/d/<key>/export?format=csv&gid=<gid> with the file FOLDER/<key>/<gid>.csv (404 otherwise).
// Point the game at it with env GAME_SHEETS_URL=http://127.0.0.1:PORT (read by the engine stand-in's WWW).
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

public class SheetServer : IDisposable
{
	HttpListener listener;
	string folder;

	/// <summary>Command line `serve-sheets FOLDER [PORT]` (args[0] is "serve-sheets"): serves until the process ends.</summary>
	public static void Run(string[] args)
	{
		int port = args.Length > 2 ? int.Parse(args[2]) : 8642;
		Start(args[1], port);
		Console.WriteLine("Serving sheets from " + Path.GetFullPath(args[1]) + " at http://127.0.0.1:" + port);
		Thread.Sleep(Timeout.Infinite);
	}

	public static SheetServer Start(string folder, int port)
	{
		SheetServer server = new SheetServer { folder = folder, listener = new HttpListener() };
		server.listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		server.listener.Start();
		new Thread(server.Serve) { IsBackground = true }.Start();
		return server;
	}

	void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = listener.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			Match match = Regex.Match(context.Request.Url.AbsolutePath, "^/spreadsheets/d/([A-Za-z0-9_-]+)/export$");
			string gid = context.Request.QueryString["gid"];
			string file = match.Success && context.Request.HttpMethod == "GET" && context.Request.QueryString["format"] == "csv"
				&& gid != null && Regex.IsMatch(gid, "^[A-Za-z0-9_-]+$") ? Path.Combine(folder, match.Groups[1].Value, gid + ".csv") : null;
			bool found = file != null && File.Exists(file);
			byte[] body = found ? File.ReadAllBytes(file) : Encoding.UTF8.GetBytes("Not found");
			context.Response.StatusCode = found ? 200 : 404;
			context.Response.ContentType = found ? "text/csv; charset=utf-8" : "text/plain";
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}

	public void Stop()
	{
		listener.Close();
	}

	public void Dispose()
	{
		Stop();
	}
}
