/*
 * Plays a one-shot lock animation by stepping a texture's UV rect. Init reacts only when its index
 * equals typeIndex, and then it shows the lock and opens a window of duration seconds. Update
 * advances a frame every frequency seconds within that window, then resets the UV and hides the
 * object 0.2 seconds later.
 */
using UnityEngine;

namespace Modules.UI
{
   public class Q_MarkCtrl : MonoBehaviour
    {
        [SerializeField]
        UITexture qMarkTex;
        [SerializeField]
        int typeIndex;//锁对应的类型

        float duration = 2f;
        float frequency = 0.02f;
        float elapseTime, startTime, endTime, timeCount;

        int index = 0;
        bool isEndQMarkAni = true;

        GameObject mObj;

        void Update()
        {
            if(isEndQMarkAni)
            {
                return;
            }
            elapseTime += Time.deltaTime;
            timeCount += Time.deltaTime;
            if (elapseTime >= startTime && elapseTime <= endTime)
            {
                if (timeCount >= frequency)
                {
                    timeCount = 0;
                    index += 1;
                    // Each frame moves the UV origin up by 0.2, so frame 1 starts at y 0.2 and
                    // frame 2 at y 0.4.
                    qMarkTex.uvRect = new Rect(new Vector2(0, index * 0.2F), new Vector2(1, 1));
                }
            }
            else
            {
                isEndQMarkAni = true;
                qMarkTex.uvRect = new Rect(new Vector2(0, 0 * 0.2F), new Vector2(1, 1));//结束时，锁重置对应的UVRect和隐藏gameobject
                Invoke("BroadcastMessage", 0.2F);
            }
        }

        public GameObject CacheGameObject
        {
            get
            {
                if (null == mObj)
                {
                    mObj = gameObject;
                }
                return mObj;
            }
        }

        public void Init(int _index)
        {
            if (typeIndex == _index)
            {
                CacheGameObject.SetActive(true);
                isEndQMarkAni = false;
                // The window starts at duration times (typeIndex - 1), and elapseTime starts at
                // the same value, so each lock plays for duration seconds after Init. With
                // typeIndex 3 the window is 4 to 6 and elapseTime starts at 4.
                startTime = duration * (typeIndex - 1);
                endTime = startTime + duration;
                index = 0;
                elapseTime = startTime;
                timeCount = 0;
            }
        }
        
        /// <summary>
        /// 隐藏锁
        /// </summary>
        void BroadcastMessage()
        {
            CacheGameObject.SetActive(false);
        }
        public void Hide()
        {
            CacheGameObject.SetActive(false);
        }

        
    }
}
