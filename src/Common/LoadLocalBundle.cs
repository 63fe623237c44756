using System.Collections.Generic;
using System.IO;
using JallaRa.Network.Utility;
using UnityEngine;
using UYooAsset;
using YooAsset;

namespace Common
{
    /// <summary>
    /// Loads an object of a local bundle by bundle and asset name ("uiplayermanager.u",
    /// "UIPlayerManager" is the asset "uiplayermanager/UIPlayerManager" of the local package) and
    /// keeps the bundle's handles until UnLoad.
    /// </summary>
    public class LoadLocalBundle : CSingleton<LoadLocalBundle>
    {
        private readonly Dictionary<string, List<AssetHandle>> m_Bundles = new Dictionary<string, List<AssetHandle>>();

        public T LoadBundle<T>(string bundleName, string assetName) where T : Object
        {
            string location = Path.GetFileNameWithoutExtension(bundleName) + "/" + assetName;
            AssetHandle loaded = null;
            YooAssetLoadAot.Single.LoadSync(location, PackageType.LocalAsset, (AssetHandle handle) => { loaded = handle; });
            if (loaded == null)
                return null;
            List<AssetHandle> handles;
            if (!m_Bundles.TryGetValue(bundleName, out handles))
            {
                handles = new List<AssetHandle>();
                m_Bundles[bundleName] = handles;
            }
            handles.Add(loaded);
            return loaded.AssetObject as T;
        }

        /// <summary>
        /// Releases what was loaded from the bundle. With unloadAllLoadedObjects false the
        /// objects made from it stay.
        /// </summary>
        public void UnLoad(string bundleName, bool unloadAllLoadedObjects = true)
        {
            List<AssetHandle> handles;
            if (!m_Bundles.TryGetValue(bundleName, out handles))
                return;
            m_Bundles.Remove(bundleName);
            foreach (AssetHandle handle in handles)
                handle.Release();
        }
    }
}
