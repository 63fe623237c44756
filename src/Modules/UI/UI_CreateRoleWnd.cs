/*
 * Runs the role-creation window. It wires the confirm, cancel and random-name buttons, shows a
 * guide character's texture, and fills the name box with a random name on awake. Confirm checks
 * the selected role index and the nickname, then sends the create request. Success and failure
 * come back as Messenger events: success hides the window and loads the world UI, and failure
 * shows the error. Another module shows or hides the info and button nodes through an event, and
 * hiding the window disposes the guide and the role-selection module.
 */
using UnityEngine;
using System.Collections.Generic;
using Common;
using Common.Messenger;
using Modules.UI;
using JallaRa.Network.Utility;
using ClientData;
using Analysis;

namespace Modules.UI
{
    public sealed class UI_CreateRoleWnd : UIWndBase
    {
        [SerializeField]
        private GameObject m_BtnSure;
        [SerializeField]
        private GameObject m_BtnRandomName;
        [SerializeField]
        private UIInput m_InputName;
        [SerializeField]
        private GameObject m_BtnCancel;
        [SerializeField]
        private UISprite sexFlagSpr;
        [SerializeField]
        private GameObject btnNode;
        [SerializeField]
        private GameObject infoNode;
        [SerializeField]
        private GameObject tipNode;
        [SerializeField]
        private UITexture tex_Tipper;
        /// <summary>
        /// Taken in InitWndOnAwake and disposed and set to null in OnHideWnd; tex_Tipper shows its
        /// texture in between.
        /// </summary>
        private GuiderManager tipper;

        protected override void SetWndFlag()
        {
            this.m_UIID = UIFlag.ui_create_role;
        }

        private bool isFirstOpen = true;
        /// <summary>
        /// Receives the matched words from the sensitive-word check, for use in the error message.
        /// </summary>
        private string SensitiveWords = "";

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_BtnSure).onClick = OnClickMakeSure;
            UIEventListener.Get(m_BtnCancel).onClick = OnClickCancelBtn;
            UIEventListener.Get(m_BtnRandomName).onClick = OnClickRandomBtn;

