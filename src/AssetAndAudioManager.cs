/*
 * Keeps a reference-counted cache of loaded effect and model assets, keyed by a full path built
 * from the folder and name of the latest Load or Unload call. Load does one of three things: it
 * hands back a cached prefab, queues the caller on a pending load, or creates an entry and starts
 * the subclass's LoadAsync. The subclass fills the entry when the load completes and fires the
 * queued callbacks. Unload only lowers the count, and an entry is destroyed only when the cache is
 * over CacheMax and the entry is unreferenced and fully loaded. The two managers differ only in
 * path root and asset item type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseAssetMgr
{
    public Dictionary<string, Payload> assets = new Dictionary<string, Payload>();

    public abstract int CacheMax
    {
        get;
    }

    public abstract string FullPath
    {
        get;
    }
    public string SubFolder { get; set; }
    public string Name { get; set; }

    /// <summary>
    /// One cache entry. Asset and Prefab stay null until the asynchronous load completes, which is
    /// how Load tells a pending entry from a ready one.
    /// </summary>
    public class Payload
    {
        public Common.LoadingBundle Asset;
        public UnityEngine.Object Prefab;
        public int RefCount { get; set; }
        public event Action<UnityEngine.Object> CallBack;

        public void CallBackInvoke()
        {
            if (CallBack != null)
            {
                CallBack(Prefab);
            }
        }
    }

    /// <summary>
    /// 统一资源读取接口
    /// </summary>
    /// <param name="subFolder">资源文件夹</param>
    /// <param name="name">资源名</param>
    /// <param name="action">返回回调</param>
    public void Load(string subFolder, string name, Action<UnityEngine.Object> action)
    {
        // FullPath is computed from these two properties, so they must be set before it is read;
        // each call overwrites them.
        SubFolder = subFolder;
        Name = name;
        Payload payload;
        if (!assets.TryGetValue(FullPath, out payload))
        {
            payload = new Payload();
            assets.Add(FullPath, payload);
            // The count is raised before eviction runs, so the entry just added can never be
            // picked for removal.
            payload.RefCount++;
            payload.CallBack += action;
            RemoteOverflowAsset();
            LoadAsync(SubFolder, Name);
        }
        else
        {
            payload.RefCount++;
            if (payload.Prefab != null)
            {
                // A ready asset is delivered synchronously; for a pending one the action is queued
                // for CallBackInvoke.
                action(payload.Prefab);
            }
            else
            {
                payload.CallBack += action;
            }
        }
    }

    /// <summary>
    /// 统一资源卸载
    /// </summary>
    /// <param name="subFolder">资源文件夹</param>
    /// <param name="name">资源名</param>
    /// <param name="action">销毁回调</param>
    public void Unload(string subFolder, string name, Action<UnityEngine.Object> action)
    {
        SubFolder = subFolder;
        Name = name;
        Payload payload;
        if (assets.TryGetValue(FullPath, out payload))
        {
            // Reaching zero frees nothing here; the entry stays cached until eviction finds the
            // cache over its limit.
            payload.RefCount--;
            payload.CallBack -= action;
            RemoteOverflowAsset();
        }
        else
        {
            UnityEngine.Debug.LogWarning("cannot find asset:" + FullPath);
        }
    }

    private void RemoteOverflowAsset()
    {
        // Example: with CacheMax 20 and 22 entries, up to 2 entries that have no references and a
        // finished load are destroyed, in dictionary key order. Entries still loading have a null
        // Asset and are skipped.
        var toRemoveCount = assets.Count - CacheMax;
        if (toRemoveCount > 0)
        {
            // Keys are copied to a list because entries are removed while iterating.
            foreach (var key in new List<string>(assets.Keys))
            {
                var payload = assets[key];
                if (payload.RefCount <= 0 && payload.Asset != null)
                {
                    payload.Asset.Destroy();
                    payload.Prefab = null;
                    assets.Remove(key);

                    toRemoveCount--;
                    if (toRemoveCount <= 0)
                    {
                        break;
                    }
                }
            }
        }

        // A positive count here means too few entries were free to drop, so the cache stays above
        // CacheMax.
        if (toRemoveCount > 0)
        {
            Debug.LogWarning("The value currently set may be too small, CacheMax:" + CacheMax);
        }
    }

    protected virtual void LoadAsync(string SubFolder, string Name)
    {
    }
}

public class EffectAssetMgr : BaseAssetMgr
{
    private static EffectAssetMgr m_singletion = null;
    private static object m_lockObject = new object();


    public static EffectAssetMgr Singleton
    {
        get
        {
            if (null == m_singletion)
            {
                lock (m_lockObject)
                {
                    if (null == m_singletion)
                    {
                        // CreateInstance with nonPublic true permits a non-public parameterless
                        // constructor, and the second check inside the lock creates only one
                        // instance across threads.
                        m_singletion = Activator.CreateInstance(typeof(EffectAssetMgr), true) as EffectAssetMgr;
                    }
                }
            }

            return m_singletion;
        }
    }

    public override int CacheMax
    {
        get { return 20; }
    }

    public override string FullPath
    {
        get
        {
            // Subfolder and name are appended directly to the root path with no separator added,
            // followed by the .u suffix.
            return string.Format("{0}{1}{2}.u", Common.EffectAssetHelp.AssetAbsPath, SubFolder, Name);
        }
    }

    /// <summary>
    /// 读取资源
    /// </summary>
    protected override void LoadAsync(string SubFolder, string Name)
    {
        Common.EffectAssetItem assetItem = new Common.EffectAssetItem(SubFolder, Name);
        assetItem.Load(() =>
        {            
            Payload payload;
            // The entry is looked up again because it may have been evicted while loading. If it
            // is gone, the freshly loaded item is destroyed instead of cached.
            if (assets.TryGetValue(assetItem.FullPath, out payload))
            {
                payload.Asset = assetItem;
                payload.Prefab = assetItem.Prefab;
                payload.CallBackInvoke();
            }
            else
            {
                assetItem.Destroy();
            }
        });
    }
}

public class ModelAssetMgr : BaseAssetMgr
{
    private static ModelAssetMgr m_singletion = null;
    private static object m_lockObject = new object();


    public static ModelAssetMgr Singleton
    {
        get
        {
            if (null == m_singletion)
            {
                lock (m_lockObject)
                {
                    if (null == m_singletion)
                    {
                        m_singletion = Activator.CreateInstance(typeof(ModelAssetMgr), true) as ModelAssetMgr;
                    }
                }
            }

            return m_singletion;
        }
    }

    public override int CacheMax
    {
        get { return 20; }
    }

    public override string FullPath
    {
        get
        {
            return string.Format("{0}{1}{2}.u", Common.ModelAssetHelp.AssetAbsPath, SubFolder, Name);
        }
    }

    /// <summary>
    /// 读取资源
    /// </summary>
    protected override void LoadAsync(string SubFolder, string Name)
    {
        Common.ModelAssetItem assetItem = new Common.ModelAssetItem(SubFolder, Name);
        assetItem.Load(() =>
        {
            Payload payload;
            if (assets.TryGetValue(assetItem.FullPath, out payload))
            {
                payload.Asset = assetItem;
                payload.Prefab = assetItem.Prefab;
                payload.CallBackInvoke();
            }
            else
            {
                assetItem.Destroy();
            }
        });
    }
}
