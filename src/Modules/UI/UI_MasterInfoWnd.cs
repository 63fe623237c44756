/***************************************************************************************
Class: UI_MasterInfoWnd

功能:
	师门界面主界面。
****************************************************************************************/
using System;
using UnityEngine;
using System.Collections.Generic;
using JallaRa;
using JallaRa.Network.Utility;
using ClientData;
using Common;
using Common.Messenger;
using System.Linq;

namespace Modules.UI
{
    /// <summary>
    /// Shows the player's master group: its name and declaration, level and build progress, the
    /// leader's card, a row of member cells, the daily check-in state and red points on the tabs.
    /// It also passes refreshes on to four child tab windows (elevate, directory, bond and honour).
    /// Events from the ClientMaster and ClientTask singletons, subscribed in RegisterMessage, drive
    /// handlers that reread the cached masterInfo and redraw only the parts that changed.
    /// OnShowWndEx caches that info and builds member cells up to the configured maximum.
    /// OnReadShow then does a full Refresh and starts a one-second poll that requests fresh info
    /// once the day changes. Whether the local player is the leader decides which buttons and tabs
    /// are visible.
    /// </summary>
    public class UI_MasterInfoWnd : UI_WndExBase
    {
        #region Inspector
        [SerializeField]
        private UITextureEx texBg1;
        [SerializeField]
        private GameObject help;
        [SerializeField]
        private UILabel masterName;
        [SerializeField]
        private GameObject btnRename;
        /// <summary>
        /// Parent under which OnShowWndEx creates the goods icon for the build consume item, placed
        /// beside the build progress slider.
        /// </summary>
        [SerializeField]
        private GameObject silderIconRoot;
        [SerializeField]
        private UILabel masterLv;
        [SerializeField]
        private UILabel masterContriVal;
        /// <summary>
        /// Filled by RefreshBuild with the current build value divided by the threshold of the next
        /// rank.
        /// </summary>
        [SerializeField]
        private UISlider masterContri;
        [SerializeField]
        private UILabel masterID;
        [SerializeField]
        private GameObject btnCopy;
        [SerializeField]
        private GameObject declaration;
        [SerializeField]
        private UILabel labelDeclaration;
        [SerializeField]
        private GameObject changeTag;
        [SerializeField]
        private UILabel memberPresidentName;
        [SerializeField]
        private UILabel memberPresidentTitle;
        [SerializeField]
        private UILabel memberPresidentLv;
        [SerializeField]
        private UISprite memberPresidentSex;
        [SerializeField]
        private HeadItem memberPresidentHeadFrame;
        [SerializeField]
        private GameObject btnChat;
        /// <summary>
        /// Check-in button, the exact opposite of memberIsCheckIn: RefreshCheckin turns on one and
        /// turns off the other.
        /// </summary>
        [SerializeField]
        private GameObject memberCheckIn;
        [SerializeField]
        private GameObject memberIsCheckIn;
        /// <summary>
        /// Template that OnShowWndEx clones into memberSimpleGrid once for each member slot.
        /// </summary>
        [SerializeField]
        private UI_Cell_Master_MemberSimple memberSimplePrefab;
        [SerializeField]
        private UIGrid memberSimpleGrid;
        [SerializeField]
        private GameObject btnDiss;
        /// <summary>
        /// Tab bar whose index 1 is the directory tab; AllTagManager and JumpToDirectory both rely
        /// on that index.
        /// </summary>
        [SerializeField]
        private UI_TagManager allTagManager;
        [SerializeField]
        private UIGrid allTagGrid;
        /// <summary>
        /// The three tab buttons below are shown or hidden in Refresh depending on whether the
        /// local player is the leader.
        /// </summary>
        [SerializeField]
        private GameObject tagElevate;
        [SerializeField]
        private GameObject tagHorour;
        [SerializeField]
        private GameObject tagBond;
        /// <summary>
        /// Child tab windows that receive forwarded refreshes from the event handlers of this
        /// window.
        /// </summary>
        [SerializeField]
        private UI_Master_ElevaterWnd elevaterWnd;
        [SerializeField]
        private UI_Master_DirectoryWnd directoryWnd;
        [SerializeField]
        private UI_Master_BondWnd bondWnd;
        [SerializeField]
        private UI_Master_HonourWnd honourWnd;
        [SerializeField]
        private GameObject elevaterRedPoint;
        [SerializeField]
        private GameObject bondRedPoint;
        [SerializeField]
        private GameObject honourRedPoint;
        #endregion

