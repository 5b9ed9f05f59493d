// Stand-in for UnityEngine.PlayerPrefs: typed values in a file under Application.persistentDataPath, written on every change.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string FileName = "playerprefs.json";

        private static string _loadedFrom;
        private static Dictionary<string, string> _values;

        // Each value is stored with its type as a prefix: "i:" or "s:".
        private static Dictionary<string, string> Values
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, FileName);
                if (path != _loadedFrom)
                {
                    _values = File.Exists(path)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
                        : new Dictionary<string, string>();
                    _loadedFrom = path;
                }
                return _values;
            }
        }

        private static string Get(string key, string type) =>
            Values.TryGetValue(key, out string v) && v.StartsWith(type) ? v.Substring(2) : null;

        /// <summary>
        /// Writes the whole file on every change, whereas Unity's PlayerPrefs keeps changes in
        /// memory and writes them on PlayerPrefs.Save or when the application quits.
        /// </summary>
        private static void Set(string key, string value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(_loadedFrom, JsonSerializer.Serialize(_values));
        }

        public static int GetInt(string key, int defaultValue)
        {
            string v = Get(key, "i:");
            return v != null ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "") => Get(key, "s:") ?? defaultValue;

        public static void SetInt(string key, int value) => Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture));

        public static void SetString(string key, string value) => Set(key, "s:" + value);
    }
}
