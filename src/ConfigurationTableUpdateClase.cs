/*
 * Turns a downloaded sheet into C# source for a table class. The first CSV row supplies the column
 * names, and the first cell of every later row supplies a row name; both become enums numbered by
 * position. The generated text follows the layout of the *ConfigurationData table classes, with
 * width set to the column count. CreateClass writes it into the Assets folder as name + "Data.cs".
 * Cell values themselves are not written out.
 */
using System.Collections.Generic;
using UnityEngine;


public class ConfigurationTableUpdateClase : GDocReaderBase
{
	
	public override void HandleData(IEnumerable<MyDataRow> dataRows)
	{
		// With no name there is no class or file name to build, so nothing is generated.
		if (name == string.Empty)
		{
			return;
		}
		
		var index = 0;
		var width = 0;
		List<string> columns = new List<string>();
		List<string> rows = new List<string>();

		foreach (var dataRow in dataRows)
		{
			if (index == 0)
			{
				// The first header cell labels the row-name column and is skipped. For example,
				// header "x,A,B,C" gives width 3 and columns A, B and C.
				width = dataRow.Count - 1;
				for (var i = 0; i < width; i++)
				{
					columns.Add(dataRow[i + 1].Value);
				}
			}
			else
			{
				rows.Add(dataRow[0].Value);
			}

			index++;
		}
		
		var text = @"
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Globalization;


[CreateAssetMenu(fileName = """ + name + @""", menuName = ""TGG/"  + name + @""", order = 1)]
public class " + name + @"Data : ConfigurationTableScriptableObject
{

	public List<string> values;
	public int width = " + width+ @";


	public string GetString(" + name + @".Row row, " + name + @".Column column)
	{
		return values[(int) row * width + (int) column];
	}
	
	public int GetInt(" + name + @".Row row, " + name + @".Column column)
	{
		return int.Parse(values[(int) row * width + (int) column]);
	}
	public float GetFloat(" + name + @".Row row, " + name + @".Column column)
	{
		return float.Parse(values[(int) row * width + (int) column].Replace(',','.'), CultureInfo.InvariantCulture);
	}
	    public string GetString(string row, string column)
	    {
		
		    return values[(int)(" + name + @".Row)Enum.Parse(typeof(" + name + @".Row), row) * width + (int)(" + name + @".Column)Enum.Parse(typeof(" + name + @".Column), column)];
	    }
	    
	    public int GetInt(string row, string column)
	    {
		    return int.Parse(GetString(row, column));
	    }

	    public float GetFloat(string row, string column)
	    {
		    return float.Parse(GetString(row, column).Replace(',','.'), CultureInfo.InvariantCulture);
	    }

}


public class " + name+ @"
{
	
	
	public enum Row
	{";
		for (int i = 0; i < rows.Count; i++)
		{
			// Row and column names go into the source unchanged. Each must be a distinct, valid C#
			// identifier, or the written file will not compile.
			text += "\n\t\t" + rows[i] + " = " + i + ",";
		}
		text += @"
	}
	
	public enum Column
	{";
		for (int i = 0; i < columns.Count; i++)
		{
			text += "\n\t\t" + columns[i] + " = " + i + ",";
		}

		text += @"
	}
	private static " + name + @"Data _data;

	
	public static " + name + @"Data data
	{
		
		get
		{
			if (_data == null)
			{
				_data = Resources.Load<" + name+ @"Data>(""" + name + @""");
			}

			return _data;
		}
	}
}
";
		CreateClass(name, text);
	}

	public void CreateClass(string name, string text)
	{
		// WriteAllText replaces any existing file with the same name; the new class is usable
		// after Unity recompiles.
		System.IO.File.WriteAllText(System.IO.Path.Combine(Application.dataPath, name + "Data.cs"), text);
	}
	
}
