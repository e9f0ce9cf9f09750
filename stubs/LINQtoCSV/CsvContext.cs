// Stands in for the rest of the LINQtoCSV library (CsvContext, CsvFileDescription, DataRowItem; IDataRow is in
// src/LINQtoCSV): reads CSV text into rows of cells. Quoted fields may hold commas, doubled quotes and newlines;
// an empty unquoted cell is null, as in LINQtoCSV. Rows are read into IDataRow types only.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace LINQtoCSV
{
	public class DataRowItem
	{
		public DataRowItem(string value)
		{
			Value = value;
		}

		public string Value { get; private set; }
	}

	public class CsvFileDescription
	{
		public int MaximumNbrExceptions { get; set; } = 100;
		public bool FirstLineHasColumnNames { get; set; } = true;
		public bool IgnoreUnknownColumns { get; set; }
		public bool EnforceCsvColumnAttribute { get; set; }
	}

	public class CsvContext
	{
		/// <summary>Reads the whole stream at once, so the rows may be enumerated more than once.</summary>
		public IEnumerable<T> Read<T>(StreamReader stream, CsvFileDescription fileDescription) where T : class, IDataRow, new()
		{
			List<T> rows = new List<T>();
			string text = stream.ReadToEnd();
			T row = new T();
			StringBuilder cell = new StringBuilder();
			bool quoted = false, inQuotes = false, lineHasText = false;
			for (int i = 0; i <= text.Length; i++)
			{
				char c = i < text.Length ? text[i] : '\n';
				if (i == text.Length) inQuotes = false;
				if (inQuotes)
				{
					if (c != '"') cell.Append(c);
					else if (i + 1 < text.Length && text[i + 1] == '"') cell.Append(text[++i]);
					else inQuotes = false;
				}
				else if (c == '"')
				{
					inQuotes = quoted = lineHasText = true;
				}
				else if (c == ',' || c == '\n')
				{
					row.Add(new DataRowItem(quoted || cell.Length > 0 ? cell.ToString() : null));
					cell.Clear();
					quoted = false;
					if (c == ',')
					{
						lineHasText = true;
						continue;
					}
					if (lineHasText) rows.Add(row);
					row = new T();
					lineHasText = false;
				}
				else if (c != '\r')
				{
					cell.Append(c);
					lineHasText = true;
				}
			}
			if (fileDescription.FirstLineHasColumnNames && rows.Count > 0) rows.RemoveAt(0);
			return rows;
		}
	}
}
