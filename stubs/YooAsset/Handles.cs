// Stands in for YooAsset (YooAsset): load handles; each is finished when returned, its Completed callbacks fire at once.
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
        public bool IsDone => true;
        public AssetInfo GetAssetInfo() => Info;
        public void Release() { }
        bool IEnumerator.MoveNext() => false;
        void IEnumerator.Reset() { }
        object IEnumerator.Current => null;
    }

    public class AssetHandle : HandleBase
    {
        public UnityEngine.Object AssetObject { get; internal set; }

        public event Action<AssetHandle> Completed
        {
            add { value?.Invoke(this); }
            remove { }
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
