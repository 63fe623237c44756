/*
 * Shows the player's idol group (logo, name, id, idol level and fan progress) and links to
 * sub-windows for members, notices, group list, coin exchange, road events, selection, throne and
 * chat. On show it hides the world window and world map if opened from the world, starts the idol
 * stage scene, and polls in a coroutine until all stage models load before filling in the info and
 * setting ReadyShow. Player actions go through the ClientIdol singleton, and most of them raise
 * the wait indicator. Server replies come back as Messenger events registered in RegisterMessage;
 * their handlers clear that indicator and refresh labels, the apply button or the apply panel.
 * Hiding the window restores the world view and destroys the stage controller.
 */
using UnityEngine;
using System.Collections;
using System;
using Common;
using Common.Messenger;
using JallaRa;
using ClientData;
using JallaRa.Network.Utility;
using System.Collections.Generic;

namespace Modules.UI
{
    /// <summary>
    /// Implements ILittleRedPointable so the red-dot system can place markers on the apply, notice
    /// and road buttons.
    /// </summary>
    public sealed class UI_IdolCombinationWnd : UIWndBase, ILittleRedPointable
    {
        #region UI组件
        #region SerializeField
        [SerializeField]
        private GameObject closeBtn;
        [SerializeField]
        private GameObject editBtn;
        [SerializeField]
        private GameObject messageBtn;
        [SerializeField]
        private GameObject annunciateBtn;
        [SerializeField]
        private GameObject listBtn;
        [SerializeField]
        private GameObject exchangeBtn;
        [SerializeField]
        private GameObject selectionBtn;
        [SerializeField]
        private GameObject throneBtn;
        [SerializeField]
        private GameObject headBtn;
        [SerializeField]
        private GameObject leaveBtn;
        [SerializeField]
        private GameObject roadBtn;
        [SerializeField]
        private UITexture texIcon;
        [SerializeField]
        private UILabel idolNameLbl;
        [SerializeField]
        private UILabel idolLevelLbl;
        [SerializeField]
        private UISprite frontBar;
        [SerializeField]
        private UILabel expLbl;
        [SerializeField]
        private UILabel groupIdLbl;
        [SerializeField]
        private UI_IdolEditCtrl idolEditCtrl;
        [SerializeField]
        private UI_IdolApplyCtrl idolApplyCtrl;
        [SerializeField]
        private GameObject btnChat;
        #endregion
        #endregion

        /// <summary>
        /// Set from the show data's ExData. Its preWnd decides whether SetPreWndStatus toggles the
        /// world window and map. It keeps the value from an earlier show when new wndData carries
        /// no ExData.
        /// </summary>
        private ExtendIdolCombinationWnd CurrExtend;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_idol_combination;
        }
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            // Handlers are bound once on Awake and each receives the clicked GameObject. Every
            // field used here must be assigned in the inspector.
            UIEventListener.Get(closeBtn).onClick = OnClickCloseBtn;
            UIEventListener.Get(editBtn).onClick = OnClickEdit;
            UIEventListener.Get(messageBtn).onClick = OnClickMessageBtn;
            UIEventListener.Get(annunciateBtn).onClick = OnClickAnnunciateBtn;
            UIEventListener.Get(listBtn).onClick = OnClickListBtn;
            UIEventListener.Get(exchangeBtn).onClick = OnClickExchangeBtn;
            UIEventListener.Get(selectionBtn).onClick = OnClickSelectionBtn;
            UIEventListener.Get(throneBtn).onClick = OnClickThroneBtn;
            UIEventListener.Get(headBtn).onClick = OnClickHeadBtn;
            UIEventListener.Get(leaveBtn).onClick = OnClickLeaveBtn;
            UIEventListener.Get(roadBtn).onClick = OnClickRoadBtn;
            UIEventListener.Get(btnChat).onClick = OnClickOpenChatWnd;

