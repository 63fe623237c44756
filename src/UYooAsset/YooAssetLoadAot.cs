using System;
using YooAsset;

namespace UYooAsset
{
    /// <summary>
    /// The loading interface the rest of the client calls (through Single); the YooAsset-backed
    /// implementation is YooAssetBundleLoader, which Single uses unless another loader is set.
    /// </summary>
    public abstract class YooAssetLoadAot
    {
        private static YooAssetLoadAot single;

        public static YooAssetLoadAot Single
        {
            get
            {
                if (single == null)
                {
                    single = new YooAssetBundleLoader();
                }
                return single;
            }
            set { single = value; }
        }

        public abstract void LoadAsync(string path, PackageType packagePype, Action<AssetHandle> callback, bool askRetryOnFail = false);

        public abstract void LoadSync(string path, PackageType packagePype, Action<AssetHandle> callback, bool askRetryOnFail = false);

        public abstract void LoadSceneAsync(string path, PackageType packagePype, Action<SceneHandle> callback, bool askRetryOnFail = false);

        public abstract AllAssetsHandle LoadAllSync<TObject>(string path, PackageType packagePype) where TObject : UnityEngine.Object;

        public abstract void UnloadAllAssets(PackageType package = PackageType.ALL);
    }
}
