// Stand-in for the Unity engine's PlayerPrefs (UnityEngine): saved key/value pairs in one JSON file.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.json";

        // Values are int, float or string; loadedFrom is the folder the table was read from.
        static Dictionary<string, object> values;
        static string loadedFrom;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null || loadedFrom != Application.persistentDataPath) Reload();
                return values;
            }
        }

        static string FilePath { get { return Path.Combine(Application.persistentDataPath ?? ".", FileName); } }

        // Host side: reads the file again, dropping unsaved changes.
        public static void Reload()
        {
            loadedFrom = Application.persistentDataPath;
            values = new Dictionary<string, object>();
            if (!File.Exists(FilePath)) return;
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
            {
                // Each entry is stored as [type, value] so ints and floats come back as they were set.
                foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                {
                    JsonElement v = p.Value[1];
                    switch (p.Value[0].GetString())
                    {
                        case "int": values[p.Name] = v.GetInt32(); break;
                        case "float": values[p.Name] = v.GetSingle(); break;
                        default: values[p.Name] = v.GetString(); break;
                    }
                }
            }
        }

        public static void Save()
        {
            var file = new Dictionary<string, object[]>();
            foreach (var kv in Values)
                file[kv.Key] = new object[] { kv.Value is int ? "int" : kv.Value is float ? "float" : "string", kv.Value };
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(file));
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }

        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value; }

        // A value of another type reads as the default, as in Unity.
        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }
    }
}