        #region Private Members
        /// <summary>
        /// 当前已有的简要角色信息
        /// </summary>
        private List<UI_Cell_Master_MemberSimple> listMemeberSimple = new List<UI_Cell_Master_MemberSimple>();
        /// <summary>
        /// 当前排序的玩家信息
        /// </summary>
        private List<MasterPlayer> listCurPlayers = new List<MasterPlayer>();
        /// <summary>
        /// Cached group data. It is set in OnShowWndEx and replaced in MasterInfoRes, and every
        /// redraw method dereferences it, so it must be assigned before any of them run.
        /// </summary>
        private MasterInfo masterInfo;
        /// <summary>
        /// 师门阶级最大成员
        /// </summary>
        private uint maxPlayerCount;
        /// <summary>
        /// Scroll view that holds the declaration label, looked up once on awake so ChangeNameRes
        /// can reset it after new text.
        /// </summary>
        private UIScrollView svDeclaration;
        /// <summary>
        /// Latch for the day-change poll: set when a SendMasterInfo request goes out and cleared
        /// only in MasterInfoRes. While a request is pending, the poll never sends a second one.
        /// </summary>
        private bool bBeginRefresh = false;
        #endregion

        #region UI override interface
        /// <summary>
        /// Opens this window synchronously through UIManager under the ui_master flag, passing
        /// hideFlag through as the last argument.
        /// </summary>
        public static void CreateUI(UIFlag hideFlag = UIFlag.none)
        {
            UIManager.ShowUISync(UIFlag.ui_master, UIFlag.ui_master_info, UIFlag.none, false, null, hideFlag);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_master_info;
        }

        public override void RegisterMessage()
        {
            // Each subscription below has a matching removal in RemoveMessage. A handler left on a
            // singleton event would keep being invoked after the window is gone, so add and remove
            // must stay paired. Some events map to differently named handlers: NotifyMemberIn goes
            // to RefreshMember, ChangeInfoRes to ChangeNameRes and NotifyDismiss to DismissRes.
            base.RegisterMessage();
            CSingleton<ClientMaster>.Singleton.MasterInfoRes += MasterInfoRes;
            CSingleton<ClientMaster>.Singleton.MasterSyncInfo += MasterSyncInfo;
            CSingleton<ClientMaster>.Singleton.SyncMemberInfo += SyncMemberInfo;
            CSingleton<ClientMaster>.Singleton.NotifyMemberIn += RefreshMember;
            CSingleton<ClientMaster>.Singleton.ExitRes += MasterExitRes;
            CSingleton<ClientMaster>.Singleton.AddMemeberLimitRes += AddMemeberLimitRes;
            CSingleton<ClientMaster>.Singleton.NotifyMasterConsume += NotifyMasterConsume;
            CSingleton<ClientMaster>.Singleton.ChangeInfoRes += ChangeNameRes;
            CSingleton<ClientMaster>.Singleton.NotifyChangeName += NotifyChangeName;
            CSingleton<ClientMaster>.Singleton.CheckInRes += CheckInRes;
            CSingleton<ClientMaster>.Singleton.BeLikeRes += BeLikeRes;
            CSingleton<ClientMaster>.Singleton.NotifyDismiss += DismissRes;
            CSingleton<ClientMaster>.Singleton.SendMemberExpRes += SendMemberExpRes;
            CSingleton<ClientMaster>.Singleton.GetPromotePlayerInfoRes += GetPromotePlayerInfoRes;
            CSingleton<ClientMaster>.Singleton.GetPromoteRewardRes += GetPromoteRewardRes;
            CSingleton<ClientMaster>.Singleton.PromoteRes += PromoteRes;
            CSingleton<ClientMaster>.Singleton.GetMasterPromoteRewardRes += GetMasterPromoteRewardRes;
            CSingleton<ClientMaster>.Singleton.GetBondRewardRes += GetBondRewardRes;
            CSingleton<ClientMaster>.Singleton.GetReputationRewardRes += GetReputationRewardRes;
            CSingleton<ClientMaster>.Singleton.NotifyMemberPromote += NotifyMemberPromote;
            CSingleton<ClientMaster>.Singleton.NotifyMemberOut += NotifyMemberOut;
            CSingleton<ClientTask>.Singleton.TaskChangeEvent += OnTaskChange;
            // Messenger listeners are keyed by string, so the key and delegate here must match the
            // RemoveListener calls exactly or removal will not find them.
            Messenger.AddListener("RefreshTaskInfo", RefreshTaskInfo);
            Messenger<GameMsg_S2C_SubmitQuestRes>.AddListener("SubmitQuestRes", OnGetRewardRes);
        }
        public override void RemoveMessage()
        {
            base.RemoveMessage();
            // Mirrors RegisterMessage one for one; only the order differs, and that order has no
            // effect on removal.
            CSingleton<ClientMaster>.Singleton.MasterInfoRes -= MasterInfoRes; 
            CSingleton<ClientMaster>.Singleton.MasterSyncInfo -= MasterSyncInfo;
            CSingleton<ClientMaster>.Singleton.SyncMemberInfo -= SyncMemberInfo;
            CSingleton<ClientMaster>.Singleton.NotifyMemberIn -= RefreshMember;
            CSingleton<ClientMaster>.Singleton.ExitRes -= MasterExitRes;
            CSingleton<ClientMaster>.Singleton.AddMemeberLimitRes -= AddMemeberLimitRes;
            CSingleton<ClientMaster>.Singleton.ChangeInfoRes -= ChangeNameRes;
            CSingleton<ClientMaster>.Singleton.NotifyChangeName -= NotifyChangeName;
            CSingleton<ClientMaster>.Singleton.CheckInRes -= CheckInRes;
            CSingleton<ClientMaster>.Singleton.NotifyMasterConsume -= NotifyMasterConsume;
            CSingleton<ClientMaster>.Singleton.BeLikeRes -= BeLikeRes;
            CSingleton<ClientMaster>.Singleton.NotifyDismiss -= DismissRes;
            CSingleton<ClientMaster>.Singleton.SendMemberExpRes -= SendMemberExpRes;
            CSingleton<ClientMaster>.Singleton.GetPromotePlayerInfoRes -= GetPromotePlayerInfoRes;
            CSingleton<ClientMaster>.Singleton.GetPromoteRewardRes -= GetPromoteRewardRes;
            CSingleton<ClientMaster>.Singleton.PromoteRes -= PromoteRes;
            CSingleton<ClientMaster>.Singleton.GetMasterPromoteRewardRes -= GetMasterPromoteRewardRes;
            CSingleton<ClientMaster>.Singleton.GetBondRewardRes -= GetBondRewardRes;
            CSingleton<ClientMaster>.Singleton.GetReputationRewardRes -= GetReputationRewardRes;
            CSingleton<ClientMaster>.Singleton.NotifyMemberPromote -= NotifyMemberPromote;
            CSingleton<ClientMaster>.Singleton.NotifyMemberOut -= NotifyMemberOut;
            CSingleton<ClientTask>.Singleton.TaskChangeEvent -= OnTaskChange;
            Messenger.RemoveListener("RefreshTaskInfo", RefreshTaskInfo);
            Messenger<GameMsg_S2C_SubmitQuestRes>.RemoveListener("SubmitQuestRes", OnGetRewardRes);
        }

