// Stand-in for the Unity engine: Resources (ScriptableObjects from Assets/Resources/<name>.json, of the class its "m_Script" names, and objects the start registers).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
	public sealed class Resources
	{
		static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		internal static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };

		static Resources() { Engine.resetHooks += () => { registered.Clear(); foreach (var o in loaded.Values) o.destroyed = true; loaded.Clear(); }; }

		/// <summary>Not Unity API: Load&lt;T&gt;(name) returns this asset when there is no JSON asset of that name.</summary>
		public static void Register(string name, Object asset) { registered[name] = asset; if (asset != null && string.IsNullOrEmpty(asset.name)) asset.name = name; }

		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static Object Load(string path) => Load(path, typeof(Object));
		/// <summary>The one asset of that name, whatever type is asked for; null when it is not of that type.</summary>
		public static Object Load(string path, Type type)
		{
			if (!loaded.TryGetValue(path, out var asset))
			{
				string file = Path.Combine(Application.dataPath, "Resources", path + ".json");
				if (File.Exists(file)) loaded[path] = asset = Read(Path.GetFileName(path), File.ReadAllText(file));
				else registered.TryGetValue(path, out asset);
			}
			return type.IsInstanceOfType(asset) ? asset : null;
		}

		static ScriptableObject Read(string name, string json)
		{
			using (var doc = JsonDocument.Parse(json, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
			{
				var target = ScriptableObject.CreateInstance(doc.RootElement.GetProperty("m_Script").GetString());
				target.name = name;
				foreach (var p in doc.RootElement.EnumerateObject())
				{
					var f = target.GetType().GetField(p.Name, BindingFlags.Instance | BindingFlags.Public);
					if (f != null) f.SetValue(target, p.Value.Deserialize(f.FieldType, options));
				}
				return target;
			}
		}

		public static T[] LoadAll<T>(string path) where T : Object { var r = new List<T>(); foreach (var o in LoadAll(path, typeof(T))) r.Add((T)o); return r.ToArray(); }
		/// <summary>Every asset under Assets/Resources/path (JSON files, and the registered ones) of that type.</summary>
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			var names = new List<string>(registered.Keys);
			string folder = Path.Combine(Application.dataPath, "Resources");
			if (Directory.Exists(folder)) foreach (var file in Directory.GetFiles(folder, "*.json", SearchOption.AllDirectories)) names.Add(Path.ChangeExtension(Path.GetRelativePath(folder, file), null).Replace('\\', '/'));
			var r = new List<Object>();
			foreach (var name in names)
			{
				var o = path == string.Empty || name == path || name.StartsWith(path + "/") ? Load(name, systemTypeInstance) : null;
				if (o != null && !r.Contains(o)) r.Add(o);
			}
			return r.ToArray();
		}
		/// <summary>
		/// Only assets loaded or registered here are returned; Unity also returns scene objects,
		/// inactive ones included.
		/// </summary>
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			var r = new List<Object>();
			foreach (var o in loaded.Values) if (type.IsInstanceOfType(o) && !r.Contains(o)) r.Add(o);
			foreach (var o in registered.Values) if (o != null && type.IsInstanceOfType(o) && !r.Contains(o)) r.Add(o);
			return r.ToArray();
		}
		public static T[] FindObjectsOfTypeAll<T>() where T : Object { var r = new List<T>(); foreach (var o in FindObjectsOfTypeAll(typeof(T))) r.Add((T)o); return r.ToArray(); }
	}
}
