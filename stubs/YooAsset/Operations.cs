// Stands in for YooAsset (YooAsset): the async operations and play-mode parameters; each one completes at once, succeeded.
using System;
using System.Collections;

namespace YooAsset
{
    public enum EOperationStatus { None, Processing, Succeed, Failed }

    /// <summary>An operation that is already finished when returned; yieldable in a coroutine.</summary>
    public abstract class AsyncOperationBase : IEnumerator
    {
        /// <summary>
        /// Every operation here is Succeed from the start, so a coroutine that yields one resumes
        /// at once. YooAsset's own operations run over frames first.
        /// </summary>
        public EOperationStatus Status { get; protected set; } = EOperationStatus.Succeed;
        public string Error { get; protected set; }
        public float Progress => IsDone ? 1f : 0f;
        public bool IsDone => Status == EOperationStatus.Succeed || Status == EOperationStatus.Failed;

        bool IEnumerator.MoveNext() => !IsDone;
        void IEnumerator.Reset() { }
        object IEnumerator.Current => null;
    }

    public class InitializationOperation : AsyncOperationBase { }
    public class UpdatePackageManifestOperation : AsyncOperationBase { }
    public class ClearAllCacheFilesOperation : AsyncOperationBase { }

    public class UpdatePackageVersionOperation : AsyncOperationBase
    {
        public string PackageVersion { get; internal set; }
    }

    /// <summary>Nothing is remote here, so there is never anything to download.</summary>
    public class ResourceDownloaderOperation : AsyncOperationBase
    {
        public int TotalDownloadCount => 0;
        public long TotalDownloadBytes => 0;
        public long CurrentDownloadBytes => 0;
        /// <summary>
        /// BeginDownload is empty here and every count stays zero. YooAsset downloads the files
        /// that are missing.
        /// </summary>
        public void BeginDownload() { }
    }

    public interface IRemoteServices
    {
        string GetRemoteMainURL(string fileName);
        string GetRemoteFallbackURL(string fileName);
    }

    public interface IBuildinQueryServices
    {
        bool Query(string packageName, string fileName);
    }

    public abstract class InitializeParameters { }
    public class EditorSimulateModeParameters : InitializeParameters { public string SimulateManifestFilePath; }
    public class OfflinePlayModeParameters : InitializeParameters { }
    public class HostPlayModeParameters : InitializeParameters
    {
        public IBuildinQueryServices BuildinQueryServices;
        public IRemoteServices RemoteServices;
    }

    public static class EditorSimulateModeHelper
    {
        public static string SimulateBuild(string buildPipelineName, string packageName) => packageName;
    }
}