        protected override void InitWndOnAwakeEx()
        {
            // Found once here because the scroll view sits above the label in the hierarchy and
            // ChangeNameRes needs it on every declaration change.
            svDeclaration = labelDeclaration.GetComponentInParent<UIScrollView>();
            UIEventListener.Get(help).onClick = (go)=> { UI_MasterLevelWnd.CreateUI(); };
            // This tab handler is added on awake but removed in OnHideWnd rather than in
            // RemoveMessage.
            allTagManager.onChooseHandle += AllTagManager;
            UIEventListener.Get(btnRename).onClick = OnClickMasterRename;
            UIEventListener.Get(memberCheckIn).onClick = OnCheckIn;
            UIEventListener.Get(declaration).onClick = OnClickDeclaration;
            UIEventListener.Get(btnCopy).onClick = OnClickMasterID;          
            UIEventListener.Get(btnDiss).onClick = OnClickDiss;
            UIEventListener.Get(changeTag).onClick = OnClickChangeTag;
            UIEventListener.Get(btnChat).onClick = OnClickChat;
            // Safe-area offsets are attached to child nodes found by path. Each path string must
            // match the prefab hierarchy exactly, because transform.Find returns null for a name
            // that does not exist.
            SafeArea.AddComponent(transform.Find("Panel/Left"), ESafeArea.Left, null, true, ESafeAreaOffset.Half);
            SafeArea.AddComponent(transform.Find("Panel/TexBg/Left"), ESafeArea.Left, null, true, ESafeAreaOffset.Half);
            SafeArea.AddComponent(transform.Find("Panel/TexBg/Left (1)"), ESafeArea.Left, null, true, ESafeAreaOffset.Half);
            SafeArea.AddComponent(transform.Find("Panel/TexBg/Right"), ESafeArea.Right, null, true, ESafeAreaOffset.Half);
            SafeArea.AddComponent(transform.Find("Panel/Anchor_TL"), ESafeArea.Left, null, false, ESafeAreaOffset.All);
            SafeArea.AddComponent(transform.Find("Panel/Right"), ESafeArea.Right, null, false, ESafeAreaOffset.Half);
        }

