/*
 * Turns sheet rows into C# source and writes it to <name>Data.cs under the project's Assets
 * folder. Each row whose first cell is neither null nor "KEY" becomes a public field, with its
 * type taken from the second cell and its name from the first. The generated code declares a
 * ScriptableObject subclass with a generic getter that reads fields by name. It also declares a
 * static class that loads the asset of the same name from Resources the first time it is used.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class ConfigurationUpdateClase : GDocReaderBase
{

    public override void HandleData(IEnumerable<MyDataRow> dataRows)
    {
        if (name == string.Empty)
        {
            return;
        }
        string variables = string.Empty;
        foreach (MyDataRow row in dataRows)
        {
        	// skip header and empty lines
            if (row[0].Value == null || row[0].Value.Equals("KEY"))
            {
                continue;
            }
            // A row with the key "speed" and the type "float" produces "    public float speed; "
            // followed by a newline.
            variables += "    public " + row[1].Value + " " + row[0].Value + "; \n ";
        }
        string text = 
@"using System;
using System.Reflection;
using UnityEngine;


 // ******************************************
 // Documented on ConfigurationEditor.cs class
 // ******************************************
 [CreateAssetMenu(fileName = """ + name +@""", menuName = ""IXDENIA/" + name + @""", order = 1)]
public class " + name + @"Data : ConfigurationScriptableObject 
{ 
" + variables + @"
 public T GetValueByName<T>(string fieldName) 
{ 
    Type objectType = typeof(" + name + @"Data); 
    FieldInfo fieldInfo = objectType.GetField(fieldName); 
    return (T)fieldInfo.GetValue(this); 
}     } 


public class " + name + @"
{

private static " + name + @"Data _data;

public static " + name + @"Data data
{
get
{
if (_data == null)
{
_data = Resources.Load<" + name + @"Data>(""" + name + @""");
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
        // WriteAllText replaces any existing file with the same name.
        System.IO.File.WriteAllText(System.IO.Path.Combine(Application.dataPath, name + "Data.cs"), text);
    }


}
