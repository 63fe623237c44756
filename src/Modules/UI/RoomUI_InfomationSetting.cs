/*
 * Window for editing the current room's name and password. Showing it sets the background and
 * copies the room's current values into the inputs. Confirm rejects names containing sensitive
 * words, and sends a reset request only when a value changed, with a wait indicator shown. The
 * success or failure message listened for in RegisterMessage then clears the indicator and closes
 * the window; a failure also shows a localized message.
 */
namespace Modules.UI
{
    using UnityEngine;
    using JallaRa;
    using JallaRa.Network.Utility;
    using Common.Messenger;
    using ClientData;

    class RoomUI_InfomationSetting : UIWndBase
    {
        #region ui
        [SerializeField]
        private UITextureEx texBg;
        [SerializeField]
        private UIInput m_NameInput;
        [SerializeField]
        private UIInput m_PwdInput;
        [SerializeField]
        private GameObject m_ConformBtn;
        [SerializeField]
        private GameObject m_CancelBtn;
        [SerializeField]
        private GameObject closeBtn;
        #endregion
        public override void InitWndOnAwake ()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(m_ConformBtn).onClick = OnConformClick;
            UIEventListener.Get(m_CancelBtn).onClick = OnCancelClick;
            UIEventListener.Get(closeBtn).onClick = OnCancelClick;
            // The name is trimmed only on submit, so a value typed without submitting reaches
            // confirm untrimmed.
            EventDelegate.Add(m_NameInput.onSubmit, OnNameChange);
        }

        private void OnNameChange()
        {
            // GetStringByLength is given 16 as the length limit for the name.
            m_NameInput.value = Common.CommonFunc.GetStringByLength(m_NameInput.value, 16);
        }

        public override void RegisterMessage ()
        {
            base.RegisterMessage();

            Messenger.AddListener("NotifyRoomNameAndPWd", OnChangeRoomInfoSuc);
            Messenger<EChangeRoomInfoRes>.AddListener(ClientRoom.str_CallbackChangeRoomInfoFail, OnChangeRoomInfoFail);
        }

        public override void RemoveMessage ()
        {
            base.RemoveMessage();

            // Removes exactly the two listeners added in RegisterMessage.
            Messenger.RemoveListener("NotifyRoomNameAndPWd", OnChangeRoomInfoSuc);
            Messenger<EChangeRoomInfoRes>.RemoveListener(ClientRoom.str_CallbackChangeRoomInfoFail, OnChangeRoomInfoFail);
        }

        public override void OnShowWnd (UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            texBg.SetMainTexture("CommonTex/", "panel_bg_new", true, false, false);
            PrepareResetInfo();
        }

        public override void OnHideWnd ()
        {
            base.OnHideWnd();
        }

        protected override void SetWndFlag ()
        {
            m_UIID = UIFlag.ui_set_roominfo;
        }

        void PrepareResetInfo()
        {
            m_NameInput.value = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomName;
            m_PwdInput.value = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomPwd;
        }

        void OnConformClick(GameObject go)
        {
            string name = m_NameInput.value;
            string sensitiveWords;
            // The name is passed by ref, so the filter may alter it; the altered value is what
            // gets compared and sent.
            if(FilterSensitiveWords.IsContainSensitiveWords(ref name, out sensitiveWords))
            {
                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("ContainSensitiveWords"), sensitiveWords));
                return;
            }
            // If neither value changed, nothing is sent and the window stays open.
            if( name != CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomName || m_PwdInput.value != CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomPwd)
            {
                UIMessageMgr.ShowMsgWait(true,"");
                CSingleton<ClientRoom>.Singleton.SendMsgResetRoomInfo( name, m_PwdInput.value);
            }
        }

        void OnCancelClick(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
        }

        void HideSelf()
        {
            UIManager.HideUIWnd(UIID);
        }

        void OnChangeRoomInfoSuc()
        {
            UIMessageMgr.ShowMsgWait(false,"");
            HideSelf();
        }

        void OnChangeRoomInfoFail( EChangeRoomInfoRes res)
        {
            UIMessageMgr.ShowMsgWait(false,"");
            HideSelf();

            // The failure code's enum name is used directly as the localization key.
            UIMessageMgr.ShowMessageBoxOnlyOK( Localization.Get( res.ToString()) );
        }
    }
}