            // Left-side anchors are pinned to the left safe edge and right-side ones to the right.
            // The top-right currency anchor also passes one child path, for the currency
            // background.
            SafeArea.AddComponent(transform.Find("Panel_19/AncherLeft"), ESafeArea.Left, null);
            SafeArea.AddComponent(transform.Find("Panel_19/AncherRight"), ESafeArea.Right, null);
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_20/Anchor_TL"), ESafeArea.Left, null);
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_20/Anchor_TR"), ESafeArea.Right, new List<string>() { "CurrencyRoot/Sprite_TopCurrencyBG" });
            SafeArea.AddComponent(transform.Find("Panel_19/ContainerBR"), ESafeArea.Right, null);
            SafeArea.AddComponent(transform.Find("Panel_19/Container"), ESafeArea.Left, null);
        }
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // Arriving from another scene consumes the flag and skips the loading overlay. Any
            // other show starts ShowWaiting. Resetting the flag means the next show from inside
            // the scene gets the overlay.
            if (CSingleton<ClientIdol>.Singleton.isOtherSceneToIdolScene)
            {
                CSingleton<ClientIdol>.Singleton.isOtherSceneToIdolScene = false;
            }
            else
            { 
                UICoroutine.uiCoroutine.StartCoroutine(ShowWaiting());
            }  
            // The as-cast yields null when ExData is of another type, so SetPreWndStatus then does
            // nothing.
            if (wndData != null && wndData.ExData != null)
            {
                CurrExtend = wndData.ExData as ExtendIdolCombinationWnd;
            }
            // ReadyShow stays false until InitData has finished loading the models. Both
            // sub-panels are hidden so a reopened window starts at the main view.
            ReadyShow = false;
            idolEditCtrl.Hide();
            idolApplyCtrl.Hide();
            UICoroutine.uiCoroutine.StartCoroutine(InitData());
        }
        public override void OnHideWnd()
        {
            // This re-shows the world window and map that InitData hid. Destroying the stage
            // controller means the next show builds a fresh one in InitData.
            base.OnHideWnd();
            SetPreWndStatus(true);
            Common.AppInterface.GUIModule.DestroyIdolStageCtrl();
        }
        #region  协议回包监听
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // Each key and handler here has an exact counterpart in RemoveMessage. Keys must match
            // the sender's strings character for character, or the reply is never received and the
            // wait indicator stays up.
            Messenger<GameMsg_S2C_Idol_RenameRes>.AddListener("msg_idolRenameGroupFinish", GroupRenameResult);
            Messenger<GameMsg_S2C_Idol_ReplyApplyRes>.AddListener("msg_idolReplyApplyFinish", ReplyApplyRes);
            Messenger<GameMsg_S2C_Idol_BatchReplyApplyRes>.AddListener("msg_idolBaatchReplyApplyFinish", ReplyBatchApplyRes);
            Messenger.AddListener("msg_idolGetApplyListFinish", GetApplyListRes);
            Messenger.AddListener("Notify_idolRenameGroupFinish", RefreshGroupName);
            Messenger.AddListener("SetDefaultIdolIcon", SetDefaultIconDeleteFromWeb);
            Messenger.AddListener("Refresh_SelfIdolInfo", ShowInfo);
            Messenger<ushort, List<IdolGroupListInfo>>.AddListener("msg_idolGetGroupListFinish", ShowGroupListWnd);
            Messenger.AddListener("msg_idolBeRemovedGroup", MineBeRemovedGroup);
            Messenger.AddListener("Notice_ApplyRes", RefreshApplyBtnStatus);
            Messenger<uint>.AddListener("msg_idolQuitGroupFinish", OnQuitGroupFinish);
            Messenger<uint>.AddListener("msg_idolDismissGroupFinish", OnDismissGroupFinish);
            Messenger.AddListener("GetExchangeListRes", EnterIdolCoinExchargeWnd);
        }

        /// <summary>
        /// Mirrors RegisterMessage one for one. A listener added there but not removed here would
        /// stay registered after the window hides.
        /// </summary>
        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<GameMsg_S2C_Idol_RenameRes>.RemoveListener("msg_idolRenameGroupFinish", GroupRenameResult);
            Messenger<GameMsg_S2C_Idol_ReplyApplyRes>.RemoveListener("msg_idolReplyApplyFinish", ReplyApplyRes);
            Messenger<GameMsg_S2C_Idol_BatchReplyApplyRes>.RemoveListener("msg_idolBaatchReplyApplyFinish", ReplyBatchApplyRes);
            Messenger.RemoveListener("msg_idolGetApplyListFinish", GetApplyListRes);
            Messenger.RemoveListener("Notify_idolRenameGroupFinish", RefreshGroupName);
            Messenger.RemoveListener("SetDefaultIdolIcon", SetDefaultIconDeleteFromWeb);
            Messenger.RemoveListener("Refresh_SelfIdolInfo", ShowInfo);
            Messenger<ushort, List<IdolGroupListInfo>>.RemoveListener("msg_idolGetGroupListFinish", ShowGroupListWnd);
            Messenger.RemoveListener("msg_idolBeRemovedGroup", MineBeRemovedGroup);
            Messenger.RemoveListener("Notice_ApplyRes", RefreshApplyBtnStatus);
            Messenger<uint>.RemoveListener("msg_idolQuitGroupFinish", OnQuitGroupFinish);
            Messenger<uint>.RemoveListener("msg_idolDismissGroupFinish", OnDismissGroupFinish);
            Messenger.RemoveListener("GetExchangeListRes", EnterIdolCoinExchargeWnd);
        }

        /// <summary>
        /// Code 0 means success: the name label is refreshed from ClientIdol and the edit panel
        /// closes. Any other code is turned into a string and used as a tip id. The wait indicator
        /// is cleared in both cases.
        /// </summary>
        void GroupRenameResult(GameMsg_S2C_Idol_RenameRes res)
        {
            if (res.code == 0)
            {
                RefreshGroupName();
                idolEditCtrl.Hide();
            }
            else
            {
                UIMessageMgr.ShowMessageTipsById(res.code.ToString());
            }
            UIMessageMgr.ShowMsgWait(false);
        }

        /// <summary>
        /// Reply to a single ReplyApplyHandle. On success the apply button visibility and the apply
        /// panel are redrawn from the updated apply list.
        /// </summary>
        void ReplyApplyRes(GameMsg_S2C_Idol_ReplyApplyRes msg)
        {
            if (msg.code == 0)
            {
                RefreshApplyBtnStatus();
                idolApplyCtrl.RefreshPanel();
            }
            else
            {
                UIMessageMgr.ShowMessageTipsById(msg.code.ToString());
            }
            UIMessageMgr.ShowMsgWait(false);
        }

        /// <summary>
        /// Same handling as the single reply, for the batch request sent by ReplyBatchApplyHandle.
        /// </summary>
        void ReplyBatchApplyRes(GameMsg_S2C_Idol_BatchReplyApplyRes msg)
        {
            if (msg.code == 0)
            {
                RefreshApplyBtnStatus();
                idolApplyCtrl.RefreshPanel();
            }
            else
            {
                UIMessageMgr.ShowMessageTipsById(msg.code.ToString());
            }
            UIMessageMgr.ShowMsgWait(false);
        }

        /// <summary>
        /// Reply to GetApplyList. It closes the wait indicator that GetApplyList opened.
        /// </summary>
        void GetApplyListRes()
        {
            idolApplyCtrl.RefreshPanel();
            UIMessageMgr.ShowMsgWait(false);
        }

        void RefreshGroupName()
        {
            idolNameLbl.text = CSingleton<ClientIdol>.Singleton.groupInfo.groupName;
        }

        /// <summary>
        /// Removes the stored custom logo for this server and group from the web store, then
        /// reverts to the default logo.
        /// </summary>
        void SetDefaultIconDeleteFromWeb()
        {
            IdolIconLoadHelp.Instance.DeleteIdolIconItemFromWeb(CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID, CSingleton<ClientIdol>.Singleton.groupInfo.groupId);
            SetDefaultIcon();
        }
        /// <summary>
        /// Loads the default texture asynchronously into texIcon, tells the server the logo is no
        /// longer custom, and clears the local flag so later calls to SetGroupLogo in ShowInfo pick
        /// the default.
        /// </summary>
        void SetDefaultIcon()
        {
            IdolIconLoadHelp.Instance.GetDefaultIdolIcon((_data) => { texIcon.mainTexture = _data; }, false);
            CSingleton<ClientIdol>.Singleton.SendMsgChangeGroupLogo(false);
            CSingleton<ClientIdol>.Singleton.groupInfo.isCustomLogo = false;
        }

        /// <summary>
        /// Runs after the stage loads and on Refresh_SelfIdolInfo. The edit button is shown to the
        /// leader only. Name, id, exp and logo are written only when the player has a group;
        /// otherwise those widgets keep their previous content.
        /// </summary>
        void ShowInfo()
        {
            RefreshApplyBtnStatus();
            editBtn.SetActive(CSingleton<ClientIdol>.Singleton.isLeader);
            if (CSingleton<ClientIdol>.Singleton.IsHadGroup)
            {
                RefreshGroupName();
                
                groupIdLbl.text = string.Format(Localization.Get("IdolGroupId"), CSingleton<ClientIdol>.Singleton.groupInfo.groupId.ToString());
                RefreshExp();
                CSingleton<ClientIdol>.Singleton.SetGroupLogo(texIcon, CSingleton<ClientIdol>.Singleton.groupInfo.isCustomLogo, CSingleton<ClientIdol>.Singleton.mineGroupId, true);
            }
        }

        /// <summary>
        /// GetExpBarValLevel returns the bar fill fraction and outputs the current and target fan
        /// counts, shown as "current/target". With no roleInfo the bar is empty, the level reads 1
        /// and the target is read from idol level config entry 2.
        /// </summary>
        void RefreshExp()
        {
            ClientIdolBaseInfo roleInfo = CSingleton<ClientIdol>.Singleton.roleInfo;
            if (roleInfo != null)
            {
                uint maxDis = 0;
                uint currDis  =0;
                var expProcess = CSingleton<ClientIdol>.Singleton.GetExpBarValLevel(roleInfo.idolLevel,roleInfo.fans,out currDis, out maxDis);
                frontBar.fillAmount = expProcess;
                idolLevelLbl.text = roleInfo.idolLevel.ToString();
                expLbl.text = $"{Localization.Get("粉丝数:")} {currDis.ToString()}/{maxDis.ToString()}";
            }
            else
            {
                frontBar.fillAmount = 0;
                idolLevelLbl.text = "1";
                expLbl.text = $"{Localization.Get("粉丝数:")} {"0"}/{Config_t_idollevel.Singleton.GetConfig(2).f_IdolExp.ToString()}";
            }
        }
        /// <summary>
        /// The empty-list check applies only to page 0: an empty first page shows a tip and keeps
        /// this window. A later page opens the list window even when empty. This window hides its
        /// root and passes the list as data, with UIID as the previous window.
        /// </summary>
        void ShowGroupListWnd(ushort pageNum, List<IdolGroupListInfo> list)
        {
            if (pageNum == 0)
            {
                if (list == null || list.Count == 0)
                {
                    UIMessageMgr.ShowMessageTipsById("IdolGroupListNullWithMe");
                    return;
                }
            }
            SetActiveByRoot(false);
            UIManager.ShowUISync(UIFlag.ui_idol, UIFlag.ui_idol_grouplist, UIID, false, list);
        }

        /// <summary>
        /// The server removed this player from the group, so the window closes and OnHideWnd
        /// restores the world view.
        /// </summary>
        void MineBeRemovedGroup()
        {
            Close();
        }
        #endregion
        /// <summary>
        /// The apply button is visible only for a leader with at least one pending applicant. For
        /// example, a leader with 0 applicants sees it hidden, and a member with 3 also sees it
        /// hidden.
        /// </summary>
        void RefreshApplyBtnStatus()
        {
            headBtn.SetActive(CSingleton<ClientIdol>.Singleton.isLeader && CSingleton<ClientIdol>.Singleton.CurrApplyList.Count > 0);
        }
        /// <summary>
        /// On a non-zero code the code is shown as a tip and the window stays open. On success the
        /// local group data is cleared before closing.
        /// </summary>
        void OnQuitGroupFinish(uint code)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (code != 0)
            {
                UIMessageMgr.ShowMessageTipsById(code.ToString());
                return;
            }
            UIMessageMgr.ShowMessageTipsById("IdolQuitGroupSuccess");
            CSingleton<ClientIdol>.Singleton.ClearGroupMessage();
            Close();
        }
        /// <summary>
        /// Same flow as OnQuitGroupFinish, for the leader's dismiss request.
        /// </summary>
        void OnDismissGroupFinish(uint code)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (code != 0)
            {
                UIMessageMgr.ShowMessageTipsById(code.ToString());
                return;
            }
            UIMessageMgr.ShowMessageTipsById("IdolDismissGroupSuccess");
            CSingleton<ClientIdol>.Singleton.ClearGroupMessage();
            Close();
        }

        /// <summary>
        /// StartCoroutine runs this up to its first yield at once, so the stage controller is first
        /// queried a second later, after InitData has started it. It shows the overlay at 50, polls
        /// each frame until the models load, then sets it to 100.
        /// </summary>
        IEnumerator ShowWaiting()
        {
            UIMessageMgr.ShowLoadingWnd(50, true);
            yield return new WaitForSeconds(1);
            while (!Common.AppInterface.GUIModule.GetIdolStageCtrl().IsLoadAllModelFinished)
            {
                yield return null;
            }
            UIMessageMgr.ShowLoadingWnd(100, true);
        }
        /// <summary>
        /// Hides the world view, starts the stage in combination mode with the "IdoDance_Waiting"
        /// parameter, then yields each frame until every model is loaded. Only then are the info
        /// and ReadyShow set.
        /// </summary>
        IEnumerator InitData()
        {
            SetPreWndStatus(false);
            ParamIdolStage param = new ParamIdolStage("IdoDance_Waiting", IdolStageType.IdolCombination);
            Common.AppInterface.GUIModule.IdolStageCtrlStart(param);
            while (!Common.AppInterface.GUIModule.GetIdolStageCtrl().IsLoadAllModelFinished)
            {
                yield return null;
            }
            ShowInfo();
            ReadyShow = true;
        }
        
        /// <summary>
        /// Acts only when the window was opened from the world window. It toggles that window's
        /// root, if it exists, and the world map. Any other origin, or no ExData, leaves everything
        /// unchanged.
        /// </summary>
        void SetPreWndStatus(bool active)
        {
            if (CurrExtend != null && CurrExtend.preWnd == UIFlag.ui_world)
            {
                UIWndBase wnd = UIManager.GetUIWnd(UIFlag.ui_world);
                if(wnd != null)
                {
                    wnd.SetActiveByRoot(active);
                }
                Common.AppInterface.GUIModule.WorldMapCtrl.SetActive(active);
            }
        }
        /// <summary>
        /// Called by the apply panel, which gets this window through idolApplyCtrl.Show(this). The
        /// wait indicator opened here is cleared by ReplyApplyRes.
        /// </summary>
        public void ReplyApplyHandle(uint roleId, bool isAllow)
        {
            UIMessageMgr.ShowMsgWait(true);
            CSingleton<ClientIdol>.Singleton.SendMsgReplyApply(roleId, isAllow);
        }
        /// <summary>
        /// Accepts or rejects all pending applicants at once. The reply goes to ReplyBatchApplyRes.
        /// </summary>
        public void ReplyBatchApplyHandle(bool isAllow)
        {
            UIMessageMgr.ShowMsgWait(true);
            CSingleton<ClientIdol>.Singleton.SendMsgBatchReplyApply(isAllow);
        }
        public void GetApplyList()
        {
            UIMessageMgr.ShowMsgWait(true);
            CSingleton<ClientIdol>.Singleton.SendMsgGetApplyList();
        }

        void OnClickCloseBtn(GameObject go)
        {
            Close();
        }
        /// <summary>
        /// Subscribes each time the edit panel opens. OnIdolEditOver unsubscribes on its first
        /// call, so one finished edit is handled once.
        /// </summary>
        void OnClickEdit(GameObject go)
        {
            Messenger<Texture>.AddListener("MsgEditIdolIconOver", OnIdolEditOver);
            idolEditCtrl.Show();
        }
        /// <summary>
        /// The new texture appears at once and upload starts. The server is told the logo is
        /// custom, and the local flag is set, before the upload result is known. A failed upload
        /// calls SetDefaultIcon, which reverses both.
        /// </summary>
        void OnIdolEditOver(Texture _data)
        {
            Messenger<Texture>.RemoveListener("MsgEditIdolIconOver", OnIdolEditOver);
            texIcon.mainTexture = _data;
            Texture2D _myself = _data as Texture2D;
            IdolIconLoadHelp.Instance.UploadIdolIconItemToWeb(CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID, CSingleton<ClientIdol>.Singleton.groupInfo.groupId, _myself, (success) => { if (!success) SetDefaultIcon(); });
            CSingleton<ClientIdol>.Singleton.SendMsgChangeGroupLogo(true);
            CSingleton<ClientIdol>.Singleton.groupInfo.isCustomLogo = true;
        }
        void OnClickMessageBtn(GameObject go)
        {
            SetActiveByRoot(false);
            UIManager.ShowUISync(UIFlag.ui_idol, UIFlag.ui_idol_member, UIID, false, CSingleton<ClientIdol>.Singleton.groupInfo);
        }
        void OnClickAnnunciateBtn(GameObject go)
        {
            SetActiveByRoot(false);
            UIManager.ShowUISync(UIFlag.ui_idol, UIFlag.ui_idol_annunciate);
        }
        /// <summary>
        /// Requests page 0 of all groups, with the include-own-group flag cleared first. The list
        /// window opens from ShowGroupListWnd when the reply arrives.
        /// </summary>
        void OnClickListBtn(GameObject go)
        {
            CSingleton<ClientIdol>.Singleton.isIncludeMineWithGetGroup = false;
            CSingleton<ClientIdol>.Singleton.SendMsgGetGroupList(0, EIdolGroupSearchType.EIdolGroupSearchType_All);
        }
        /// <summary>
        /// The root is hidden before the request. The exchange window opens only when
        /// GetExchangeListRes fires and EnterIdolCoinExchargeWnd runs.
        /// </summary>
        void OnClickExchangeBtn(GameObject go)
        {
            SetActiveByRoot(false);
            CSingleton<ClientIdol>.Singleton.SendMsgGetExchangeInfo();
        }
        void EnterIdolCoinExchargeWnd()
        {
            UIManager.ShowUISync(UIFlag.ui_idol, UIFlag.ui_idol_exchange, UIID);
        }

        void OnClickOpenChatWnd(GameObject go)
        {
            // Chat opens under the world module with no previous window, and this window's root is
            // left visible.
            UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_chat, UIFlag.none, false);
        }

        void OnClickHeadBtn(GameObject go)
        {
            idolApplyCtrl.Show(this);
        }
        /// <summary>
        /// A leader's confirmation dismisses the whole group, while a member's only quits it.
        /// Nothing is sent if the box is cancelled. Results arrive in OnDismissGroupFinish or
        /// OnQuitGroupFinish.
        /// </summary>
        void OnClickLeaveBtn(GameObject go)
        {
            if (CSingleton<ClientIdol>.Singleton.isLeader)
            {
                UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("IdolGroupDismissTip"), () =>
                {
                    CSingleton<ClientIdol>.Singleton.SendMsgDismissGroup();
                });
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("IdolQuitGroupTip"), () =>
                {
                    CSingleton<ClientIdol>.Singleton.SendMsgQuitGroup();
                });
            }
        }
        /// <summary>
        /// The road window always opens. A road event counts as pending when its id is above 0 and
        /// the saved server time has not passed m_nTime. Then the first road-level row whose
        /// EventIDList holds the id opens the city event window over the road window. For example,
        /// event 7 with a later time opens its matching row, and no match leaves only the road
        /// window.
        /// </summary>
        void OnClickRoadBtn(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_idol, UIFlag.ui_idol_road, UIID);
            IdolRoleRoad road = CSingleton<ClientIdol>.Singleton.IdolRoadInfo;
            if (road != null)
            {
                if(road.m_nEventID >0 && CSingleton<ClientPlayer>.Singleton.SavedServerTime <= road.m_nTime)
                {
                    Item_t_idolroad_level[] arr = Config_t_idolroad_level.Singleton.Array;
                    for (int a = 0, n = arr.Length; a < n; a++)
                    { 
                        if (arr[a].EventIDList.Contains(road.m_nEventID))
                        {
                            UIManager.ShowUISync(UIFlag.ui_idol, UIFlag.ui_idol_cityevent, UIFlag.ui_idol_road, false, arr[a]);
                            break;
                        } 
                    }
                }
            }

        }

        // 自选神殿
        void OnClickSelectionBtn(GameObject go)
        {
            // Looks itself up through UIManager to hide its root, then opens the gather window
            // with this window as the previous one.
            var _tOfflineWnd = UIManager.GetUIWnd(UIID);
            _tOfflineWnd.SetActiveByRoot(false);
            UIManager.ShowUISync(UIFlag.ui_bulim_gather, UIID, null);
        }

        //跳转偶像王座
        void OnClickThroneBtn(GameObject go)
        { 
            // On confirm this window closes first, which restores the world view, and then the
            // jump is made from the world window.
            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("是否要跳转到偶像王座界面?"), () =>
            {  
                Close(); 
             CommonFunJump.Singleton.FunWndSkip(24, UIFlag.ui_world); 
            });
        }

        /// <summary>
        /// Yields three markers. The apply and notice buttons use ClientIdol's red-dot flags. The
        /// road button gets a "clock" marker whose predicate is the same pending-event test used in
        /// OnClickRoadBtn, and it is false when there is no road info.
        /// </summary>
        IEnumerable<LittleRedPoint> ILittleRedPointable.GetLittleRedPoint()
        {
            yield return new LittleRedPoint(eFuncOpenKey.Idol, headBtn.transform, 50, new Vector3(15, -10), CSingleton<ClientIdol>.Singleton.IsShowApplyRedPoint);
            yield return new LittleRedPoint(eFuncOpenKey.Idol, annunciateBtn.transform, 50, new Vector3(40, 40), CSingleton<ClientIdol>.Singleton.IsShowNoticeRedPoint);
            yield return new LittleRedPoint(eFuncOpenKey.None, roadBtn.GetComponent<UIWidget>(), new Vector3(-29, 26), "clock", () =>
            {
                IdolRoleRoad road = CSingleton<ClientIdol>.Singleton.IdolRoadInfo;
                if (road == null) return false;
                return road.m_nEventID > 0 && CSingleton<ClientPlayer>.Singleton.SavedServerTime <= road.m_nTime;
            });
        }
    }
}
