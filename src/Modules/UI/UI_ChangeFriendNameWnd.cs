/*
 * Window for editing the comment shown for a friend. OnShowWnd takes the FriendInfo from the
 * window data, shows its name as the placeholder and loads the background, which OnHideWnd
 * unloads. The OK button checks the input and asks ClientFriend to send the change. The
 * ChangeCommentRes message reports a result code; on 0 the new text is written into the same
 * FriendInfo and the window closes.
 */
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    using System;

    /// <summary>
    /// 修改好友备注界面
    /// </summary>
    sealed class UI_ChangeFriendNameWnd : UIWndBase
    {
        [SerializeField] private GameObject m_CloseBtn;
        [SerializeField] private GameObject m_CancelBtn;
        [SerializeField] private GameObject m_OkBtn;
        [SerializeField] private UIInput m_OldFriendName;
        [SerializeField] private UIInput m_NewFriendName;
        [SerializeField] private UITextureEx m_Bg;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_change_name;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(m_CloseBtn).onClick = ClickClose;
            UIEventListener.Get(m_CancelBtn).onClick = ClickClose;
            UIEventListener.Get(m_OkBtn).onClick = OnClickOk;
            // Every edit passes through OnNameChange, which cuts the text to the nickname length
            // limit while the user types.
            EventDelegate.Add(m_NewFriendName.onChange, OnNameChange);
            m_NewFriendName.defaultText =Localization.Get("直接“确定”可取消备注");
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // ExData must be a FriendInfo. The instance is kept so the result callback can update
            // its Comment in place.
            info = (FriendInfo) wndData.ExData;
            m_OldFriendName.defaultText = info.Name;
            friendId = info.RoleID;
            m_Bg.SetMainTexture("CommonTex/", "panel_bg_new_big");
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            m_Bg.UnloadAsset();
        }

        
        private void ClickClose(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
        }

        /// <summary>
        /// Text last submitted by OnClickOk. The success callback copies it into info.Comment, so
        /// it has to match the request that was sent.
        /// </summary>
        private string newFriendName;
        private uint friendId;
        private FriendInfo info;
        /// <summary>
        /// Receives the matched words from the filter, for use in the error tip.
        /// </summary>
        private string SensitiveWords = "";

        private void OnNameChange()
        {
            m_NewFriendName.value =
                CommonFunc.GetStringByLength(m_NewFriendName.value, ClientPlayer.NickNameLengthLimit);
        }

        private void OnClickOk(GameObject go)
        {
            newFriendName = m_NewFriendName.value;
            // Empty or whitespace-only input is sent as it is and skips the word and length
            // checks. This matches the placeholder hint that confirming with no text removes the
            // comment.
            if (string.IsNullOrEmpty(newFriendName.Trim()))
            {
                CSingleton<ClientFriend>.Singleton.SendMsgChangeComment(friendId, newFriendName);
                return;
            }
            // The filter takes the name by ref, so the length check and the send below use
            // whatever text the filter leaves in newFriendName.
            if (FilterSensitiveWords.IsContainSensitiveWords(ref newFriendName,out SensitiveWords))
            {
                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("ContainSensitiveWords"),SensitiveWords));
                return;
            }

            // Checked again at submit even though OnNameChange already cuts the text while typing.
            if (newFriendName.Length > ClientPlayer.NickNameLengthLimit)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("昵称过长"));
                return;
            }

            CSingleton<ClientFriend>.Singleton.SendMsgChangeComment(friendId, newFriendName);
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<uint>.AddListener("ChangeCommentRes", OnChangeCommentCallback);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<uint>.RemoveListener("ChangeCommentRes", OnChangeCommentCallback);
        }

        private void OnChangeCommentCallback(uint code) {
            // Only code 0 counts as success. Any other value shows a generic failure tip and
            // leaves the window open.
            if (code == 0) {
                UIMessageMgr.ShowMessageTips(Localization.Get("修改备注成功"));
                info.Comment = newFriendName;
                UIManager.HideUIWnd(UIID);
            } else {
                UIMessageMgr.ShowMessageTips(Localization.Get("修改备注失败,未知原因"));
            }
        }
    }
}
