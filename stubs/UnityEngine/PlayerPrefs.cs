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

        /// <summary>
        /// The values live in a UTF-8 text file under EngineHost.DataPath and are read lazily on
        /// first access. Unity instead keeps PlayerPrefs in the registry on Windows and in a plist
        /// on macOS.
        /// </summary>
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
                    string[] lFields = lLine.Split('\t');
                    if (lFields.Length != 3) continue;
                    string lKey = Unescape(lFields[1]), lValue = Unescape(lFields[2]);
                    if (lFields[0] == "i") sValues[lKey] = int.Parse(lValue, CultureInfo.InvariantCulture);
                    else if (lFields[0] == "f") sValues[lKey] = float.Parse(lValue, CultureInfo.InvariantCulture);
                    else sValues[lKey] = lValue;
                }
                return sValues;
            }
        }

        private static string Escape(string aText) => aText.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        private static string Unescape(string aText)
        {
            StringBuilder lBuilder = new StringBuilder(aText.Length);
            for (int i = 0; i < aText.Length; i++)
            {
                if (aText[i] != '\\' || i + 1 == aText.Length) { lBuilder.Append(aText[i]); continue; }
                char lEscaped = aText[++i];
                lBuilder.Append(lEscaped == 't' ? '\t' : lEscaped == 'n' ? '\n' : lEscaped == 'r' ? '\r' : lEscaped);
            }
            return lBuilder.ToString();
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
            StringBuilder lBuilder = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in sValues)
            {
                string lType = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string lValue = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                lBuilder.Append(lType).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(lValue)).Append('\n');
            }
            File.WriteAllText(FilePath, lBuilder.ToString(), new UTF8Encoding(false));
        }

        /// Tests: forgets the in-memory cache (the next access reads the file again).
        internal static void Reset() => sValues = null;
    }
}
