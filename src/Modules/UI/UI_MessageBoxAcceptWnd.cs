/*
 * Shows a modal box with a title, content and OK, Cancel and close buttons when "ShowMsgBoxAccept"
 * is broadcast with two strings and three callbacks. Each button hides the box and then runs its
 * own callback, if one was given.
 */
using UnityEngine;
using Common;
using Common.Messenger;
using ClientData;
using UIAnimation.Actions;
using UnityEngine.UI;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_MessageBoxAcceptWnd : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_Root;
        [SerializeField]
        private GameObject m_BtnOK;
        [SerializeField]
        private GameObject m_BtnCancel;
        [SerializeField]
        private GameObject m_Close;

        [SerializeField]
        private UILabel m_Content;

        [SerializeField]
        private UILabel m_Tip;

        private Callback m_OKCallBack;
        private Callback m_CancelCallBack;

        private Callback m_CloseCallBack;

        /// <summary>
        /// NGUI colour markup that wraps the content in a fixed colour; {0} receives the content
        /// string.
        /// </summary>
        private const string m_FontColor = "[505050]{0}[-]";

        void Awake()
        {
            m_Root.SetActive(false);

            UIEventListener.Get(m_BtnOK).onClick = ClickOK;
            UIEventListener.Get(m_BtnCancel).onClick = ClickCancel;
            UIEventListener.Get(m_Close).onClick = ClickCloseBtn;

            Messenger<string, string, Callback, Callback, Callback>.AddListener("ShowMsgBoxAccept", ShowMessageBox);
        }

        void OnDestroy()
        {
            Messenger<string, string, Callback, Callback, Callback>.RemoveListener("ShowMsgBoxAccept", ShowMessageBox);
        }


        void ShowMessageBox(string tip, string content, Callback ok, Callback cancel, Callback close)
        {
            // Callbacks from an earlier box are dropped before the new ones are stored, so a null
            // argument leaves that button with no action.
            CleanCallBack();
            m_OKCallBack = ok;
            m_CancelCallBack = cancel;
            m_CloseCallBack = close;

            // A null or empty title falls back to the localized "Hint" key.
            if (string.IsNullOrEmpty(tip))
            {
                m_Tip.text = Localization.Get("Hint");
            }
            else
            {
                m_Tip.text = tip;
            }

            //函数外面拼接 有点不方便   放这里  函数外面传字符串进来
            m_Content.text = string.Format(m_FontColor, content);
            m_Root.SetActive(true);
        }
        void CleanCallBack()
        {
            m_OKCallBack = null;
            m_CancelCallBack = null;
            m_CloseCallBack = null;
        }


        void ClickOK(GameObject go)
        {
            // The root is hidden before the callback runs, so a callback that opens another box
            // leaves that box visible.
            m_Root.SetActive(false);
            if (m_OKCallBack != null)
            {
                m_OKCallBack();
            }
        }
        void ClickCancel(GameObject go)
        {
            m_Root.SetActive(false);
            if (m_CancelCallBack != null)
            {
                m_CancelCallBack();
            }
        }

        void ClickCloseBtn(GameObject go)
        {
            m_Root.SetActive(false);

            if (m_CloseCallBack!=null)
            {
                m_CloseCallBack();
            }
        }
    }
}
