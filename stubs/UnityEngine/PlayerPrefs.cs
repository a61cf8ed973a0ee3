// Stand-in for the Unity engine: PlayerPrefs, kept in a JSON file under
// Application.persistentDataPath (written on every change, read on Host.Reset).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string FileName = "playerprefs.json";
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static readonly object gate = new object();

        static string FilePath => Path.Combine(Application.persistentDataPath, FileName);

        internal static void Load()
        {
            lock (gate)
            {
                values.Clear();
                if (!File.Exists(FilePath)) return;
                JsonObject root = JsonNode.Parse(File.ReadAllText(FilePath)) as JsonObject;
                if (root == null) return;
                foreach (var entry in root)
                {
                    if (!(entry.Value is JsonObject item)) continue;
                    string type = (string)item["type"];
                    JsonNode v = item["value"];
                    if (type == "int") values[entry.Key] = (int)v;
                    else if (type == "float") values[entry.Key] = (float)v;
                    else values[entry.Key] = (string)v ?? "";
                }
            }
        }

        public static void Save()
        {
            lock (gate)
            {
                JsonObject root = new JsonObject();
                foreach (var p in values)
                {
                    JsonObject item = new JsonObject();
                    switch (p.Value)
                    {
                        case int i:
                            item["type"] = "int";
                            item["value"] = i;
                            break;
                        case float f:
                            item["type"] = "float";
                            item["value"] = f;
                            break;
                        default:
                            item["type"] = "string";
                            item["value"] = (string)p.Value;
                            break;
                    }
                    root[p.Key] = item;
                }
                Directory.CreateDirectory(Application.persistentDataPath);
                string tmp = FilePath + ".tmp";
                File.WriteAllText(tmp, root.ToJsonString(new System.Text.Json.JsonSerializerOptions { WriteIndented = true }));
                File.Move(tmp, FilePath, true);
            }
        }

        static void Set(string key, object value)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            lock (gate)
            {
                values[key] = value;
            }
            // Writes the file on every set, unlike Unity, which keeps changes in memory until Save
            // is called or the application quits normally.
            Save();
        }

        static T Get<T>(string key, T defaultValue)
        {
            lock (gate)
            {
                return key != null && values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
            }
        }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key) => Get(key, 0);
        public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);
        public static float GetFloat(string key) => Get(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Get(key, defaultValue);
        public static string GetString(string key) => Get(key, "");
        public static string GetString(string key, string defaultValue) => Get(key, defaultValue);

        public static bool HasKey(string key)
        {
            lock (gate)
            {
                return key != null && values.ContainsKey(key);
            }
        }

        public static void DeleteKey(string key)
        {
            lock (gate)
            {
                if (key == null || !values.Remove(key)) return;
            }
            Save();
        }
    }
}
