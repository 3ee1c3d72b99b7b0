// Stand-in for the Unity engine: PlayerPrefs, kept in a file in Application.persistentDataPath so
// that values live across runs. Each change is written at once.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // Each value is kept as its type letter (i, f, s) and its text.
        static Dictionary<string, string[]> s_Values;
        static string s_Path;

        static Dictionary<string, string[]> values
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (s_Values == null || s_Path != path)
                {
                    s_Path = path;
                    s_Values = File.Exists(path)
                        ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(path))
                        : new Dictionary<string, string[]>();
                }
                return s_Values;
            }
        }

        /// <summary>
        /// Every Set, DeleteKey and DeleteAll rewrites the whole file at once, while Unity keeps
        /// changes in memory and writes them to disk on Save or when the application quits.
        /// </summary>
        static void Set(string key, string type, string value)
        {
            values[key] = new string[] { type, value };
            Save();
        }

        static string Get(string key, string type)
        {
            string[] entry;
            return values.TryGetValue(key, out entry) && entry[0] == type ? entry[1] : null;
        }

        public static void SetInt(string key, int value) { Set(key, "i", value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, "f", value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "s", value); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static string GetString(string key) { return GetString(key, string.Empty); }

        public static int GetInt(string key, int defaultValue)
        {
            string value = Get(key, "i");
            return value == null ? defaultValue : int.Parse(value, CultureInfo.InvariantCulture);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            string value = Get(key, "f");
            return value == null ? defaultValue : float.Parse(value, CultureInfo.InvariantCulture);
        }

        public static string GetString(string key, string defaultValue)
        {
            string value = Get(key, "s");
            return value == null ? defaultValue : value;
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            values.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            values.Clear();
            Save();
        }

        public static void Save()
        {
            Dictionary<string, string[]> current = values;
            Directory.CreateDirectory(Path.GetDirectoryName(s_Path));
            File.WriteAllText(s_Path, JsonSerializer.Serialize(current));
        }
    }
}
