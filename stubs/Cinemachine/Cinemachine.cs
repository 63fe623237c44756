// Stands in for Cinemachine (Cinemachine, Cinemachine.Timeline): the brain, virtual cameras and the timeline track; they store their settings and move no camera.
using UnityEngine;

namespace Cinemachine
{
    public interface ICinemachineCamera
    {
        Transform Follow { get; set; }
        Transform LookAt { get; set; }
    }

    public class CinemachineBrain : MonoBehaviour
    {
        /// <summary>The camera that overrides all others while set.</summary>
        public static ICinemachineCamera SoloCamera { get; set; }
    }

    public class CinemachineVirtualCamera : MonoBehaviour, ICinemachineCamera
    {
        public Transform Follow { get; set; }
        public Transform LookAt { get; set; }
    }
}

namespace Cinemachine.Timeline
{
    public class CinemachineTrack : UnityEngine.Timeline.TrackAsset { }
}
