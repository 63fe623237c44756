using System;
using System.Collections.Generic;
using System.IO;
using JallaRa.Network.Utility;
using UnityEngine;

namespace Common
{
    /// <summary>
    /// The older asset-bundle loader, kept next to YooAsset for the few bundles still loaded by
    /// path ("publictextures/publictextures.u", the IK patch lists, localized atlases). A bundle is
    /// read from the persistent (downloaded) folder when it is there, else from StreamingAssets; it
    /// is loaded once and shared until DeleteAssetBundle. Loads finish in Update, so the callback
    /// runs on the next tick that MonoHandle gives.
    /// </summary>
    public class BundleLoader : CSingleton<BundleLoader>
    {
        /// <summary>
        /// A loaded bundle, as the load callback gets it.
        /// </summary>
        public class AssetBundleRef
        {
            public string Path;
            public AssetBundle Bundle;
            /// <summary>Kept after the load so the bundle's objects stay referenced.</summary>
            public bool KeepLoaded;
            public UnityEngine.Object[] AllAssets;

            public void LoadAll()
            {
                if (Bundle != null && AllAssets == null)
                {
                    AllAssets = Bundle.LoadAllAssets();
                }
            }
        }

        class PendingLoad
        {
            public string Path;
            public Action<AssetBundleRef> Callback;
            public bool KeepLoaded;
        }

        private readonly Dictionary<string, AssetBundleRef> m_Loaded = new Dictionary<string, AssetBundleRef>();
        private readonly List<PendingLoad> m_Pending = new List<PendingLoad>();

        public static string GetAssetBundlePersistPath(string fileName)
        {
            return Application.persistentDataPath + "/" + fileName;
        }

        public static string GetAssetBundleStreamingPath(string fileName)
        {
            return Application.streamingAssetsPath + "/" + fileName;
        }

        /// <summary>
        /// Queues the load of the bundle at path; the callback gets it (its Bundle null when no
        /// file has it). With immediate the load is done now instead of on the next Update.
        /// </summary>
        public void LoadAssetBundle(string path, Action<AssetBundleRef> callback, bool keepLoaded = false, bool immediate = false)
        {
            var pending = new PendingLoad { Path = path, Callback = callback, KeepLoaded = keepLoaded };
            if (immediate)
            {
                Finish(pending);
            }
            else
            {
                m_Pending.Add(pending);
            }
        }

        public void DeleteAssetBundle(string path)
        {
            AssetBundleRef loaded;
            if (m_Loaded.TryGetValue(path, out loaded))
            {
                m_Loaded.Remove(path);
                if (loaded.Bundle != null)
                {
                    loaded.Bundle.Unload(true);
                }
                loaded.Bundle = null;
                loaded.AllAssets = null;
            }
            m_Pending.RemoveAll(p => p.Path == path);
        }

        public void Update()
        {
            if (m_Pending.Count == 0)
            {
                return;
            }
            var pending = m_Pending.ToArray();
            m_Pending.Clear();
            foreach (var load in pending)
            {
                Finish(load);
            }
        }

        private void Finish(PendingLoad load)
        {
            AssetBundleRef loaded;
            if (!m_Loaded.TryGetValue(load.Path, out loaded))
            {
                loaded = new AssetBundleRef { Path = load.Path };
                string file = GetAssetBundlePersistPath(load.Path);
                if (!File.Exists(file))
                {
                    file = GetAssetBundleStreamingPath(load.Path);
                }
                loaded.Bundle = AssetBundle.LoadFromFile(file);
                m_Loaded[load.Path] = loaded;
            }
            loaded.KeepLoaded |= load.KeepLoaded;
            if (load.Callback != null)
            {
                load.Callback(loaded);
            }
        }
    }
}
