// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): one file under persistentDataPath, written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_Values;
		static string s_File;

		// Read at first use.
		static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values == null)
				{
					s_Values = new Dictionary<string, object>();
					s_File = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
					if (File.Exists(s_File))
					{
						foreach (string line in File.ReadAllLines(s_File))
						{
							string[] f = line.Split('\t');
							if (f.Length != 3)
								continue;
							string key = Uri.UnescapeDataString(f[1]), value = Uri.UnescapeDataString(f[2]);
							s_Values[key] = f[0] == "i" ? int.Parse(value, CultureInfo.InvariantCulture) : (object)value;
						}
					}
				}
				return s_Values;
			}
		}

		static void Set(string key, object value)
		{
			Values[key] = value;
			// Every change rewrites the whole file, unlike Unity, which writes to disk only on
			// Save or when the application quits.
			Save();
		}

		static T Get<T>(string key, T defaultValue)
		{
			return Values.TryGetValue(key, out object value) && value is T t ? t : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		public static void Save()
		{
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in Values)
			{
				string kind = pair.Value is int ? "i" : "s";
				string value = Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				text.Append(kind).Append('\t').Append(Uri.EscapeDataString(pair.Key)).Append('\t').Append(Uri.EscapeDataString(value)).Append('\n');
			}
			File.WriteAllText(s_File, text.ToString());
		}
	}
}
