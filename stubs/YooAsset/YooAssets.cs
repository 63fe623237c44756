// Stands in for YooAsset (YooAsset): YooAssets and ResourcePackage; init, update and download succeed locally, loads come from assets/.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace YooAsset
{
    public static class YooAssets
    {
        private static readonly Dictionary<string, ResourcePackage> packages = new Dictionary<string, ResourcePackage>();
        private static ResourcePackage defaultPackage;

        public static void Initialize() { }

        public static ResourcePackage CreatePackage(string packageName)
        {
            var package = new ResourcePackage(packageName);
            packages[packageName] = package;
            return package;
        }

        public static ResourcePackage GetPackage(string packageName)
        {
            packages.TryGetValue(packageName, out var package);
            return package;
        }

        public static void SetDefaultPackage(ResourcePackage package) { defaultPackage = package; }

        public static void DestroyPackage(string packageName)
        {
            if (packages.TryGetValue(packageName, out var package) && package == defaultPackage) defaultPackage = null;
            packages.Remove(packageName);
        }
    }

    public class ResourcePackage
    {
        public string PackageName { get; }

        internal ResourcePackage(string packageName) { PackageName = packageName; }

        public InitializationOperation InitializeAsync(InitializeParameters parameters) => new InitializationOperation();

        public UpdatePackageVersionOperation UpdatePackageVersionAsync(bool appendTimeTicks = true, int timeout = 60)
            => new UpdatePackageVersionOperation { PackageVersion = "local" };

        public UpdatePackageManifestOperation UpdatePackageManifestAsync(string packageVersion, bool autoSaveVersion = true, int timeout = 60)
            => new UpdatePackageManifestOperation();

        public ResourceDownloaderOperation CreateBundleDownloader(string[] locations, int downloadingMaxNumber, int failedTryAgain, int timeout = 60)
            => new ResourceDownloaderOperation();

        public ResourceDownloaderOperation CreateResourceDownloader(string tag, int downloadingMaxNumber, int failedTryAgain, int timeout = 60)
            => new ResourceDownloaderOperation();

        public ClearAllCacheFilesOperation ClearAllCacheFilesAsync() => new ClearAllCacheFilesOperation();

        public void UnloadUnusedAssets() { }

        public AssetHandle LoadAssetSync<TObject>(string location) where TObject : UnityEngine.Object
            => new AssetHandle { Info = Info(location, typeof(TObject)), AssetObject = AssetSource.Load(location, typeof(TObject)) };

        /// <summary>Asked by a coroutine's own step, finishes at once (the wait that follows in the coroutine sees it, as the
        /// game's loading coroutines expect). Asked elsewhere (a message such as Awake or Update, a typed click), finishes when
        /// that phase of the frame ends (a click's: at the next frame's start), after its caller has kept what the call
        /// returned and added its Completed callback; a load that a Completed callback asks for finishes in the same pass.</summary>
        public AssetHandle LoadAssetAsync<TObject>(string location, uint priority = 0) where TObject : UnityEngine.Object
        {
            var handle = new AssetHandle { Info = Info(location, typeof(TObject)), Status = EOperationStatus.Processing };
            Action finish = () => handle.Finish(AssetSource.Load(location, typeof(TObject)));
            if (UnityEngine.CoroutineRunner.InStep) finish();
            else if (finishing) pending.Enqueue(finish);
            else UnityEngine.PlayerLoopDriver.RunAtPhaseEnd(() => FinishAll(finish));
            return handle;
        }

        private static readonly Queue<Action> pending = new Queue<Action>();
        private static bool finishing;

        private static void FinishAll(Action first)
        {
            finishing = true;
            pending.Enqueue(first);
            while (pending.Count > 0)
            {
                try { pending.Dequeue()(); }
                catch (Exception e) { UnityEngine.Debug.LogException(e); }
            }
            finishing = false;
        }

        /// <summary>One object of the asked type: the asset's file where there is one, else a blank placeholder.</summary>
        public AllAssetsHandle LoadAllAssetsSync<TObject>(string location) where TObject : UnityEngine.Object
            => new AllAssetsHandle { Info = Info(location, typeof(TObject)), AllAssetObjects = new[] { AssetSource.Load(location, typeof(TObject)) } };

        /// <summary>Scenes are engine assets: the scene loads at once with the placeholder roots that assets/scenes.txt names.</summary>
        public SceneHandle LoadSceneAsync(string location, LoadSceneMode sceneMode = LoadSceneMode.Single, bool suspendLoad = false, uint priority = 100)
        {
            UnityEngine.SceneManagement.SceneManager.LoadNow(System.IO.Path.GetFileNameWithoutExtension(location), sceneMode);
            return new SceneHandle { Info = Info(location, null) };
        }

        /// <summary>Every location is known here: engine art that is not written loads as a placeholder.</summary>
        public AssetInfo GetAssetInfo(string location) => Info(location, null);

        private static AssetInfo Info(string location, Type type) => new AssetInfo { AssetPath = location, AssetType = type };
    }
}
