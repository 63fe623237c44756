/*
 * Owns the four YooAsset resource packages (main, art, music and main-art) and drives their
 * startup. Init installs YooAssetBundleLoader as the global loader, reads the built-in bundle
 * catalog and initializes YooAssets. It then starts one coroutine per package, which initializes
 * that package in host-play mode and refreshes its version and manifest. Each coroutine ends in
 * InitCompleted, which counts the finishes. Once all four are done, it stores the common version
 * if every step succeeded and raises initFinish with the overall result. Afterwards callers reach
 * packages through Package, and the pre-download, unload and cache-clearing helpers forward to
 * them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using JallaRa.Network.Utility;
using UnityEngine;
using YooAsset;
using Object = UnityEngine.Object;

namespace UYooAsset
{
    
    public class YooAssetMgr : CSingleton<YooAssetMgr>
    {
        /// <summary>
        /// Holds the names of bundle files shipped inside the app, keyed without extension. It is
        /// filled from the BundleCatalog text resource and read by
        /// QueryStreamingAssetsFileServices. Because it is static and filled with Add, a repeated
        /// catalog line or a second load throws ArgumentException.
        /// </summary>
        static Dictionary<string, bool> streamingAssetKeys = new Dictionary<string, bool>();

        /// <summary>
        /// 主资源包
        /// </summary>
        public ResourcePackage mainPackage;

        /// <summary>
        /// 美术资源包
        /// </summary>
        public ResourcePackage artPackage;

        /// <summary>
        /// 音乐资源包
        /// </summary>
        ResourcePackage musicPackage;
        
        //只是加载Art/out/Scene ,Art/andframepolygon
        ResourcePackage mainArtPackage;
        
        /// <summary>
        /// Created in Init. Once DisposePreDownload sets it to null, the forwarding methods below
        /// return fallback values.
        /// </summary>
        YooAssetPreDownLoad preDownload;

        /// <summary>
        /// Collects every manifest-update operation that UpdatePackage starts, so InitProgress can
        /// average their progress. A retry adds a second entry for the same package.
        /// </summary>
        List<UpdatePackageManifestOperation> updateManifests =
            new List<UpdatePackageManifestOperation>(totalPack);

        /// <summary>
        /// Starts true and is only ever set to false: by a failed initialize, a failed version
        /// request or a failed forced manifest update. InitCompleted reads it after all packages
        /// report.
        /// </summary>
        private bool allPackageSuccess = true;
        /// <summary>
        /// Must run before any load. CreatePackage runs before each coroutine's first yield, so all
        /// four packages exist when this returns. The coroutines then run interleaved, so their
        /// completion order is not fixed.
        /// </summary>
        public void Init()
        {
            // 资源系统运行模式
            YooAssetLoadAot.Single = new YooAssetBundleLoader();
            LoadStreamingAssetKeys();
            
            // 初始化资源系统
            YooAssets.Initialize();
            preDownload = new YooAssetPreDownLoad();
            // Computed once, so all four packages agree on whether to ask the server for a fresh
            // version.
            bool foceUpdate = ForceUpdateVersion();
            // 创建资源包裹类
            // NOTE:所有的资源包裹可以独立更新和备份。
            // 简单来说，一个包裹对应一套资源清单文件
            // 所以，游戏中可以添加任意个资源包裹，用于放置不同种类的资源
            // 美术资源包，美术对应的大部分内容
            
            GameDefine.Mono.StartCoroutine(InitMainArt(foceUpdate));
            GameDefine.Mono.StartCoroutine(InitMain(foceUpdate));
            GameDefine.Mono.StartCoroutine(InitArt(foceUpdate));
            GameDefine.Mono.StartCoroutine(InitMusic(foceUpdate));
          
            
        }

        /// <summary>
        /// Returns true for the LocalArtAssetBundle load type. Otherwise it returns true when the
        /// version saved after the last fully successful startup is missing or differs from
        /// Main.commonVersion. Example: saved "1.2" and commonVersion "1.3" give true, while saved
        /// "1.3" and commonVersion "1.3" give false.
        /// </summary>
        private bool ForceUpdateVersion()
        {
            // 非更新模式
            if (Main.resLoadType == ResLoadType.LocalArtAssetBundle)
            {
                return true;
            }

            string configVersion = PlayerPrefs.GetString(VersionIndex, "");
            if (!string.IsNullOrEmpty(configVersion) && configVersion == Main.commonVersion)
            {
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Raised once by InitCompleted with the overall success flag. It is invoked directly, so
        /// it throws NullReferenceException if no listener is attached when the last package
        /// finishes.
        /// </summary>
        private event Action<bool> initFinish;
        /// <summary>
        /// bool是是否初始化成功
        /// </summary>
        /// <param name="_initFinish"></param>
        public void AddInitListener(Action<bool> _initFinish)
        {
            initFinish += _initFinish;
        }

        public void RemoveInitListener(Action<bool> _initFinish)
        {
            initFinish -= _initFinish;
        }

        /// <summary>
        /// Appended to PackageName to form each package's cached-version key in PlayerPrefs, e.g.
        /// MainPackage_ver.
        /// </summary>
        const string VersionSuffix = "_ver";
        const string VersionIndex = "PackageVersionIndex";
        /// <summary>
        /// Incremented by InitCompleted. Reaching totalPack, the number of package coroutines Init
        /// starts, fires initFinish.
        /// </summary>
        int comlpetedCount = 0;
        const int totalPack = 4;

        // 加载
        private void LoadStreamingAssetKeys()
        {
            // If the resource is missing or is not a TextAsset, the as-cast yields null and
            // reading bytes throws. TrimEnd strips only trailing whitespace from each line.
            using (var fileStream = new MemoryStream((Resources.Load("BundleCatalog")as TextAsset).bytes))
            {
                using (var reader = new StreamReader(fileStream, new UTF8Encoding(false)))
                {
                    while (!reader.EndOfStream)
                    {
                        var line = reader.ReadLine();
                        var splits = line.TrimEnd();
                        streamingAssetKeys.Add(splits, true);
                    }
                }
            }
        }
        
        public IEnumerator InitMain(bool foceUpdate )
        {
            // MainPackage becomes the YooAssets default package. Both branches of the
            // UseLocalAsset check below perform the same host-mode initialization and update.
            mainPackage = YooAssets.CreatePackage("MainPackage");  
            YooAssets.SetDefaultPackage(mainPackage);
            if (GameConfig.UseLocalAsset)
            {
                yield return InitializeYooAssetHost(mainPackage, GameDefine.YooAssetUrl(false) + "main");
                yield return UpdatePackage(mainPackage, foceUpdate);
            }
            else
            {
                yield return InitializeYooAssetHost(mainPackage, GameDefine.YooAssetUrl(false) + "main");
                yield return UpdatePackage(mainPackage, foceUpdate);
            }
            
            // Reached even after a failed init or update. Failure is reported only through
            // allPackageSuccess.
            InitCompleted();
        }

        public IEnumerator InitArt(bool foceUpdate )
        {
            artPackage = YooAssets.CreatePackage("ArtPackage");
            yield return InitializeYooAssetHost(artPackage, GameDefine.YooAssetUrl(false) + "art");
            yield return UpdatePackage(artPackage, foceUpdate);
            InitCompleted();
        }

        public IEnumerator InitMusic(bool foceUpdate)
        {
            musicPackage = YooAssets.CreatePackage("MusicPackage");
            yield return InitializeYooAssetHost(musicPackage, GameDefine.YooAssetUrl(false) + "music");
            yield return UpdatePackage(musicPackage, foceUpdate);
            InitCompleted();
        }


        public IEnumerator InitMainArt(bool foceUpdate)
        {
            mainArtPackage = YooAssets.CreatePackage("MainArtPackage");
            yield return InitializeYooAssetHost(mainArtPackage, GameDefine.YooAssetUrl(false) + "mainart");
            yield return UpdatePackage(mainArtPackage, foceUpdate);
            InitCompleted();
        }

        /// <summary>
        /// Example: with totalPack 4, the fourth call fires initFinish. A failed startup skips
        /// saving the version and leaves the previous value in place.
        /// </summary>
        private void InitCompleted()
        {
            comlpetedCount++;
            if (comlpetedCount == totalPack)
            {
                if (allPackageSuccess)
                {
                    PlayerPrefs.SetString(VersionIndex, Main.commonVersion);
                }
                initFinish(allPackageSuccess);
            }
        }
        
        
        
        /// <summary>
        /// Editor simulation mode builds a simulated manifest for PackName with the built-in
        /// pipeline and initializes the package from it. The operation's status is not checked.
        /// </summary>
        IEnumerator InitializeYooAsset(ResourcePackage package,string PackName)
        {
            var initParameters = new EditorSimulateModeParameters();
            initParameters.SimulateManifestFilePath =
                EditorSimulateModeHelper.SimulateBuild("BuiltinBuildPipeline",PackName);
            yield return package.InitializeAsync(initParameters);
        }

        IEnumerator InitializeYooAssetOfflineMain(ResourcePackage package)
        {
            var initParameters = new OfflinePlayModeParameters();
            yield return package.InitializeAsync(initParameters);
        }
        
        /// <summary>
        /// Files listed in streamingAssetKeys are served from the app's built-in copies, and all
        /// other files come from url, which is used as both main and fallback host. A failed
        /// initialize only logs and clears allPackageSuccess. The caller still goes on to
        /// UpdatePackage.
        /// </summary>
        IEnumerator InitializeYooAssetHost(ResourcePackage package,string url)
        {
            var initParameters = new HostPlayModeParameters();
            initParameters.BuildinQueryServices = new QueryStreamingAssetsFileServices();
            initParameters.RemoteServices = new RemoteServices(url, url);
            var initOperation = package.InitializeAsync(initParameters);
            yield return initOperation;
            
            if (initOperation.Status != EOperationStatus.Succeed)
            {
                allPackageSuccess = false;
                Debug.LogError($"资源包初始化失败：{initOperation.Error}");
            }
        }

        /// <summary>
        /// 远端资源地址查询服务类
        /// </summary>
        private class RemoteServices : IRemoteServices
        {
            private readonly string _defaultHostServer;
            private readonly string _fallbackHostServer;

            public RemoteServices(string defaultHostServer, string fallbackHostServer)
            {
                _defaultHostServer = defaultHostServer;
                _fallbackHostServer = fallbackHostServer;
            }
            /// <summary>
            /// Joins host and file name with a slash, e.g. host "base/main" and file "a.bundle"
            /// give "base/main/a.bundle".
            /// </summary>
            string IRemoteServices.GetRemoteMainURL(string fileName)
            {
                return $"{_defaultHostServer}/{fileName}";
            }
            string IRemoteServices.GetRemoteFallbackURL(string fileName)
            {
                return $"{_fallbackHostServer}/{fileName}";
            }
        }

        /// <summary>
        /// 内置资源服务类
        /// </summary>
        private class QueryStreamingAssetsFileServices : IBuildinQueryServices
        {
            public bool Query(string packageName, string fileName)
            {
                // Only the file name is looked up, so one catalog serves every package. Example:
                // "abc.bundle" is found when the catalog holds "abc".
                return streamingAssetKeys.ContainsKey(Path.GetFileNameWithoutExtension(fileName));
            }
        }

        /// <summary>
        /// When forced, or when no version is cached under PackageName_ver, this asks the server
        /// for the version and caches the answer; otherwise it reuses the cached version. It then
        /// updates the manifest for that version. If that update fails on a cached version, it
        /// clears the cache and recurses once with foceUpdate true. A failure on the forced pass
        /// only marks startup as failed, so there is at most one retry.
        /// </summary>
        IEnumerator UpdatePackage(ResourcePackage package, bool foceUpdate)
        {
            string packageVersion = PlayerPrefs.GetString($"{package.PackageName}{VersionSuffix}", "");
            if (foceUpdate || string.IsNullOrEmpty(packageVersion))
            {
                var updateVersion = package.UpdatePackageVersionAsync(true);
                yield return updateVersion;

                if (updateVersion.Status != EOperationStatus.Succeed)
                {
                    Debug.LogError($"更新Version失败:{updateVersion.Error}packageName:{package.PackageName}");
                    allPackageSuccess = false;
                    yield break;
                }
                packageVersion = updateVersion.PackageVersion;
                
                // The version is cached only after a successful request, so a failed request
                // leaves the old cached value (or none) in place.
                PlayerPrefs.SetString($"{package.PackageName}{VersionSuffix}", packageVersion);
            }
            var updateMainfest = package.UpdatePackageManifestAsync(packageVersion,true);
            updateManifests.Add(updateMainfest);
            yield return updateMainfest;

            if (updateMainfest.Status != EOperationStatus.Succeed)
            {
                if (foceUpdate)
                {
                    allPackageSuccess = false;
                    Debug.LogError($"更新Manifest失败:packageName:{package.PackageName}");
                }
                else
                {
                    // Clearing the cached version first means the next startup asks the server
                    // again if this retry also fails. The log line below runs only after the retry
                    // has finished.
                    PlayerPrefs.SetString($"{package.PackageName}{VersionSuffix}", "");
                    yield return UpdatePackage(package, true);
                    Debug.Log($"更新Manifest失败再次重试:packageName:{package.PackageName}");
                }
                
            }
        }

        /// <summary>
        /// Sums the Progress of every recorded manifest update and divides by totalPack, so updates
        /// not yet started count as 0. Example: updates at 1.0 and 0.5 give (1.0+0.5)/4 = 0.375.
        /// </summary>
        public float InitProgress()
        {
            float updateManifestProgress = 0;
            foreach (var updateManifest in updateManifests)
            {
                updateManifestProgress += updateManifest.Progress;
            }
            updateManifestProgress /= totalPack;
            return updateManifestProgress;
        }

        public void StartTotalSize(bool downloadAll, Action<int, long> act)
        {
            // After DisposePreDownload, this reports zero files and zero bytes at once.
            if (preDownload == null)
            {
                act(0,0);
                return;
            }
            if (preDownload == null)
            {
                return;
            }
            preDownload.StartTotalSize(downloadAll,  act);
        }

        public void StartDownload()
        {
            if (preDownload == null)
            {
                return;
            }
            
            if (preDownload == null)
            {
                return;
            }
            preDownload.StartDownload();
        }

        public float DownloadProgress(out long downSize)
        {
            // After disposal, this reports full progress (1) and zero bytes, so callers polling
            // progress see completion.
            if (preDownload == null)
            {
                downSize = 0;
                return 1;
            }
            downSize = 0;
            if (preDownload == null)
            {
                return 0f;
            }
            return preDownload.Progress(out downSize);
        }

        /// <summary>
        /// Clears the pre-download configuration and drops the reference, so later calls take the
        /// fallbacks above.
        /// </summary>
        public void DisposePreDownload()
        {
            if (preDownload != null)
            {
                preDownload.Dispose();
                preDownload = null;
            }
        }

        /// <summary>
        /// Maps a single PackageType value to its package. ALL or any combined value matches no
        /// case and throws ArgumentOutOfRangeException. Before Init, the fields are still null.
        /// </summary>
        public ResourcePackage Package(PackageType packagePype)
        {
            switch (packagePype)
            {
                case PackageType.MAIN:
                    return mainPackage;
                case PackageType.ART:
                    return artPackage;
                case PackageType.MUSIC:
                    return musicPackage;
                case PackageType.MAINART:
                    return mainArtPackage;
            }
            throw new ArgumentOutOfRangeException(nameof(packagePype));
        }
        
        /// <summary>
        /// 尝试卸载所有没有被使用过的资源
        /// </summary>
        public void UnloadAllAssets(PackageType package = PackageType.ALL)
        {
            // PackageType is treated as flags: ALL selects every package, and otherwise each set
            // flag picks its package. Calling this before Init throws, because the packages are
            // null.
            if (package.HasFlag(PackageType.MAIN) || package.HasFlag(PackageType.ALL))
            {
                mainPackage.UnloadUnusedAssets();
            }
            if (package.HasFlag(PackageType.ART) || package.HasFlag(PackageType.ALL))
            {
                artPackage.UnloadUnusedAssets();
            }
            if (package.HasFlag(PackageType.MUSIC) || package.HasFlag(PackageType.ALL))
            {
                musicPackage.UnloadUnusedAssets();
            }
            if (package.HasFlag(PackageType.MAINART) || package.HasFlag(PackageType.ALL))
            {
                mainArtPackage.UnloadUnusedAssets();
            }
        }
        
         /// <summary>
        /// 磁盘空间不足时，尝试清理旧资源
        /// </summary>
        public void ClearAllCache(Action clearDoneActOnce)
        {
            // Runs DoClearAllCache on the shared MonoBehaviour, so the callback fires later, not
            // before this returns.
            GameDefine.Mono.StartCoroutine(DoClearAllCache(clearDoneActOnce));
        }

        IEnumerator DoClearAllCache(Action clearDoneAct)
        {
            // The packages are cleared one after another, each operation finishing before the next
            // starts. The statuses are not checked, so clearDoneAct runs even if an operation
            // fails.
            yield return mainPackage.ClearAllCacheFilesAsync();
            yield return artPackage.ClearAllCacheFilesAsync();
            yield return musicPackage.ClearAllCacheFilesAsync();
            yield return mainArtPackage.ClearAllCacheFilesAsync();
            clearDoneAct();
        }
    }
}
