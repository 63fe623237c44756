using System;
using UYooAsset;
using YooAsset;

namespace Common
{
    /// <summary>
    /// Base of the asset items: a subclass names the asset (FullPath) and its package, and keeps
    /// what it needs from the loaded handle in OnLoadedComplete. Load asks YooAssetLoadAot.Single
    /// for the asset and calls back once OnLoadedComplete has run; Release drops the item's
    /// references (Dispose) and releases the handle.
    /// </summary>
    public abstract class LoadingBundle
    {
        private AssetHandle m_Handle;
        private bool m_IsLoadComplete;

        public abstract string FullPath { get; }

        protected abstract PackageType packageType { get; }

        /// <summary>
        /// Loads through LoadAsync unless a subclass opts out (UI prefabs load synchronously).
        /// </summary>
        protected virtual bool AsyncMode
        {
            get { return true; }
        }

        /// <summary>
        /// Whether a failed load asks the player to retry.
        /// </summary>
        protected virtual bool AskRetryOnFailed
        {
            get { return false; }
        }

        /// <summary>
        /// True once the asset of the last Load has arrived.
        /// </summary>
        public bool IsLoadComplete
        {
            get { return m_IsLoadComplete; }
        }

        protected abstract void OnLoadedComplete(AssetHandle req);

        protected abstract void Dispose();

        /// <summary>
        /// Called once the asset of a Load has arrived; Load(callback) sets it.
        /// </summary>
        protected Action m_finHandle;

        public virtual void Load(Action callback)
        {
            m_finHandle = callback;
            Load();
        }

        /// <summary>
        /// Loads FullPath, then runs OnLoadedComplete and m_finHandle.
        /// </summary>
        public void Load()
        {
            m_IsLoadComplete = false;
            Action<AssetHandle> onLoaded = (AssetHandle handle) =>
            {
                if (m_Handle != null && m_Handle != handle)
                    m_Handle.Release();
                m_Handle = handle;
                OnLoadedComplete(handle);
                m_IsLoadComplete = true;
                Action callback = m_finHandle;
                if (callback != null)
                    callback();
            };
            if (AsyncMode)
                YooAssetLoadAot.Single.LoadAsync(FullPath, packageType, onLoaded, AskRetryOnFailed);
            else
                YooAssetLoadAot.Single.LoadSync(FullPath, packageType, onLoaded, AskRetryOnFailed);
        }

        /// <summary>
        /// Every asset of type T at FullPath, loaded at once; the caller releases the handle.
        /// </summary>
        protected AllAssetsHandle LoadAllSync<T>() where T : UnityEngine.Object
        {
            return YooAssetLoadAot.Single.LoadAllSync<T>(FullPath, packageType);
        }

        /// <summary>
        /// Same as Release.
        /// </summary>
        public void Destroy()
        {
            Release();
        }

        public void Release()
        {
            // A load still on its way no longer calls back into the released item's owner.
            m_finHandle = null;
            Dispose();
            if (m_Handle != null)
            {
                m_Handle.Release();
                m_Handle = null;
            }
        }
    }
}
