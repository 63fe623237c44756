using UnityEngine;

namespace Node
{
    public class FingetTouchBehaviour : MonoBehaviour
    {
        void OnEnable()
        {
            // The handlers are static delegates. Every subscribe here has a matching unsubscribe
            // in OnDisable, so a destroyed object is never called.
            FingerTouch.OnSinglSwipe += OnSingleMove;
            FingerTouch.OnMulTouch += OnMiltiMove;
            FingerTouch.OnSingleTouch += OnSingleTouch;
            FingerTouch.OnOneTouchEnd += OnOneTouchEnd;
            FingerTouch.OnSinglePress += OnOneTouchPress;
            FingerTouch.OnSingleClick += OnSingleClick;
            // Enable runs after subscribing, so subclasses can react to gestures from this point
            // on.
            Enable();
        }

        protected virtual void Enable() { }

        void OnDisable()
        {
            FingerTouch.OnSinglSwipe -= OnSingleMove;
            FingerTouch.OnMulTouch -= OnMiltiMove;
            FingerTouch.OnSingleTouch -= OnSingleTouch;
            FingerTouch.OnOneTouchEnd -= OnOneTouchEnd;
            FingerTouch.OnSinglePress -= OnOneTouchPress;
            FingerTouch.OnSingleClick -= OnSingleClick;

            // Disable runs after unsubscribing, so subclass cleanup is not followed by further
            // gesture calls.
            Disable();
        }
        protected virtual void Disable() { }

        /// <summary>
        /// 单指触摸屏幕
        /// </summary>
        /// <param name="gesture"></param>
        protected virtual void OnOneTouchPress(Gesture gesture) { }

        /// <summary>
        /// 单指移动
        /// </summary>
        /// <param name="gesture"></param>
        protected virtual void OnSingleMove(Gesture gesture) { }

        /// <summary>
        /// 多只指移动
        /// </summary>
        /// <param name="gesture"></param>
        /// 获取第一只手指的位置：
        /// Vector3 position = Input.GetTouch(0).position;
        /// Vector3 position = gesture.gesture1.position;
        /// 获取第二只手指的位置，index改为1
        /// 
        /// 获取手指移动的速度
        /// Vector3 delta = Input.GetTouch(0).deltaPosition;
        /// gesture.deltaPosition
        protected virtual void OnMiltiMove(DoubleGesture gesture) { }

        /// <summary>
        /// 单指点击
        /// </summary>
        /// <param name="gesture"></param>
        /// 获取手指位置：
        /// Vector3 position = Input.GetTouch(0).position;
        protected virtual void OnSingleTouch(Gesture gesture) { }
        
        protected virtual void OnSingleClick(Gesture gesture) { }

        /// <summary>
        /// 单指触摸解除
        /// </summary>
        /// <param name="gesture"></param>
        protected virtual void OnOneTouchEnd(Gesture gesture) { }
    }
}
