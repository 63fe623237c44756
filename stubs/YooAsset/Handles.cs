// Stands in for YooAsset (YooAsset): load handles. A sync load is finished when returned, an async one as
// ResourcePackage.LoadAssetAsync says; Completed added to a finished handle fires at once.
using System;
using System.Collections;

namespace YooAsset
{
    public class AssetInfo
    {
        public string AssetPath { get; internal set; }
        public Type AssetType { get; internal set; }
        public string Error { get; internal set; }
    }

    public abstract class HandleBase : IEnumerator
    {
        internal AssetInfo Info;
        public EOperationStatus Status { get; internal set; } = EOperationStatus.Succeed;
        public string LastError { get; internal set; }
        public bool IsDone => Status != EOperationStatus.Processing;
        public AssetInfo GetAssetInfo() => Info;
        public void Release() { }
        bool IEnumerator.MoveNext() => !IsDone;
        void IEnumerator.Reset() { }
        object IEnumerator.Current => null;
    }

    public class AssetHandle : HandleBase
    {
        private Action<AssetHandle> completed;
        public UnityEngine.Object AssetObject { get; internal set; }

        public event Action<AssetHandle> Completed
        {
            add { if (IsDone) value?.Invoke(this); else completed += value; }
            remove { completed -= value; }
        }

        /// <summary>Finishes an async load with its asset and fires the callbacks added meanwhile.</summary>
        internal void Finish(UnityEngine.Object asset)
        {
            AssetObject = asset;
            Status = EOperationStatus.Succeed;
            var callbacks = completed;
            completed = null;
            callbacks?.Invoke(this);
        }
    }

    public class AllAssetsHandle : HandleBase
    {
        public UnityEngine.Object[] AllAssetObjects { get; internal set; }
    }

    public class SceneHandle : HandleBase
    {
        public event Action<SceneHandle> Completed
        {
            add { value?.Invoke(this); }
            remove { }
        }
    }
}
