// Stand-in for the game engine's PlayerPrefs (kept in a JSON file whose path host/ sets) and
// Resources (text files in Resources/ beside the program, and prefabs that host/ registers).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		internal static string path = "PlayerPrefs.json";
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(path)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
						: new Dictionary<string, string>();
				return values;
			}
		}

		// Forgets what was read, so the next use reads the file at path again.
		internal static void Reload() { values = null; }

		static string Get(string key, string type)
		{
			return Values.TryGetValue(key, out string v) && v.StartsWith(type) ? v.Substring(2) : null;
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			string v = Get(key, "i:");
			return v == null ? defaultValue : int.Parse(v);
		}
		public static float GetFloat(string key)
		{
			string v = Get(key, "f:");
			return v == null ? 0 : float.Parse(v, CultureInfo.InvariantCulture);
		}
		public static string GetString(string key) { return Get(key, "s:") ?? ""; }
		public static void SetInt(string key, int value) { Values[key] = "i:" + value; }
		public static void SetFloat(string key, float value) { Values[key] = "f:" + value.ToString("R", CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { Values[key] = "s:" + value; }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void Save() { File.WriteAllText(path, JsonSerializer.Serialize(Values)); }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		/// <summary>
		/// Only registered prefabs and .txt files under Resources/ are found; other kinds of asset
		/// the engine loads give null here.
		/// </summary>
		public static Object Load(string path, Type type)
		{
			if (prefabs.TryGetValue(path, out GameObject prefab))
				return type.IsInstanceOfType(prefab) ? prefab : null;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			if (!File.Exists(file) || !type.IsAssignableFrom(typeof(TextAsset))) return null;
			return new TextAsset { name = path, text = File.ReadAllText(file) };
		}

		/// <summary>
		/// Empty body: the engine frees assets nothing uses any more, while this stub frees
		/// nothing.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}
}
