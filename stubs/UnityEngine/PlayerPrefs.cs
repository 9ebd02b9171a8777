// Stand-in for UnityEngine.PlayerPrefs (engine): a dictionary of typed values; Save() writes it to
// the file named by the environment variable PLAYERPREFS_PATH, where the next run finds it. Without
// that setting the values stay in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class PlayerPrefs
    {
        private static Dictionary<string, object> s_values;

        private static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_PATH"); } }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (s_values == null)
                {
                    s_values = new Dictionary<string, object>();
                    // An empty file (as a new temporary file is) holds no saved prefs.
                    string saved = !string.IsNullOrEmpty(FilePath) && File.Exists(FilePath) ? File.ReadAllText(FilePath) : "";
                    if (saved.Trim().Length > 0)
                    {
                        foreach (KeyValuePair<string, string[]> e in JsonSerializer.Deserialize<Dictionary<string, string[]>>(saved))
                        {
                            s_values[e.Key] = e.Value[0] == "int" ? int.Parse(e.Value[1]) : e.Value[0] == "float" ? (object)float.Parse(e.Value[1], CultureInfo.InvariantCulture) : e.Value[1];
                        }
                    }
                }
                return s_values;
            }
        }

        internal static void Reload()
        {
            s_values = null;
        }

        private static T Get<T>(string key, T defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Get(key, defaultValue);
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Get(key, defaultValue);
        }

        public static string GetString(string key, string defaultValue = "")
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
            Values[key] = value;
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

        public static void Save()
        {
            if (string.IsNullOrEmpty(FilePath))
            {
                return;
            }
            Dictionary<string, string[]> file = new Dictionary<string, string[]>();
            foreach (KeyValuePair<string, object> e in Values)
            {
                string type = e.Value is int ? "int" : e.Value is float ? "float" : "string";
                file[e.Key] = new string[] { type, Convert.ToString(e.Value, CultureInfo.InvariantCulture) };
            }
            File.WriteAllText(FilePath, JsonSerializer.Serialize(file));
        }
    }
}
