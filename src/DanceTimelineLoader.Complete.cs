using System.Collections.Generic;
using UnityEngine;
using Cinemachine;
using UnityEngine.Timeline;
using Cinemachine.Timeline;

public partial class DanceTimelineLoader
{
    /// <summary>
    /// Runs once every virtual-camera prefab of the timeline has loaded: each camera is placed in
    /// the scene (cameraDic then holds the scene cameras), the Cinemachine tracks drive the main
    /// camera's brain, the view offset is applied, the cameras follow the dance target, and the
    /// first clip's camera is kept for EnableCameraMove. isLoadOver tells the dance that the
    /// timeline can begin.
    /// </summary>
    private void LoadCinemachineComplete()
    {
        foreach (string name in new List<string>(this.cameraDic.Keys))
        {
            GameObject prefab = this.cameraDic[name];
            if (prefab == null)
            {
                continue;
            }
            GameObject camera = Object.Instantiate(prefab);
            camera.name = name;
            this.cameraDic[name] = camera;
        }

        this.firstCamra = null;
        foreach (CinemachineTrack cinemachineTrack in this.cinemachineTrackList)
        {
            this.playableDirector.SetGenericBinding(cinemachineTrack, this.cinemachineBrain);
            if (this.firstCamra == null)
            {
                foreach (TimelineClip timelineClip in cinemachineTrack.GetClips())
                {
                    this.firstCamra = this.cameraDic[timelineClip.displayName].GetComponent<CinemachineVirtualCamera>();
                    break;
                }
            }
        }

        ResetOffset();

        // ChangeTarget skips a target it already has, so the target set by Initial is handed
        // over again from empty.
        Transform followTarget = this.target;
        this.target = null;
        ChangeTarget(followTarget);

        DanceTimelineLoader.isLoadOver = true;
    }
}
