// Stand-in for the Unity engine: WWW as a real HTTP GET (env GAME_SHEETS_URL replaces https://docs.google.com).
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task task;
		string m_text = "", m_error;

		public WWW(string url)
		{
			this.url = url;
			string sheets = Environment.GetEnvironmentVariable("GAME_SHEETS_URL");
			if (!string.IsNullOrEmpty(sheets) && url.StartsWith("https://docs.google.com")) url = sheets.TrimEnd('/') + url.Substring("https://docs.google.com".Length);
			task = Fetch(url);
		}

		async Task Fetch(string u)
		{
			try
			{
				using (var resp = await client.GetAsync(u).ConfigureAwait(false))
				{
					string body = await resp.Content.ReadAsStringAsync().ConfigureAwait(false);
					if (resp.IsSuccessStatusCode) m_text = body; else m_error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
			}
			catch (Exception e) { m_error = e.Message; }
		}

		public string url { get; }
		public bool isDone => task.IsCompleted;
		public string text { get { task.Wait(); return m_text; } }
		public string error { get { task.Wait(); return m_error; } }
		public override bool keepWaiting => !task.IsCompleted;
		/// <summary>
		/// Does nothing here, so the request runs on; Unity's WWW aborts a download still in
		/// progress.
		/// </summary>
		public void Dispose() { }
	}
}