        protected override void OnShowWndEx(UIWndData wndData)
        {
            texBg1.SetMainTexture("Master/", "bg_master2");
            directoryWnd.Init();
            honourWnd.Init(this);
            // Builds a display item from the item ID that the consume config maps to the build
            // type, so the slider icon shows the build currency.
            ClientItemData masterBuildItemData = ClientItemData.CreateItem(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.MasterBuild));
            GoodsItemCtrl itemCtrl= GoodsItemCtrl.Create(silderIconRoot);
            itemCtrl.Show(masterBuildItemData,
                false,
                false,
                false,
                false,
                0,
                false,
                true,
                GoodsItemCtrl.goodItemStyle.DefaultNoBg);
            itemCtrl.SetScale(0.3f);
            // The slot count comes from the first row of the master constant config and sets how
            // many member cells exist.
            maxPlayerCount = Config_t_master_constant.Singleton.Array[0].f_MaxDiscipleNum;            
            masterInfo = CSingleton<ClientMaster>.Singleton.MasterInfo;
            //判断是否有修改师门信息的权限
            changeTag.SetActive(masterInfo.SelfIsLeader);
            //生成多个组员
            for (int i = listMemeberSimple.Count; i < maxPlayerCount; i++)
            {
                GameObject gameObj = NGUITools.AddChild(memberSimpleGrid.gameObject, memberSimplePrefab.gameObject);
                gameObj.name = i.ToString();
                listMemeberSimple.Add(gameObj.GetComponent<UI_Cell_Master_MemberSimple>());
            }
            // Reposition is needed after cells are added so the grid lays them out before they are
            // filled.
            memberSimpleGrid.Reposition();
            btnDiss.SetActive(masterInfo.SelfIsLeader);
            // Member cells, check-in state and red points are drawn here; the remaining header
            // fields wait for Refresh in OnReadShow.
            RefreshSimplePlayer();
            RefreshCheckin();
            RefreshRedPoint();
        }

        public override void OnReadShow()
        {
            // InvokeRepeating finds RefreshNextDay by its string name with no delay and a
            // one-second period, so renaming that method would silently stop the poll.
            Refresh();
            InvokeRepeating("RefreshNextDay", 0f, 1f);
        }
        

