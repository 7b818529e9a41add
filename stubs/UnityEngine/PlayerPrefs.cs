// Stand-in for the Unity engine (PlayerPrefs): typed keys kept in a JSON file the host names.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string[]> values = new Dictionary<string, string[]>();
		static string filePath;

		/// <summary>The file the prefs persist in; setting it loads what that file holds (null: memory only).</summary>
		public static string FilePath
		{
			get => filePath;
			set
			{
				filePath = value;
				values = filePath != null && File.Exists(filePath)
					? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(filePath))
					: new Dictionary<string, string[]>();
			}
		}

		static void Set(string key, string type, string value)
		{
			values[key] = new[] { type, value };
			// Every set writes the whole file at once, while Unity keeps changes in memory until
			// Save is called or the application quits normally.
			Save();
		}

		static string Get(string key, string type) =>
			values.TryGetValue(key, out string[] v) && v[0] == type ? v[1] : null;

		public static void Save()
		{
			if (filePath != null) File.WriteAllText(filePath, JsonSerializer.Serialize(values));
		}

		public static void SetInt(string key, int value) => Set(key, "i", value.ToString(System.Globalization.CultureInfo.InvariantCulture));

		public static void SetFloat(string key, float value) => Set(key, "f", value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));

		public static void SetString(string key, string value) => Set(key, "s", value ?? string.Empty);

		public static int GetInt(string key, int defaultValue = 0) =>
			Get(key, "i") is string s ? int.Parse(s, System.Globalization.CultureInfo.InvariantCulture) : defaultValue;

		public static float GetFloat(string key, float defaultValue = 0f) =>
			Get(key, "f") is string s ? float.Parse(s, System.Globalization.CultureInfo.InvariantCulture) : defaultValue;

		public static string GetString(string key, string defaultValue = "") => Get(key, "s") ?? defaultValue;

		public static bool HasKey(string key) => values.ContainsKey(key);

		public static void DeleteAll()
		{
			values.Clear();
			Save();
		}
	}
}
