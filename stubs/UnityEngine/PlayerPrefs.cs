// Stand-in for the Unity engine: preferences kept in a file, so that they outlive a run.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static string _filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "EyeRace", "PlayerPrefs.txt");
        private static Dictionary<string, object> _values;

        /// <summary>Where the preferences are kept; setting it reads them from there.</summary>
        public static string FilePath
        {
            get
            {
                return _filePath;
            }

            set
            {
                _filePath = value;
                _values = null;
            }
        }

        private static Dictionary<string, object> Values
        {
            get { return _values ?? (_values = Read()); }
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static string GetString(string key)
        {
            return Get(key, string.Empty);
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static int GetInt(string key)
        {
            return Get(key, 0);
        }

        public static void SetFloat(string key, float value)
        {
            Values[key] = value;
        }

        public static float GetFloat(string key)
        {
            return Get(key, 0f);
        }

        /// <summary>Writes one line a key: name, type and value, tab-separated.</summary>
        public static void Save()
        {
            // Only this writes the file, while Unity also saves the preferences by itself when the
            // application quits.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_filePath)));
            File.WriteAllLines(_filePath, Values.Select(v => string.Join("\t", v.Key, v.Value.GetType().Name,
                v.Value is float ? ((float)v.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(v.Value, CultureInfo.InvariantCulture))));
        }

        private static T Get<T>(string key, T defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        private static Dictionary<string, object> Read()
        {
            var values = new Dictionary<string, object>();
            if (!File.Exists(_filePath))
            {
                return values;
            }

            foreach (var parts in File.ReadAllLines(_filePath).Select(line => line.Split('\t')).Where(parts => parts.Length == 3))
            {
                values[parts[0]] = Convert.ChangeType(parts[2], Type.GetType("System." + parts[1]), CultureInfo.InvariantCulture);
            }

            return values;
        }
    }
}
