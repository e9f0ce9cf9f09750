/*
 * Downloads one sheet tab from Google Sheets as CSV and parses it with LINQtoCSV into raw
 * MyDataRow rows. The rows are passed to HandleData, which subclasses override. ExecuteInEditMode
 * lets the coroutine run in the editor. Read starts the coroutine, and the GameObject is destroyed
 * when it ends, so each instance reads once.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using LINQtoCSV;
using UnityEngine;

[ExecuteInEditMode]
public class GDocReaderBase : MonoBehaviour
{
	public string key = string.Empty;
	public string name = string.Empty;
	public string gid = string.Empty;

	public void Read ()
	{
		StartCoroutine (ReadCoroutine ());
	}
	
	public IEnumerator ReadCoroutine()
	{
		// Without both key and gid nothing is fetched, but the object is still destroyed
		// afterwards.
		if (gid != string.Empty && key != string.Empty)
		{
			using (WWW webRequest = new WWW("https://docs.google.com/spreadsheets/d/"+ key +"/export?format=csv&gid=" + gid))
			{
				yield return webRequest;
				// A failed download leaves the data as it was.
				if (string.IsNullOrEmpty(webRequest.error))
				{
					string csvData = webRequest.text;
					HandleText(csvData);
				}
				else
				{
					Debug.LogError("Sheet " + key + " gid " + gid + " not read: " + webRequest.error);
				}
			}
		}

		if (gameObject != null)
		{
			DestroyImmediate(gameObject);
		}
	}

	public virtual void HandleText(string text)
	{
		var context = new CsvContext();
		// FirstLineHasColumnNames is false, so the header row reaches HandleData as an ordinary
		// first row.
		var fileDescription = new CsvFileDescription
		{
			MaximumNbrExceptions = 50,
			FirstLineHasColumnNames = false,
			IgnoreUnknownColumns = true,
			EnforceCsvColumnAttribute = true
		};
		

		using (var stream = GenerateStreamFromString(text))
		{
			IEnumerable<MyDataRow> dataRow = context.Read<MyDataRow>(stream, fileDescription);

			// HandleData runs inside the using block, so it must finish going through the rows
			// before the stream is closed.
			HandleData(dataRow);
		}
	}
	
	private static StreamReader GenerateStreamFromString(string s)
	{
		var stream = new MemoryStream();
		var writer = new StreamWriter(stream);
		writer.Write(s);
		writer.Flush();
		// Rewinds the stream so the reader starts at the first character of the text just written.
		stream.Position = 0;
		return new StreamReader(stream, Encoding.UTF8, true);
	}

	public virtual void HandleData(IEnumerable<MyDataRow> dataRow)
	{
		Debug.LogError("HandleData: Not implemented on base clase");
	}
}
