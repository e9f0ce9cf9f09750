/*
 * Creates a new ScriptableObject of the type named by the reader's name plus "Data", or loads the
 * existing one from Resources, and fills it by reflection from sheet rows. It copies the sheet
 * key, gid, name and both update flags into fields of the same names. It then flattens every cell
 * after the first column, in every row after the first, into a string list and stores it in the
 * "values" field. Only a newly created asset is saved to disk.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEditor;
using System;
using System.Linq;
using System.Reflection;

public class ConfigurationTableUpdateValues : GDocReaderBase
{

    public bool autoUpdate = false;
    public bool androidAutoUpdate = true;
    public bool createAsset = true;

    public override void HandleData(IEnumerable<MyDataRow> dataRows)
    {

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


        Type myType = Type.GetType(name + "Data");

        myType.GetField("gSheetKey").SetValue(asset, key);
        myType.GetField("gid").SetValue(asset, gid);
        myType.GetField("name").SetValue(asset, name);
        myType.GetField("autoUpdate").SetValue(asset, autoUpdate );
        myType.GetField("androidAutoUpdate").SetValue(asset, androidAutoUpdate );

        List<string> values = new List<string>();
        // The header row and the first column are skipped, so rows 1–2 with columns 1–2 give four
        // values in this order: r1c1, r1c2, r2c1, r2c2.
        for (int i = 1; i < dataRows.Count(); i++)
        {
            MyDataRow row = dataRows.ElementAt(i);
            for (int y = 1; y < row.Count; y++)
            {
                values.Add(row[y].Value);
            }
        }


        FieldInfo valuesField = myType.GetField("values");
		valuesField.SetValue(asset, values);

        // A new asset is saved under Resources, where the game loads it by name.
        if (createAsset)
        {
            AssetDatabase.CreateAsset(asset, "Assets/Resources/" + name + ".asset");
        }
    }
}
