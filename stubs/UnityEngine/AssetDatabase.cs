// Stand-in for the Unity editor's AssetDatabase: CreateAsset writes a ScriptableObject in this stand-in's asset format, the JSON that Resources reads ("m_Script" and the public fields), at the path given with the extension .json.
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEditor
{
	public static class AssetDatabase
	{
		/// <summary>path is relative to the project folder, such as "Assets/Resources/Name.asset".</summary>
		public static void CreateAsset(UnityEngine.Object asset, string path)
		{
			var json = new JsonObject { ["m_Script"] = asset.GetType().Name };
			foreach (var field in asset.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				json[field.Name] = JsonSerializer.SerializeToNode(field.GetValue(asset), field.FieldType, UnityEngine.Resources.options);
			path = Path.ChangeExtension(path, ".json");
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			File.WriteAllText(path, json.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
		}
	}
}
