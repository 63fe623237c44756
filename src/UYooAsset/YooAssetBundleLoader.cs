/*
 * Adapts YooAsset package loading to the YooAssetLoadAot interface. Each call resolves a
 * ResourcePackage through YooAssetMgr.Singleton.Package, starts a sync or async load, and passes
 * the resulting handle to the caller's callback. The asset callbacks are wrapped so that an
 * exception thrown by caller code is logged with the asset path and the handle's last error
 * instead of escaping the loader. The scene callback has no such wrapper.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using YooAsset;

namespace UYooAsset
{
    public class YooAssetBundleLoader : YooAssetLoadAot
    {
        public override void LoadAsync(string path, PackageType packagePype, Action<AssetHandle> callback,bool askRetryOnFail = false)
        {
            // Loading as UnityEngine.Object lets one method serve every asset type, and the
            // callback casts the handle's asset. Package throws ArgumentOutOfRangeException for
            // ALL or any value it does not map.
            var handle = YooAssetMgr.Singleton.Package(packagePype).LoadAssetAsync<UnityEngine.Object>(path);
            handle.Completed += (handleAsset) =>
            {
                try
                {
                    callback.Invoke(handle);
                }
                catch (Exception e)
                {
                    ULog.WebLog($"LoadAsync exception assetPath:{handle.GetAssetInfo().AssetPath} error:{handle.LastError} exception:{e}");
                    Debug.LogError($"LoadAsync exception assetPath:{handle.GetAssetInfo().AssetPath} error:{handle.LastError} exception:{e}");
                }
            };
        }

        public override void LoadSync(string path, PackageType packagePype, Action<AssetHandle> callback,bool askRetryOnFail = false)
        {
            var handle = YooAssetMgr.Singleton.Package(packagePype).LoadAssetSync<UnityEngine.Object>(path);
            try
            {
                callback.Invoke(handle);
            }
            catch (Exception e)
            {
                ULog.WebLog($"LoadSync exception assetPath:{handle.GetAssetInfo().AssetPath} error:{handle.LastError} exception:{e}");
                Debug.LogError($"LoadSync exception assetPath:{handle.GetAssetInfo().AssetPath} error:{handle.LastError} exception:{e}");
            }
        }
        
        public override void LoadSceneAsync(string path, PackageType packagePype, Action<SceneHandle> callback,bool askRetryOnFail = false)
        {
            // Scenes load additively, so scenes already loaded stay. An exception thrown by this
            // callback propagates out of the Completed handler.
            var handle = YooAssetMgr.Singleton.Package(packagePype).LoadSceneAsync(path,LoadSceneMode.Additive);
            handle.Completed += (handleAsset) =>
            {
                callback.Invoke(handle);
            };
        }

        public override AllAssetsHandle LoadAllSync<TObject>(string path, PackageType packagePype) {
            return YooAssetMgr.Singleton.Package(packagePype).LoadAllAssetsSync<TObject>(path);
        }

        public override void UnloadAllAssets(PackageType package = PackageType.ALL) {
            YooAssetMgr.Singleton.UnloadAllAssets(package);
        }
    }
}
