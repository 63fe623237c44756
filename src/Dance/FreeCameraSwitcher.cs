/*
 * Moves a stage camera between the child transforms of its own GameObject and keeps it aimed one
 * unit above a target every frame. Init collects the children and adds an animation event at the
 * clip's end. Each time the clip reaches that event, onAnimEnd reparents the camera to another
 * random point. ResetCamera starts the animation with a camera, and DisposeCamera clears the
 * camera and stops the animation.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dance
{
    public class FreeCameraSwitcher : MonoBehaviour
    {
        List<Transform> cameraPoints = new List<Transform>();
        GameObject stageCamera;
        Transform lookTarget;
        Animation cameraAnim;
        AnimationClip animClip;
        int pointIndex;
        Vector3 lookforward;

        void LateUpdate()
        {
            if(stageCamera != null && lookTarget != null)
            {
                // Runs in LateUpdate so the aim follows positions already moved this frame.
                lookforward = (lookTarget.position + Vector3.up) - stageCamera.transform.position;
                stageCamera.transform.rotation = Quaternion.LookRotation(lookforward);
            }
        }

        public void Init(GameObject _camera,Transform _target)
        {
            stageCamera = _camera;
            lookTarget  = _target;
            pointIndex  = -1;
            foreach (Transform child in transform)
            {
                cameraPoints.Add(child);
            }

            cameraAnim = gameObject.GetComponent<Animation>();
            animClip   = cameraAnim.clip;
            AnimationEvent evt = new UnityEngine.AnimationEvent();
            // The event fires at the clip's end, and its functionName must match the onAnimEnd
            // method below.
            evt.time = animClip.length;
            evt.functionName = "onAnimEnd";
            animClip.AddEvent(evt);
        }

        public void ResetCamera(GameObject _camera)
        {
            stageCamera = _camera;
            cameraAnim.Play();
        }

        public void DisposeCamera()
        {
            stageCamera = null;
            cameraAnim.Stop();
        }

        private void onAnimEnd(AnimationEvent evt)
        {
            changePoint();
        }

        public void changePoint()
        {
            // Int Random.Range excludes its maximum, giving 0..Count-2, and skipping past the
            // current index means the previous point is never picked again. E.g. with 4 points and
            // pointIndex 1, a draw of 0 stays 0 and draws of 1 or 2 become 2 or 3. On the first
            // call pointIndex is -1, so every draw is incremented.
            int num = Random.Range(0, cameraPoints.Count - 1);
            if (num >= pointIndex)
            {
                num++;
            }
            pointIndex = num;
            // This local hides the component's own transform.
            Transform transform = cameraPoints[pointIndex];
            stageCamera.transform.parent        = transform;
            // Only position is reset; rotation is set each frame by LateUpdate.
            stageCamera.transform.localPosition = Vector3.zero;
        }
    }
}
