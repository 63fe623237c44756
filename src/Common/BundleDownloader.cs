using System.Collections.Generic;
using System.IO;
using JallaRa.Network.Utility;
using UnityEngine;

namespace Common
{
    /// <summary>
    /// The older bundle downloader's remains: the downloaded bundles live in the persistent folder
    /// (BundleLoader reads them from there first). YooAsset does the downloading now, so Update has
    /// no queue to work; ClearAssetBundleCache (repair client) deletes the downloaded bundles so
    /// the next launch reads or downloads them afresh.
    /// </summary>
    public class BundleDownloader : CSingleton<BundleDownloader>
    {
        public void Update()
        {
        }

        /// <summary>
        /// Deletes every downloaded bundle (*.u) under the persistent folder.
        /// </summary>
        public static void ClearAssetBundleCache()
        {
            string root = Application.persistentDataPath;
            if (!Directory.Exists(root))
            {
                return;
            }
            foreach (string file in Directory.GetFiles(root, "*.u", SearchOption.AllDirectories))
            {
                File.Delete(file);
            }
        }
    }
}
