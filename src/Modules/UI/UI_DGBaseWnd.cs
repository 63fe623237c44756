/*
 * Runs the dance-group main window. It reads group state from the ClientDanceRegiment singleton
 * and fills the header labels, five recycled scroll lists (online members, titles, members, join
 * applications and events) and a fixed array of cells for paged group listings. Requests go out
 * through the singleton, and their server replies come back as Messenger events that redraw the
 * matching part. RegisterMessage/RemoveMessage and OnShowWnd/OnHideWnd add and remove their
 * subscriptions in pairs. Each recycled list takes the same path: a refresh copies the data and
 * its count into fields, then a coroutine prepares the cells once and waits a frame. It then sets
 * the item range, and the helper calls back for each cell to bind data by index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using JallaRa;
using ClientData;
using Common.Messenger;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// Window class for the group base screen; it implements ILittleRedPointable so the red-dot
    /// system can ask it for marker positions and their show conditions.
    /// </summary>
    public sealed class UI_DGBaseWnd : UIWndBase, ILittleRedPointable
    {
        [SerializeField] GameObject closeBtn;
        [SerializeField] GameObject changeNameBtn;
        [SerializeField] GameObject buildBtn;
        [SerializeField] GameObject noticeTitleGo;
        /// <summary>
        /// Sub-panels opened by the buttons; changerLeaderCtrl also registers and unregisters its
        /// own messages together with this window.
        /// </summary>
        [SerializeField] Ctrl_ChangeDGName changeDGNameCtrl;
        [SerializeField] Ctrl_EditNotice editNoticeCtrl;
        [SerializeField] Ctrl_ChangeLeader changerLeaderCtrl;
        [SerializeField] Ctrl_DissolveDG dissovleCtrl;
        [SerializeField] Ctrl_ApplySet applySetCtrl;

        [SerializeField] GameObject badgeBtn;
        /// <summary>
        /// Receives the group badge texture from web loads, the default badge or a finished badge
        /// edit, whichever callback arrives last.
        /// </summary>
        [SerializeField] UITexture badgeIcon;
        [SerializeField] UITexture iconTex;
        [SerializeField] UILabel dgNameLbl;            //舞团名字
        [SerializeField] UILabel dgIDLbl;            //舞团ID
        [SerializeField] UILabel leaderNameLbl;     //队长名字
        [SerializeField] UILabel memberCountLbl;       //舞团人数
        [SerializeField] UILabel dgLevelLbl;          //舞团等级
        /// <summary>
        /// ShowBaseInfo sets this to the current build value divided by the level-up requirement,
        /// so it stays in 0..1 while the value does not pass the requirement.
        /// </summary>
        [SerializeField] UISlider expSlider;           //拼团度 进度条
        [SerializeField] UILabel expLabel;              //拼团度加以显示
        [SerializeField] UILabel dgNoticeLbl;           //舞团公告

        [SerializeField] UnityEngine.GameObject onlineMemberPrefab;
        /// <summary>
        /// Recycled list for online members; its cells are made from onlineMemberPrefab on first
        /// use.
        /// </summary>
        [SerializeField] UIWrapContentHelper onlineMemberWrapContentHelper;
        [SerializeField] UIWrapContent wrapContentMemberList;          //组队信息

        [SerializeField] GameObject rightPrefab;
        [SerializeField] UIWrapContentHelper rightWrapContentHelper;

        [SerializeField] GameObject electionBtn;                           //选举

        [SerializeField] GameObject sendGroupMailBtn;
        [SerializeField] UISprite transforLeaderBtn;
        [SerializeField] GameObject dissolveDGBtn;
        [SerializeField] GameObject applySetBtn;
        [SerializeField] GameObject refreshBtn;
        [SerializeField] GameObject agreeAllBtn;
        [SerializeField] GameObject refuseAllBtn;
        [SerializeField] GameObject memberListPrefab;
        [SerializeField] UIWrapContentHelper memberListWrapContentHelper;

        [SerializeField] GameObject applyPrefab;
        [SerializeField] UIWrapContentHelper applyWrapContentHelper;

        [SerializeField] UIGrid memberBottomBtnGrid;
        [SerializeField] GameObject btnQuitDanceGroup;

        [SerializeField] GameObject eventPrefab;
        [SerializeField] UIWrapContentHelper eventWrapContentHelper;

        /// <summary>
        /// Fixed cells for one page of group listings; a page with more entries than cells shows
        /// only the first drListCtrlArray.Length entries.
        /// </summary>
        [SerializeField] Cell_DRListCtrl[] drListCtrlArray;
        /// <summary>
        /// Scroll view of the group listing; it is reset to its start position after each page is
        /// drawn.
        /// </summary>
        [SerializeField] UIScrollView dgList;

        /// <summary>
        /// Right tab bar (see RightToggleIndex); m_tagManagerMemberNodeUpTag is the sub-tab bar
        /// inside the member tab (0 members, 1 applications, 2 events).
        /// </summary>
        [SerializeField] UI_TagManager m_tagManagerRightRoot;
        [SerializeField] UI_TagManager m_tagManagerMemberNodeUpTag;

        /// <summary>
        /// Optional open parameters taken from the window data: tagIndex chooses the right tab and
        /// topIndex the member sub-tab.
        /// </summary>
        DanceGroupBaseWndExtend currWndExtend;
        /// <summary>
        /// Near-identical names: OnLineMemberList holds the online member data, indexed by item
        /// index, and OnLinememberList holds the cell controllers, indexed by wrap index.
        /// </summary>
        List<DanceGroupMember> OnLineMemberList = new List<DanceGroupMember>();
        List<Ctrl_OnLineMemeber> OnLinememberList = new List<Ctrl_OnLineMemeber>();


        /// <summary>
        /// Each data list below is paired with a controller list, filled once when its helper
        /// prepares cells; the bind callbacks read data by item index and controller by wrap index.
        /// </summary>
        List<RedefineDanceGroupTitle> CurrTitleList = new List<RedefineDanceGroupTitle>();
        List<Ctrl_Right> rightCtrtList = new List<Ctrl_Right>();

        List<RedefineDanceGroupMember> CurrMemberLsit = new List<RedefineDanceGroupMember>();
        List<Cell_DGMember> memberCtrlList = new List<Cell_DGMember>();

        List<DanceGroupApplyInfo> CurrApplyList = new List<DanceGroupApplyInfo>();
        List<Cell_DRApplyListCtrl> CurrApplyCtrl = new List<Cell_DRApplyListCtrl>();

        List<UI_EventItemCtrl> CurrEventItemCtrlList = new List<UI_EventItemCtrl>();
        List<DanceGroupRecord> CurrDanceGroupRecordList = new List<DanceGroupRecord>();

        /// <summary>
        /// Page size read once when the window is created; RefreshDanceGroupList uses it to number
        /// list entries across pages.
        /// </summary>
        int perPageCount = CSingleton<ClientDanceRegiment>.Singleton.DanceGroupList_PerPageCount;

        /// <summary>
        /// The right tabs as OnChangeTagManger numbers them; Reward, the title rewards, needs no refresh.
        /// </summary>
        public enum RightToggleIndex
        {
            Base = 0,
            Title = 1,
            Member = 2,
            GroupList = 3,
            Reward = 4,
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_dance_base;
        }

        public override void InitWndOnAwake()
        {
            // The base setup runs first, then every button click and wrap-helper callback is bound
            // once for the life of the window.
            base.InitWndOnAwake();

            UIEventListener.Get(electionBtn).onClick = ClickElection;

            UIEventListener.Get(closeBtn).onClick = ClickCloseBtn;
            UIEventListener.Get(changeNameBtn).onClick = ClickChangeNameBtn;
            UIEventListener.Get(buildBtn).onClick = ClickBuildBtn;
            UIEventListener.Get(noticeTitleGo).onClick = ClickNoticeTitle;
            UIEventListener.Get(sendGroupMailBtn).onClick = ClickSendGroupMail;
            UIEventListener.Get(transforLeaderBtn.cachedGameObject).onClick = ClickTransforBtn;
            UIEventListener.Get(dissolveDGBtn).onClick = ClickDisolveDGBtn;
            UIEventListener.Get(btnQuitDanceGroup).onClick = ClickQuitDaneGroup;
            UIEventListener.Get(applySetBtn).onClick = ClickApplySetBtn;
            UIEventListener.Get(refreshBtn).onClick = ClickRefreshBtn;
            UIEventListener.Get(agreeAllBtn).onClick = ClickAgreeAllBtn;
            UIEventListener.Get(refuseAllBtn).onClick = ClickRefuseAllBtn;
            UIEventListener.Get(badgeBtn).onClick = ClickBadgeBtn;

            // Each helper calls back with (cell, wrapIndex, minIndex, maxIndex) for cells it lays
            // out; minIndex is used as the data index and wrapIndex as the controller index.
            onlineMemberWrapContentHelper.onInitItem = OnInitializeOnlinememberItem;
            rightWrapContentHelper.onInitItem = OnInitializeRightItem;
            memberListWrapContentHelper.onInitItem = OnInitializeMemberItem;
            applyWrapContentHelper.onInitItem = OnInitializeApplyItem;
            eventWrapContentHelper.onInitItem = OnInitializeEventItem;
            // Applies a left-edge safe-area inset to the top-left anchor so its content clears
            // screen cutouts.
            SafeArea.AddComponent(transform.Find("Panel_30/Anchor_TL"), ESafeArea.Left);
        }

        public override void RegisterMessage()
        {
            // Every listener added below has a matching RemoveListener with the same delegate in
            // RemoveMessage; a listener removed under a different name or delegate would keep
            // firing after the window closes.
            base.RegisterMessage();

            Messenger<GameMsg_S2C_DanceGroup_RenameRes>.AddListener("DanceGroupRename", DanceGroupRenameRes);
            Messenger.AddListener("DanceGroupSyncInfo", RefreshDanceGroupBaseInfo);
            Messenger<GameMsg_S2C_DanceGroup_UpdateAnnouncementRes>.AddListener("DanceGroupUpdateAnnouncement", DanceGroupUpdateAnnouncementRes);

            Messenger<uint>.AddListener("CurrClickRightItemId", RefreshRightItemStatus);
            Messenger.AddListener("PushMsgDanceGroupRefreshRightUI", RefreshRightPanel);

            // This message has two listeners here: RefreshMemberPanel rebuilds the member list and
            // ShowOnLineMember, added below, redraws the online list.
            Messenger.AddListener("PushMsgDanceGroupeUpdateMemberInfo", RefreshMemberPanel);
            Messenger<GameMsg_S2C_DanceGroup_DismissRes>.AddListener("SendMsgDanceGroupDismissRes", DismissDanceGroupRes);

            Messenger.AddListener("PushMsgDanceGroupDismiss", DanceGroupRemoved);

            Messenger<GameMsg_S2C_DanceGroup_ReplyApplyRes>.AddListener("SendMsgDanceGroupReplyApplyRes", SendMsgDanceGroupReplyApplyRes);
            Messenger<GameMsg_S2C_DanceGroup_BatchReplyApplyRes>.AddListener("SendMsgDanceGroupBatchReplyApplyRes", SendMsgDanceGroupBatchReplyApplyRes);
            Messenger.AddListener("SendMsgDanceGroupGetApplyListRes", GetApplyRes);

            Messenger.AddListener("GetEventListRes", GetEventListRes);
            Messenger<List<DanceGroupListInfo>, bool>.AddListener("RefreshDanceGroupList", RefreshDanceGroupList);

            Messenger<string>.AddListener("PushMsgDanceGroupRenameHandle", RefreshDanceGroupName);

            Messenger.AddListener("DanceGroupRefreshPhoto", RefreshPhoto);
            Messenger.AddListener("RefreshAnnounceContent", RefreshAnnounceContent);

            Messenger<GameMsg_S2C_DanceGroup_RemoveTitleRes>.AddListener("DanceGroupRemoveTitleRes", RemoveTitleRes);
            Messenger.AddListener("PushMsgDanceGroupBaseInfo", PushMsgChangeLeader);

            Messenger.AddListener("SetDefaultBadge", SetDefaultBadgeFromWeb);

            Messenger<GameMsg_S2C_DanceGroup_QuitRes>.AddListener("QuitDanceGroup", QuitDanceGroupRes);

            Messenger.AddListener("PushMsgDanceGroupeUpdateMemberInfo", ShowOnLineMember);
            Messenger.AddListener("ResetMemberWeekContributionVal", ResetMemberWeekContributionVal);
            Messenger.AddListener("DanceGroupRefreshApplyList", RefreshApplyList);

            // Hands the leader-transfer panel its own subscriptions so they share this window's
            // register/remove cycle.
            changerLeaderCtrl.RegisterMsg();

            // Opening either player-info page hides this window's root and closing it shows the
            // root again, so the two screens do not overlap.
            Messenger.AddListener("EnterOtherPlayerInfo", OnEnterPlayerInfoHandle);
            Messenger.AddListener("EnterPlayerInfo", OnEnterPlayerInfoHandle);
            Messenger.AddListener("ExitOtherPlayerInfo", OnExitPlayerInfoHandle);
            Messenger.AddListener("ExitPlayerInfo", OnExitPlayerInfoHandle);

            Messenger<List<JallaRa.DanceGroupMember>, uint, uint>.AddListener("Str_DanceGroupRequestVote", RefreshVoteHandler);
        }

        void OnExitPlayerInfoHandle()
        {
            SetActiveByRoot(true);
        }

        void OnEnterPlayerInfoHandle()
        {
            SetActiveByRoot(false);
        }

        void RefreshVoteHandler(List<DanceGroupMember> voteList, uint arg2, uint openTime)
        {
            // Keeps the vote list and only ever turns the election button on; switching it off is
            // left to the check in OnShowWnd. The second argument is not read.
            this.voteList = voteList;
            if(openTime != 0 && !electionBtn.gameObject.activeSelf)
            {
                electionBtn.SetActive(true);
            }
        }

        List<DanceGroupMember> voteList;

        public override void RemoveMessage()
        {
            // Mirror of RegisterMessage; both listeners on PushMsgDanceGroupeUpdateMemberInfo are
            // removed separately, as each delegate was added separately.
            base.RemoveMessage();

            Messenger<GameMsg_S2C_DanceGroup_RenameRes>.RemoveListener("DanceGroupRename", DanceGroupRenameRes);
            Messenger<GameMsg_S2C_DanceGroup_UpdateAnnouncementRes>.RemoveListener("DanceGroupUpdateAnnouncement", DanceGroupUpdateAnnouncementRes);
            Messenger.RemoveListener("DanceGroupSyncInfo", RefreshDanceGroupBaseInfo);


            Messenger<uint>.RemoveListener("CurrClickRightItemId", RefreshRightItemStatus);
            Messenger.RemoveListener("PushMsgDanceGroupRefreshRightUI", RefreshRightPanel);

            Messenger.RemoveListener("PushMsgDanceGroupeUpdateMemberInfo", RefreshMemberPanel);
            Messenger.RemoveListener("PushMsgDanceGroupeUpdateMemberInfo", ShowOnLineMember);
            Messenger<GameMsg_S2C_DanceGroup_DismissRes>.RemoveListener("SendMsgDanceGroupDismissRes", DismissDanceGroupRes);

            Messenger.RemoveListener("PushMsgDanceGroupDismiss", DanceGroupRemoved);


            Messenger<GameMsg_S2C_DanceGroup_ReplyApplyRes>.RemoveListener("SendMsgDanceGroupReplyApplyRes", SendMsgDanceGroupReplyApplyRes);
            Messenger<GameMsg_S2C_DanceGroup_BatchReplyApplyRes>.RemoveListener("SendMsgDanceGroupBatchReplyApplyRes", SendMsgDanceGroupBatchReplyApplyRes);
            Messenger.RemoveListener("SendMsgDanceGroupGetApplyListRes", GetApplyRes);

            Messenger.RemoveListener("GetEventListRes", GetEventListRes);
            Messenger<List<DanceGroupListInfo>, bool>.RemoveListener("RefreshDanceGroupList", RefreshDanceGroupList);

            Messenger<string>.RemoveListener("PushMsgDanceGroupRenameHandle", RefreshDanceGroupName);
            Messenger.RemoveListener("DanceGroupRefreshPhoto", RefreshPhoto);
            Messenger.RemoveListener("RefreshAnnounceContent", RefreshAnnounceContent);

            Messenger<GameMsg_S2C_DanceGroup_RemoveTitleRes>.RemoveListener("DanceGroupRemoveTitleRes", RemoveTitleRes);
            Messenger.RemoveListener("PushMsgDanceGroupBaseInfo", PushMsgChangeLeader);
            Messenger.RemoveListener("SetDefaultBadge", SetDefaultBadgeFromWeb);
            Messenger<GameMsg_S2C_DanceGroup_QuitRes>.RemoveListener("QuitDanceGroup", QuitDanceGroupRes);
            Messenger.RemoveListener("ResetMemberWeekContributionVal", ResetMemberWeekContributionVal);
            Messenger.RemoveListener("DanceGroupRefreshApplyList", RefreshApplyList);
            changerLeaderCtrl.UnRegisterMsg();


            Messenger.RemoveListener("EnterOtherPlayerInfo", OnEnterPlayerInfoHandle);
            Messenger.RemoveListener("EnterPlayerInfo", OnEnterPlayerInfoHandle);
            Messenger.RemoveListener("ExitOtherPlayerInfo", OnExitPlayerInfoHandle);
            Messenger.RemoveListener("ExitPlayerInfo", OnExitPlayerInfoHandle);

            Messenger<List<JallaRa.DanceGroupMember>, uint, uint>.RemoveListener("Str_DanceGroupRequestVote", RefreshVoteHandler);
        }

        public override void OnHideWnd()
        {
            // OnShowWnd adds the slide and tab handlers on every show, so they must be removed
            // here or the next show would attach them a second time and run each handler twice per
            // event.
            base.OnHideWnd();

            // Clears the vertical slide mode set on show.
            SlideInPage.slideDir = eSlideInPage.None;
            SlideInPage.EvSlideUp -= SlideUpHandle;
            SlideInPage.EvSlideDown -= SlideDownHandle;
            m_tagManagerRightRoot.onChooseHandle -= OnChangeTagManger;
            m_tagManagerMemberNodeUpTag.onChooseHandle -= OnChangeUpTagManager;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            // Only an extend object passed in ExData sets currWndExtend; it decides which tab
            // opens further down.
            base.OnShowWnd(wndData);

            if(wndData != null && wndData.ExData != null){
                currWndExtend = wndData.ExData as DanceGroupBaseWndExtend;
            }

            // Leader offline time in seconds, as saved server time minus the leader's offline
            // stamp, e.g. 10000 - 9400 gives a 600-second span.
            var dg_leader = CSingleton<ClientDanceRegiment>.Singleton.CurrDanceGroupInfo.GetLeaderInfo();
            int offlineTime = CSingleton<ClientPlayer>.Singleton.SavedServerTime - (int)dg_leader.m_nOfflineTime;
            var offlineSpan = new TimeSpan(0, 0, offlineTime);

            bool vote_open = CSingleton<ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSWitch_GroupElection);
            // The threshold is system config entry 193, parsed with the invariant culture so a
            // decimal point reads the same in every locale; if parsing fails, TryParse leaves rst
            // at 0 and any non-negative offline span passes.
            Item_t_system_config item_t_system_config = Config_t_system_config.Singleton.GetConfig(193);
            double rst = 0.0;
            double.TryParse(item_t_system_config.f_value, System.Globalization.NumberStyles.Any,
                System.Globalization.CultureInfo.InvariantCulture, out rst);
            // The election button shows only when the election switch is open and the leader has
            // been offline at least rst seconds, e.g. 600 seconds against a threshold of 300 shows
            // it.
            electionBtn.SetActive(offlineSpan.TotalSeconds >= rst && vote_open);

            // These subscriptions are undone in OnHideWnd; the slide handlers page the group
            // listing up and down.
            SlideInPage.slideDir = eSlideInPage.Vertical;
            SlideInPage.EvSlideUp += SlideUpHandle;
            SlideInPage.EvSlideDown += SlideDownHandle;
            m_tagManagerRightRoot.onChooseHandle += OnChangeTagManger;
            m_tagManagerMemberNodeUpTag.onChooseHandle += OnChangeUpTagManager;

            // The base tab is always drawn first; a tag index given by the extend then switches to
            // that tab and loads its data through OnChangeTagManger.
            RefreBaseDanceGroupBase();

            if (currWndExtend != null)
            {
                m_tagManagerRightRoot.SetSelectedIndex(currWndExtend.tagIndex);
                OnChangeTagManger(currWndExtend.tagIndex);
            }

            CSingleton<ClientDanceRegiment>.Singleton.DanceGroupRequestVote(false);
        }

        void RefreBaseDanceGroupBase()
        {
            // The online list and its count are stored before ShowOnLineMember, because the bind
            // callback reads both fields when cells are laid out.
            OnLineMemberList = CSingleton<ClientDanceRegiment>.Singleton.GetOnLineMemberList();
            nowOnlineMemberCount = OnLineMemberList.Count;
            ShowBaseInfo(CSingleton<ClientDanceRegiment>.Singleton.CurrDanceGroupInfo);
            ShowOnLineMember();

            // Only the group leader, by role ID, sees the application-settings button.
            if (CSingleton<ClientDanceRegiment>.Singleton.LeaderInfo.m_nRoleID == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                applySetBtn.SetActive(true);
            }
            else
            {
                applySetBtn.SetActive(false);
            }
        }

        void OnChangeTagManger(int index)
        {
            // Index 0 base, 1 titles, 2 members, 3 group listing. Reward (4) and any other index
            // load nothing.
            if (index == 0)
            {
                RefreBaseDanceGroupBase();
            }
            else if (index == 1)
            {
                RefreshRightPanel();
            }
            else if (index == 2)
            {
                // The member tab opens on the sub-tab named by the extend's topIndex, otherwise on
                // sub-tab 0, the member list.
                if (currWndExtend != null)
                {
                    m_tagManagerMemberNodeUpTag.SetSelectedIndex(currWndExtend.topIndex);
                    OnChangeUpTagManager(currWndExtend.topIndex);
                }
                else OnChangeUpTagManager(0);
            }
            else if (index == 3)
            {
                ShowDanceGroupList();
            }
        }

        void OnChangeUpTagManager(int index)
        {
            // Sub-tab 0 draws from local member data, while 1 and 2 send server requests whose
            // replies (GetApplyRes and GetEventListRes) draw the lists.
            if (index == 0)
            {
                RefreshMemberPanel();
            }
            else if (1 == index)
            {
                GetApplyList();
            }
            else if (2 == index)
            {
                GetEventList();
            }
        }

        void ShowOnLineMember()
        {
            // Runs on the shared UICoroutine runner, not on this component, and redraws with
            // whatever OnLineMemberList and nowOnlineMemberCount hold at that moment.
            UICoroutine.uiCoroutine.StartCoroutine(ShowOnLineMemberList());
        }

        IEnumerator ShowOnLineMemberList(bool isResetPanel = true)
        {
            // Shows the wait indicator for the redraw; the last line hides it again.
            UIMessageMgr.ShowMsgWait(true);

            // Cells are prepared only on the first call, and their controllers are added in cell
            // order, so controller i belongs to wrap index i for the life of the window.
            if (!onlineMemberWrapContentHelper.WasInitPrefab)
            {
                var dragEventList = onlineMemberWrapContentHelper.PrepareCell(onlineMemberPrefab);

                for (int i = 0, max = dragEventList.Count; i < max; i++)
                {
                    Ctrl_OnLineMemeber ctrl = dragEventList[i].GetComponent<Ctrl_OnLineMemeber>();
                    OnLinememberList.Add(ctrl);
                }
            }

            // Puts the range update off to the next frame, after any newly prepared cells exist.
            yield return null;

            onlineMemberWrapContentHelper.SetItemRange(nowOnlineMemberCount);
            // true takes the full panel reset; false only re-lays the child positions.
            if (isResetPanel)
            {
                onlineMemberWrapContentHelper.ResetPanelAndClildPos();
            }
            else
            {
                onlineMemberWrapContentHelper.ResetChildPositions();
            }

            UIMessageMgr.ShowMsgWait(false);
        }
        int nowOnlineMemberCount = 0;

        void OnInitializeOnlinememberItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // The guard binds only cells whose data index exists, e.g. with 3 online members a
            // cell called with minIndex 4 is left as it is.
            if (minIndex < nowOnlineMemberCount)
            {
                OnLinememberList[wrapIndex].InitInfo(OnLineMemberList[minIndex]);
            }
        }

        #region 基础相关

        void ClickCloseBtn(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
        }

        void ClickChangeNameBtn(GameObject go)
        {
            changeDGNameCtrl.Show();
        }

        void ClickBuildBtn(GameObject go)
        {
            // A locked build feature only shows its lock tip; otherwise the base-build window
            // opens from the regiment window.
            if (!FuncOpenManager.Singleton.IsEnabled(eFuncOpenKey.BuildGroup))
            {
                FuncOpenManager.Singleton.PopLockTips(eFuncOpenKey.BuildGroup);
            }
            else
            {
                UIManager.ShowUISync(UIFlag.ui_dance_regiment, UIFlag.ui_build_dg_base, UIFlag.none, false,
                    eBaseBuildType.BaseBuild);
            }     
        }


        void ClickNoticeTitle(GameObject go)
        {
            // The notice editor opens through InitUI; DanceGroupUpdateAnnouncementRes hides it
            // after a successful save.
            editNoticeCtrl.InitUI();
        }

        void ClickSendGroupMail(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_dance_regiment, UIFlag.ui_dance_regiment_group_mail);
        }

        void KickOutedDanceGroup()
        {
        }

        void ClickElection(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_dance_regiment, UIFlag.ui_election_master);
        }

        void ClickTransforBtn(GameObject go)        //转让团长
        {
            // Non-leaders get a tip instead of the transfer panel; this check is client-side, on
            // the cached IsLeader flag.
            if (!CSingleton<ClientDanceRegiment>.Singleton.IsLeader)
            {
                UIMessageMgr.ShowMessageTipsById("DanceGroup_CantTranfer");
                return;
            }

            changerLeaderCtrl.gameObject.SetActive(true);
        }

        void ClickDisolveDGBtn(GameObject go)                    //解散舞团
        {
            if (!CSingleton<ClientDanceRegiment>.Singleton.IsLeader)
            {
                UIMessageMgr.ShowMessageTipsById("DanceGroup_CantDisolve");
                return;
            }
            dissovleCtrl.gameObject.SetActive(true);
        }


        void ClickQuitDaneGroup(GameObject go)
        {
            // The leader cannot quit, so the confirmation box is skipped; for others the quit
            // request goes out only after OK is pressed.
            if (CSingleton<ClientDanceRegiment>.Singleton.IsLeader)
            {
                UIMessageMgr.ShowMessageTipsById("DanceGroup_LeaderCantQuitDanceGroup");

                return;
            }

            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("确定退出舞团?"), () =>
            {
                CSingleton<ClientDanceRegiment>.Singleton.SendMsgQuitDanceGroup();
            }, null, null);
        }

        void QuitDanceGroupRes(GameMsg_S2C_DanceGroup_QuitRes msg)
        {
            // Only failures are handled here: the non-zero code, as a string, is used as the tip
            // ID.
            if (msg.m_nMsgCode != 0u)
            {
                UIMessageMgr.ShowMessageTipsById(msg.m_nMsgCode.ToString());
            }
        }

        void ClickApplySetBtn(GameObject go)
        {
            applySetCtrl.gameObject.SetActive(true);
        }



        void RefreshDanceGroupBaseInfo()
        {
            // Redraws only the header from the cached group info and leaves the lists alone.
            ShowBaseInfo(CSingleton<ClientDanceRegiment>.Singleton.CurrDanceGroupInfo);
        }


        //团长更换时
        void PushMsgChangeLeader()
        {
            // The header is redrawn, then RefreBaseDanceGroupBase repeats that header draw,
            // rechecks the leader-only settings button and reloads the online list, and finally
            // the member panel resets the title-based buttons.
            RefreshDanceGroupBaseInfo();
            RefreBaseDanceGroupBase();
            RefreshMemberPanel();
        }

        void RefreshPhoto()
        {
            // A custom badge is downloaded by server ID and group ID; otherwise the default badge
            // is used. Both load through callbacks, so badgeIcon changes once the load completes.
            if (CSingleton<ClientDanceRegiment>.Singleton.CurrDanceGroupInfo.BaseInfo.m_nIsCustomPhoto)
            {
                Common.BadgeLoadHelp.Instance.LoadBadgeFromWeb(CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID
                                                 , CSingleton<ClientDanceRegiment>.Singleton.CurrDanceGroupInfo.BaseInfo.m_nID
                                                 , (Common.BadgeItem _data) => { badgeIcon.mainTexture = _data.texture; });

            }
            else
            {
                Common.BadgeLoadHelp.Instance.GetDefaultBadge(delegate (Texture2D _data)
                {
                    badgeIcon.mainTexture = _data;
                });
            }
        }

        void ShowBaseInfo(DanceGroupInfo data)      //显示舞团信息
        {
            // A null group leaves every label as it was.
            if (data == null)
                return;

            // Same badge choice as RefreshPhoto, but driven by the passed group's custom-photo
            // flag, while the download ID is still read from the singleton's current group.
            if (data.BaseInfo.m_nIsCustomPhoto)
            {
                Common.BadgeLoadHelp.Instance.LoadBadgeFromWeb(CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID
                                                , CSingleton<ClientDanceRegiment>.Singleton.CurrDanceGroupInfo.BaseInfo.m_nID
                                                , (Common.BadgeItem _data) => { badgeIcon.mainTexture = _data.texture; });

            }
            else
            {
                Common.BadgeLoadHelp.Instance.GetDefaultBadge(delegate (Texture2D _data)
                {
                    badgeIcon.mainTexture = _data;
                });
            }

            RefreshDanceGroupName(data.BaseInfo.m_strName);
            dgIDLbl.text = "ID:" + data.BaseInfo.m_nID;

            var leaderInfo = data.GetLeaderInfo();
            // With no leader found, the leader label keeps its previous text.
            if (leaderInfo != null)
            {
                leaderNameLbl.text = Localization.Get("团长:") + leaderInfo.m_strName;
            }

            int memberCount = CSingleton<ClientDanceRegiment>.Singleton.CurrMemberCount;
            uint UpperLimit = CSingleton<ClientDanceRegiment>.Singleton.MemberCountUpperLimit;
            // e.g. 12 current members and an upper limit of 30 give the localized members prefix
            // followed by "12/30".
            memberCountLbl.text = string.Format("{0}{1}/{2}", Localization.Get("成员:"), memberCount, UpperLimit);
            dgLevelLbl.text = Localization.Get("等级:") + data.BaseInfo.m_nLevel.ToString();

            uint currLevelBuild = CSingleton<ClientDanceRegiment>.Singleton.CurrLevelBuildVal;
            uint maxLevelBuild = CSingleton<ClientDanceRegiment>.Singleton.CurrUpLevelNeedBuildVal;

            // A zero requirement would divide by zero, so it clears the label and empties the
            // slider instead. Example: 300 of 1200 gives a slider value of 0.25 and the label
            // "300/1200"; 1200 of 1200 gives "Max".
            if (maxLevelBuild != 0)
            {
                expSlider.value = (float)((currLevelBuild / (double)maxLevelBuild) * 1.0);

                if (currLevelBuild == maxLevelBuild)
                {
                    expLabel.text = string.Format("Max");
                }
                else
                {
                    expLabel.text = string.Format("{0}/{1}", currLevelBuild, maxLevelBuild);
                }
            }
            else
            {
                expLabel.text = "";
                expSlider.value = 0f;
            }

            dgNoticeLbl.text = CSingleton<ClientDanceRegiment>.Singleton.CurrDanceGroupInfo.BaseInfo.m_strAnno;
        }

        void RefreshDanceGroupName(string name)
        {
            // A null name leaves the current label text; an empty string clears it.
            if (name == null)
                return;
            dgNameLbl.text = name;
        }

        void RefreshAnnounceContent()
        {
            // Redraws only the notice from the cached group info, which the sender of
            // RefreshAnnounceContent is expected to have updated.
            dgNoticeLbl.text = CSingleton<ClientDanceRegiment>.Singleton.CurrDanceGroupInfo.BaseInfo.m_strAnno;
        }

        void ClickRefreshBtn(GameObject go)
        {
            // The refresh button sends a new request to the server rather than redrawing cached
            // applications.
            GetApplyList();
        }

        void ClickAgreeAllBtn(GameObject go)
        {
            ReplayApplyList(true);
        }


        void ClickRefuseAllBtn(GameObject go)
        {
            ReplayApplyList(false);
        }

        void ClickBadgeBtn(GameObject go)
        {
            // Only the leader can edit the badge: the click broadcasts OnBadgeClick and then
            // waits, once, for OnBadgeEditOver.
            if (CSingleton<ClientDanceRegiment>.Singleton.CurrDanceGroupInfo.GetLeaderInfo().m_nRoleID == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                Messenger.Broadcast("OnBadgeClick");
                Messenger<Texture>.AddListener("OnBadgeEditOver", OnBadgeEditOver);
            }
        }

        void OnBadgeEditOver(Texture _data)
        {
            // Removes itself first, so each badge click gets exactly one result.
            Messenger<Texture>.RemoveListener("OnBadgeEditOver", OnBadgeEditOver);


            // The edited texture is shown at once, before the upload result arrives.
            badgeIcon.mainTexture = _data;

            var texture2D = _data as Texture2D;
            // The texture is cast to Texture2D for the upload; if the upload reports failure,
            // SetDefaultBadge puts the default back, tells the server and clears the custom-photo
            // flag.
            Common.BadgeLoadHelp.Instance.UploadBadegeItemToWeb(CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID,
                CSingleton<ClientDanceRegiment>.Singleton.CurrDanceGroupInfo.BaseInfo.m_nID, texture2D, delegate (bool sucess)
                {
                    if (!sucess)
                    {
                        SetDefaultBadge();
                    }
                });

            // The server is told of the custom photo and the cached flag is set right away,
            // without waiting for the upload callback.
            CSingleton<ClientDanceRegiment>.Singleton.SendMsgDanceGroupChangedPhoto(true);
            CSingleton<ClientDanceRegiment>.Singleton.CurrDanceGroupInfo.BaseInfo.m_nIsCustomPhoto = true;
        }
        void SetDefaultBadgeFromWeb()
        {
            // Deletes the uploaded badge for this group on the web side, then falls back to the
            // default badge.
            Common.BadgeLoadHelp.Instance.DeleteBadgeItemFromWeb(CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID,
                CSingleton<ClientDanceRegiment>.Singleton.CurrDanceGroupInfo.BaseInfo.m_nID);


            SetDefaultBadge();
        }
        void SetDefaultBadge()
        {
            // Loads the default image, tells the server the photo is no longer custom and clears
            // the cached flag, so later ShowBaseInfo calls pick the default.
            Common.BadgeLoadHelp.Instance.GetDefaultBadge(delegate (Texture2D _data)
            {
                badgeIcon.mainTexture = _data;
            });


            CSingleton<ClientDanceRegiment>.Singleton.SendMsgDanceGroupChangedPhoto(false);
            CSingleton<ClientDanceRegiment>.Singleton.CurrDanceGroupInfo.BaseInfo.m_nIsCustomPhoto = false;
        }

        void DismissDanceGroupRes(GameMsg_S2C_DanceGroup_DismissRes msg)
        {
            // Only failure codes are shown; the window itself closes when the
            // PushMsgDanceGroupDismiss push reaches DanceGroupRemoved.
            if (msg != null && msg.m_nMsgCode != 0u)
            {
                UIMessageMgr.ShowMessageTips(msg.m_nMsgCode.ToString());
            }
        }

        void DanceGroupRemoved()
        {
            // Once the group is gone, the window has no data to show and closes.
            UIManager.HideUIWnd(UIID);
        }

        #endregion

        #region 右侧列表显示

        //修改舞团名字
        public void DanceGroupRename(string name)
        {
            // The wait indicator stays up until DanceGroupRenameRes hides it; a zero code there
            // also closes the rename panel.
            CSingleton<ClientDanceRegiment>.Singleton.SendMsgDanceGroupRename(name);
            UIMessageMgr.ShowMsgWait(true);
        }

        void DanceGroupRenameRes(GameMsg_S2C_DanceGroup_RenameRes msg)
        {
            // A null reply still hides the wait indicator, so the screen is never left blocked.
            if (msg != null)
            {
                if (msg.m_nMsgCode == 0u)
                {
                    changeDGNameCtrl.Hide();
                }
                else
                {
                    UIMessageMgr.ShowMessageTipsById(msg.m_nMsgCode.ToString());
                }
            }

            UIMessageMgr.ShowMsgWait(false);
        }

        //修改公告
        public void DanceGroupUpdateAnnouncement(string str)
        {
            // The announcement right is checked on the client first; without it the request is not
            // sent and no wait indicator appears.
            uint roleID = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
            if (!CSingleton<ClientDanceRegiment>.Singleton.HasRight(roleID, ePosJurisdiction.UpdateAnnouncement))
            {
                UIMessageMgr.ShowMessageTipsById("DanceGroup_NoRightUpdateAnnounce");
                return;
            }

            CSingleton<ClientDanceRegiment>.Singleton.SendMsgDanceGroupUpdateAnnoncement(str);

            UIMessageMgr.ShowMsgWait(true);
        }

        void DanceGroupUpdateAnnouncementRes(GameMsg_S2C_DanceGroup_UpdateAnnouncementRes msg)
        {
            // On success the editor closes, and the new text arrives through
            // RefreshAnnounceContent; failures show the code as a tip ID.
            if (msg != null)
            {
                if (msg.m_nMsgCode == 0u)
                {
                    editNoticeCtrl.Hide();
                }
                else
                {
                    UIMessageMgr.ShowMessageTipsById(msg.m_nMsgCode.ToString());
                }
            }

            UIMessageMgr.ShowMsgWait(false);
        }


        /// <summary>
        /// Title count captured with CurrTitleList; it bounds OnInitializeRightItem.
        /// </summary>
        int nowRightCount;

        void RefreshRightPanel()
        {
            // The title list and its count are taken together so the bind callback never reads
            // past the list the count came from.
            CurrTitleList = CSingleton<ClientDanceRegiment>.Singleton.GetTitleList();
            nowRightCount = CurrTitleList.Count;
            UICoroutine.uiCoroutine.StartCoroutine(ShowRightInfoAsync());
        }

        public void RemoveTitle(uint titleId)
        {
            // Sends a removal request for one title ID; the reply handler below only reports
            // failures, and the redraw comes from the PushMsgDanceGroupRefreshRightUI push.
            GameMsg_C2S_DanceGroup_RemoveTitle msg = new GameMsg_C2S_DanceGroup_RemoveTitle();
            msg.m_nTitleID = titleId;
            CSingleton<ClientDanceRegiment>.Singleton.SendMsgDanceGroupRemoveTitle(msg);
            UIMessageMgr.ShowMsgWait(true);
        }

        void RemoveTitleRes(GameMsg_S2C_DanceGroup_RemoveTitleRes msg)
        {
            if (msg != null)
            {
                if (msg.m_nMsgCode != 0u)
                {
                    UIMessageMgr.ShowMessageTipsById(msg.m_nMsgCode.ToString());
                }
            }

            UIMessageMgr.ShowMsgWait(false);
        }

        IEnumerator ShowRightInfoAsync(bool isResetPanel = true)
        {
            // Same prepare-once, wait-a-frame, set-range flow as ShowOnLineMemberList, here for
            // the title cells.
            UIMessageMgr.ShowMsgWait(true);

            if (!rightWrapContentHelper.WasInitPrefab)
            {
                var dragEventList = rightWrapContentHelper.PrepareCell(rightPrefab);

                for (int i = 0, max = dragEventList.Count; i < max; i++)
                {
                    Ctrl_Right ctrl = dragEventList[i].GetComponent<Ctrl_Right>();
                    rightCtrtList.Add(ctrl);
                }
            }

            yield return null;

            rightWrapContentHelper.SetItemRange(nowRightCount);
            if (isResetPanel)
            {
                rightWrapContentHelper.ResetPanelAndClildPos();
            }
            else
            {
                rightWrapContentHelper.ResetChildPositions();
            }

            UIMessageMgr.ShowMsgWait(false);
        }

        void OnInitializeRightItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // e.g. with 5 titles, a cell called with minIndex 5 or higher stays unbound.
            if (minIndex < nowRightCount)
            {
                rightCtrtList[wrapIndex].InitInfo(CurrTitleList[minIndex]);
            }
        }

        void RefreshRightItemStatus(uint titleId)
        {
            // Every prepared title controller receives the clicked title ID, so each can update
            // its own state from it.
            if (rightCtrtList == null)
                return;
            int amount = rightCtrtList.Count;
            for (int i = 0; i < amount; i++)
            {
                rightCtrtList[i].RefreshItemStatusByTitleId(titleId);
            }
        }

        #endregion

        #region 成员列表显示


        void RefreshMemberPanel()
        {
            // The current player's own title decides the bottom buttons. If the player is not
            // found in the member data, the buttons keep their last state.
            uint roleID = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
            var member = CSingleton<ClientDanceRegiment>.Singleton.CurrDanceGroupInfo.GetMember(roleID);

            if (member != null)
            {
                // Leaders see dissolve and transfer, leaders and elders see group mail, and
                // everyone but the leader sees quit.
                dissolveDGBtn.SetActive(member.m_nTitleId == (uint)eMemberTitle.GroupLeader);
                transforLeaderBtn.gameObject.SetActive(member.m_nTitleId == (uint)eMemberTitle.GroupLeader);

                sendGroupMailBtn.SetActive(member.m_nTitleId == (uint)eMemberTitle.GroupLeader || member.m_nTitleId == (uint)eMemberTitle.Elders);

                btnQuitDanceGroup.SetActive(member.m_nTitleId != (uint)eMemberTitle.GroupLeader);
                // The grid is repositioned after the visibility changes so the visible buttons
                // close up without gaps.
                memberBottomBtnGrid.Reposition();
            }

            CurrMemberLsit = CSingleton<ClientDanceRegiment>.Singleton.GetMemberList(true);

            // The list is sorted before the count and draw, so item index 0 is the top-ranked
            // member.
            CurrMemberLsit.Sort(MemberSortRule);

            nowMemberCount = CurrMemberLsit.Count;
            UICoroutine.uiCoroutine.StartCoroutine(ShowMemberListPanel());
        }

        /// <summary>
        /// Orders by build descending, then build time ascending, then total build descending, then
        /// role ID ascending. Example: builds 50 and 80 put the 80 member first; with equal builds,
        /// time 100 comes before 200. A null on either side returns 0 and leaves their order to the
        /// sort.
        /// </summary>
        int MemberSortRule(RedefineDanceGroupMember a, RedefineDanceGroupMember b)
        {
            if (a == null || b == null)
            {
                return 0;
            }

            if (a.memberInfo.m_nBuild == b.memberInfo.m_nBuild)
            {
                if (a.memberInfo.m_nBuildTime == b.memberInfo.m_nBuildTime)
                {
                    if (a.memberInfo.m_nTotalBuild == b.memberInfo.m_nTotalBuild)
                    {
                        return a.memberInfo.m_nRoleID.CompareTo(b.memberInfo.m_nRoleID);
                    }

                    return -a.memberInfo.m_nTotalBuild.CompareTo(b.memberInfo.m_nTotalBuild);
                }

                return a.memberInfo.m_nBuildTime.CompareTo(b.memberInfo.m_nBuildTime);
            }

            return -a.memberInfo.m_nBuild.CompareTo(b.memberInfo.m_nBuild);
        }

        void ResetMemberWeekContributionVal()
        {
            // Redraws the existing member data without fetching or sorting it again, and passes
            // false so only the child positions are re-laid.
            UICoroutine.uiCoroutine.StartCoroutine(ShowMemberListPanel(false));
        }

        IEnumerator ShowMemberListPanel(bool isResetPanel = true)
        {
            // Same cell flow as the other lists; isResetPanel is false when coming from
            // ResetMemberWeekContributionVal.
            UIMessageMgr.ShowMsgWait(true);

            if (!memberListWrapContentHelper.WasInitPrefab)
            {
                var dragEventList = memberListWrapContentHelper.PrepareCell(memberListPrefab);

                for (int i = 0, max = dragEventList.Count; i < max; i++)
                {
                    Cell_DGMember ctrl = dragEventList[i].GetComponent<Cell_DGMember>();
                    memberCtrlList.Add(ctrl);
                }
            }

            yield return null;

            memberListWrapContentHelper.SetItemRange(nowMemberCount);
            if (isResetPanel)
            {
                memberListWrapContentHelper.ResetPanelAndClildPos();
            }
            else
            {
                memberListWrapContentHelper.ResetChildPositions();
            }

            UIMessageMgr.ShowMsgWait(false);
        }


        int nowMemberCount = 0;

        void OnInitializeMemberItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // Binds member data at item index minIndex into the controller at wrap index; cells
            // past nowMemberCount stay unbound.
            if (minIndex < nowMemberCount)
            {
                memberCtrlList[wrapIndex].InitInfo(CurrMemberLsit[minIndex]);
            }
        }
        #endregion

        #region 申请名单相关

        /// <summary>
        /// Application count taken from the same list as CurrApplyList in RefreshApplyList.
        /// </summary>
        int nowApplyCount = 0;

        void GetApplyList()
        {
            // Fetches applications from the server; GetApplyRes draws them and hides this wait
            // indicator.
            CSingleton<ClientDanceRegiment>.Singleton.SendMsgDanceGroupGetApplyList();

            UIMessageMgr.ShowMsgWait(true);
        }

        void GetApplyRes()
        {
            // The list is redrawn before the request's wait indicator is hidden; ShowApplyList
            // shows and hides its own indicator around the draw.
            RefreshApplyList();
            UIMessageMgr.ShowMsgWait(false);
        }

        //申请结果处理
        public void SendMsgDanceGroupReplyApply(uint roleID, bool isAllow)
        {
            // Answers one applicant by role ID; on a zero code the reply handler redraws the
            // application list from the regiment's data.
            GameMsg_C2S_DanceGroup_ReplyApply msg = new GameMsg_C2S_DanceGroup_ReplyApply();
            msg.m_nRoleID = roleID;
            msg.m_bAllow = isAllow;

            CSingleton<ClientDanceRegiment>.Singleton.SendMsgDanceGroupReplyApply(msg);
            UIMessageMgr.ShowMsgWait(true);
        }

        void SendMsgDanceGroupReplyApplyRes(GameMsg_S2C_DanceGroup_ReplyApplyRes msg)
        {
            // Success redraws the list; a failure shows the code as a tip ID; both paths hide the
            // wait indicator.
            if (msg != null)
            {
                if (msg.m_nMsgCode == 0u)
                {
                    RefreshApplyList();
                }
                else
                {
                    UIMessageMgr.ShowMessageTipsById(msg.m_nMsgCode.ToString());
                }
            }

            UIMessageMgr.ShowMsgWait(false);
        }


        //批量处理申请信息 isAllow 为true 则全部同意，为false 全部拒绝
        public void SendMsgDanceGroupBatchReplyApply(bool isAllow)
        {
            // One request answers every pending application with the same allow flag.
            GameMsg_C2S_DanceGroup_BatchReplyApply msg = new GameMsg_C2S_DanceGroup_BatchReplyApply();
            msg.m_bAllow = isAllow;
            CSingleton<ClientDanceRegiment>.Singleton.SendMsgDanceGroupBatchReplyApply(msg);

            UIMessageMgr.ShowMsgWait(true);
        }

        void SendMsgDanceGroupBatchReplyApplyRes(GameMsg_S2C_DanceGroup_BatchReplyApplyRes msg)
        {
            if (msg != null)
            {
                if (msg.m_nMsgCode == 0u)
                {
                    RefreshApplyList();
                }
                else
                {
                    UIMessageMgr.ShowMessageTipsById(msg.m_nMsgCode.ToString());
                }
            }

            UIMessageMgr.ShowMsgWait(false);
        }

        void RefreshApplyList()
        {
            // Takes the regiment's current application list and its count together, so the bind
            // callback stays within that list.
            CurrApplyList = CSingleton<ClientDanceRegiment>.Singleton.DanceGroupApplyInfoList;
            nowApplyCount = CurrApplyList.Count;
            UICoroutine.uiCoroutine.StartCoroutine(ShowApplyList());
        }

        IEnumerator ShowApplyList(bool isResetPanel = true)
        {
            // Same prepare-once, wait-a-frame, set-range flow, here for application cells.
            UIMessageMgr.ShowMsgWait(true);

            if (!applyWrapContentHelper.WasInitPrefab)
            {
                var dragEventList = applyWrapContentHelper.PrepareCell(applyPrefab);

                for (int i = 0, max = dragEventList.Count; i < max; i++)
                {
                    Cell_DRApplyListCtrl ctrl = dragEventList[i].GetComponent<Cell_DRApplyListCtrl>();
                    CurrApplyCtrl.Add(ctrl);
                }
            }

            yield return null;

            applyWrapContentHelper.SetItemRange(nowApplyCount);
            if (isResetPanel)
            {
                applyWrapContentHelper.ResetPanelAndClildPos();
            }
            else
            {
                applyWrapContentHelper.ResetChildPositions();
            }

            UIMessageMgr.ShowMsgWait(false);
        }

        void ReplayApplyList(bool isAgree)
        {
            uint roleID = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;

            // Without the reply right only a tip is shown and nothing is sent.
            if (!CSingleton<ClientDanceRegiment>.Singleton.HasRight(roleID, ePosJurisdiction.ReplyApply))
            {
                UIMessageMgr.ShowMessageTipsById("DanceGroup_NoRightReplay");
                return;
            }

            // An empty application list sends nothing, so there is no request and no wait
            // indicator.
            if (CurrApplyList.Count <= 0) return;

            List<uint> msg = new List<uint>();

            for (int i = 0, max = CurrApplyList.Count; i < max; i++)
            {
                msg.Add(CurrApplyList[i].danceGroupApply.m_nRoleID);
            }

            // The batch request answers all applications on the server side; the redraw comes from
            // SendMsgDanceGroupBatchReplyApplyRes.
            SendMsgDanceGroupBatchReplyApply(isAgree);
        }

        void OnInitializeApplyItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            if (minIndex < nowApplyCount)
            {
                // Each application cell gets its data and this window together.
                CurrApplyCtrl[wrapIndex].InitInfo(CurrApplyList[minIndex], this);
            }
        }

        #endregion

        #region 团事件

        int nowEventCount = 0;

        void GetEventList()
        {
            // The event list comes from the server; GetEventListRes stores it and draws it.
            CSingleton<ClientDanceRegiment>.Singleton.GetEventList();

            UIMessageMgr.ShowMsgWait(true);
        }

        void GetEventListRes()
        {
            // Hides the request's wait indicator first; RefreshEventListPanel then shows and hides
            // its own around the draw.
            UIMessageMgr.ShowMsgWait(false);

            // Record list and count are taken together for the bind callback's bound check.
            CurrDanceGroupRecordList = CSingleton<ClientDanceRegiment>.Singleton.DanceGroupRecordList;
            nowEventCount = CurrDanceGroupRecordList.Count;
            UICoroutine.uiCoroutine.StartCoroutine(RefreshEventListPanel());
        }

        IEnumerator RefreshEventListPanel(bool isResetPanel = true)
        {
            UIMessageMgr.ShowMsgWait(true);

            if (!eventWrapContentHelper.WasInitPrefab)
            {
                var dragEventList = eventWrapContentHelper.PrepareCell(eventPrefab);

                for (int i = 0, max = dragEventList.Count; i < max; i++)
                {
                    UI_EventItemCtrl ctrl = dragEventList[i].GetComponent<UI_EventItemCtrl>();
                    CurrEventItemCtrlList.Add(ctrl);
                }
            }

            yield return null;

            // Event cells follow the same cell flow as the other lists, so no item past
            // nowEventCount is bound.
            eventWrapContentHelper.SetItemRange(nowEventCount);

            if (isResetPanel)
            {
                eventWrapContentHelper.ResetPanelAndClildPos();
            }
            else
            {
                eventWrapContentHelper.ResetChildPositions();
            }

            UIMessageMgr.ShowMsgWait(false);
        }

        void OnInitializeEventItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // e.g. with 8 records a cell called with minIndex 8 is skipped.
            if (minIndex < nowEventCount)
            {
                CurrEventItemCtrlList[wrapIndex].InitInfo(CurrDanceGroupRecordList[minIndex]);
            }
        }

        #endregion

        #region 申请舞团列表显示
        /// <summary>
        /// Current listing page; it is not reset on show, so reopening the listing tab asks again
        /// for the page last viewed.
        /// </summary>
        private int CurrRequestPage = 0;
        void ShowDanceGroupList()
        {
            GetDanceGroupByPage(CurrRequestPage);
        }

        void SlideUpHandle()
        {
            // Sliding up asks for the next page and sliding down for the previous one; both go
            // through the clamping in GetDanceGroupList.
            GetDanceGroupList();
        }

        void SlideDownHandle()
        {
            GetDanceGroupList(false);
        }

        void GetDanceGroupList(bool slideUp = true)
        {
            // The step is applied before clamping. Example with CurrTotalPages 3: sliding up from
            // 3 gives 4, clamped back to 3, and sliding down from 0 gives -1, raised to 0.
            if (slideUp)
            {
                CurrRequestPage++;
            }
            else
            {
                CurrRequestPage--;
            }

            if (CurrRequestPage <= 0)
            {
                CurrRequestPage = 0;
            }

            if (CurrRequestPage > CSingleton<ClientDanceRegiment>.Singleton.CurrTotalPages)
            {
                CurrRequestPage = CSingleton<ClientDanceRegiment>.Singleton.CurrTotalPages;
            }

            GetDanceGroupByPage(CurrRequestPage);
        }

        void GetDanceGroupByPage(int page)
        {
            // Negative pages are raised to 0 here as well; the wait indicator is hidden by
            // RefreshDanceGroupList when the page arrives.
            page = page < 0 ? 0 : page;
            CSingleton<ClientDanceRegiment>.Singleton.GetDanceGroupList(page);
            UIMessageMgr.ShowMsgWait(true);
        }

        void RefreshDanceGroupList(List<DanceGroupListInfo> list, bool isApplyList = false)
        {
            // All cells are hidden first, so cells beyond the new page's entries do not keep
            // showing the old page.
            HideAllItem();


            if (list != null)
            {
                int currPage = CSingleton<ClientDanceRegiment>.Singleton.DanceGroupList_CurrPage;
                for (int i = 0, max = Mathf.Min(list.Count, drListCtrlArray.Length); i < max; i++)
                {
                    // Rank shown for each entry: page times page size plus position, e.g. page 2
                    // with 10 per page numbers the first entry 21.
                    int addPer = currPage * perPageCount + (i + 1);
                    drListCtrlArray[i].InitInfo(list[i], addPer);
                }
            }

            // The scroll resets to the top for each new page, and the wait indicator from
            // GetDanceGroupByPage is hidden even when list is null.
            dgList.ResetPosition();
            UIMessageMgr.ShowMsgWait(false);
        }

        void HideAllItem()
        {
            // With no cell array assigned there is nothing to hide.
            if (drListCtrlArray == null)
                return;

            for (int i = 0, max = drListCtrlArray.Length; i < max; i++)
            {
                drListCtrlArray[i].Hide();
            }
        }

        #endregion

        #region red point
        IEnumerable<LittleRedPoint> ILittleRedPointable.GetLittleRedPoint()
        {
            // Four markers in order: the build button and the base tab (tag 0) light when a base
            // can be built, and the member tab (tag 2) and its applications sub-tab (tag 1) light
            // when players are waiting in the application list. The vectors are on-screen offsets
            // for each dot.
            yield return new LittleRedPoint(eFuncOpenKey.DanceGroup, buildBtn.GetComponent<UIWidget>(), new Vector3(42, 19), CSingleton<ClientDanceRegiment>.Singleton.CanBuildBase);

            yield return new LittleRedPoint(eFuncOpenKey.DanceGroup, m_tagManagerRightRoot.TagArray[0].m_Cell.transform,
                100, new Vector3(17, 15), CSingleton<ClientDanceRegiment>.Singleton.CanBuildBase);

            yield return new LittleRedPoint(eFuncOpenKey.DanceGroup, m_tagManagerRightRoot.TagArray[2].m_Cell.transform,
                100, new Vector3(17, 15), CSingleton<ClientDanceRegiment>.Singleton.HavePlayersInAskList);

            yield return new LittleRedPoint(eFuncOpenKey.DanceGroup, m_tagManagerMemberNodeUpTag.TagArray[1].m_Cell.transform,
                100, new Vector3(98, 20), CSingleton<ClientDanceRegiment>.Singleton.HavePlayersInAskList);
        }
        #endregion
    }
}
