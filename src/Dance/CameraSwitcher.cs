/*
 * Keeps a camera turned toward a target while easing its look point after the target; Init must
 * run before Update.
 */
using UnityEngine;

namespace Dance
{
    public class CameraSwitcher
    {
        public float rotationSpeed = 2f;
        private Transform target;
        private Vector3 followPoint;

        private Transform trs_Camera;

        public void Init(Transform _camera,Transform _target)
        {
            trs_Camera = _camera;
            target     = _target;
            followPoint = target.position;
        }

        public void Update()
        {
            // Frame-rate independent smoothing: num = e^(-speed*dt) is the share of the old look
            // point kept, e.g. speed 2 and dt 0.5 keep about 37%.
            float num = Mathf.Exp(-rotationSpeed * Time.deltaTime);
            followPoint = Vector3.Lerp(target.position, followPoint, num);
            trs_Camera.LookAt(followPoint);
        }



    }
}
