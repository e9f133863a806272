// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): a plain replacement so the game's scripts run outside Unity.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	// Saved settings: ints, floats and strings in Application.persistentDataPath/PlayerPrefs.json.
	// Read on first use; Save writes the file.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();
		static string s_LoadedFrom;

		static string FilePath
		{
			get { return Application.persistentDataPath + "/PlayerPrefs.json"; }
		}

		static Dictionary<string, object> Values
		{
			get
			{
				string path = FilePath;
				// Unsaved values are dropped whenever Application.persistentDataPath changes,
				// because the store is reloaded from the file under the new path; Unity's
				// PlayerPrefs keep a single store.
				if (s_LoadedFrom != path) Load(path);
				return s_Values;
			}
		}

		static void Load(string path)
		{
			s_Values.Clear();
			s_LoadedFrom = path;
			if (!File.Exists(path)) return;
			JObject root = JObject.Parse(File.ReadAllText(path));
			foreach (KeyValuePair<string, JToken> kv in root)
			{
				switch (kv.Value.Type)
				{
					case JTokenType.Integer: s_Values[kv.Key] = kv.Value.Value<int>(); break;
					case JTokenType.Float: s_Values[kv.Key] = kv.Value.Value<float>(); break;
					case JTokenType.String: s_Values[kv.Key] = kv.Value.Value<string>(); break;
				}
			}
		}

		public static void Save()
		{
			string path = FilePath;
			Dictionary<string, object> values = Values;
			JObject root = new JObject();
			foreach (KeyValuePair<string, object> kv in values)
			{
				// Floats are written with a decimal point so they read back as floats.
				if (kv.Value is float) root[kv.Key] = new JValue((double)(float)kv.Value);
				else root[kv.Key] = JToken.FromObject(kv.Value);
			}
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			string tmp = path + ".tmp";
			File.WriteAllText(tmp, root.ToString(Formatting.Indented));
			File.Move(tmp, path, true);
		}

		static T Get<T>(string key, T defaultValue)
		{
			object value;
			if (Values.TryGetValue(key, out value) && value is T) return (T)value;
			return defaultValue;
		}

		public static int GetInt(string key, int defaultValue)
		{
			return Get(key, defaultValue);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			return Get(key, defaultValue);
		}

		public static string GetString(string key)
		{
			return Get(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			return Get(key, defaultValue);
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
		}

		public static void SetFloat(string key, float value)
		{
			Values[key] = value;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value ?? "";
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Values.Remove(key);
		}

		public static void DeleteAll()
		{
			Values.Clear();
		}
	}
}
