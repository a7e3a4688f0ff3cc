// Stand-in for the Unity engine: PlayerPrefs, kept in memory and persisted to <EngineHost.DataPath>/PlayerPrefs.txt.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> sValues;

        private static string FilePath => Path.Combine(EngineHost.DataPath, "PlayerPrefs.txt");

        // One entry a line: type letter (i/f/s), tab, key, tab, value; \ t n escaped.
        private static Dictionary<string, object> Values
        {
            get
            {
                if (sValues != null) return sValues;
                sValues = new Dictionary<string, object>();
                if (!File.Exists(FilePath)) return sValues;
                foreach (string lLine in File.ReadAllLines(FilePath, Encoding.UTF8))
                {
                    string[] p = lLine.Split('\t');
                    if (p.Length != 3) continue;
                    string k = Unescape(p[1]), v = Unescape(p[2]);
                    if (p[0] == "i") sValues[k] = int.Parse(v, CultureInfo.InvariantCulture);
                    else if (p[0] == "f") sValues[k] = float.Parse(v, CultureInfo.InvariantCulture);
                    else sValues[k] = v;
                }
                return sValues;
            }
        }

        private static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        private static string Unescape(string s)
        {
            StringBuilder b = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
                char c = s[++i];
                b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return b.ToString();
        }

        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetFloat(string key, float value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value ?? string.Empty;
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key) => GetString(key, string.Empty);
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void DeleteAll() => Values.Clear();

        public static void Save()
        {
            if (sValues == null) return;
            Directory.CreateDirectory(EngineHost.DataPath);
            StringBuilder b = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in sValues)
            {
                string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                b.Append(t).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
            }
            File.WriteAllText(FilePath, b.ToString(), new UTF8Encoding(false));
        }

        /// Tests: forgets the in-memory cache (the next access reads the file again).
        internal static void Reset() => sValues = null;
    }
}