            tipper = GuiderManager.Instance;
            tipper.SetStyle(GuiderManager.Style.None);
            tipper.TryOpenLight();
            this.tex_Tipper.mainTexture = tipper.Texture;
            SetPlayerNickName();
        }

        protected override void Start()
        {
            base.Start();
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // Each listener added here is removed in RemoveMessage with the same delegate, so the
            // two methods must be changed together.
            Messenger.AddListener("OnCreateRoleSuc", HandleCreateSuc);
            Messenger<string>.AddListener("OnCreateRoleFailed", HandleCreateFailed);
            Messenger<bool>.AddListener("SelectRole_RefershCancelBtnState", RefreshCancelBtnState);
            EventDelegate.Add(m_InputName.onSubmit, OnNameChange);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger.RemoveListener("OnCreateRoleSuc", HandleCreateSuc);
            Messenger<string>.RemoveListener("OnCreateRoleFailed", HandleCreateFailed);
            Messenger<bool>.RemoveListener("SelectRole_RefershCancelBtnState", RefreshCancelBtnState);
            EventDelegate.Remove(m_InputName.onSubmit, OnNameChange);
        }

        void OnNameChange()
        {
            // On submit, the typed name is cut down to the nickname length limit.
            m_InputName.value = CommonFunc.GetStringByLength(m_InputName.value, ClientPlayer.NickNameLengthLimit);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            AnalysisManager.TrackCommonEvent( AnalysisEventType.CLICK_CREATE_ROLE_START);

            isFirstOpen = true;
            // The window opens with the tip node shown and the button and info nodes hidden until
            // the refresh event arrives.
            SetInfoState( false );
            this.sexFlagSpr.cachedGameObject.SetActive( false );
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            if (tipper != null)
            {
                tipper.Dispose();
                tipper = null;
                this.tex_Tipper.mainTexture = null;
            }
            Common.AppInterface.SelectRoleModule.Dispose();
        }

        void SetInfoState(bool activeInfo)
        {
            btnNode.SetActive(activeInfo);
            infoNode.SetActive(activeInfo);
            tipNode.SetActive(!activeInfo);
        }

        void PlayDaBaiIdle()
        {
            tipper.PlayDabaiAction(GuiderData.ActionType.Idle);
        }

        void PlayDaBaiAction()
        {
            tipper.PlayDabaiAction(GuiderData.ActionType.CreateRole);
        }

        private void OnClickMakeSure(GameObject go)
        {
            uint CurSelectRoleIndex = SelectRole.SelectRole.currSelectRoleIndex;
            // Valid role indices are 1–4; 0, or any value from 5 up, means no role is chosen.
            if (CurSelectRoleIndex <= 0 || CurSelectRoleIndex >= 5)
            {
                UIMessageMgr.ShowMessageTipsById("SelectRole_MakeSureChracterRight");
                return;
            }

            string content = m_InputName.value;
            // A name made only of whitespace is rejected, but a name that passes is sent
            // untrimmed.
            if (content.Trim() == string.Empty)
            {
                UIMessageMgr.ShowMessageTipsById("CreateRole_EmptyNick");
                return;
            }

            // content is passed by ref, so whatever the filter leaves in it is what the length
            // check and the request use.
            if (FilterSensitiveWords.IsContainSensitiveWords(ref content, out SensitiveWords))
            {
                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("ContainSensitiveWords"), SensitiveWords));
                return;
            }

            if (content.Length > ClientPlayer.NickNameLengthLimit)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("昵称过长"));
                return;
            }

            // The byte cast cannot overflow, because the index was already limited to 1–4.
            CSingleton<ClientPlayer>.Singleton.SendMsgCreateRole(content, (byte)SelectRole.SelectRole.currSelectRoleIndex);
        }

        public void OnClickSkipAni(GameObject go)
        {
            Messenger.Broadcast("SelectRole_SkipAni");
        }

        private void RefreshCancelBtnState(bool state)
        {
            SetInfoState( state );
            uint tempIndex = SelectRole.SelectRole.currSelectRoleIndex;

            // Roles 1 and 2 get "sex_0"; every other index gets "sex_1".
            if (tempIndex == 1 || tempIndex == 2)
            {
                this.sexFlagSpr.spriteName = "sex_0";
            }
            else
            {
                this.sexFlagSpr.spriteName = "sex_1";
            }
          
            this.sexFlagSpr.cachedGameObject.SetActive(state);
        }

        void OnClickCancelBtn(GameObject go)
        {
            Messenger.Broadcast( "SelectzRole_CameraGoback");
        }

        void OnClickRandomBtn(GameObject go)
        {
            string spName = this.m_BtnRandomName.GetComponent<UISprite>().spriteName;
            SetPlayerNickName();
        }

        private void SetPlayerNickName()
        {
            m_InputName.value = Config_t_name.Singleton.GetRandomName();
        }

        private void HandleCreateSuc()
        {
            // Closes this window before loading the world UI.
            UIManager.HideUIWnd(UIID);
            CSingleton<global::GameLogic>.Singleton.LoadWorldUI(true);
        }

        private void HandleCreateFailed(string strError)
        {
            UIMessageMgr.ShowMessageTips(strError);
        }

        /// <summary>
        /// Returns true only for a non-null name within the length limit; otherwise it shows a tip
        /// and returns false.
        /// </summary>
        bool CheckNickName(string nickName)
        {
            string msg = "";
            if (null == nickName)
            {
                msg = Localization.Get(Localization.Get("昵称过长"));
            }
            else if (nickName.Length > ClientPlayer.NickNameLengthLimit)
            {
                msg = Localization.Get(Localization.Get("昵称过长"));
            }
            else
            { 
                return true;
            }
            UIMessageMgr.ShowMessageTipsById(msg);
            return false;
        }
    }
}
