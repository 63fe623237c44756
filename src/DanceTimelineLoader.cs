/*
 * Loads a dance camera timeline and the virtual camera prefabs that its Cinemachine clips name,
 * then binds those cameras to a follow target. Initial starts the timeline asset load, and its
 * callback, LoadPlayableAssetHandle, puts the asset on the main camera's PlayableDirector. That
 * callback then collects every CinemachineTrack, counts their clips and loads one camera prefab
 * per clip. When the last camera load brings loadCameraCount up to totalCameraCount,
 * LoadCinemachineComplete runs. ChangeTarget and ResetOffset look clips up in cameraDic by display
 * name, so they need that loading to have finished; Clear releases everything before the next
 * Initial.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;
using UnityEngine.Playables;
using Cinemachine;
using UnityEngine.Timeline;
using Cinemachine.Timeline;
using JallaRa.Network.Utility;

public partial class DanceTimelineLoader
{

    public class OffsetData
    {
        public Vector3 offsetV3;
        public float angle;
        public Vector3 targetPos;
        
    }

    /// <summary>
    /// Static, so every loader shares it; Initial resets it to false at the start of each load.
    /// </summary>
    public static bool isLoadOver;

    /// <summary>
    /// Loaded camera prefabs keyed by clip display name. ResetOffset and ChangeTarget index it
    /// directly, so a clip whose camera has not loaded yet throws there.
    /// </summary>
    private Dictionary<string, GameObject> cameraDic = new Dictionary<string, GameObject>();

    // Clip names whose virtual camera already carries the view offset.
    private Dictionary<string, string> offsetAppliedDic = new Dictionary<string, string>();

    private List<CinemachineTrack> cinemachineTrackList = new List<CinemachineTrack>();
    private List<CinemachineAssetItem> cinemachineAssetItemList = new List<CinemachineAssetItem>();
    /// <summary>
    /// Runs as the playable asset's load callback. It reuses the main camera's PlayableDirector or
    /// adds one, then keeps only the timeline outputs whose source is a CinemachineTrack.
    /// </summary>
    private void LoadPlayableAssetHandle()
    {
        this.playableDirector = Camera.main.GetComponent<PlayableDirector>();
        if (this.playableDirector == null)
        {
            this.playableDirector = Camera.main.gameObject.AddComponent<PlayableDirector>();
        }
        this.playableDirector.playableAsset = playableAssetItem.playableAsset;
        this.totalCameraCount = 0;
        this.loadCameraCount = 0;
        cinemachineTrackList.Clear();
        foreach (PlayableBinding output in playableDirector.playableAsset.outputs)
        {
            CinemachineTrack cinemachine = output.sourceObject as CinemachineTrack;
            if (cinemachine != null)
            {
                cinemachineTrackList.Add(cinemachine);
            }
        }

        cinemachineAssetItemList.Clear();
        // All clips are counted before any camera load starts, so the completion check compares
        // against the full total even if a load finishes immediately. With zero clips no load
        // starts, and LoadCinemachineComplete is not reached from here.
        foreach (CinemachineTrack cinemachineTrack in cinemachineTrackList)
        {
            foreach (TimelineClip timelineClip in cinemachineTrack.GetClips())
            {
                this.totalCameraCount++;
            }
        }

        foreach (CinemachineTrack cinemachineTrack in cinemachineTrackList)
        {
            foreach (TimelineClip timelineClip in cinemachineTrack.GetClips())
            {

                // One asset item per clip, named after the clip and loaded from musicName's
                // folder; the items are kept so that Clear can destroy them.
                CinemachineAssetItem _cai = new CinemachineAssetItem(CinemachineAssetHelp.SubFolder_camera, timelineClip.displayName);
                cinemachineAssetItemList.Add(_cai);
                _cai.SetParentFolder(this.musicName).Load(() =>
                {
                    this.loadCameraCount++;
                    // Two clips with the same name still count twice toward the total, but only
                    // the first prefab is stored.
                    if (!this.cameraDic.ContainsKey(_cai.Name))
                    {
                        this.cameraDic.Add(_cai.Name, _cai.prefab);
                    }
                    if (this.loadCameraCount == this.totalCameraCount)
                    {
                        LoadCinemachineComplete();
                    }
                });





            }
        }
    }
    
    /// <summary>
    /// Rotates the stored view offset around the target. It returns when there is no offset data or
    /// the angle is 0, and otherwise acts only on the first clip named cmvcam1, in any letter case.
    /// Example: target at the origin, camera at (0,0,5), offset zero, angle 90: the vector (0,0,5)
    /// turns about world up to (5,0,0), so offsetV3 becomes (5,0,-5).
    /// </summary>
    private void ResetOffset()
    {
        if (offsetData == null || offsetData.angle == 0)
        {
            return;
        }
        foreach (CinemachineTrack cinemachineTrack in cinemachineTrackList)
        {
            foreach (TimelineClip timelineClip in cinemachineTrack.GetClips())
            {
                var activeAsset = timelineClip.asset;
                var cinemachineVirtualCamera = cameraDic[timelineClip.displayName].GetComponent<CinemachineVirtualCamera>();
                if (timelineClip.displayName.ToLowerInvariant() == "cmvcam1")
                {
                    var cm = offsetData.offsetV3 + cinemachineVirtualCamera.transform.position - offsetData.targetPos;
                    var cmrotate = Quaternion.AngleAxis(offsetData.angle, Vector3.up) * cm;
                    offsetData.offsetV3 = cmrotate + offsetData.targetPos - cinemachineVirtualCamera.transform.position;
                    Camera.main.transform.LookAt(offsetData.targetPos+new Vector3(0,0.8f,0));
                    return;
                }


            }
        }
    }

    /// <summary>
    /// A call with the same target returns before anything changes, so repeating it cannot shift
    /// any camera.
    /// </summary>
    public void ChangeTarget(Transform _target)
    {
        if (this.target==_target)
        {
            return;
        }

        this.target = _target;
        foreach (CinemachineTrack cinemachineTrack in cinemachineTrackList)
        {
            foreach (TimelineClip timelineClip in cinemachineTrack.GetClips())
            {

                var cinemachineVirtualCamera = cameraDic[timelineClip.displayName].GetComponent<CinemachineVirtualCamera>();
                
                cinemachineVirtualCamera.Follow = this.target;
                //视角偏移标记的相机会进行偏移
                if (offsetData!=null &&!offsetAppliedDic.ContainsKey(timelineClip.displayName))
                {
                    // offsetAppliedDic works as a set, so each clip's camera is shifted by
                    // offsetV3 only once. A later change to offsetV3, such as by ResetOffset, only
                    // reaches cameras that have not been shifted yet.
                    offsetAppliedDic.Add(timelineClip.displayName,null);
                    cinemachineVirtualCamera.transform.position += offsetData.offsetV3;
                }
                
                
                var vd = cameraDic[timelineClip.displayName].GetComponent<VirtualCameraData>();
                if (vd != null)
                {
                    // The VirtualCameraData path is resolved under the new target; if it is not
                    // found, LookAt keeps its previous value.
                    var lookat = this.target.Find(vd.lookatTarget);
                    if (lookat != null)
                    {
                        cinemachineVirtualCamera.LookAt = lookat;
                    }
                }
            }
        }
    }

    public void Begin()
    {
        this.playableDirector.Play();
    }

    public void EnableCameraMove(bool _data)
    {
        // Passing false solos firstCamra on every CinemachineBrain, which pins the view to it;
        // passing true clears the solo camera.
        CinemachineBrain.SoloCamera = _data ? null : this.firstCamra;
    }
    public void Clear()
    {
        // Expects Initial to have run since the last Clear, because playableAssetItem is destroyed
        // without a check. Clearing offsetAppliedDic lets the next load shift its new cameras
        // again.
        this.playableAssetItem.Destroy();
        playableAssetItem = null;
        playableDirector = null;
        this.cameraDic.Clear();
        this.offsetAppliedDic.Clear();
         this.cinemachineTrackList.Clear(); 
         cinemachineBrain = null;
        CinemachineBrain.SoloCamera = null;
        foreach (var _cai in cinemachineAssetItemList)
        {
            _cai.Destroy();
        }
        cinemachineAssetItemList.Clear();
        //卸载所有没用的资源
        CSingleton<UYooAsset.YooAssetMgr>.Singleton.UnloadAllAssets(UYooAsset.PackageType.DYNAMICASSET);
    }

    private PlayableAssetItem playableAssetItem;

    private  PlayableDirector playableDirector;

    private int totalCameraCount;

    private int loadCameraCount;

    private Transform target;

    private OffsetData offsetData;

    private string musicName;

    private CinemachineBrain cinemachineBrain;

    private CinemachineVirtualCamera firstCamra;

    public void Initial(string _name, Transform _target,OffsetData offset)
    {
        DanceTimelineLoader.isLoadOver = false;
        this.target = _target;
        
        this.offsetData = offset;
        this.musicName = _name;
        this.cinemachineBrain = Camera.main.GetComponent<CinemachineBrain>();
        this.playableAssetItem = new PlayableAssetItem(PlayableAssetHelp.SubFolder_camera, _name);
        this.playableAssetItem.Load(this.LoadPlayableAssetHandle);
        // musicName first holds the given name and is then replaced by the item's Name after Load
        // starts; camera prefabs load from whatever musicName holds when the load callback runs.
        this.musicName = this.playableAssetItem.Name;
    }
}
