/*
 * Turns a press-and-release gesture into one of four static slide events. OnPress stores the
 * pointer position on press and again on release, then EventHandle compares the two. The static
 * slideDir chooses which axis is checked, and it is shared by every instance. A move no longer
 * than limitRange on that axis raises nothing. When slideDir is None, no event is raised at all.
 */
using UnityEngine;

namespace Modules.UI
{
    public enum eSlideInPage
    {
        None = 0,
        Vertical = 1,
        Horizontal = 2,
    }
    public class SlideInPage : MonoBehaviour
    {
        public delegate void SlideUpHandle();
        public delegate void SlideDownHandle();
        public delegate void SlideLeftHandle();
        public delegate void SlideRightHandle();

        public static eSlideInPage slideDir;

        public static event SlideUpHandle EvSlideUp;
        public static event SlideDownHandle EvSlideDown;
        public static event SlideLeftHandle EvSlideLeft;
        public static event SlideRightHandle EvSlideRight;

        /// <summary>
        /// Minimum travel in screen pixels, on the chosen axis, for a release to count as a slide.
        /// </summary>
        float limitRange = 30f;
        Vector3 startPos = Vector3.zero;
        Vector3 endPos = Vector3.zero;
        Vector3 offsetVec3 = Vector3.zero;


        /// <summary>
        /// This reads Input.touches[0], or the mouse position when there is no active touch.
        /// </summary>
        private void OnPress(bool isDown)
        {
            if (isDown == true)
            {
                //按下处理页的动画
                startPos = Input.touchCount > 0 ? (Vector3)Input.touches[0].position : Input.mousePosition;
            }
            else
            {
                //松手处理动画
                endPos = Input.touchCount > 0 ? (Vector3)Input.touches[0].position : Input.mousePosition;
                EventHandle();
            }
        }


        private void EventHandle()
        {
            // Only one axis is read. For example, with Horizontal, a press at x=100 and a release
            // at x=140 gives 40, which is more than 30, so EvSlideRight fires. A release at x=120
            // gives 20 and raises nothing. Any vertical movement in the same gesture is ignored.
            offsetVec3 = endPos - startPos;
            if (slideDir == eSlideInPage.Horizontal)
            {
                if (Mathf.Abs(offsetVec3.x) > limitRange)
                {
                    if (offsetVec3.x > 0)
                    {
                        EvSlideRight();
                    }
                    else if (offsetVec3.x < 0)
                    {
                        EvSlideLeft();
                    }
                }
            }
            else if (slideDir == eSlideInPage.Vertical)
            {
                if (Mathf.Abs(offsetVec3.y) > limitRange)
                {
                    if (offsetVec3.y > 0)
                    {
                        EvSlideUp();
                    }
                    else if (offsetVec3.y < 0)
                    {
                        EvSlideDown();
                    }
                }
            }
        }
    }
}
