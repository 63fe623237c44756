/*
 * Provides a timed tap overlay used during a spirit fight. StartShow activates it with a duration
 * and two callbacks, and FixedUpdate counts that duration down and hides the object at zero.
 * UIContinuousClick on the box feeds input: a tap calls clickAct at most once per clickCD seconds.
 * While the box is held, repeated click events fire longTouchAct(true) once, and releasing fires
 * longTouchAct(false). Starting and closing send the auto-speed window a depth value through
 * Messenger.
 */
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa;

namespace Modules.UI
{
    public class UI_Spirit_Fight_ShowTime : MonoBehaviour
    {
        [SerializeField]
        private UIPanel panel;
        [SerializeField]
        private UISlider m_SliderCD;
        [SerializeField]
        private GameObject m_BoxColl;

        [SerializeField]
        private UISpiritTextureCtrl m_SpiritTexCtrl;

        /// <summary>
        /// clickCD is the minimum number of seconds between two handled taps, and pressCD is the
        /// gap needed before a held press counts as a long touch.
        /// </summary>
        const float clickCD = 0.05f;
        const float pressCD = 0.1f;

        bool beginCD = false;
        float leftCDTime = 0.0f;
        /// <summary>
        /// preTime is shared by taps and long touches, so either kind of input resets the other's
        /// cooldown.
        /// </summary>
        float preTime = 0.0f;

        System.Action clickAct;
        System.Action<bool> longTouchAct;

        bool isPress = false;
        bool isLongTouck = false;

        GameObject spiritCamera;
        UISpirit spirit;

        /// <summary>
        /// StartShow resets the long-touch flag but not isPress or preTime, and it stores the
        /// callbacks that the input handlers invoke.
        /// </summary>
        public void StartShow(float time, System.Action clickAct, System.Action<bool> longTouchAct)
        {
            gameObject.SetActive(true);
            beginCD = true;
            leftCDTime = time;
            isLongTouck = false;
            this.clickAct = clickAct;
            this.longTouchAct = longTouchAct;
            // Sends this panel's depth plus one to the listener of "Str_SpriteShowAutoSpeedWnd".
            Messenger<int>.Broadcast("Str_SpriteShowAutoSpeedWnd", panel.depth + 1);
        }

        void Start()
        {
            UIContinuousClick.Get(m_BoxColl).onClick = OnClickBox;
            UIContinuousClick.Get(m_BoxColl).onPress = OnPressBox;
        }

        /// <summary>
        /// Destroys the UI spirit by its number and clears the reference; it does nothing when no
        /// spirit is set.
        /// </summary>
        void DestoryModelAndCamera()
        {
            if (m_SpiritTexCtrl.TargetSpirit != null)
            {
                AppInterface.GUIModule.DestroyUISpirit(m_SpiritTexCtrl.TargetSpirit.number);
                m_SpiritTexCtrl.TargetSpirit = null;
            }
        }

        void OnDestroy()
        {
            DestoryModelAndCamera();
        }

        void FixedUpdate()
        {
            if (beginCD)
            {
                // Time is counted in fixed steps. For example, a 3 s duration at a 0.02 s step
                // ends after 150 steps. Reaching zero only deactivates the object and does not go
                // through Close, so no broadcast is sent.
                leftCDTime -= Time.fixedDeltaTime;
                m_SliderCD.value = leftCDTime * pressCD;

                if (leftCDTime <= 0.0f)
                {
                    beginCD = false;
                    gameObject.SetActive(false);
                }
            }
        }

        void OnClickBox()
        {
            // While the box is held, the first click event at least 0.1 s after preTime fires
            // longTouchAct(true). Later events only move preTime forward, because isLongTouck is
            // already true.
            if (isPress)
            {
                if (Time.time - preTime >= pressCD)
                {
                    preTime = Time.time;
                    if (!isLongTouck)
                    {
                        isLongTouck = true;
                        longTouchAct.Invoke(isLongTouck);
                    }
                }
            }
            else
            {
                if (Time.time - preTime >= clickCD)
                {
                    preTime = Time.time;
                    clickAct.Invoke();
                }
            }
        }

        void OnPressBox(bool state)
        {
            isPress = state;
            // A release ends a long touch only if one actually began.
            if (!isPress && isLongTouck)
            {
                isLongTouck = false;
                longTouchAct.Invoke(isLongTouck);
            }
        }

        public void Close()
        {
            // Close sends the fixed value 2, not a depth derived from the panel.
            Messenger<int>.Broadcast("Str_SpriteShowAutoSpeedWnd", 2);

            gameObject.SetActive(false);
        }
    }
}
