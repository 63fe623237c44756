/*
 * Forwards the touch callbacks of a UI object to a target GameObject. Each OnFinger method sends
 * the touched object to the method named FuncName, but only when its name matches the chosen
 * trigger. All other callbacks are ignored.
 */
using UnityEngine;

namespace Node
{
    /// <summary>
    /// 处理界面UI点击事件
    /// </summary>
    public class EditorButtonMessage : MonoBehaviour
    {
        public enum Trigger
        {
            OnFingerClick,//手指点击
            OnFingerPress,//手指按下不抬起
            OnFingerRelease,//手指松开
            OnFingerTouch,//手指触摸（直接按下）
            OnFingerSwipe,//手指划动
            OnFingerDrag,//手指拖拽
        }

        [SerializeField] private GameObject target;         //事件由谁执行（该面板下的唯一脚本）
        [SerializeField] private string FuncName = null;    //接收方法名
        [SerializeField] private string GameEventName = null;
        [SerializeField] private Trigger trigger;

        /// <summary>
        /// Every BoxCollider on this object is made solid, not a trigger, so it can be hit by
        /// raycasts or physics contacts.
        /// </summary>
        private void Awake()
        {
            BoxCollider[] boxs = this.transform.GetComponents<BoxCollider>();
            foreach (BoxCollider box in boxs)
            {
                box.isTrigger = false;
            }
        }

        /// <summary>
        /// A null or empty FuncName sends nothing. The touched GameObject is passed as the message
        /// argument.
        /// </summary>
        void SendData(GameObject go)
        {
            //向某个物体发送消息
            if (!string.IsNullOrEmpty(FuncName))
            {
                // DontRequireReceiver means no error is raised if no component on target has a
                // method named FuncName.
                target.SendMessage(FuncName, go,
                    SendMessageOptions.DontRequireReceiver);
            }
        }

        /// <summary>
        /// OnFingerClick, OnFingerTouch, OnFingerRelease and OnFingerPress each forward only when
        /// trigger equals their own enum value, so one instance reacts to exactly one kind of
        /// touch.
        /// </summary>
        private void OnFingerClick(GameObject go)
        {
            if (trigger != Trigger.OnFingerClick)
            {
                return;
            }
            SendData(go);
        }

        private void OnFingerTouch(GameObject go)
        {
            if (trigger != Trigger.OnFingerTouch)
            {
                return;
            }
            SendData(go);
        }

        private void OnFingerRelease(GameObject go)
        {
            if (trigger != Trigger.OnFingerRelease)
            {
                return;
            }
            SendData(go);
        }

        private void OnFingerPress(GameObject go)
        {
            if (trigger != Trigger.OnFingerPress)
            {
                return;
            }
            SendData(go);
        }
    }
}
