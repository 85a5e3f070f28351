// Stand-in for the Unity engine (UnityEngine): PlayerPrefs kept in one JSON file, Resources.Load from the
// build output's Resources/ folder (and prefabs the host registered), TextAsset.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	// The file is one JSON object, key -> value, keys sorted:
	//   int    -> a JSON integer          "Money": 100
	//   string -> a JSON string           "Name": "abc"
	// As in Unity the kinds are kept apart: GetInt of a key holding a string gives the default.
	public static class PlayerPrefs
	{
		public static string FilePath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");

		static Dictionary<string, object> s_Values;
		static string s_LoadedFrom;

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values == null || s_LoadedFrom != FilePath) Load();
				return s_Values;
			}
		}

		static void Load()
		{
			s_LoadedFrom = FilePath;
			s_Values = new Dictionary<string, object>(StringComparer.Ordinal);
			if (!File.Exists(FilePath)) return;
			JsonDocument doc;
			try { doc = JsonDocument.Parse(File.ReadAllText(FilePath)); }
			catch (JsonException e) { Engine.Log("PlayerPrefs: " + FilePath + " is not JSON, starting empty: " + e.Message); return; }
			using var _ = doc;
			if (doc.RootElement.ValueKind != JsonValueKind.Object) return;
			foreach (var p in doc.RootElement.EnumerateObject())
			{
				var v = p.Value;
				if (v.ValueKind == JsonValueKind.String) s_Values[p.Name] = v.GetString();
				else if (v.ValueKind == JsonValueKind.Number)
				{
					if (v.TryGetInt32(out int i)) s_Values[p.Name] = i;
				}
			}
		}

		static void Write()
		{
			var keys = new List<string>(s_Values.Keys);
			keys.Sort(StringComparer.Ordinal);
			using var ms = new MemoryStream();
			using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
			{
				w.WriteStartObject();
				foreach (var k in keys)
				{
					var v = s_Values[k];
					w.WritePropertyName(k);
					if (v is int i) w.WriteNumberValue(i);
					else w.WriteStringValue((string)v);
				}
				w.WriteEndObject();
			}
			string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			string tmp = FilePath + ".tmp";
			File.WriteAllBytes(tmp, ms.ToArray());
			File.Move(tmp, FilePath, true);
		}

		/// <summary>
		/// Every Set and DeleteKey rewrites the whole file at once, unlike Unity, which keeps
		/// changes in memory until PlayerPrefs.Save or quit.
		/// </summary>
		static void Set(string key, object value) { Values[key] = value; Write(); }
		static T Get<T>(string key, T defaultValue) { return Values.TryGetValue(key, out var v) && v is T t ? t : defaultValue; }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Write(); }
		public static void DeleteAll() { Values.Clear(); Write(); }
	}

	public sealed class TextAsset : Object
	{
		readonly string m_Text;
		internal TextAsset(string name, string text) { m_Name = name; m_Text = text; }
		public string text { get { return m_Text; } }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static Dictionary<string, string> s_Files;   // "dir/name" (any case) -> file path, .txt before .png

		// A registered prefab, else Resources/<path>.txt as a TextAsset or .png as a Texture2D; null when absent.
		// Paths are matched without regard to case, as Unity does. The same asset object comes back each time.
		public static Object Load(string path)
		{
			if (path == null) return null;
			path = path.Replace('\\', '/').Trim('/');
			if (s_Prefabs.TryGetValue(path, out var prefab)) return prefab;
			if (s_Loaded.TryGetValue(path, out var loaded)) return loaded;
			if (s_Files == null) Index();
			if (!s_Files.TryGetValue(path, out var file)) return null;
			string name = Path.GetFileNameWithoutExtension(file);
			Object asset = file.EndsWith(".txt", StringComparison.OrdinalIgnoreCase)
				? new TextAsset(name, File.ReadAllText(file, Encoding.UTF8))
				: new Texture2D(name);
			s_Loaded[path] = asset;
			return asset;
		}

		static void Index()
		{
			s_Files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			string root = Path.Combine(AppContext.BaseDirectory, "Resources");
			if (!Directory.Exists(root)) return;
			foreach (var ext in new[] { ".txt", ".png" })
				foreach (var f in Directory.EnumerateFiles(root, "*" + ext, SearchOption.AllDirectories))
				{
					string rel = Path.GetRelativePath(root, f).Replace('\\', '/');
					rel = rel.Substring(0, rel.Length - ext.Length);
					if (!s_Files.ContainsKey(rel)) s_Files[rel] = f;
				}
		}
	}
}
