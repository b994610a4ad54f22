// Stand-in for UnityEngine's PlayerPrefs: int/float/string values kept in a plain file (EngineHost.PrefsPath), so a second start remembers the first.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine {
	public class PlayerPrefs {
		internal static string s_Path;
		internal static bool s_Loaded;
		static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

		static Dictionary<string, object> Values() {
			if (s_Loaded) return s_Values;
			s_Loaded = true;
			s_Values.Clear();
			if (s_Path == null || !File.Exists(s_Path)) return s_Values;
			foreach (var line in File.ReadAllLines(s_Path, Encoding.UTF8)) {
				var p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = Unescape(p[1]), v = Unescape(p[2]);
				if (p[0] == "i") s_Values[key] = int.Parse(v, CultureInfo.InvariantCulture);
				else if (p[0] == "f") s_Values[key] = float.Parse(v, CultureInfo.InvariantCulture);
				else s_Values[key] = v;
			}
			return s_Values;
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s) {
			var b = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}
		/// <summary>
		/// Every Set rewrites the whole file at once, unlike Unity, which keeps changes in memory
		/// until Save is called or the application quits.
		/// </summary>
		static void Set(string key, object value) { Values()[key] = value; Save(); }
		static T Get<T>(string key, T defaultValue) { object v; return Values().TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static bool HasKey(string key) { return Values().ContainsKey(key); }
		public static void DeleteKey(string key) { Values().Remove(key); Save(); }
		public static void DeleteAll() { Values().Clear(); Save(); }
		public static void Save() {
			var values = Values();
			// With no path, values stay only in memory and are lost on the next start, unlike
			// Unity, which always stores them.
			if (s_Path == null) return;
			var sb = new StringBuilder();
			foreach (var kv in values) {
				string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(t).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			var dir = Path.GetDirectoryName(Path.GetFullPath(s_Path));
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			File.WriteAllText(s_Path, sb.ToString(), new UTF8Encoding(false));
		}
		internal static void Reset() { s_Values.Clear(); s_Loaded = false; s_Path = null; }
	}
}
