// Stand-in for the Unity engine: Resources (ScriptableObjects from Assets/Resources/<name>.json, and objects the start registers).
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
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };

		static Resources() { Engine.resetHooks += () => { registered.Clear(); loaded.Clear(); }; }

		/// <summary>Not Unity API: Load&lt;T&gt;(name) returns this asset when there is no JSON asset of that name.</summary>
		public static void Register(string name, Object asset) { registered[name] = asset; if (asset != null && string.IsNullOrEmpty(asset.name)) asset.name = name; }

		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static Object Load(string path) => Load(path, typeof(Object));
		public static Object Load(string path, Type type)
		{
			string key = type.FullName + ":" + path;
			if (loaded.TryGetValue(key, out var cached)) return cached;
			if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
			{
				string file = Path.Combine(Application.dataPath, "Resources", path + ".json");
				if (File.Exists(file))
				{
					var so = ScriptableObject.CreateInstance(type);
					so.name = Path.GetFileName(path);
					Fill(so, File.ReadAllText(file));
					loaded[key] = so;
					return so;
				}
			}
			if (registered.TryGetValue(path, out var asset) && type.IsInstanceOfType(asset)) return asset;
			return null;
		}

		static void Fill(object target, string json)
		{
			using (var doc = JsonDocument.Parse(json, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
				foreach (var p in doc.RootElement.EnumerateObject())
				{
					var f = target.GetType().GetField(p.Name, BindingFlags.Instance | BindingFlags.Public);
					if (f != null) f.SetValue(target, p.Value.Deserialize(f.FieldType, options));
				}
		}

		public static T[] LoadAll<T>(string path) where T : Object { var r = new List<T>(); foreach (var o in LoadAll(path, typeof(T))) r.Add((T)o); return r.ToArray(); }
		/// <summary>What has been loaded or registered (of that type).</summary>
		public static Object[] LoadAll(string path, Type systemTypeInstance) => FindObjectsOfTypeAll(systemTypeInstance);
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