        public override void OnHideWnd()
        {
            // Detaches the tab handler added in InitWndOnAwakeEx before base hiding runs.
            allTagManager.onChooseHandle -= AllTagManager;
            base.OnHideWnd();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Compares the player's server clock with the time ClientMaster last recorded, using year
        /// and day of year. For example, a recorded day of 100 and a current day of 101 differ, so
        /// one SendMasterInfo request goes out and the latch blocks every later tick. The latch is
        /// released only when MasterInfoRes arrives.
        /// </summary>
        private void RefreshNextDay()
        {
            //跨天刷新
            DateTime today = CSingleton<ClientPlayer>.Singleton.CurDtServerTime;
            DateTime master = CSingleton<ClientMaster>.Singleton.ServerTime;
            bool isSameDay = (master.Year == today.Year && master.DayOfYear == today.DayOfYear);
            if (!bBeginRefresh && (!isSameDay))
            {
                bBeginRefresh = true;
                CSingleton<ClientMaster>.Singleton.SendMasterInfo();
            }
        }
        /// <summary>
        /// 管理选中页签
        /// </summary>
        /// <param name="index"></param>
        private void AllTagManager(int index)
        {
            //切换到师徒谱的时候刷新成员信息
            if (index == 1)
            {
                directoryWnd.RefreshTag();
            }
        }
        /// <summary>
        /// 刷新红点
        /// </summary>
        private void RefreshRedPoint()
        {
            // Updates the three tab badges, each from its own ClientMaster red-point query.
            RefreshElevateRedPoint();
            RefreshBondRedPoint();
            RefreshHonourRedPoint();
        }
        /// <summary>
        /// 刷新提升红点
        /// </summary>
        private  void RefreshElevateRedPoint()
        {
            elevaterRedPoint.SetActive(CSingleton<ClientMaster>.Singleton.RedPoint(EMasterRedPointType.Elevater));
           
        }

        private void RefreshHonourRedPoint()
        {
            honourRedPoint.SetActive(CSingleton<ClientMaster>.Singleton.RedPoint(EMasterRedPointType.Honour));
            // Besides the tab badge, the honour window also updates the red points inside it.
            honourWnd.RefreshRedPoint();
        }
        /// <summary>
        /// 刷新神交红点
        /// </summary>
        private void RefreshBondRedPoint()
        {
            bondRedPoint.SetActive(CSingleton<ClientMaster>.Singleton.RedPoint(EMasterRedPointType.Bond));
        }
        /// <summary>
        /// 重命名师门
        /// </summary>
        /// <param name="go"></param>
        private void OnClickMasterRename(GameObject go)
        {
            UI_MasterRenameWnd.CreateUI(); 
        }
        /// <summary>
        /// 打开宣言
        /// </summary>
        /// <param name="go"></param>
        private void OnClickDeclaration(GameObject go)
        {
            UI_MasterContentWnd.CreateUI(); 
        }
        /// <summary>
        /// 师门聊天
        /// </summary>
        /// <param name="go"></param>
        private void OnClickChat(GameObject go)
        {
            // Opens the world chat window already set to the master channel tag.
            UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_chat, UIFlag.ui_world, false, eChatTagType.Master, UIFlag.none); 
        }
        /// <summary>
        /// 请安
        /// </summary>
        /// <param name="go"></param>
        private void OnCheckIn(GameObject go)
        {
            // Only sends the request; the UI updates when CheckInRes arrives.
            CSingleton<ClientMaster>.Singleton.SendMasterCheckIn();
        }
        /// <summary>
        /// 师徒信息,首次请求
        /// </summary>
        /// <param name="masterInfo"></param>
        private void MasterInfoRes(MasterInfo masterInfo)
        {
            // Replaces the cached info and releases the day-change latch before redrawing.
            // directoryWnd.Init runs before RefreshTag so the tab refreshes against reinitialised
            // data, then the rest of the window is rebuilt from the new info.
            this.masterInfo = masterInfo;
            bBeginRefresh = false;
            directoryWnd.Init();
            directoryWnd.RefreshTag();
            RefreshSimplePlayer();
            RefreshCheckin();
            RefreshRedPoint();
            Refresh();
        }
        /// <summary>
        /// 全局信息同步
        /// </summary>
        /// <param name="masterInfo"></param>
        private void MasterSyncInfo(MasterInfo masterInfo)
        {
            // The masterInfo argument is not used. The HasMaster flag on the singleton decides
            // between redrawing this window and opening UI_MasterWnd, and this window is not
            // closed on that path.
            if (CSingleton<ClientMaster>.Singleton.HasMaster)
            {
                Refresh();
            }
            else
            {
                UI_MasterWnd.CreateUI();
            }
        }
        /// <summary>
        /// 刷新师徒玩家信息
        /// </summary>
        /// <param name="roleId"></param>
        private void SyncMemberInfo(uint roleId)
        {
            //骑生同步
            if (roleId == masterInfo.m_nMasterRoleID)
            {
                RefreshLeader();
                directoryWnd.RefreshLeader();
            }
            //自己信息同步,主要刷新邀请界面的按钮情况
            else
            {
                directoryWnd.RefreshWrapContent();
            }
        }
        /// <summary>
        /// 刷新界面信息
        /// </summary>
        private void Refresh()
        {
            // The name and the declaration are redrawn by calling ChangeNameRes once for each.
            // ChangeNameRes(true) forces btnRename active, so the isLeader SetActive below must
            // come after it. AddMemeberLimitRes goes through RefreshMember, which runs
            // RefreshBuild again and rebuilds the member cells and the directory list.
            ChangeNameRes(true);
            ChangeNameRes(false);
            RefreshBuild();
            RefreshLeader();
            AddMemeberLimitRes();
            // Leaders get rename, declaration editing and the honour tab; members get the elevate
            // and bond tabs. The grid is repositioned so hidden tabs leave no gaps.
            bool isLeader = masterInfo.SelfIsLeader;
            btnRename.SetActive(isLeader);
            declaration.gameObject.SetActive(isLeader);
            // This label text is also what OnClickMasterID copies to the clipboard.
            masterID.text = masterInfo.m_nID.ToString();
            tagElevate.SetActive(!isLeader);
            tagHorour.SetActive(isLeader);
            tagBond.SetActive(!isLeader);
            allTagGrid.Reposition();
        }
        /// <summary>
        /// 刷新掌门信息
        /// </summary>
        private void RefreshLeader()
        {
            // Reads the leader's entry from the player map using the leader's role ID. The sex
            // sprite name is built from the raw number, so a value of 1 selects "Sex_1".
            BasePlayerInfo playInfo = masterInfo.m_mapPlayer[masterInfo.m_nMasterRoleID].m_nBase.basePlayer;
            memberPresidentName.text = playInfo.m_strName;
            memberPresidentTitle.text = Localization.Get("师父");
            memberPresidentLv.text = $"Lv.{playInfo.m_nLev}";
            memberPresidentSex.spriteName = $"Sex_{playInfo.m_nSex}";
            memberPresidentHeadFrame.InitInfo(playInfo.m_nRoleID, (Sex_Type)playInfo.m_nSex, playInfo.m_nHeadFrame);
        }
        /// <summary>
        /// Builds the display order: every player except the leader, the local player first, then
        /// the rest by descending activity. For example, activities A=30, B=50 and self=10 give
        /// self, B, A. Cells are filled up to m_nMemberCount. Remaining cells are shown empty, with
        /// the fifth argument true for slots below m_nMemberCount and false beyond it.
        /// </summary>
        private void RefreshSimplePlayer()
        {
            listCurPlayers.Clear();
            //筛选掉掌门
            foreach (var pair in masterInfo.m_mapPlayer)
            {
                if (masterInfo.m_nMasterRoleID != pair.Key)
                {
                    listCurPlayers.Add(pair.Value);
                }
            }
            //先讲自己放到自己上面
            MasterPlayer self = listCurPlayers.Find((s) => { return s.m_nBase.basePlayer.m_nRoleID == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID; });
            if (self != null)
            {
                listCurPlayers.Remove(self);
            }
            //再进行剩余的排序
            listCurPlayers.Sort((s1, s2) => { return s2.m_nActivity.CompareTo(s1.m_nActivity); });
            if (self != null)
            {
                listCurPlayers.Insert(0, self);
            }
            int startIndex = 0;
            //将排序过后的师门成员进行显示展示
            foreach (var player in listCurPlayers)
            {
                // startIndex stops at m_nMemberCount, so players beyond the group's current limit
                // are not drawn.
                if (masterInfo.m_nMasterRoleID != player.m_nBase.basePlayer.m_nRoleID && startIndex < masterInfo.m_nMemberCount)
                {
                    listMemeberSimple[startIndex].Show(player.m_nBase.basePlayer.m_nRoleID,
                        (Sex_Type)player.m_nBase.basePlayer.m_nSex,
                        player.m_nBase.basePlayer.m_nHeadFrame,
                        player.m_nBase.basePlayer.m_nLev,
                        true,
                        masterInfo.SelfIsLeader);
                    startIndex++;
                }
            }
            //将剩余的而没有显示的师门入口显示出来
            for (int i = startIndex; i < listMemeberSimple.Count; i++)
            {
                // For example, with 6 cells, a member count of 4 and 2 non-leader players, cells 2
                // and 3 get true and cells 4 and 5 get false.
                listMemeberSimple[i].Show(0, Sex_Type.Both, 0, 0, i < masterInfo.m_nMemberCount, masterInfo.SelfIsLeader);
            }
        }

