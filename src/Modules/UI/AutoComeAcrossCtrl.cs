/*
 * Moves zoomTrans around a circle of the given radius in its parent's local XY plane once per
 * frame while this object is active. Show restarts the motion from the circle's +X point and
 * activates the object. Hide only deactivates it.
 */
using UnityEngine;

namespace Modules.UI
{
    public class AutoComeAcrossCtrl : MonoBehaviour
    {
        [SerializeField]
        private float speed;
        [SerializeField]
        private float radius;

        [SerializeField]
        private Transform zoomTrans;
        [SerializeField]
        private Transform targetTrans;

        private GameObject obj;

        /// <summary>
        /// This holds elapsed seconds since Show or the last wrap, not degrees. It wraps to 0 once
        /// it reaches 360 seconds, and multiplied by speed it becomes the radian argument of Cos
        /// and Sin.
        /// </summary>
        private float angle;

        public GameObject cachedGameObject
        {
            get
            {
                if (null == obj)
                {
                    obj = gameObject;
                }
                return obj;
            }
        }

        void Update()
        {
            angle += Time.deltaTime;

            if (angle >= 360)
            {
                angle = 0;
            }

            RefreshZoomPos(angle);
        }

        private void RefreshZoomPos(float angle)
        {
            // Example: with radius 100 and speed 2, after about 0.785 s the argument is about 1.57
            // rad, which places zoomTrans near (0, 100, 0).
            float cx = radius * Mathf.Cos(angle * speed);
            float cy = radius * Mathf.Sin(angle * speed);
            zoomTrans.localPosition = new Vector3(cx, cy, 0);
        }

        public void Show()
        {
            angle = 0;
            cachedGameObject.SetActive(true);
        }

        public void Hide()
        {
            cachedGameObject.SetActive(false);
        }
    }
}
