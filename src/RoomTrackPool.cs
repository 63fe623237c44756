/*
 * Pools track effect objects per equipment id under one "PlayerTrackPool" node. initTrackPool
 * builds the dictionaries and node on its first call and empties the pool on later calls. On the
 * first request for an id, GetOneTrack creates a group node and queue and starts loading the model
 * that the equip config names. Requests that come in during that load are parked in trackWaiting.
 * Once the model has loaded, GetOneTrack hands out a queued instance whose particles have stopped
 * or a new copy. BackOneTrack requeues instances, and ClearPool destroys the group nodes and
 * prototypes.
 */
using System;
using System.Collections.Generic;
using ClientData;
using Common;
using UnityEngine;
using UnityEngine.Profiling;
using JallaRa.Network.Utility;

public class RoomTrackPool: CSingleton<RoomTrackPool>
{
    /// <summary>
    /// 轨迹基础结点
    /// </summary>
    private GameObject baseNode;

    /// <summary>
    /// 缓存池
    /// </summary>
    private Dictionary<uint, GameObject> trackPool;
    
    /// <summary>
    /// 缓存池
    /// </summary>
    private Dictionary<uint, Queue<TrackPool_Adapter>> trackTypePool;
    
    /// <summary>
    /// 对应类型原型
    /// </summary>
    private Dictionary<uint, ModelAssetItem> trackProto;

    /// <summary>
    /// Requests that arrived while the prototype of an id was still loading
    /// </summary>
    private Dictionary<uint, List<Action<TrackPool_Adapter>>> trackWaiting;


    /// <summary>
    /// 轨迹初始化
    /// </summary>
    /// <param name="parent"></param>
    public void initTrackPool(Transform parent, Action callback = null)
    {
        // Must run before any other method, since the dictionaries are only created here. The
        // callback runs at once in both branches.
        if (this.baseNode == null)
        {
            this.trackPool = new Dictionary<uint, GameObject>();
            this.trackTypePool = new Dictionary<uint, Queue<TrackPool_Adapter>>();
            this.trackProto = new Dictionary<uint, ModelAssetItem>();
            this.trackWaiting = new Dictionary<uint, List<Action<TrackPool_Adapter>>>();

            this.baseNode = new GameObject();
            this.baseNode.name = "PlayerTrackPool";
            this.baseNode.transform.parent = parent;
            this.baseNode.transform.position = Vector3.zero;
        }
        else
        {
            this.ClearPool();
        }

        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// 对外获得一个指定类型的
    /// </summary>
    /// <param name="id"></param>
    public void GetOneTrack(uint id, Action<TrackPool_Adapter> call)
    {
        TrackPool_Adapter adapter;
        if (this.trackPool.ContainsKey(id))
        {
            List<Action<TrackPool_Adapter>> waiting;
            if (this.trackWaiting.TryGetValue(id, out waiting))
            {
                waiting.Add(call);
                return;
            }
            // Only the head of the queue is checked. If its particles still play, a new copy is
            // made and the busy one stays queued, even when instances behind it are idle. Each
            // track prefab needs a ParticleSystem in its hierarchy for this check.
            if (this.trackTypePool[id].Count > 0)
            {
                if (trackTypePool[id].Peek().obj.GetComponentInChildren<ParticleSystem>().isPlaying == false)
                {
                    adapter = trackTypePool[id].Dequeue();
                }
                else
                {
                    adapter = copyOne(id);
                }
            }
            else
            {
                adapter = copyOne(id);
            }
            call(adapter);
        }
        else
        {
            // The group node and queue are registered before the prototype finishes loading. A
            // second request arriving during the load therefore takes the first branch and waits
            // until the prototype has loaded.
            GameObject track = new GameObject();
            track.name = "Track_" + id.ToString();
            track.transform.parent = this.baseNode.transform;
            track.transform.localPosition = Vector3.zero;
            this.trackPool.Add(id, track);
            Queue<TrackPool_Adapter> queue = new Queue<TrackPool_Adapter>();
            this.trackTypePool.Add(id, queue);
            // The equip config entry for the id supplies the model name that selects the prefab.
            ModelAssetItem item = new ModelAssetItem(ModelAssetHelp.SubFolder_Equip, Config_t_equip.Singleton.GetConfig(id).f_Model);
            this.trackProto.Add(id, item);
            List<Action<TrackPool_Adapter>> pending = new List<Action<TrackPool_Adapter>>();
            this.trackWaiting[id] = pending;
            item.Load(() =>
            {
                List<Action<TrackPool_Adapter>> current;
                // The identity check keeps a newer waiting list from being removed by an older
                // load. That newer list exists when the id is requested again after ClearPool.
                if (this.trackWaiting.TryGetValue(id, out current) && current == pending)
                {
                    this.trackWaiting.Remove(id);
                }
                // The first caller is served before the waiters, and each waiter gets its own
                // fresh copy, never a pooled one.
                adapter = copyOne(id);
                call(adapter);
                foreach (var waiter in pending)
                {
                    waiter(copyOne(id));
                }
            });
        }
    }


    public void BackOneTrack(uint id, TrackPool_Adapter obj)
    {
        if (this.trackTypePool.ContainsKey(id))
        {
            this.trackTypePool[id].Enqueue(obj);
        }
        else
        {
            // An id with no queue, such as one returned after ClearPool, has its instance
            // destroyed.
            obj.Destory();
        }
    }
    /// <summary>
    /// 从原型拷贝出来一个
    /// </summary>
    /// <param name="itemid"></param>
    /// <returns></returns>
    [Obsolete]
    private TrackPool_Adapter copyOne(uint itemid)
    {
        TrackPool_Adapter obj = new TrackPool_Adapter();
        obj.obj = UnityEngine.GameObject.Instantiate(this.trackProto[itemid].Prefab) as GameObject;
        obj.obj.transform.parent = this.trackPool[itemid].transform;
        //设置成不碰撞的，防止挡镜头
        int _layer = (int)CameraLayer.Character;
        // Children are relayered only when the root differs; if the root is already on the
        // Character layer, its children keep their own layers.
        if (obj.obj.layer != _layer)
        {
            obj.obj.layer = _layer;
            Transform[] _allchild = obj.obj.GetComponentsInChildren<Transform>();
            foreach (var _child in _allchild)
            {
                _child.gameObject.layer = _layer;
            }
        }
        return obj;
    }


    /// <summary>
    /// 回收池清理
    /// </summary>
    public void ClearPool()
    {
        // Destroying a group node also destroys every instance still parented under it, whether
        // pooled or handed out. The dictionaries are then emptied, so the next request reloads the
        // prototype.
        var enumerator = this.trackPool.GetEnumerator();
        while (enumerator.MoveNext())
        {
            GameObject.Destroy(enumerator.Current.Value);
        }

        foreach (var kv in this.trackProto)
        {
            kv.Value.Destroy();
        }

        this.trackPool.Clear();
        this.trackTypePool.Clear();
        this.trackProto.Clear();
    }

    public void ClearPoolByRoomCheck()
    {
        // Only Normal and Unknown room types clear the pool; other room types keep it.
        if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.Normal||CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.Unknown)
        {
            this.ClearPool();
        }
    }
}
