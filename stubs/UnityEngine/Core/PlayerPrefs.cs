// Stands in for the Unity engine (UnityEngine): PlayerPrefs, kept in `playerprefs.json` under Application.persistentDataPath
// (written on every change), and Resources (files under the assets folder, else blank placeholders).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public class PlayerPrefsException : Exception { public PlayerPrefsException(string error) : base(error) { } }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;
        static readonly object s_Lock = new object();

        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        internal static void Reload() { lock (s_Lock) s_Values = null; }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = new Dictionary<string, object>();
                try
                {
                    if (File.Exists(FilePath) && JsonNode.Parse(File.ReadAllText(FilePath)) is JsonObject o)
                        foreach (var kv in o)
                        {
                            if (!(kv.Value is JsonObject e)) continue;
                            string t = (string)e["type"];
                            var v = e["value"];
                            s_Values[kv.Key] = t == "int" ? (int)v : t == "float" ? (float)v : (string)v;
                        }
                }
                catch (Exception ex) { Console.Error.WriteLine("PlayerPrefs: cannot read " + FilePath + ": " + ex.Message); }
                return s_Values;
            }
        }

        public static void Save()
        {
            lock (s_Lock)
            {
                var o = new JsonObject();
                foreach (var kv in Values)
                {
                    var e = new JsonObject();
                    switch (kv.Value)
                    {
                        case int i: e["type"] = "int"; e["value"] = i; break;
                        case float f: e["type"] = "float"; e["value"] = f; break;
                        default: e["type"] = "string"; e["value"] = (string)kv.Value; break;
                    }
                    o[kv.Key] = e;
                }
                try { File.WriteAllText(FilePath, o.ToJsonString(new JsonSerializerOptions { WriteIndented = true })); }
                catch (Exception ex) { Console.Error.WriteLine("PlayerPrefs: cannot write " + FilePath + ": " + ex.Message); }
            }
        }

        static void Set(string key, object v) { lock (s_Lock) Values[key] = v; Save(); }
        static T Get<T>(string key, T def) { lock (s_Lock) return Values.TryGetValue(key, out var v) && v is T t ? t : def; }

        public static void SetInt(string key, int value) => Set(key, value);
        public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);
        public static int GetInt(string key) => Get(key, 0);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static float GetFloat(string key, float defaultValue) => Get(key, defaultValue);
        public static float GetFloat(string key) => Get(key, 0f);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static string GetString(string key, string defaultValue) => Get(key, defaultValue);
        public static string GetString(string key) => Get(key, "");
        public static bool HasKey(string key) { lock (s_Lock) return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { lock (s_Lock) Values.Remove(key); Save(); }
        public static void DeleteAll() { lock (s_Lock) Values.Clear(); Save(); }
    }

    public static class Resources
    {
        public static Object Load(string path) => PlaceholderFactory.Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => PlaceholderFactory.Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance) => PlaceholderFactory.Load(path, systemTypeInstance);
        public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var req = new ResourceRequest();
            PlayerLoopDriver.RunNextFrame(() => { req.m_Asset = PlaceholderFactory.Load(path, type); req.SetDone(); });
            return req;
        }
        /// <summary>
        /// LoadAll always gives an empty array in this stub, whatever the path and type; Unity
        /// returns every asset found under that Resources path.
        /// </summary>
        public static Object[] LoadAll(string path) => new Object[0];
        public static Object[] LoadAll(string path, Type systemTypeInstance) => (Object[])Array.CreateInstance(systemTypeInstance, 0);
        public static T[] LoadAll<T>(string path) where T : Object => new T[0];
        public static T GetBuiltinResource<T>(string path) where T : Object => (T)PlaceholderFactory.Create(typeof(T), path);
        public static Object GetBuiltinResource(Type type, string path) => PlaceholderFactory.Create(type, path);
        /// <summary>
        /// Does nothing in this stub; Unity unloads the asset's data from memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
        /// <summary>
        /// The operation is already done when returned and nothing is freed here; Unity runs the
        /// unload asynchronously and frees assets that are no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.SetDone(); return op; }
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            var l = Object.FindAll(type, true).ToList();
            return l.ToArray();
        }
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Object.FindAll(typeof(T), true).Cast<T>().ToArray();
        /// <summary>
        /// Always null in this stub; Unity returns the live object that has this instance ID, or
        /// null if there is none.
        /// </summary>
        public static Object InstanceIDToObject(int instanceID) => null;
    }
}
