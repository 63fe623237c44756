/*
 * Confirmation dialog for one incoming friend application. OnShowWnd reads the applicant's
 * FriendInfo from the window data and builds the prompt. The OK and cancel buttons ask
 * ClientFriend to accept or refuse that applicant, and the window closes when the matching server
 * result arrives through the messages added in RegisterMessage. Closing with the close button
 * instead discards the whole pending application queue.
 */
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_FriendApplyBoxWnd : UIWndBase
    {
        [SerializeField] private GameObject closeBtn;

        [SerializeField] private GameObject cancleBtn;

        [SerializeField] private GameObject okBtn;

        [SerializeField] private UILabel contentLbl;

        /// <summary>
        /// Applicant being answered. The value is kept across shows, so a show with no window data
        /// or no ExData reuses the previous applicant.
        /// </summary>
        private FriendInfo CurrData;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_friend_apply_box;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(this.closeBtn).onClick = this.OnClickCloseBtn;
            UIEventListener.Get(this.cancleBtn).onClick = this.OnClickCancleBtn;
            UIEventListener.Get(this.okBtn).onClick = this.OnClickOkBtn;
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<GameMsg_S2C_RefuseApplicaion>.AddListener("FriendApplyBoxWndRefuseRes", this.RefuseApplyRes);
            Messenger<GameMsg_S2C_AcceptApplicationSuc>.AddListener("FriendApplyBoxWndAccepySuc",
                this.AcceptApplySuc);
            Messenger<GameMsg_S2C_AcceptApplicationFail>.AddListener("FriendApplyBoxWndAccepyFail",
                this.AccepyApplyFailed);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<GameMsg_S2C_RefuseApplicaion>.RemoveListener("FriendApplyBoxWndRefuseRes", this.RefuseApplyRes);
            Messenger<GameMsg_S2C_AcceptApplicationSuc>.RemoveListener("FriendApplyBoxWndAccepySuc",
                this.AcceptApplySuc);
            Messenger<GameMsg_S2C_AcceptApplicationFail>.RemoveListener("FriendApplyBoxWndAccepyFail",
                this.AccepyApplyFailed);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            if (wndData != null && wndData.ExData != null)
            {
                // The as cast gives null for any other data type; that leaves the label empty and
                // makes both answer buttons do nothing.
                this.CurrData = wndData.ExData as FriendInfo;
            }

            if (this.CurrData != null)
            {
                // Wraps the name in NGUI color markup, with one color for Sex_Type.Boy and another
                // for any other sex. The name is then inserted into the localized prompt, and the
                // whole text is wrapped in a third color.
                string name = string.Format(this.CurrData.Sex == Sex_Type.Boy ? "[0071e4]{0}[-]" : "[ff28c5]{0}[-]",
                    this.CurrData.Name);
                name = string.Format(Localization.Get("Friend_IsAcceptFriendApply"), name);
                name = string.Format("[505050]{0}[-]", name);
                this.contentLbl.text = name;
            }
            else
            {
                this.contentLbl.text = string.Empty;
            }
        }

        private void OnClickCloseBtn(GameObject go)
        {
            // Clears every queued application, not just the one shown, before closing.
            CSingleton<ClientFriend>.Singleton.ClearApplyQueue();
            Close();
        }

        private void OnClickCancleBtn(GameObject go)
        {
            if (CurrData != null)
            {
                // Only sends the refusal; the window stays open until RefuseApplyRes arrives.
                CSingleton<ClientFriend>.Singleton.FriendRefuseApply(CurrData.RoleID);
                UIMessageMgr.ShowMsgWait(false);
            }
        }

        void RefuseApplyRes(GameMsg_S2C_RefuseApplicaion msg)
        {
            // A nonzero result shows the localized server text. The window closes whether or not
            // the refusal succeeded.
            if (0 != msg.m_nResult)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_strResult));
            }

            Close();
        }

        private void OnClickOkBtn(GameObject go)
        {
            if (CurrData != null)
            {
                // Only sends the acceptance; closing waits for AcceptApplySuc or
                // AccepyApplyFailed.
                CSingleton<ClientFriend>.Singleton.FriendAcceptApply(CurrData.RoleID);
                UIMessageMgr.ShowMsgWait(false);
            }
        }

        /// <summary>
        /// Success and failure both just close the window; neither handler shows a message.
        /// </summary>
        private void AcceptApplySuc(GameMsg_S2C_AcceptApplicationSuc msg)
        {
            Close();
        }

        private void AccepyApplyFailed(GameMsg_S2C_AcceptApplicationFail msg)
        {
            Close();
        }
    }
}
