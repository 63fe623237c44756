/*
 * Controls the dance scene's main camera through a small state machine of FreeMove, ShowTime and
 * Stay. Init records the camera's local pose and field of view and subscribes to the showtime
 * messages. When music data is given, Init also starts a DanceTimelineLoader and enables the
 * CinemachineBrain on Camera.main. EnableCameraMove freezes or releases movement, and freezing,
 * quitting showtime and Destroy restore the recorded pose. Destroy removes the listeners, shows
 * the stage layer again and disables the brain.
 */
using UnityEngine;
using Cinemachine;
using Dance;
using Dance.MusicTool;
using UnityEngine.Rendering;
using Common;
using Common.Messenger;

namespace Dance
{
    public class DanceCameraControl
    {
        public enum eDanceCameraState
        {
            FreeMove,
            ShowTime,
            Stay,
        }

        private Transform danceSceneRoot;
        private Transform lookTarget;

        private Vector3 orignPos;
        private Vector3 orignEuler;
        private float orignFOV;

        /// <summary>
        /// Starts as FreeMove, the enum's zero value.
        /// </summary>
        public  eDanceCameraState State;
        public  Camera camera { get; private set; }

        private MusicDataAssetItem musicDataAsset;
        private DanceTimelineLoader danceTimelineLoader;
        private CinemachineBrain cinemachineBrain;

        private Transform showtimeTarget;
        private FreeCameraSwitcher showtimeSwitcher;

        public void Init(Transform _sceneRoot, Transform _lookTarget,MusicDataAssetItem _musicDataAsset = null,DanceTimelineLoader.OffsetData offset = null)
        {
            danceSceneRoot    = _sceneRoot;
            musicDataAsset    = _musicDataAsset;
            // The camera is found by the child name "Main Camera" under the scene root; if that
            // child is missing, Init throws.
            camera            = danceSceneRoot.Find("Main Camera").gameObject.GetComponent<Camera>();
            // Local values are recorded so the camera can be restored after it is reparented
            // elsewhere.
            orignPos          = camera.transform.localPosition;
            orignEuler        = camera.transform.localEulerAngles;
            orignFOV          = camera.fieldOfView;
            lookTarget        = _lookTarget;

            Messenger<Transform>.AddListener("DanceCameraShowtime", BeginShowtime);
            Messenger.AddListener("DanceCameraQuitShowtime", QuitShowtime);

            if(null != _musicDataAsset)
            {
                danceTimelineLoader = new DanceTimelineLoader();
                danceTimelineLoader.Initial(_musicDataAsset.MusicName, _lookTarget, offset);
                // The brain is looked up on Camera.main, which need not be the camera found above.
                cinemachineBrain = Camera.main.gameObject.GetComponent<CinemachineBrain>();
                if(cinemachineBrain != null)
                    cinemachineBrain.enabled = true;
            }
        }

        public void ChangeTarget(Transform _lookTarget)
        {
            if(danceTimelineLoader != null)
            {
                danceTimelineLoader.ChangeTarget(_lookTarget);
            }
        }

        public bool TimeLineFinish()
        {
            // isLoadOver is static, so this reflects the loader class; with no loader it returns
            // false regardless.
            if (danceTimelineLoader != null && DanceTimelineLoader.isLoadOver)
                return true;
            return false;
        }

        public void BeginFreeMove()
        {
            if (danceTimelineLoader != null)
            {
                danceTimelineLoader.Begin();
            }
            State = eDanceCameraState.FreeMove;
        }

        public void BeginShowtime(Transform _showtimeTarget)
        {
            // Showtime can only start from FreeMove; the message is ignored in Stay or ShowTime.
            if (State != eDanceCameraState.FreeMove)
                return;

            showtimeTarget = _showtimeTarget;
            State = eDanceCameraState.ShowTime;
        }

        public void QuitShowtime()
        {
            // Only leaves ShowTime; in other states the camera is left untouched.
            if (State != eDanceCameraState.ShowTime)
                return;

            //关闭随机环绕相机
            if (showtimeSwitcher != null)
            {
                showtimeSwitcher.DisposeCamera();
            }

            //还原相机的挂接和局部属性
            camera.transform.parent        = danceSceneRoot;
            camera.transform.localScale    = Vector3.one;
            camera.transform.localPosition = orignPos;
            camera.transform.localEulerAngles = orignEuler;

            State = eDanceCameraState.FreeMove;
        }

        public void ShowStage(bool state)
        {
            //控制场景是否显示的层
            int layer = 1 << (int)CameraLayer.Stage;
            if (state)
                camera.cullingMask |= layer;
            else
                camera.cullingMask &= ~layer;
        }

        public void EnableCameraMove(bool enable)
        {
            if (danceTimelineLoader != null)
            {
                danceTimelineLoader.EnableCameraMove(enable);
            }
            if (cinemachineBrain)
            {
                cinemachineBrain.enabled = enable;
            }

            if (enable)
            {
                // Only Stay goes back to FreeMove, so re-enabling does not resume a ShowTime.
                if (State == eDanceCameraState.Stay)
                    State = eDanceCameraState.FreeMove;
            }
            else
            {
                //方便战报截图，自由移动相机从固定的位置观察
                camera.transform.parent           = danceSceneRoot;
                camera.transform.localScale       = Vector3.one;
                camera.transform.localPosition    = orignPos;
                camera.transform.localEulerAngles = orignEuler;
                camera.fieldOfView                = orignFOV;

                // Both ShowTime and FreeMove become Stay; Stay stays Stay.
                if (State == eDanceCameraState.ShowTime)
                    State = eDanceCameraState.Stay;
                else if(State == eDanceCameraState.FreeMove)
                    State = eDanceCameraState.Stay;
            }
        }

        public void Destroy()
        {
            // Shows the stage layer again so a hidden stage is not left culled.
            ShowStage(true);

            // Removes the same method delegates Init subscribed.
            Messenger<Transform>.RemoveListener("DanceCameraShowtime", BeginShowtime);
            Messenger.RemoveListener("DanceCameraQuitShowtime", QuitShowtime);

            if (showtimeSwitcher != null)
            {
                showtimeSwitcher.DisposeCamera();
            }

            camera.transform.parent           = danceSceneRoot;
            camera.transform.localScale       = Vector3.one;
            camera.transform.localPosition    = orignPos;
            camera.transform.localEulerAngles = orignEuler;
            camera.fieldOfView                = orignFOV;

            if (cinemachineBrain != null)
                cinemachineBrain.enabled = false;

            if (danceTimelineLoader != null)
                danceTimelineLoader.Clear();
        }
    }


}
