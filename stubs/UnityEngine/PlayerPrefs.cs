// Stand-in for UnityEngine.PlayerPrefs: typed key/value settings kept in PlayerPrefs.json under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Each type of value has its own dictionary, and a Set removes the key from the other two, so
	/// a key holds one type at a time; a file that can't be read is logged and replaced by an empty
	/// store.
	/// </summary>
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> Int { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> Float { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> String { get; set; } = new Dictionary<string, string>();
		}
		static Store s_Store;
		static string s_strPath;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath ?? ".", "PlayerPrefs.json"); } }

		/// <summary>Loads lazily, again whenever persistentDataPath points somewhere else.</summary>
		static Store Data
		{
			get
			{
				string path = FilePath;
				if (s_Store == null || s_strPath != path)
				{
					s_strPath = path;
					s_Store = null;
					try { if (File.Exists(path)) s_Store = JsonSerializer.Deserialize<Store>(File.ReadAllText(path)); }
					catch (System.Exception e) { Debug.LogWarning("PlayerPrefs: " + e.Message); }
					if (s_Store == null) s_Store = new Store();
				}
				return s_Store;
			}
		}

		static void Remove(string key) { Data.Int.Remove(key); Data.Float.Remove(key); Data.String.Remove(key); }

		public static int GetInt(string key, int defaultValue = 0) { int v; return Data.Int.TryGetValue(key, out v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { float v; return Data.Float.TryGetValue(key, out v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { string v; return Data.String.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Remove(key); Data.Int[key] = value; Save(); }
		public static void SetFloat(string key, float value) { Remove(key); Data.Float[key] = value; Save(); }
		public static void SetString(string key, string value) { Remove(key); Data.String[key] = value ?? string.Empty; Save(); }
		public static bool HasKey(string key) { return Data.Int.ContainsKey(key) || Data.Float.ContainsKey(key) || Data.String.ContainsKey(key); }

		/// <summary>Writes the file; every Set already does, so a killed process loses nothing.</summary>
		public static void Save()
		{
			Store data = Data;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(s_strPath)));
			File.WriteAllText(s_strPath, JsonSerializer.Serialize(data));
		}
	}
}
