/*
 * A reference-counted wait indicator driven by messenger events. ShowMsgWait with true adds one,
 * with false removes one, and the spinner root hides when the count reaches zero. If the count
 * stays above zero for 45 seconds, Update hides the spinner and calls GUIModule.BackToLogin.
 * HideMsgWaitImmediate drops the count to zero at once. A separate empty mask runs an action
 * supplied by the caller when m_BoxEmpty is clicked.
 */
using Common;
using Common.Messenger;
using System;
using UnityEngine;

namespace Modules.UI
{
    public class UI_MsgWaitWnd : MonoBehaviour
    {
        const float AutoBreakTime = 45f;

        [SerializeField]
        private GameObject m_ObjRoot = null;

        [SerializeField]
        private UISprite m_TweenSprite = null;

        [SerializeField]
        private GameObject m_EmptyMask = null;

        [SerializeField]
        private GameObject m_BoxEmpty = null;

        [SerializeField]
        private Transform m_Wait = null;

        [SerializeField]
        private UILabel m_Content = null;

        [SerializeField]
        private float m_Speed = 6f;

        private int m_Count = 0;

        private float m_timer = AutoBreakTime;

        /// <summary>
        /// True if the spinner, the empty mask or the clickable box is active in the hierarchy.
        /// </summary>
        public bool Showing
        {
            get { return m_ObjRoot.activeInHierarchy || m_EmptyMask.activeInHierarchy || m_BoxEmpty.activeInHierarchy; }
        }

        private void Awake()
        {
            m_ObjRoot.SetActive(false);
            m_EmptyMask.SetActive(false);
            UIEventListener.Get(m_BoxEmpty).onClick = OnClickEmpty;
            Messenger<bool, string>.AddListener("ShowMsgWait", ShowHandle);
            Messenger.AddListener("HideMsgWaitImmediate", HideImmediateHandle);
            Messenger<bool, Action>.AddListener("ShowMsgEmptyMask", ShowEmptyMask);
        }
        private void OnDestroy()
        {
            Messenger<bool, string>.RemoveListener("ShowMsgWait", ShowHandle);
            Messenger.RemoveListener("HideMsgWaitImmediate", HideImmediateHandle);
            Messenger<bool, Action>.RemoveListener("ShowMsgEmptyMask", ShowEmptyMask);
        }
        /// <summary>
        /// The 45-second timer resets whenever the count is zero, so it measures only uninterrupted
        /// waiting. While waiting, the spinner turns m_Speed degrees per frame about the back axis.
        /// </summary>
        private void Update()
        {
            if (m_Count > 0)
            {
                m_timer -= Time.deltaTime;
                if (m_timer < 0)
                {
                    m_timer = AutoBreakTime;
                    m_Count = 0;
                    m_TweenSprite.alpha = 0.01f;
                    m_ObjRoot.SetActive(false);
                    GUIModule.BackToLogin();
                }
                else
                {
                    m_Wait.Rotate(Vector3.back * m_Speed);
                }
            }
            else
            {
                m_timer = AutoBreakTime;
            }
        }

        private void ShowHandle(bool isShow, string content)
        {
            // The label takes the content even on a hide. Full alpha is set only for non-empty
            // content, and each full hide drops alpha to 0.01, so a show with empty content keeps
            // the last alpha.
            m_Content.text = content;
            if (!string.IsNullOrEmpty(content))
            {
                m_TweenSprite.alpha = 1f;
            }
            if (isShow)
            {
                ShowOne();
            }
            else
            {
                HideOne();
            }
        }
        private void HideImmediateHandle()
        {
            m_Count = 0;
            m_TweenSprite.alpha = 0.01f;
            m_ObjRoot.SetActive(false);
        }
        private void ShowOne()
        {
            if (m_Count <= 0)
            {
                m_Count = 0;
                m_ObjRoot.SetActive(true);
            }
            m_Count++;
        }
        private void HideOne()
        {
            // Clamped at zero, so a hide with no matching show leaves the count at 0.
            m_Count--;
            if (m_Count <= 0)
            {
                m_Count = 0;
                m_TweenSprite.alpha = 0.01f;
                m_ObjRoot.SetActive(false);
            }
        }

        private Action onClickEmptyMask = null;
        /// <summary>
        /// The action is replaced only when showing; hiding leaves the previous action stored.
        /// </summary>
        private void ShowEmptyMask(bool isShow, Action onClick)
        {
            m_EmptyMask.SetActive(isShow);
            if (isShow)
            {
                onClickEmptyMask = onClick;
            }
        }

        private void OnClickEmpty(GameObject go)
        {
            if (onClickEmptyMask != null)
            {
                onClickEmptyMask();
            }
        }
    }
}
