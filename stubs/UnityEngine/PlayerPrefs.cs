// Stands in for UnityEngine.PlayerPrefs: key/value settings kept in a file under
// persistentDataPath, written on every change so a killed run keeps them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_values;
		/// <summary>
		/// The lock lets any thread read and write, where Unity allows PlayerPrefs calls only from
		/// the main thread.
		/// </summary>
		static readonly object s_lock = new object();

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		internal static void Drop() { lock (s_lock) s_values = null; }

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				}
				else sb.Append(s[i]);
			}
			return sb.ToString();
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_values != null) return s_values;
				s_values = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (var line in File.ReadAllLines(FilePath, Encoding.UTF8))
					{
						var p = line.Split('\t');
						if (p.Length != 3) continue;
						string key = Unescape(p[1]), v = Unescape(p[2]);
						if (p[0] == "i") s_values[key] = int.Parse(v, CultureInfo.InvariantCulture);
						else if (p[0] == "f") s_values[key] = float.Parse(v, CultureInfo.InvariantCulture);
						else s_values[key] = v;
					}
				return s_values;
			}
		}

		static void Set(string key, object value)
		{
			lock (s_lock) { Values[key] = value; Write(); }
		}

		static T Get<T>(string key, T defaultValue)
		{
			lock (s_lock) return Values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;
		}

		static void Write()
		{
			var sb = new StringBuilder();
			foreach (var kv in Values)
			{
				string kind = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(kind).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v ?? "")).Append('\n');
			}
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
		}

		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static bool HasKey(string key) { lock (s_lock) return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { lock (s_lock) { Values.Remove(key); Write(); } }
		public static void DeleteAll() { lock (s_lock) { Values.Clear(); Write(); } }
		public static void Save() { lock (s_lock) Write(); }
	}
}
