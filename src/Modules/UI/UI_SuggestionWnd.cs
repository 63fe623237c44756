/*
 * Feedback form: the player types text, a label counts its characters against 300, and commit
 * posts the text with the role id to the web server's feedback endpoint, then closes the window.
 * Empty input only shows a tip and keeps the window open.
 */
using System.Collections;
using System.Collections.Generic;
using Common;
using UnityEngine;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI
{
	public class UI_SuggestionWnd : UIWndBase
	{
		[SerializeField]
		private UIButton m_ButtonClose;
        [SerializeField]
        private UIButton m_ButtonCommit;
        [SerializeField]
        private UIInput m_InputSuggestion;
        [SerializeField]
        private UILabel m_LabelCount;

		protected sealed override void SetWndFlag()
		{
			// Registers this window under UIFlag.ui_service, the id that CloseClick and
			// CommitClick pass to HideUIWnd.
			m_UIID = UIFlag.ui_service;
		}

        public sealed override void OnShowWnd(UIWndData wndData)
        {
            // The input is cleared before the base show, so each opening starts with an empty box.
            m_InputSuggestion.value = "";
            base.OnShowWnd(wndData);
        }

        public sealed override void RegisterMessage()
        {
            base.RegisterMessage();
            EventDelegate.Add(m_ButtonClose.onClick, CloseClick);
            EventDelegate.Add(m_ButtonCommit.onClick, CommitClick);
            EventDelegate.Add(m_InputSuggestion.onChange, OnSuggestionChange);
        }

		public sealed override void RemoveMessage()
		{
			base.RemoveMessage();
            EventDelegate.Remove(m_ButtonClose.onClick, CloseClick);
            EventDelegate.Remove(m_ButtonCommit.onClick, CommitClick);
        }

        void CloseClick()
        {
            UIManager.HideUIWnd(UIID);
        }

        void CommitClick()
        {
            if (!string.IsNullOrEmpty(m_InputSuggestion.value))
            {
                Hashtable param = new Hashtable();
                param.Add("roleid", CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID);
                param.Add("message", m_InputSuggestion.value);
                // The response callback is empty; the thank-you tip and the close below run right
                // after the request is sent, whatever its outcome.
                WebServer.instance.Post("feedback", "post", param, (WWW result) =>
                {
                }, false);

                UIMessageMgr.ShowMessageTips("您的反馈已收到，感谢您提供的信息");
                UIManager.HideUIWnd(UIID);
            }
            else
            {
                UIMessageMgr.ShowMessageTips("您没有没有输入任何内容！");
            }
        }

        void OnSuggestionChange()
        {
            // Updated as the input changes, e.g. 42 characters show 42 out of 300; the count is
            // only displayed, and this code does not limit it.
            m_LabelCount.text = "当前：" + m_InputSuggestion.value.Length + "/300字";
        }
        
        public sealed override void OnHideWnd()
		{
			base.OnHideWnd();
		}
	}
}
