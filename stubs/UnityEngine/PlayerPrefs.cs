// Stand-in for the engine's PlayerPrefs: ints and floats kept in memory and saved to a
// file in Application.persistentDataPath at the end of each frame that changed them, on Save and on quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Holds only ints and floats; unlike Unity's PlayerPrefs, this stub has no GetString,
    /// SetString or DeleteKey.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static bool dirty;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                    Load();
                return values;
            }
        }

        internal static void Load()
        {
            values = new Dictionary<string, object>();
            dirty = false;
            if (!File.Exists(FilePath))
                return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] p = line.Split('\t');
                if (p.Length != 3)
                    continue;
                string value = Uri.UnescapeDataString(p[2]);
                string key = Uri.UnescapeDataString(p[1]);
                if (p[0] == "i")
                    values[key] = int.Parse(value, CultureInfo.InvariantCulture);
                else
                    values[key] = float.Parse(value, CultureInfo.InvariantCulture);
            }
        }

        internal static void Flush()
        {
            if (dirty)
                Save();
        }

        /// <summary>
        /// Writes the file at once; in this stub Flush also calls it after a frame that changed a
        /// value.
        /// </summary>
        public static void Save()
        {
            dirty = false;
            File.WriteAllLines(FilePath, Values.Select(kv =>
                (kv.Value is int ? "i" : "f") + "\t" + Uri.EscapeDataString(kv.Key) + "\t" +
                Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            dirty = true;
        }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteAll()
        {
            Values.Clear();
            dirty = true;
        }
    }
}
