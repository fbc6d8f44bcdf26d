// Stand-in of the engine: PlayerPrefs, a dictionary written to a file on Save and at quit, in the
// folder that PLAYERPREFS_DIR names (the working folder when unset), read at start.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		public const string FileName = "playerprefs.txt";

		private static readonly Dictionary<string, object> _values = new Dictionary<string, object>();
		private static bool _loaded;

		/// <summary>
		/// Unity's PlayerPrefs has no such member and keeps its values in a platform store such as
		/// the Windows registry; this stub instead reads and writes this one text file, one
		/// tab-separated key, kind and escaped value per line.
		/// </summary>
		public static string path
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("PLAYERPREFS_DIR");
				return Path.Combine(string.IsNullOrEmpty(dir) ? Directory.GetCurrentDirectory() : dir, FileName);
			}
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			object value = Get(key);
			return value is int ? (int)value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value);
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			object value = Get(key);
			return value is float ? (float)value : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, value);
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			object value = Get(key);
			return value is string ? (string)value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Set(key, value);
		}

		public static bool HasKey(string key)
		{
			return Get(key) != null;
		}

		public static void DeleteKey(string key)
		{
			Load();
			_values.Remove(key);
		}

		public static void DeleteAll()
		{
			Load();
			_values.Clear();
		}

		public static void Save()
		{
			Load();
			StringBuilder text = new StringBuilder();
			foreach(KeyValuePair<string, object> pair in _values)
			{
				string kind = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
				string value = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				text.Append(Escape(pair.Key)).Append('\t').Append(kind).Append('\t').Append(Escape(value)).Append('\n');
			}
			File.WriteAllText(path, text.ToString());
		}

		/// <summary>Forgets the values in memory; the next read loads the file again.</summary>
		internal static void Reload()
		{
			_values.Clear();
			_loaded = false;
		}

		private static object Get(string key)
		{
			Load();
			object value;
			return _values.TryGetValue(key, out value) ? value : null;
		}

		private static void Set(string key, object value)
		{
			Load();
			_values[key] = value;
		}

		private static void Load()
		{
			if(_loaded)
				return;
			_loaded = true;
			if(!File.Exists(path))
				return;
			foreach(string line in File.ReadAllLines(path))
			{
				string[] parts = line.Split('\t');
				if(parts.Length != 3)
					continue;
				string key = Unescape(parts[0]), value = Unescape(parts[2]);
				if(parts[1] == "int")
					_values[key] = int.Parse(value, CultureInfo.InvariantCulture);
				else if(parts[1] == "float")
					_values[key] = float.Parse(value, CultureInfo.InvariantCulture);
				else
					_values[key] = value;
			}
		}

		private static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
		}

		private static string Unescape(string s)
		{
			StringBuilder result = new StringBuilder();
			for(int i = 0; i < s.Length; i++)
			{
				if(s[i] == '\\' && i + 1 < s.Length)
				{
					char next = s[++i];
					result.Append(next == 't' ? '\t' : next == 'n' ? '\n' : next);
				}
				else
					result.Append(s[i]);
			}
			return result.ToString();
		}
	}
}
