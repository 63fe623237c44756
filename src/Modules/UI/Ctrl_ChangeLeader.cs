/*
 * Dialog for transferring the dance group's leader role to another member. On enable it takes the
 * member list from ClientDanceRegiment. A coroutine then prepares the wrap-content cells and sizes
 * the list to the member count, and OnInitializeItem fills each visible cell. Opening the popup
 * subscribes RefreshUI to the RefreshSelectNewLeader message, which stores the chosen member and
 * shows its name, and OK sends that member's role ID. The change-leader response arrives only
 * between RegisterMsg and UnRegisterMsg, which are public and not called within this class.
 */
using UnityEngine;
using System.Collections.Generic;
using ClientData;
using Common;
using Common.Messenger;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class Ctrl_ChangeLeader : MonoBehaviour
    {
        [SerializeField]
        private GameObject closeBtn;

        [SerializeField]
        private GameObject cancelBtn;

        [SerializeField]
        private GameObject okBtn;

        [SerializeField]
        private GameObject arrowBtn; // 选择按钮

        [SerializeField]
        private GameObject targetNode; // 选择弹出成员界面节点

        [SerializeField]
        private GameObject texBgObj;   // 成员界面背景按钮

        [SerializeField]
        private UILabel selectMemberLbl; // 选择成员名称

        [SerializeField]   // 角色成员预设
        private GameObject prefabCell;

        [SerializeField]
        private UIWrapContentHelper wrapContentHelper;

        private GameObject mObj = null;
        private bool isShowingTargetPanel;
        /// <summary>
        /// Null until a member is picked; ResetState clears it, and OK refuses to send while it is
        /// null.
        /// </summary>
        private RedefineDanceGroupMember memberData;  // 临时存储选择的成员
        private List<RedefineDanceGroupMember> CurrMemberList = new List<ClientData.RedefineDanceGroupMember>();  // 临时存储Member列表
        /// <summary>
        /// Filled once, in the order PrepareCell returns the cells, and indexed by wrapIndex in
        /// OnInitializeItem.
        /// </summary>
        private List<Cell_DGTransferCtrl> ctrlList = new List<Cell_DGTransferCtrl>();

        /// <summary>
        /// Taken from CurrMemberList on each refresh; it bounds both the wrap range and the data
        /// index in OnInitializeItem.
        /// </summary>
        private int nowMemberCount; // 刷新时保存最新成员数量

        public GameObject CachedGameObject
        {
            get
            {
                if (null == mObj)
                {
                    mObj = this.gameObject;
                }
                return mObj;
            }
        }

        void OnEnable()
        {
            // Every enable rebuilds the list from ClientDanceRegiment.
            RefresUI();
        }

        void Awake()
        {
            UIEventListener.Get(closeBtn).onClick = ClickCloseBtn;
            UIEventListener.Get(cancelBtn).onClick = ClickCancelBtn;
            UIEventListener.Get(okBtn).onClick = ClickOkBtn;
            UIEventListener.Get(arrowBtn).onClick = ClickArrowBtn;
            UIEventListener.Get(texBgObj).onClick = ClikcBg;

            wrapContentHelper.onInitItem = this.OnInitializeItem;
        }

        private void ClickCloseBtn(GameObject go)
        {
            this.gameObject.SetActive(false);
            ResetState();
        }

        private void ClickCancelBtn(GameObject go)
        {
            this.gameObject.SetActive(false);
            ResetState();
        }

        private void ClickOkBtn(GameObject go)
        {
            if (memberData == null)
            {
                UIMessageMgr.ShowMessageTipsById("DanceGroup_UnSelectPlayer");
                return;
            }

            if (memberData != null)
            {
                // Only the selected member's role ID is sent; the wait indicator stays up until
                // ChangeNewLeaderRes runs.
                CSingleton<ClientDanceRegiment>.Singleton.SendMsgDanceGroupChangeLeader(memberData.memberInfo.m_nRoleID);
                UIMessageMgr.ShowMsgWait(true, "");
            }
        }

        /// <summary>
        /// 改变新的团长
        /// </summary>
        /// <param name="msg"></param>
        private void ChangeNewLeaderRes(GameMsg_S2C_DanceGroup_ChangeLeaderRes msg)
        {
            // Code 0 closes the dialog and clears the selection; any other code is shown as a raw
            // number and keeps the selection.
            if (msg.m_nMsgCode.Equals(0))
            {
                CachedGameObject.SetActive(false);
                ResetState();
            }
            else
            {
                UIMessageMgr.ShowMessageTips(msg.m_nMsgCode.ToString());
            }
            UIMessageMgr.ShowMsgWait(false, "");
        }

        #region 成员列表

        public void RegisterMsg()
        {
            Messenger<GameMsg_S2C_DanceGroup_ChangeLeaderRes>.AddListener("DanceGroupChangeLeadeRes", ChangeNewLeaderRes);
        }

        public void UnRegisterMsg()
        {
            Messenger<GameMsg_S2C_DanceGroup_ChangeLeaderRes>.RemoveListener("DanceGroupChangeLeadeRes", ChangeNewLeaderRes);
        }

        private void ClickArrowBtn(GameObject go)
        {
            ShowMembers();
            targetNode.SetActive(true);
        }

        private void ClikcBg(GameObject go)
        {
            HideShowMembers();
            targetNode.SetActive(false);
        }

        private void RefreshUI(RedefineDanceGroupMember data)
        {
            selectMemberLbl.text = data.memberInfo.m_strName;
            memberData = data;
        }

        public void ShowMembers()
        {
            // Each click on the arrow adds this listener; ClikcBg removes it when the popup is
            // closed through the background.
            Messenger<RedefineDanceGroupMember>.AddListener("RefreshSelectNewLeader", RefreshUI);
            RefreshMemberList();
        }

        public void HideShowMembers()
        {
            Messenger<RedefineDanceGroupMember>.RemoveListener("RefreshSelectNewLeader", RefreshUI);
        }

        private void OnInitializeMemberItem(GameObject go, int wrapIndex, int realIndex)
        {
        }

        private void RefreshMemberList()
        {
        }

        /// <summary>
        /// 选择时，需要重置状态
        /// </summary>
        private void ResetState()
        {
            // Restores the placeholder label so the shown name matches the cleared selection.
            Common.NGUtil.SetLblText(selectMemberLbl, Localization.Get("DR_SelcetMember"));
            memberData = null;
        }

        #endregion

        //----------------Wraping-------------------------------------------------------
        private void RefresUI()
        {
            CurrMemberList = CSingleton<ClientDanceRegiment>.Singleton.GetMemberList(false);
            //赋予新刷到的成员数量
            nowMemberCount = CurrMemberList.Count;
            // Runs on the shared UICoroutine host, not on this component.
            UICoroutine.uiCoroutine.StartCoroutine(ShowUIAsync(true));
        }

        private System.Collections.IEnumerator ShowUIAsync(bool isResetPanel)
        {
            UIMessageMgr.ShowMsgWait(true);
            // The popup node is active for one frame and hidden again before the cells are
            // prepared, so the list starts closed.
            targetNode.SetActive(true);
            yield return null;
            targetNode.SetActive(false);

            // Cells are created from prefabCell only the first time; later refreshes reuse the
            // same cells and ctrlList.
            if (!wrapContentHelper.WasInitPrefab)
            {
                var items = wrapContentHelper.PrepareCell(prefabCell);
                for (int i = 0, count = items.Count; i < count; i++)
                {
                    Cell_DGTransferCtrl ctrl = items[i].GetComponent<Cell_DGTransferCtrl>();
                    ctrlList.Add(ctrl);
                }
            }
            yield return null;

            // The range is set one frame after preparation; RefresUI always passes true, so both
            // the panel and the child positions are reset.
            wrapContentHelper.SetItemRange(nowMemberCount);
            if (isResetPanel)
            {
                wrapContentHelper.ResetPanelAndClildPos();
            }
            else
            {
                wrapContentHelper.ResetChildPositions();
            }

            UIMessageMgr.ShowMsgWait(false);
        }

        private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // minIndex serves as the member index here, and slots past the last member keep their
            // earlier content; with 5 members, a minIndex of 5 or more is skipped.
            if (minIndex >= nowMemberCount)
            {
                return;
            }
            else
            {
                ctrlList[wrapIndex].InitInfo(CurrMemberList[minIndex]);
            }
        }
    }
}
