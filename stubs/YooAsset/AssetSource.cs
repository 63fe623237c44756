// Stands in for YooAsset (YooAsset): where a load finds its asset. Loads go to the Unity stand-in's
// PlaceholderFactory.Load (a file under assets/ where there is one, a window prefab named in assets/ui_prefabs.txt,
// else a blank placeholder of the asked type). YooAsset is asked for UnityEngine.Object, so the type comes from the
// path: a config table data/t_xxx is its ScriptableObject class Config_t_xxx (or t_xxx); other paths may be typed by
// the optional data file assets/asset_types.txt (lines `<path prefix> <type name>`, longest prefix wins).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace YooAsset
{
    internal static class AssetSource
    {
        private static string typesRoot;
        private static List<KeyValuePair<string, string>> assetTypes;

        public static Object Load(string location, Type asked)
        {
            string path = location.Replace('\\', '/').TrimStart('/');
            if (asked == typeof(Object)) asked = TableType(path) ?? MappedType(path) ?? asked;
            return PlaceholderFactory.Load(path, asked);
        }

        /// <summary>data/t_xxx(.u) -> the ScriptableObject class Config_t_xxx, else t_xxx.</summary>
        private static Type TableType(string path)
        {
            if (!path.StartsWith("data/", StringComparison.OrdinalIgnoreCase)) return null;
            string table = Path.GetFileNameWithoutExtension(path);
            foreach (var name in new[] { "Config_" + table, table })
            {
                var type = PlaceholderFactory.FindType(name);
                if (type != null && typeof(ScriptableObject).IsAssignableFrom(type)) return type;
            }
            return null;
        }

        private static Type MappedType(string path)
        {
            string root = PlayerLoopDriver.AssetsRoot;
            if (assetTypes == null || typesRoot != root)
            {
                typesRoot = root;
                assetTypes = new List<KeyValuePair<string, string>>();
                string file = Path.Combine(root ?? "", "asset_types.txt");
                if (File.Exists(file))
                    foreach (var raw in File.ReadAllLines(file))
                    {
                        var parts = raw.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                        if (parts.Length >= 2 && !parts[0].StartsWith("#"))
                            assetTypes.Add(new KeyValuePair<string, string>(parts[0], parts[1]));
                    }
            }
            var hit = assetTypes.Where(p => path.StartsWith(p.Key, StringComparison.OrdinalIgnoreCase))
                                .OrderByDescending(p => p.Key.Length).FirstOrDefault();
            return hit.Value != null ? PlaceholderFactory.FindType(hit.Value) : null;
        }
    }
}
