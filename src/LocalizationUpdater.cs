/*
 * Writes the received sheet text to the StreamingAssets localization CSV and replaces the file's
 * previous contents.
 */
using UnityEngine;
using System.IO;

public class LocalizationUpdater : GDocReaderBase
{
    public override void HandleText(string text)
    {
	    string file_path = "Assets/StreamingAssets/localization.csv";
	    using (StreamWriter outputFile = new StreamWriter(file_path))
	    {
	        outputFile.WriteLine(text);
	    }
    }
}
