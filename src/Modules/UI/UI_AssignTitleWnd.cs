/*
 * Lists the dance group titles a member can be given and sends the assignment for the chosen one.
 * OnShowWnd takes the member from the window data and adds a TransferItemCtrl row for each
 * eligible title from GetTitleList, passing the member's role id, the title and this window.
 * SendMsgAssignTitle sends the request and shows the wait mask. The result handler is registered
 * only while the window is shown; it clears the mask and closes the window on success.
 */
using ClientData;
using Common;
using Common.Messenger;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// 群职务设定界面
    /// </summary>
    public sealed class UI_AssignTitleWnd : UIWndBase
    {
        #region GameObject相关
        [SerializeField]
        private GameObject closeBtn;

        [SerializeField]
        private UIGrid grid;

        [SerializeField]
        private GameObject prefab;
        #endregion

        private RedefineDanceGroupMember CurrRedefineDanceGroupMember;
        private List<RedefineDanceGroupTitle> CurrTitleList = new List<RedefineDanceGroupTitle>();
        
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_transfor_post;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(closeBtn).onClick = ClickCloseBtn;
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            Messenger<GameMsg_S2C_DanceGroup_AssignTitleRes>.RemoveListener("DanceGroupAssignTitleRes", SendMsgAssignTitleRes);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            Messenger<GameMsg_S2C_DanceGroup_AssignTitleRes>.AddListener("DanceGroupAssignTitleRes", SendMsgAssignTitleRes);

            if (wndData != null && wndData.ExData != null)
            {
                // ExData that is not a member makes the field null, and missing ExData keeps the
                // previous member; with null, no rows are added.
                CurrRedefineDanceGroupMember = wndData.ExData as RedefineDanceGroupMember;
            }

            CurrTitleList = CSingleton<ClientDanceRegiment>.Singleton.GetTitleList();
            for (int i = 0, count = CurrTitleList.Count; i < count; i++)
            {
                // Rows skip the entry marked as last item and the leader title, so the leader post
                // is not offered here.
                if (!CurrTitleList[i].isLastItem && (CurrRedefineDanceGroupMember != null) && CurrTitleList[i].titleInfo.m_nID != (uint)ePostDef.ePost_Leader)
                {
                    NGUITools.AddChild(grid.gameObject, prefab).GetComponent<TransferItemCtrl>().ShowUI(CurrRedefineDanceGroupMember.memberInfo.m_nRoleID, CurrTitleList[i].titleInfo, this);
                }
            }
        }

        private void ClickCloseBtn(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
        }

        public void SendMsgAssignTitle(GameMsg_C2S_DanceGroup_AssignTitle msg)
        {
            CSingleton<ClientDanceRegiment>.Singleton.SendMsgDanceGroupAssignTitle(msg);
            UIMessageMgr.ShowMsgWait(true);
        }

        /// <summary>
        /// A zero code shows the success tip and closes the window; any other code shows the tip
        /// with that id and keeps the window open. The wait mask is cleared either way, also for a
        /// null message.
        /// </summary>
        private void SendMsgAssignTitleRes(GameMsg_S2C_DanceGroup_AssignTitleRes msg)
        {
            if (msg != null)
            {
                if (msg.m_nMsgCode == 0)
                {
                    UIMessageMgr.ShowMessageTipsById("DanceGroup_SucTransferTitle");
                    UIManager.HideUIWnd(UIID);
                }
                else
                {
                    UIMessageMgr.ShowMessageTipsById(msg.m_nMsgCode.ToString());
                }
            }
            UIMessageMgr.ShowMsgWait(false);
        }

    }
}
