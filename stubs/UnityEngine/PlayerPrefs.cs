// Stand-in for UnityEngine.PlayerPrefs: typed values kept in a JSON file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private sealed class Store
        {
            public Dictionary<string, string> Strings { get; set; } = new();
            public Dictionary<string, int> Ints { get; set; } = new();
            public Dictionary<string, float> Floats { get; set; } = new();
        }

        private static Store _store;
        private static string _loadedFrom;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Store Data
        {
            get
            {
                if (_store != null && _loadedFrom == FilePath) return _store;
                _loadedFrom = FilePath;
                _store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) ?? new Store() : new Store();
                return _store;
            }
        }

        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Data.Strings.TryGetValue(key, out var v) ? v : defaultValue;
        public static int GetInt(string key, int defaultValue) => Data.Ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue) => Data.Floats.TryGetValue(key, out var v) ? v : defaultValue;

        public static void SetString(string key, string value)
        {
            DeleteKey(key);
            Data.Strings[key] = value;
            // Every Set writes the whole file to disk at once in this stub, unlike Unity, which
            // keeps changes in memory until Save or a normal quit.
            Save();
        }

        public static void SetInt(string key, int value)
        {
            DeleteKey(key);
            Data.Ints[key] = value;
            Save();
        }

        public static void SetFloat(string key, float value)
        {
            DeleteKey(key);
            Data.Floats[key] = value;
            Save();
        }

        public static void DeleteKey(string key)
        {
            Data.Strings.Remove(key);
            Data.Ints.Remove(key);
            Data.Floats.Remove(key);
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }
    }
}