        /// <summary>
        /// 师门人数上限,需要刷新界面
        /// 需要显示的玩家有比较的字段有，自己，拜师值（师门建设贡献），活跃度
        /// </summary>
        private void AddMemeberLimitRes()
        {
            // A limit change changes both the slot count and the build display, so the full member
            // refresh is reused.
            RefreshMember();
        }
        /// <summary>
        /// 刷新成员
        /// </summary>
        private void RefreshMember()
        {
            // Redraws build progress and the member cells, then refreshes the directory list with
            // the argument true.
            RefreshBuild();
            RefreshSimplePlayer();
            directoryWnd.RefreshWrapContent(true);
        }

        private void NotifyMemberOut(bool isSelf)
        {
            // isSelf is not used here; whether the player still has a group decides between
            // redrawing and closing.
            if (CSingleton<ClientMaster>.Singleton.HasMaster)
            {
                RefreshMember();
            }
            else
            {
                Close();
            }
        }

        /// <summary>
        /// 点赞结果
        /// </summary>
        /// <param name="roleId"></param>
        private void BeLikeRes(uint roleId)
        {
            directoryWnd.BeLikeRes(roleId);
        }
        /// <summary>
        /// 解散师门
        /// </summary>
        private void DismissRes()
        {
            // Shows a notice that the group was dissolved, then closes the window.
            UIMessageMgr.ShowMessageTips(Localization.Get("师门已解散"));
            Close();
        }
        /// <summary>
        /// 退出师门
        /// </summary>
        private void MasterExitRes()
        {
            // Opens the group window for players with no group before closing this one.
            UI_MasterWnd.CreateUI();
            Close();
        }
        /// <summary>
        /// 晋升师门
        /// </summary>
        /// <param name="masterPromote"></param>
        private void GetPromotePlayerInfoRes(MasterPromote masterPromote, Dictionary<uint, MasterBase> mapPlayer)
        {
            // Forwards the promotion map, the claimed reward set and the player map to the
            // directory window.
            directoryWnd.RefreshPromte(masterPromote.m_mapPromote, masterPromote.m_setReward, mapPlayer);
        }
        /// <summary>
        /// 返回更改名字结果
        /// isChangeName true  改名 ，false改宣言
        /// </summary>
        /// <param name="isChangeName"></param>
        private void ChangeNameRes(bool isChangeName)
        {
            // Both branches read from masterInfo, so the cache must already hold the new name or
            // declaration when this runs.
            if (isChangeName)
            {
                masterName.text = masterInfo.m_strName;
                //这里刷新一下按钮父节点
                btnRename.SetActive(false);
                btnRename.SetActive(true);
            }
            else
            {
                labelDeclaration.text = masterInfo.m_strContent;
                // Resets the scroll view so the new declaration is shown from its starting
                // position rather than the old scroll offset.
                svDeclaration.ResetPosition();
            }
        }
        /// <summary>
        /// 通知名字更改
        /// </summary>
        /// <param name="isName">true name , false content</param>
        private void NotifyChangeName(bool isName)
        {
            // Skipped when the local role is the leader. Other members get a tip saying whether
            // the name or the declaration changed, followed by the redraw.
            if (CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID != masterInfo.m_nMasterRoleID)
            {
                if (isName)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("师父已经更改师门名字"));
                }
                else
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("师父已经更改师门宣言"));
                }
                ChangeNameRes(isName);
            }
        }
        /// <summary>
        /// 刷新签到
        /// </summary>
        private void RefreshCheckin()
        {
            // Converts the stored integer check-in time to a DateTime and compares year and day of
            // year with the current server time. For example, a check-in on day 120 with the
            // current day also 120 hides the button; on day 121 it shows again. Comparing the year
            // keeps day 120 of another year from counting as the same day.
            DateTime lastTime = CommonFunc.ConvertIntDateTime(masterInfo.Player.m_nCheckInTime);
            DateTime curTime = CSingleton<ClientPlayer>.Singleton.CurDtServerTime;
            bool isSameDay = (lastTime.Year == curTime.Year && lastTime.DayOfYear == curTime.DayOfYear);
            memberCheckIn.SetActive(!isSameDay);
            memberIsCheckIn.SetActive(isSameDay);
        }
        private void CheckInRes(List<RewardItemElem> listRewards)
        {
            RefreshCheckin();
            //奖励领取提示界面
            UI_MasterCheckinWnd.Create(listRewards);
        }
        private void NotifyMasterConsume(Config_t_consume.eConsumeItemType consumeItemType)
        {
            // Each consume type refreshes its own views. The final directory refresh below the
            // switch runs for every type, including those with no case.
            switch (consumeItemType)
            {
                //活跃 刷新成员界面
                case Config_t_consume.eConsumeItemType.MasterActive:
                    RefreshSimplePlayer();
                    directoryWnd.RefreshWrapContent();
                    break;
                //建设 刷新等级
                case Config_t_consume.eConsumeItemType.MasterBuild:
                    RefreshBuild();
                    RefreshElevateRedPoint();
                    break;
                //关系
                case Config_t_consume.eConsumeItemType.MasterBond:
                    bondWnd.RefreshWrapContent();
                    directoryWnd.RefreshGiftBond();
                    RefreshBondRedPoint();
                    break;
                //师门声望
                case Config_t_consume.eConsumeItemType.MasterReputation:
                    // For non-leaders the directory's leader card is updated as well, and then the
                    // honour value and red points.
                    if (!masterInfo.SelfIsLeader)
                    {
                        directoryWnd.RefreshLeader();
                    }
                    honourWnd.RefeshValue();
                    RefreshHonourRedPoint();
                    break;
            }
            directoryWnd.RefreshWrapContent();
        }
        private void RefreshBuild()
        {
            // Shows build against the threshold of the next rank. For example, a build of 300 with
            // a threshold of 500 shows "300/500" and a slider value of 0.6. The float cast stops
            // integer division from truncating 0.6 to 0.
            masterLv.text = "Lv." + masterInfo.m_nLevel.ToString();
            Item_t_master_rank config = Config_t_master_rank.Singleton.GetMasterNextRankByContriVal(masterInfo.m_nBuild); 
            masterContriVal.text = string.Format("{0}/{1}", masterInfo.m_nBuild, config.f_MasterContriVal);
            masterContri.value = masterInfo.m_nBuild/(float) config.f_MasterContriVal;
        }
        /// <summary>
        /// 赠送经验成功
        /// </summary>
        private void SendMemberExpRes()
        {
            directoryWnd.RefreshWrapContent();
            UIMessageMgr.ShowMessageTips(Localization.Get("经验赠送成功"));
        }
        /// <summary>
        /// 解散师门
        /// </summary>
        /// <param name="go"></param>
        private void OnClickDiss(GameObject go)
        {
            // The dismiss request is sent only when OK is confirmed. The result comes back through
            // NotifyDismiss to DismissRes.
            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("是否确认解散师门？解散后，师门将无法恢复"), () =>
            {
                CSingleton<ClientMaster>.Singleton.SendMasterDismiss();
            }, null);
        }

        /// <summary>
        /// 拷贝师门ID
        /// </summary>
        /// <param name="go"></param>
        private void OnClickMasterID(GameObject go)
        {
            // Copies the label text, which Refresh set from m_nID.
            GUIUtility.systemCopyBuffer = masterID.text;
            UIMessageMgr.ShowMessageTips(Localization.Get("师门ID已拷贝"));
        }
        /// <summary>
        /// 领取晋升奖励
        /// </summary>
        /// <param name="id"></param>
        private void GetPromoteRewardRes(byte id)
        {
            // Finds the graduation row whose ID matches the claimed ID, then shows that row's
            // reward for the player's sex. The elevate list and its red point are refreshed
            // afterwards.
            Item_t_master_graduation config = Config_t_master_graduation.Singleton.Array.FirstOrDefault(s => { return s.f_GraId == id; });
            ShowReward(config.f_MaleReward, config.f_FemaleReward);
            elevaterWnd.RefreshWrapContent(false);
            RefreshElevateRedPoint();
        }
        /// <summary>
        /// 晋升成功，关闭界面
        /// </summary>
        private void PromoteRes()
        {
            // A successful promotion closes this window.
            Close();
        }
        /// <summary>
        /// 领取活跃度奖励
        /// </summary>
        /// <param name="listReward"></param>
        private void GetMasterPromoteRewardRes(List<RewardItemElem> listReward)
        {
            directoryWnd.RefreshWrapContent();
            // Refreshes the directory before showing the reward list sent by the server.
            UI_ItemRewardWnd.Create(listReward, UIFlag.none);
        }

        /// <summary>
        /// 领取神交奖量
        /// </summary>
        /// <param name="bondId"></param>
        private void GetBondRewardRes(byte bondId)
        {
            // Looks up the bond config for the claimed ID and shows its reward before refreshing
            // the bond list and its red point.
            Item_t_master_bond config = Config_t_master_bond.Singleton.GetConfig(bondId);
            ShowReward(config.f_MaleReward, config.f_FemaleReward);
            bondWnd.RefreshWrapContent();
            RefreshBondRedPoint();
        }

        private void GetReputationRewardRes(byte reputationID)
        {
            // Matches the reputation row by ID the same way the graduation lookup does, then
            // refreshes the honour reward list and red point.
            Item_t_master_reputation config = Config_t_master_reputation.Singleton.Array.FirstOrDefault(s => { return s.f_ReputationId == reputationID; });
            ShowReward(config.f_MaleReward, config.f_FemaleReward);
            honourWnd.RefreshRewardWrapContent();
            RefreshHonourRedPoint();
        }

        private void ShowReward(string maleReward, string femaleReward)
        {
            // Picks the male reward string for Boy and the female string for every other sex
            // value, then parses it into items for the reward window.
            UI_ItemRewardWnd.Create(GameHelper.ParseRewardItems(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy ? maleReward : femaleReward), UIFlag.none);
        }

        private void RefreshTaskInfo()
        {
            // Refreshes the honour quest list and the honour red points together.
            honourWnd.RefreshQuestWrapContent();
            RefreshHonourRedPoint();
        }

        private void OnTaskChange(bool add)
        {
            // Only task removals, where add is false, refresh the honour quests; additions are
            // ignored.
            if (!add)
            {
                RefreshTaskInfo();
            }
        }

        private void OnGetRewardRes(GameMsg_S2C_SubmitQuestRes msg)
        {
            // The wait indicator is closed first whatever the result. A code of 0 shows the
            // quest's sex-specific reward, and any other code is used as the localization key for
            // an error box.
            UIMessageMgr.ShowMsgWait(false);
            if (msg.m_nMsgCode == 0)
            {
                Item_t_quest config = Config_t_quest.Singleton.GetConfig(msg.m_nQuestID);
                List<RewardItemElem> list = GameHelper.ParseRewardItems(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy ? config.f_MaleReward : config.f_FemaleReward);
                UIManager.ShowUISync(UIFlag.ui_item_reward, UIFlag.none, list, UIFlag.none);
                RefreshHonourRedPoint();
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()));
            }
        }
        /// <summary>
        /// 修改师门信息
        /// </summary>
        /// <param name="go"></param>
        private void OnClickChangeTag(GameObject go)
        {
            UI_MasterSimpleInfoWnd.CreateUI();
        }
        /// <summary>
        /// 跳转通讯录
        /// </summary>
        public void JumpToDirectory()
        {
            // Selects the directory tab by index, the same index 1 that AllTagManager checks.
            allTagManager.SetSelectedIndex(1);
        }
        /// <summary>
        /// 通知师门成员变动
        /// </summary>
        private void NotifyMemberPromote()
        {
            // Redraws the member cells and the directory list; unlike RefreshMember, the build
            // display is not touched.
            RefreshSimplePlayer();
            directoryWnd.RefreshWrapContent(true);
        }
        #endregion
    }

}
