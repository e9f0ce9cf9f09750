using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEditor;
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;

public class ConfigurationUpdateValues : GDocReaderBase
{

    public bool autoUpdate = false;
    public bool androidAutoUpdate = true;
    public bool createAsset = true;

    public override void HandleData(IEnumerable<MyDataRow> dataRows)
    {

        // An empty name leaves no asset or type to resolve, so nothing is written.
        if (name == string.Empty)
        {
            return;
        }
        
		ScriptableObject asset;

		if(createAsset)
		{
			asset = ScriptableObject.CreateInstance (name + "Data");
		}
		else
		{
			asset = Resources.Load<ScriptableObject> (name);
		}        


        // Type.GetType with an unqualified name searches only the calling assembly and mscorlib,
        // so the generated "Data" class must be found there.
        Type myType = Type.GetType(name + "Data");

        myType.GetField("gSheetKey").SetValue(asset, key);
        myType.GetField("gid").SetValue(asset, gid);
        myType.GetField("name").SetValue(asset, name);
        myType.GetField("autoUpdate").SetValue(asset, autoUpdate );
        myType.GetField("androidAutoUpdate").SetValue(asset, androidAutoUpdate );


        foreach (MyDataRow row in dataRows)
        {
        	// skip header and incomplete lines
            if (row[0].Value == null || row[2].Value == null || row[0].Value.Equals("KEY"))
            {
                continue;
            }

            // get field from object
            FieldInfo field = myType.GetField(row[0].Value);
            // A spreadsheet key with no matching field gives a null FieldInfo, so SetValue throws;
            // that row is logged and skipped.
            try
            {
                string typeName = row[1].Value;

                if (typeName != null)
                {
                    // Type names other than int, float and string are ignored without a message.
                    // Numbers are read in the invariant culture (a dot as the decimal separator), whatever the device's culture.
                    switch (typeName)
                    {
                        case "int":
                            field.SetValue(asset, int.Parse(row[2].Value, CultureInfo.InvariantCulture));
                            break;
                        case "float":
                            field.SetValue(asset, float.Parse(row[2].Value, CultureInfo.InvariantCulture));
                            break;
                        case "string":
                            field.SetValue(asset, row[2].Value);
                            break;
                    }
                }
            } catch 
            {
                Debug.Log((field == null ? "Configuration variable is in spreadsheet but not in code: " : "Configuration variable could not be read: ") + row[0].Value);
                continue;
            }
        }

        // A new asset is saved under Resources, where the game loads it by name.
        if (createAsset)
        {
            AssetDatabase.CreateAsset(asset, "Assets/Resources/" + name + ".asset");
        }
    }
}
