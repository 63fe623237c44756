/*
 * Keeps the client-side state of the player's dance group: the synced group info, daily facility
 * counters, join applications, titles, votes, god feast and blessing data. Server pushes hooked in
 * RegisterMessage mutate this state and then broadcast named Messenger events for views to
 * refresh. Request methods send through ClientHandle with a response handler that mostly
 * rebroadcasts the response. Most getters derive from CurrDanceGroupInfo and return zero, false or
 * empty while danceGroupInfo is null, which means the player has no group. Config tables supply
 * level limits, costs and rewards.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using System;
using JallaRa;
using Common;
using Common.Messenger;
using GameHelper = JallaRa.GameHelper; using static JallaRa.GameHelper;
using static Common.AppInterface;
using Room;
using ClientData;
using Modules.UI;
using JallaRa.Network.Utility;

/// <summary>
/// 描述  ：舞团数据
/// </summary>

namespace ClientData
{
    public class ClientDanceRegiment : CSingleton<ClientDanceRegiment>, IClentDataProcesser
    {
        /// <summary>
        /// A single list reused by AllDGPlayerList. It is cleared and refilled on every read, so a
        /// caller holding it sees it change.
        /// </summary>
        private List<DanceGroupPlayer> allDGPlayerList = new List<DanceGroupPlayer>();

        #region 字段
        /// <summary>
        /// Rebuilt by RefreshTitleList from server titles plus config defaults, and then read by
        /// GetTitleInfoFromAllDanceGroupById and GetTitleList.
        /// </summary>
        private List<DanceGroupTitle> AllDanceGroupTitle = new List<DanceGroupTitle>();                      //舞团全部职位列表
        public List<DanceGroupApplyInfo> DanceGroupApplyInfoList = new List<DanceGroupApplyInfo>();          //申请舞团的玩家列表  
        public List<DanceGroupRecord> DanceGroupRecordList = new List<DanceGroupRecord>();                   //事件列表
        /// <summary>
        /// Overwritten by the facility sync and by the sign-in response. CanCard needs it true.
        /// </summary>
        public bool CanSign = true;                                                                             //是否可以签到
        /// <summary>
        /// Used both as the page size sent by GetDanceGroupList and as the divisor in
        /// CurrTotalPages.
        /// </summary>
        public int DanceGroupList_PerPageCount = 6;                                                          //一页显示的舞团数量
        private List<DanceGroupListInfo> SelfApplyList = new List<DanceGroupListInfo>();                     //自己申请的舞团列表
        /// <summary>
        /// CanApply compares the length of SelfApplyList with this client-side limit.
        /// </summary>
        private int ApplyUpperLimit = 5;                                                                        //玩家可申请的舞团数量上限
        /// <summary>
        /// Member list with vote counts, reused by DanceGroupRequestVote for up to 300 time units
        /// before it asks the server again.
        /// </summary>
        private List<DanceGroupMember> voteInfoList = new List<DanceGroupMember>();
        /// <summary>
        /// Rebuilt from each vote response and keyed by role ID. It only holds roles that are still
        /// members.
        /// </summary>
        private Dictionary<uint, VoteInfo> voteInfoDict = new Dictionary<uint, VoteInfo>();
        public List<SacrificeRankInfo> StageRankList = new List<SacrificeRankInfo>();
        public List<SacrificeRankInfo> CurrSacrificeRankList = new List<SacrificeRankInfo>();        
        /// <summary>
        /// Roles that have prayed. It is filled from the pray info response, and the local role is
        /// added after a successful prayer.
        /// </summary>
        public List<uint> CurrPrayRoleIdList = new List<uint>();
        public const string rewardGroupCSpriteName = "new/s_group_c_little";                                                    //舞团C级奖品spriteName
        /// <summary>
        /// Scene ID used to look up DanceGroupStageName.
        /// </summary>
        public const uint DanceGroupSceneID = 60001;
        /// <summary>
        /// Title ID of the leader. HasRight reads rights for titles 1, 2 and 3 from the
        /// jurisdiction config instead of the group's bit mask.
        /// </summary>
        public const uint Leader_TitleId = 1;
        public const string needMoneyGemSpriteName = "new/gem";
        public const string needMoneyGoldSpriteName = "new/gold";
        public const string needMoneyPtSpriteName = "new/pt";
        /// <summary>
        /// Invoked with true only when NotifyPlayerApply adds a new application. Other state
        /// refreshes pass false.
        /// </summary>
        public Action<bool> DanceRegimentEvent;

        /// <summary>
        /// Format string whose {0} is replaced by an icon index.
        /// </summary>
        public const string titleIconPath = "Icon/title_icon_{0}";
        public const int titleIconCount = 10;

        public DanceGroupMember currDGMember;

        /// <summary>
        /// Maps role ID to the blessing position that role holds. RandomPosIndex and
        /// GetDancePosIsHaveRole check it for taken positions.
        /// </summary>
        Dictionary<uint, BlessPosData> dicBless = new Dictionary<uint, BlessPosData>();

        /// <summary>
        /// -1 means not yet read. RandomPosIndex loads it from the god constant config on first
        /// use.
        /// </summary>
        private int allPosCount = -1;

        /// <summary>
        /// Reward bag indices from the last bless reward push.
        /// </summary>
        private List<byte> CurrBlessBagIndexList = new List<byte>();

        #endregion

        #region 属性
        /// <summary>
        /// Currency codes 1 gem, 2 pt and 3 gold match those in CheckEnoughMoney. Any other code
        /// gives an empty sprite name.
        /// </summary>
        public string GetNeedMoneySpritenameByType(uint type)
        {
            if (type == 1)
            {
                return needMoneyGemSpriteName;
            }
            else if (type == 2)
            {
                return needMoneyPtSpriteName;
            }
            else if (type == 3)
            {
                return needMoneyGoldSpriteName;
            }

            return "";
        }

        /// <summary>
        /// Builds a one-entry list holding only the local player, with role data and the item IDs
        /// of currently equipped clothes. Null cloth entries are skipped.
        /// </summary>
        public List<DanceGroupPlayer> AllDGPlayerList
        {
            get
            {
                ClientRoomInfo room = CSingleton<ClientRoom>.Singleton.CurrRoomInfo;

                DanceGroupPlayer player = new DanceGroupPlayer();
                player.roleId = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
                player.roleName = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleName;
                player.roleLevel = CSingleton<ClientPlayer>.Singleton.RoleInfo.Level;
                player.roleVipLevel = CSingleton<ClientPlayer>.Singleton.RoleInfo.VipLevel;
                player.modelIndex = CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID;
                player.sexType = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex;
                player.equipIdList.Clear();

                // Clearing the shared list replaces whatever an earlier read returned.
                allDGPlayerList.Clear();
                List<ClientItemData> list = CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth();
                for (int i = 0, max = list.Count; i < max; i++)
                {
                    if (list[i] != null)
                    {
                        player.equipIdList.Add(list[i].ItemID);
                    }
                }
                allDGPlayerList.Add(player);
                return allDGPlayerList;
            }
        }

        /// <summary>
        /// Cached for all instances after the first successful lookup.
        /// </summary>
        private static Item_t_scene sceneConfig;

        public static string DanceGroupStageName
        {
            get
            {
                // Looked up lazily; a null lookup is retried on the next read.
                if(sceneConfig == null)
                {
                    sceneConfig = Config_t_scene.Singleton.GetConfig(DanceGroupSceneID);
                }
                return sceneConfig.f_Resources;
            }
        }        

        //当天建造建筑次数
        public byte BuildCount = 0;
        //当天培育时间树次数
        public byte TreeGrowCount = 0;
        //当天清洁温泉次数
        public byte SpringCleanCount = 0;
        //当天扔肥皂次数
        public byte ThrowSoapCount = 0;
        //当天捡肥皂次数
        public byte PickUpSoapCount = 0;
        //当天建造舞团之星次数
        public byte BuildStageCount = 0;

        /// <summary>
        /// The daily limits come from the current VIP config and are read afresh on each access, so
        /// a VIP change takes effect at once.
        /// </summary>
        public static int BuildMaxCount { get { return GetMaxCount(eBaseBuildType.BaseBuild); } }
        public static int TreeGrowMaxCount { get { return GetMaxCount(eBaseBuildType.FosterTree); } }
        public static int SpringCleanMaxCount { get { return GetMaxCount(eBaseBuildType.CleanHotSpring); } }
        public static int BuildStageMaxCount { get { return GetMaxCount(eBaseBuildType.BuildStage); } }

        /// <summary>
        /// Maps each facility type to its VIP config limit. The two soap types have no property
        /// wrapper and are reached only through this method. An unknown type throws
        /// InvalidOperationException.
        /// </summary>
        public static int GetMaxCount(eBaseBuildType type)
        {
            switch (type)
            {
                case eBaseBuildType.BaseBuild:
                    return CSingleton<ClientVIP>.Singleton.Config.f_BuildingNumOfDance;
                case eBaseBuildType.FosterTree:
                    return CSingleton<ClientVIP>.Singleton.Config.f_CultureNumOfDanceTree;
                case eBaseBuildType.CleanHotSpring:
                    return CSingleton<ClientVIP>.Singleton.Config.f_CleanNumOfDanceHotSpring;
                case eBaseBuildType.ThrowSoap:
                    return CSingleton<ClientVIP>.Singleton.Config.f_ThrowNoapNum;
                case eBaseBuildType.PickUpSoap:
                    return CSingleton<ClientVIP>.Singleton.Config.f_PickUpNoapNum;
                case eBaseBuildType.BuildStage:
                    return CSingleton<ClientVIP>.Singleton.Config.f_BuildStageNum;
                default:
                    throw new InvalidOperationException();
            }
        }

        #endregion

        #region 基本方法
        /// <summary>
        /// Hooks every server push that changes group, facility, application, god or blessing
        /// state. It also listens for role creation and for name updates sent through ClientRoom.
        /// </summary>
        public void RegisterMessage()
        {
            ClientHandle.PushDanceGroup_SyncInfoHandle(PushDanceGroupSyncInfoHandle);
            ClientHandle.PushMsgDanceGroup_SyncFacilityHandle(PushMsgDanceGroupSyncFacility);
            ClientHandle.PushMsgDanceGroupUpdateFacilityHandle(PushMsgDanceGroupUpdateFacilityRes);
            ClientHandle.PushMsgDanceGroupRenameHandle(PushMsgDanceGroupRenameHandle);
            ClientHandle.PushMsgDanceGroupUpdateAnnouncementHandle(PushMsgDanceGroupUpdateAnnouncementHandle);
            ClientHandle.PushMsgDanceGroupUpdateTitleHandle(PushMsgDanceGroupUpdateTitleHandle);
            ClientHandle.PushMsgDanceGroupRemoveTitleHandle(PushMsgDanceGroupRemoveTitleHandle);
            ClientHandle.PushMsgDanceGroupeUpdateMemberInfoHandle(PushMsgDanceGroupeUpdateMemberInfoHandle);
            ClientHandle.PushMsgDanceGroupeMemberInHandle(PushMsgDanceGroupeMemberInHandle);
            ClientHandle.PushMsgDanceGroupemberOutHandle(PushMsgDanceGroupemberOutHandle);
            ClientHandle.PushMsgDanceGroupMemberBuildHandle(PushMsgDanceGroupMemberBuildHandle);
            ClientHandle.PushMsgDanceGroupAssignTitleHandle(PushMsgDanceGroupAssignTitleHandle);
            ClientHandle.PushMsgDanceGroupChangeLeaderHandle(PushMsgDanceGroupChangeLeaderHandle);
            ClientHandle.PushMsgDanceGroupDismissHandle(PushMsgDanceGroupDismissHandle);
            ClientHandle.PushMsgDanceGroupeApplyNotAllowHandle(PushMsgDanceGroupeApplyNotAllowHandle);
            ClientHandle.PushNotifyChangedPhoto(NotifyChangedPhoto);
            ClientHandle.PushNotifyApply(NotifyPlayerApply);
            ClientHandle.PushNotifyCancelApply(NotifyPlayerCancelApply);
            ClientHandle.PushNotifySyncGodExpAndLevel(PushNotifySyncGodExpAndLevel);
            ClientHandle.PushNotifySyncNewGod(PushNotifySyncNewGod);
            ClientHandle.PushNotifySyncSacrificeInfo(PushNotifySyncSacrificeInfo);
            ClientHandle.PushStageReward(PushStageReward);
            ClientHandle.GodBlessSyncInfo(GodBlessSyncInfo);
            ClientHandle.GodBlessSyncState(GodBlessSyncClosed);
            ClientHandle.GodBlessSyncJoin(GodBlessSyncJoin);
            ClientHandle.GodBlessSyncCancel(GodBlessSyncCancel);
            ClientHandle.GodSyncBlessReward(GodSyncBlessReward);
            ClientHandle.GodSyncBlessPoint(GodSyncBlessPoint);
            ClientHandle.RegNotifyThrowSoap(NotifyPlayerPickUpSoap);

            Messenger.AddListener("OnCreateRoleSuc", OnCreateRoleSuccess);
            Messenger<string>.AddListener(ClientRoom.str_UpdateDanceGroupName, UpdateDanceGroupName);
        }

        /// <summary>
        /// Only the two Messenger listeners are removed here; the ClientHandle push hooks stay in
        /// place.
        /// </summary>
        public void RemoveMessage()
        {
            Messenger.RemoveListener("OnCreateRoleSuc", OnCreateRoleSuccess);
            Messenger<string>.RemoveListener(ClientRoom.str_UpdateDanceGroupName, UpdateDanceGroupName);
        }

        /// <summary>
        /// Resets blessing, prayer and feast state and the rank pages, and drops danceGroupInfo.
        /// IsJoinDanceGroup is false from then until the next group sync.
        /// </summary>
        public void ClearData()
        {
            isShowKickedOutTips = false;
            CurrPrayRoleIdList.Clear();
            NowCanPay = false;
            currBlessMusicId = 0;
            currBlessGodId = 0;
            currBlessGodLv = 0;
            currBlessPoint = 0;
            dicBless.Clear();
            CurrBlessBagIndexList.Clear();
            CurrGodSacrificeInfo = null;
            GodSacrificeBuyCount = 0;
            GodSacrificeLeftBuyCount = 0;
            GodSacrificeLeftCount = 0;
            StageRankList.Clear();
            CurrSacrificeRankList.Clear();
            mySelfRank = 0;
            CurrFetaRankPage = 0;
            TotalFetaRankCount = 0;
            danceGroupInfo = null;
        }

        /// <summary>
        /// Set by a group sync while the group list window is open. It makes Update send a delayed
        /// hide.
        /// </summary>
        bool isHideDGList;
        float timeElapse;
        /// <summary>
        /// Counts unscaled time, so the delay ignores Time.timeScale. After 0.15 seconds the hide
        /// event is broadcast once and the flag is cleared.
        /// </summary>
        public void Update()
        {
            if (isHideDGList)
            {
                timeElapse += Time.unscaledDeltaTime;
                if (timeElapse >= 0.15f)
                {
                    isHideDGList = false;
                    Messenger.Broadcast("HideDanceRegimentList");
                }
            }
        }

        /// <summary>
        /// After a role is created, the join application list is requested.
        /// </summary>
        private void OnCreateRoleSuccess() {
            SendMsgDanceGroupGetApplyList();
        }
        #endregion

        #region 舞团数据

        /// <summary>
        /// Null means the player is in no group. Pushes mutate it in place and several properties
        /// read it directly.
        /// </summary>
        DanceGroupInfo danceGroupInfo;
        /// <summary>
        /// 舞团信息同步
        /// </summary>
        /// <param name="msg"></param>
        private void PushDanceGroupSyncInfoHandle(GameMsg_S2C_DanceGroup_SyncInfo msg)
        {
            if (msg != null)
            {
                if(danceGroupInfo == null)
                {
                    danceGroupInfo = new DanceGroupInfo();
                }
                danceGroupInfo = msg.m_info;

                Messenger.Broadcast("DanceGroupSyncInfo");
                Messenger.Broadcast("RefreshLocalPlayerTopUI");
                Messenger.Broadcast("RefreshSocietyDanceGroupList");                
                if (UIManager.IsUIShowing(UIFlag.ui_dance_regiment_list))
                {
                    isHideDGList = true;
                    timeElapse = 0;
                }

                // Sends the sacrifice and pray requests only when the god feature is open and the
                // group info is set.
                GetGodRedPointDatal();           
            }
        }

        /// <summary>
        /// Overwrites every daily counter and the sign-in flag from the server, replacing any local
        /// increments.
        /// </summary>
        private void PushMsgDanceGroupSyncFacility(GameMsg_S2C_DanceGroup_SyncFacility msg)
        {
            if (msg != null)
            {
                BuildCount = msg.m_nBuildCount;
                CanSign = msg.m_bCanSign;
                TreeGrowCount = msg.m_nTreeGrowCount;
                SpringCleanCount = msg.m_nSpringCleanCount;
                ThrowSoapCount = msg.m_nThrowSoapCount;
                PickUpSoapCount = msg.m_nPickUpSoapCount;
                BuildStageCount = msg.m_nBuildStageCount;
                Messenger.Broadcast("PushMsgDanceGroupBaseInfo");
                DanceRegimentEvent?.Invoke(false);
            }
        }

        /// <summary>
        /// Maps currency codes 3 gold, 2 pt and 1 gem to mall currency types. Any other code passes
        /// MallCurrencyType.Min to the balance check.
        /// </summary>
        public bool CheckEnoughMoney(uint needMoneyType, uint needMoneyCount)
        {
            MallCurrencyType type = MallCurrencyType.Min;
            if (needMoneyType == 3)
            {
                type = MallCurrencyType.MallCurrencyType_Gold;
            }
            else if (needMoneyType == 2)
            {
                type = MallCurrencyType.MallCurrencyType_Pt;
            }
            else if (needMoneyType == 1)
            {
                type = MallCurrencyType.MallCurrencyType_Gem;
            }
            return CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnough(type, needMoneyCount);
        }

        /// <summary>
        /// 基地建造是否可用
        /// </summary>
        public bool IsCanBuildBase
        {
            get
            {
                if (IsJoinDanceGroup)
                {
                    if (BuildMaxCount > BuildCount)
                    {
                        uint needMoneyCount = 0;
                        uint needMoneyType = 0;
                        foreach (var item in Config_t_dance_company_facilities.Singleton.configDic)
                        {
                            needMoneyCount = item.Value.f_BuildingNum;
                            needMoneyType = item.Value.f_BuildingCurrency;
                            if (CheckEnoughMoney(needMoneyType, needMoneyCount))
                            {
                                return true;
                            }
                        }
                        return false;
                    }
                    return false;
                }
                return false;
            }
        }

        /// <summary>
        /// 时间树培育是否可用
        /// </summary>
        public bool IsCanCultivateTree
        {
            get
            {
                if (IsJoinDanceGroup)
                {
                    if (CurrDanceGroupInfo != null)
                    {
                        if (CurrDanceGroupInfo.BaseInfo.m_nTreeLv <= CurrDanceGroupInfo.BaseInfo.m_nLevel)
                        {
                            if (TreeGrowMaxCount > TreeGrowCount)
                            {
                                uint needMoneyCount = 0;
                                uint needMoneyType = 0;
                                foreach (var item in Config_t_dance_company_facilities.Singleton.configDic)
                                {
                                    needMoneyCount = item.Value.f_CultureNum;
                                    needMoneyType = item.Value.f_CultureCurrency;
                                    if (CheckEnoughMoney(needMoneyType, needMoneyCount))
                                    {
                                        return true;
                                    }
                                }
                            }
                            else
                            {
                                return false;
                            }
                        }
                        return false;
                    }
                    return false;
                }
                return false;
            }
        }

        /// <summary>
        /// 温泉清洁是否可用
        /// </summary>
        public bool IsCanCleanHotSpring
        {
            get
            {
                if (IsJoinDanceGroup)
                {
                    if(CurrDanceGroupInfo != null && CurrDanceGroupInfo.BaseInfo.m_nSpringLv <= CurrDanceGroupInfo.BaseInfo.m_nLevel)
                    {
                        if (SpringCleanMaxCount > SpringCleanCount)
                        {
                            uint needMoneyCount = 0;
                            uint needMoneyType = 0;
                            foreach (var item in Config_t_dance_company_facilities.Singleton.configDic)
                            {
                                needMoneyCount = item.Value.f_CleanNum;
                                needMoneyType = item.Value.f_CleanCurrency;
                                if (CheckEnoughMoney(needMoneyType, needMoneyCount))
                                {
                                    return true;
                                }
                            }
                            return false;
                        }
                        return false;
                    }
                    return false;
                }
                return false;
            }
        }

        /// <summary>
        /// 舞团之星搭建是否可用
        /// </summary>
        public bool IsCanBuildStage
        {
            get
            {
                if (IsJoinDanceGroup)
                {
                    // Stage building needs the stage level to be no higher than the group level.
                    if (CurrDanceGroupInfo != null && CurrDanceGroupInfo.BaseInfo.m_nStageLv <= CurrDanceGroupInfo.BaseInfo.m_nLevel)
                    {
                        if (BuildStageMaxCount > BuildStageCount)
                        {
                            uint needMoneyCount = 0;
                            uint needMoneyType = 0;
                            foreach (var item in Config_t_dance_company_facilities.Singleton.configDic)
                            {
                                needMoneyCount = item.Value.f_StageNum;
                                needMoneyType = item.Value.f_StageCurrency;
                                if (CheckEnoughMoney(needMoneyType, needMoneyCount))
                                {
                                    return true;
                                }
                            }
                            return false;
                        }
                        return false;
                    }
                    return false;
                }
                return false;
            }
        }

        /// <summary>
        /// Returns the live object that push handlers mutate, not a copy.
        /// </summary>
        public DanceGroupInfo CurrDanceGroupInfo
        {
            get { return danceGroupInfo; }
        }

        /// <summary>
        /// 0 while the player is in no group.
        /// </summary>
        public uint SelfDGID
        {
            get
            {
                if (danceGroupInfo != null)
                {
                    return danceGroupInfo.BaseInfo.m_nID;
                }
                return 0;
            }
        }

        /// <summary>
        /// Empty while the player is in no group.
        /// </summary>
        public string SelfDGName
        {
            get
            {
                if (danceGroupInfo != null)
                {
                    return danceGroupInfo.BaseInfo.m_strName;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Member limit of the group's level config, narrowed to ushort. It is 0 without a group or
        /// without a level row.
        /// </summary>
        public ushort TitleMemberUpperLimit
        {
            get
            {
                if (CurrDanceGroupInfo != null)
                {
                    Item_t_dance_company_upgrade itemLevel = Config_t_dance_company_upgrade.Singleton.GetConfig(CurrDanceGroupInfo.BaseInfo.m_nLevel);
                    if (itemLevel != null)
                    {
                        return (ushort)itemLevel.f_UpperLimit;
                    }
                }
                return 0;
            }
        }

        private void ClearDacneGroupData()
        {
            danceGroupInfo = null;
        }

        /// <summary>
        /// False when there is no group or the group reports no leader.
        /// </summary>
        public bool ChechIsLeader(uint roleId)
        {
            if (LeaderInfo != null)
                return LeaderInfo.m_nRoleID.Equals(roleId);
            else
                return false;
        }

        /// <summary>
        /// Checks the local role against the group leader.
        /// </summary>
        public bool IsLeader
        {
            get { return ChechIsLeader(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID); }
        }

        public DanceGroupMember LeaderInfo
        {
            get
            {
                if (CurrDanceGroupInfo != null)
                    return CurrDanceGroupInfo.GetLeaderInfo();
                return null;
            }
        }

        /// <summary>
        /// Depends only on whether group info has been synced. ClearData, a dismissal and the local
        /// player's removal set it back to false.
        /// </summary>
        public bool IsJoinDanceGroup
        {
            get
            {
                if (CurrDanceGroupInfo != null)
                    return true;
                return false;
            }
        }

        public int CurrMemberCount
        {
            get
            {
                if (CurrDanceGroupInfo != null)
                    return CurrDanceGroupInfo.m_ListMember.Count;
                return 0;
            }
        }

        /// <summary>
        /// Member limit for the group's current level, or 0 without a group.
        /// </summary>
        public uint MemberCountUpperLimit
        {
            get
            {
                if (CurrDanceGroupInfo != null)
                {
                    uint level = CurrDanceGroupInfo.BaseInfo.m_nLevel;
                    return GetMemberCountUpperLimitByLevel(level);
                }
                return 0;
            }
        }

        /// <summary>
        /// Titles 1 to 3 take their rights from the jurisdiction config as a '|' list of right
        /// numbers; any match grants the right. Other titles use the group's bit mask for that
        /// title. An unknown member, a missing title or a missing config gives false.
        /// </summary>
        public bool HasRight(uint roleId, ePosJurisdiction right)
        {
            if (CurrDanceGroupInfo != null)
            {
                DanceGroupMember member = CurrDanceGroupInfo.GetMember(roleId);
                if (member != null)
                {
                    if (member.m_nTitleId == Leader_TitleId || member.m_nTitleId == 2 || member.m_nTitleId == 3)
                    {
                        Item_t_dance_company_jurisdiction titleItem = Config_t_dance_company_jurisdiction.Singleton.GetConfig(member.m_nTitleId);
                        if (titleItem != null)
                        {
                            string jurisdition = titleItem.f_PositionJurisdiction;
                            if (jurisdition != null)
                            {
                                // For example, a config value of 1|3|4 grants rights 1, 3 and 4.
                                string[] rights = jurisdition.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
                                for (int i = 0; i < rights.Length; i++)
                                {
                                    if (int.Parse(rights[i]) == (int)right)
                                        return true;
                                }
                            }
                            else return false;
                        }
                    }
                    else
                    {
                        DanceGroupTitle title = CurrDanceGroupInfo.GetTitleById(member.m_nTitleId);
                        if (title != null)
                        {
                            uint jurisdiction = title.m_nRight;
                            int rightType = (int)right; 
                            // The mask is written in binary and padded on the left to seven
                            // digits, so index 6 - right holds the bit for that right. A mask of 5
                            // becomes 0000101: right 0 and right 2 are granted, right 1 is not.
                            string rights = Convert.ToString((int)jurisdiction, 2);

                            int valueLengthDifference = 7 - rights.Length;
                            if (valueLengthDifference > 0)
                            {
                                for (int i = 0; i < valueLengthDifference; i++)
                                {
                                    rights = "0" + rights;
                                }
                            }
                            Debug.Log("ClientPlayer.Singleton.RoleInfo.RoleID ");
                            Debug.Log("right = " + rights);
                            for (int i = rights.Length - 1; i >= 0; i--)
                            {
                                if ((6 - rightType) == i)
                                {
                                    if (rights[i] == '1')
                                        return true;
                                    else return false;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns a new list of members holding the title; it is empty without a group.
        /// </summary>
        public List<DanceGroupMember> GetPostMemberListByTitleId(uint titleId)
        {
            List<DanceGroupMember> result = new List<DanceGroupMember>();
            if (CurrDanceGroupInfo != null)
            {
                List<DanceGroupMember> list = CurrDanceGroupInfo.m_ListMember;
                for (int i = 0, max = list.Count; i < max; i++)
                {
                    if (list[i].m_nTitleId == titleId)
                        result.Add(list[i]);
                }
            }
            return result;
        }

        /// <summary>
        /// Clears each member's weekly contribution and leaves the total untouched. Runs when the
        /// server pushes the weekly reset.
        /// </summary>
        private void ResetCurrMembersContributionVal()
        {
            if (CurrDanceGroupInfo != null)
            {
                List<DanceGroupMember> list = CurrDanceGroupInfo.m_ListMember;
                for (int i = 0, max = list.Count; i < max; i++)
                {
                    list[i].m_nBuild = 0;
                }
            }
        }

        /// <summary>
        /// Wraps each member with the group name and an unselected flag. Passing false leaves out
        /// the local player.
        /// </summary>
        public List<RedefineDanceGroupMember> GetMemberList(bool isContainMine = true)
        {
            List<RedefineDanceGroupMember> result = new List<RedefineDanceGroupMember>();
            if (CurrDanceGroupInfo != null)
            {
                List<DanceGroupMember> list = CurrDanceGroupInfo.m_ListMember;
                for (int i = 0, max = list.Count; i < max; i++)
                {
                    if (isContainMine || list[i].m_nRoleID != CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
                    {
                        RedefineDanceGroupMember member = new RedefineDanceGroupMember();
                        member.danceGroupName = CurrDanceGroupInfo.BaseInfo.m_strName;
                        member.isSelect = false;
                        member.memberInfo = list[i];
                        result.Add(member);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Online members only, sorted by total contribution (highest first), then level (highest
        /// first), then title level (lowest first). Two members both at 900 total and level 30 are
        /// ordered by title level.
        /// </summary>
        public List<DanceGroupMember> GetOnLineMemberList()
        {
            List<DanceGroupMember> result = new List<DanceGroupMember>();

            if (CurrDanceGroupInfo != null)
            {
                List<DanceGroupMember> list = CurrDanceGroupInfo.m_ListMember;
                for (int i = 0, max = list.Count; i < max; i++)
                {
                    if (list[i].m_bOnline)
                    {
                        result.Add(list[i]);
                    }
                }
            }

            result.Sort(delegate(DanceGroupMember a, DanceGroupMember b)
            {
                if (a.m_nTotalBuild != b.m_nTotalBuild)
                    return -a.m_nTotalBuild.CompareTo(b.m_nTotalBuild);
                else if (a.m_nLev != b.m_nLev)
                    return -a.m_nLev.CompareTo(b.m_nLev);
                else return a.m_nTitleLv.CompareTo(b.m_nTitleLv);
            }
           );
            return result;
        }

        public int GetBinaryFromDecimalism(string str)
        {
            int value = 0;
            if (str != null)
            {
                StringBuilder sb = new StringBuilder();
                sb.Remove(0, sb.Length);
                string[] str1 = str.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0, max = str1.Length; i < max; i++)
                {

                }
                value = Convert.ToInt32(sb.ToString(), 2);
            }

            return value;
        }

        /// <summary>
        /// Linear search over the list built by RefreshTitleList. It returns null if that list has
        /// not been built or lacks the ID.
        /// </summary>
        public DanceGroupTitle GetTitleInfoFromAllDanceGroupById(uint titleId)
        {
            for (int i = 0, max = AllDanceGroupTitle.Count; i < max; i++)
            {
                if (AllDanceGroupTitle[i].m_nID == titleId)
                    return AllDanceGroupTitle[i];
            }
            return null;
        }

        /// <summary>
        /// 职位列表刷新
        /// </summary>
        private void RefreshTitleList()
        {
            if (CurrDanceGroupInfo != null)
            {
                AllDanceGroupTitle.Clear();
                //被任命的
                List<uint> totalTitleIdList = new List<uint>();
                foreach (var itemTitle in CurrDanceGroupInfo.m_ListTitle)
                {
                    if (!totalTitleIdList.Contains(itemTitle.m_nID))
                    {
                        totalTitleIdList.Add(itemTitle.m_nID);
                    }
                    DanceGroupTitle title = itemTitle.Create();
                    AllDanceGroupTitle.Add(title);
                }
                //自带的职位
                List<DanceGroupMember> members = CurrDanceGroupInfo.m_ListMember;
                for (int i = 0, max = members.Count; i < max; i++)
                {
                    uint titleId = members[i].m_nTitleId;
                    if (!totalTitleIdList.Contains(titleId))
                    {
                        totalTitleIdList.Add(titleId);
                    }
                }
                //此处要判断  职位数据库被删除的情况
                if (!totalTitleIdList.Contains(1))
                {
                    totalTitleIdList.Add(1);
                }
                if (!totalTitleIdList.Contains(2))
                {
                    totalTitleIdList.Add(2);
                }
                if (!totalTitleIdList.Contains(3))
                {
                    totalTitleIdList.Add(3);
                }

                for (int i = 0, max = totalTitleIdList.Count; i < max; i++)
                {
                    DanceGroupTitle title = GetTitleInfoFromAllDanceGroupById(totalTitleIdList[i]);
                    if (title == null)
                    {
                        Item_t_dance_company_jurisdiction itemJurisdiction = Config_t_dance_company_jurisdiction.Singleton.GetConfig(totalTitleIdList[i]);
                        if (itemJurisdiction != null)
                        {
                            DanceGroupTitle dgTitle = new DanceGroupTitle();
                            // The member count is worked out from the members currently holding
                            // that position type.
                            dgTitle.m_nCount = (UInt16)GetPostMemberListByTitleId(itemJurisdiction.f_PositionType).Count;
                            dgTitle.m_nIcon = (byte)itemJurisdiction.f_PositionIcon;
                            dgTitle.m_nID = itemJurisdiction.f_PositionType;
                            dgTitle.m_nLevel = (byte)itemJurisdiction.f_PositionLevel;
                            List<int> rights = new List<int>();
                            string jurisdiction = itemJurisdiction.f_PositionJurisdiction;
                            if (jurisdiction != null)
                            {
                                string[] strRight = jurisdiction.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                                if (strRight != null)
                                {
                                    for (int j = 0; j < strRight.Length; j++)
                                    {
                                        rights.Add(int.Parse(strRight[j]));
                                    }
                                }
                            }
                            // The config's right numbers are turned into the same bit mask that
                            // HasRight reads for custom titles.
                            dgTitle.m_nRight = (uint)GetRightFromArrayDecimalism(rights.ToArray());
                            dgTitle.m_strName = itemJurisdiction.f_PositionName;
                            AllDanceGroupTitle.Add(dgTitle);
                        }
                    }
                }

                AllDanceGroupTitle.Sort(delegate(DanceGroupTitle a, DanceGroupTitle b)
                {
                    return (a.m_nLevel).CompareTo(b.m_nLevel);
                }
                );

                // An extra title-2 entry with no rights is appended after the sort, so it stays
                // last whatever its level.
                Item_t_dance_company_jurisdiction tempItem = Config_t_dance_company_jurisdiction.Singleton.GetConfig(2);
                if (tempItem != null)
                {
                    DanceGroupTitle dgTitle = new DanceGroupTitle();
                    dgTitle.m_nCount = (UInt16)GetPostMemberListByTitleId(tempItem.f_PositionType).Count;
                    dgTitle.m_nIcon = (byte)tempItem.f_PositionIcon;
                    dgTitle.m_nID = tempItem.f_PositionType;
                    dgTitle.m_nLevel = (byte)tempItem.f_PositionLevel;
                    dgTitle.m_nRight = 0;
                    dgTitle.m_strName = tempItem.f_PositionName;
                    AllDanceGroupTitle.Add(dgTitle);
                }
            }
        }

        /// <summary>
        /// Counts down from UpdateAnnouncement to 0 and appends 1 for each right present, so the
        /// highest right comes first and right 0 last. Rights [0, 2] give a string ending in 101,
        /// which parses to 5. Numbers above UpdateAnnouncement are ignored.
        /// </summary>
        public int GetRightFromArrayDecimalism(int[] array)
        {
            StringBuilder sb = new StringBuilder();
            sb.Remove(0, sb.Length);
            if (array != null)
            {
                for (ePosJurisdiction i = ePosJurisdiction.UpdateAnnouncement; (int)i >= 0; i = i - 1)
                {
                    bool isNum = false;
                    for (int j = 0; j < array.Length; j++)
                    {
                        if ((int)i == array[j])
                        {
                            isNum = true;
                            break;
                        }
                    }

                    if (isNum)
                    {
                        sb.Append("1");
                    }
                    else
                    {
                        sb.Append("0");
                    }
                }
            }
            return Convert.ToInt32(sb.ToString(), 2);
        }

        /// <summary>
        /// Rebuilds the title list before wrapping it, so each call reflects current members and
        /// server titles.
        /// </summary>
        public List<RedefineDanceGroupTitle> GetTitleList()
        {
            List<RedefineDanceGroupTitle> result = new List<RedefineDanceGroupTitle>();
            if (CurrDanceGroupInfo != null)
            {
                RefreshTitleList();
                List<DanceGroupTitle> list = AllDanceGroupTitle;
                int i = 0;
                for (int j = 0, max = list.Count; j < max; j++)
                {
                    RedefineDanceGroupTitle title = new RedefineDanceGroupTitle();
                    title.isSelect = false;
                    // i advances together with j, so only the final element is marked as the last
                    // item.
                    title.isLastItem = i == (list.Count - 1);
                    title.titleInfo = list[j];
                    result.Add(title);
                    i++;
                }
            }
            return result;
        }

        /// <summary>
        /// Searches only the titles stored in the synced group info, not the config defaults added
        /// by RefreshTitleList.
        /// </summary>
        public DanceGroupTitle GetTitleInfoById(uint titleId)
        {
            if (CurrDanceGroupInfo != null)
            {
                return CurrDanceGroupInfo.GetTitleById(titleId);
            }
            return null;
        }

        /// <summary>
        /// Levels above the configured maximum, or levels with no config row, give 0.
        /// </summary>
        public uint GetMemberCountUpperLimitByLevel(uint level)
        {
            if (level <= Config_t_dance_company_upgrade.Singleton.MaxBaseLavel)//最大
            {
                Item_t_dance_company_upgrade item = Config_t_dance_company_upgrade.Singleton.GetConfig(level);
                if (item != null)
                {
                    return item.f_UpperLimit;
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns the build value still needed between the thresholds of this level and the next.
        /// Levels below 1 count as 1, and at the top level both lookups hit the same row, giving 0.
        /// With thresholds of 500 at level 3 and 800 at level 4, level 3 needs 300.
        /// </summary>
        public uint GetUpLevelNeedBuildValByLevel(uint level)
        {
            if (level <= 1)
                level = 1;
            uint currLevel = level;
            uint currVal = Config_t_dance_company_upgrade.Singleton.GetConfig(currLevel).f_BuildValue;
            uint nextLevel = currLevel + 1 > Config_t_dance_company_upgrade.Singleton.MaxBaseLavel ? (uint)Config_t_dance_company_upgrade.Singleton.MaxBaseLavel : currLevel + 1;
            uint nextVal = Config_t_dance_company_upgrade.Singleton.GetConfig(nextLevel).f_BuildValue;
            return nextVal - currVal;
        }

        /// <summary>
        /// Same rule as the group level, but the top tree level is taken to be the number of tree
        /// config entries.
        /// </summary>
        public uint GetTreeUpLevelNeedCultureValByLevel(uint level)
        {
            if (level <= 1)
                level = 1;
            uint currLevel = level;
            uint currVal = Config_t_dance_company_tree.Singleton.GetConfig(currLevel).f_CultureValue;
            uint maxTreeLevel = (uint)Config_t_dance_company_tree.Singleton.configDic.Count;
            uint nextLevel = currLevel + 1 > maxTreeLevel ? maxTreeLevel : currLevel + 1;
            uint nextVal = Config_t_dance_company_tree.Singleton.GetConfig(nextLevel).f_CultureValue;
            return nextVal - currVal;
        }

        /// <summary>
        /// Same rule for the hot spring, with its own table size as the top level.
        /// </summary>
        public uint GetHotSpringUpLevelNeedCleanValByLevel(uint level)
        {
            if (level <= 1)
                level = 1;
            uint currLevel = level;
            uint currVal = Config_t_dance_company_hot_spring.Singleton.GetConfig(currLevel).f_CleanValue;
            uint maxTreeLevel = (uint)Config_t_dance_company_hot_spring.Singleton.configDic.Count;
            uint nextLevel = currLevel + 1 > maxTreeLevel ? maxTreeLevel : currLevel + 1;
            uint nextVal = Config_t_dance_company_hot_spring.Singleton.GetConfig(nextLevel).f_CleanValue;
            return nextVal - currVal;
        }

        /// <summary>
        /// Build needed to pass the current group level, or 0 without a group.
        /// </summary>
        public uint CurrUpLevelNeedBuildVal
        {
            get
            {
                if (CurrDanceGroupInfo != null)
                {
                    uint level = CurrDanceGroupInfo.BaseInfo.m_nLevel;
                    return GetUpLevelNeedBuildValByLevel(level);
                }
                return 0;
            }
        }

        public uint CurrTreeUpLevelNeedCultureVal
        {
            get
            {
                if (CurrDanceGroupInfo != null)
                {
                    uint level = CurrDanceGroupInfo.BaseInfo.m_nTreeLv;
                    return GetTreeUpLevelNeedCultureValByLevel(level);
                }
                return 0;
            }
        }

        public uint CurrHotSpringUpLevelNeedCleanVal
        {
            get
            {
                if (CurrDanceGroupInfo != null)
                {
                    uint level = CurrDanceGroupInfo.BaseInfo.m_nSpringLv;
                    return GetHotSpringUpLevelNeedCleanValByLevel(level);
                }
                return 0;
            }
        }

        /// <summary>
        /// Progress inside the current level: total build minus the level's threshold. A total of
        /// 650 against a threshold of 500 gives 150.
        /// </summary>
        public uint CurrLevelBuildVal
        {
            get
            {
                if (CurrDanceGroupInfo != null)
                {
                    uint level = CurrDanceGroupInfo.BaseInfo.m_nLevel;
                    uint value = Config_t_dance_company_upgrade.Singleton.GetConfig(level).f_BuildValue;
                    return CurrDanceGroupInfo.BaseInfo.m_nBuild - value;
                }
                return 0;
            }
        }

        /// <summary>
        /// Tree progress inside its level. Experience at or below the level threshold gives 0
        /// instead of a subtraction.
        /// </summary>
        public uint CurrTreeLevelCultureVal
        {
            get
            {
                if (CurrDanceGroupInfo != null)
                {
                    uint level = CurrDanceGroupInfo.BaseInfo.m_nTreeLv;
                    uint value = Config_t_dance_company_tree.Singleton.GetConfig(level).f_CultureValue;
                    if (CurrDanceGroupInfo.BaseInfo.m_nTreeExp <= value)
                    {
                        return 0;
                    }
                    return CurrDanceGroupInfo.BaseInfo.m_nTreeExp - value;
                }
                return 0;
            }
        }

        /// <summary>
        /// Spring progress inside its level, with the same floor at 0.
        /// </summary>
        public uint CurrHotSpringLevelCleanVal
        {
            get
            {
                if (CurrDanceGroupInfo != null)
                {
                    uint level = CurrDanceGroupInfo.BaseInfo.m_nSpringLv;
                    uint value = Config_t_dance_company_hot_spring.Singleton.GetConfig(level).f_CleanValue;
                    if (CurrDanceGroupInfo.BaseInfo.m_nSpringExp <= value)
                    {
                        return 0;
                    }
                    return CurrDanceGroupInfo.BaseInfo.m_nSpringExp - value;
                }
                return 0;
            }
        }

        /// <summary>
        /// 删除申请的ApplyInfo
        /// </summary>
        /// <param name="removeRoleID"></param>
        private void RemoveApplyInfoById(uint removeRoleID)
        {
            DanceGroupApplyInfo info = null;
            for (int i = 0, max = DanceGroupApplyInfoList.Count; i < max; i++)
            {
                if (DanceGroupApplyInfoList[i].danceGroupApply.m_nRoleID == removeRoleID)
                {
                    info = DanceGroupApplyInfoList[i];
                    break;
                }
            }

            if (info != null)
            {
                DanceGroupApplyInfoList.Remove(info);
                DanceRegimentEvent?.Invoke(false);
            }
        }

        /// <summary>
        /// 其他玩家离开 刷新申请列表
        /// </summary>
        /// <param name="leftRoleID"></param>
        private void RefreshApplyListByLeftRole(uint leftRoleID)
        {
            for (int i = 0, max = DanceGroupApplyInfoList.Count; i < max; i++)
            {
                if (DanceGroupApplyInfoList[i].danceGroupApply.m_nRoleID == leftRoleID)
                {
                    DanceGroupApplyInfo info = DanceGroupApplyInfoList[i];
                    break;
                }
            }
        }


        /// <summary>
        /// Reads system config entry 101 as '|'-separated item,count pairs. For example, 7,2|9,5
        /// gives two items, 2 of item 7 and 5 of item 9. A missing entry gives an empty list.
        /// </summary>
        public List<ClientItemData> GetDanceGroupCardData()
        {
            List<ClientItemData> result = new List<ClientItemData>();

            Item_t_system_config item = Config_t_system_config.Singleton.GetConfig(101);
            if (item != null)
            {
                string[] strArray = item.f_value.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                for (int i = 0, max = strArray.Length; i < max; i++)
                {
                    string[] strDataItem = strArray[i].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    uint itemId = uint.Parse(strDataItem[0]);
                    uint count = uint.Parse(strDataItem[1]);
                    ClientItemData data = ClientItemData.CreateItem(itemId, count);
                    result.Add(data);
                }
            }

            return result;
        }

        /// <summary>
        /// Picks the tree level's male or female drop by the local role's sex. Any other sex value,
        /// or a missing tree row, uses drop 0. The drop's item IDs are returned.
        /// </summary>
        public List<uint> GetRewardIdListByTreeLevel(uint level)
        {
            List<uint> ids = new List<uint>();

            Sex_Type sexType = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex;
            uint dropId = 0;
            Item_t_dance_company_tree item = Config_t_dance_company_tree.Singleton.GetConfig(level);
            if(item != null)
            {
                if (sexType == Sex_Type.Boy)
                {
                    dropId = item.f_DivinationDropM;
                }
                else if (sexType == Sex_Type.Girl)
                {
                    dropId = item.f_DivinationDropF;
                }
            }

            Item_t_drop rewardItem = Config_t_drop.Singleton.GetConfig(dropId);
            if(rewardItem != null)
            {
                foreach (RewardItem data in rewardItem.m_DropData)
                {
                    ids.Add(data.ItemID);
                }
            }
            return ids;
        }

        /// <summary>
        /// True if the item is among the rewards of the group's current tree level.
        /// </summary>
        public bool CheckUnlockByItemId(uint itemId)
        {
            List<uint> ids = GetTreeRewardIdList();
            for (int i = 0, max = ids.Count; i < max; i++)
            {
                if (itemId == ids[i])
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Scans levels 1 upward and returns the first level whose drop contains the item. If none
        /// does, it returns the number of tree levels.
        /// </summary>
        public uint GetTreeRewardUnlockLevelById(uint itemId)
        {
            uint level = 0;
            for (int i = 0, max = Config_t_dance_company_tree.Singleton.configDic.Count; i < max; i++)
            {
                level++;
                List<uint> ids = GetRewardIdListByTreeLevel(level);
                foreach (uint id in ids)
                {
                    if (id == itemId)
                    {
                        return level;
                    }
                }
            }
            return level;
        }

        /// <summary>
        /// Starts with the current level's rewards, then adds rewards of every higher level in
        /// dictionary order, skipping duplicates. The group info must be set, since it is read
        /// without a check.
        /// </summary>
        public List<uint> AllTreeRewardIdList {
            get {
                List<uint> list = new List<uint>();
                list.Clear();
                uint currTreeLv = CurrDanceGroupInfo.BaseInfo.m_nTreeLv;
                GetRewardIdListByTreeLevel(currTreeLv).ForEach((uint id) =>
                {
                    if (!list.Contains(id))
                    {
                        list.Add(id);
                    }
                });

                foreach (var level in Config_t_dance_company_tree.Singleton.configDic)
                {
                    if (level.Key > currTreeLv)
                    {
                        GetRewardIdListByTreeLevel(level.Key).ForEach((uint id) =>
                        {
                            if (!list.Contains(id))
                            {
                                list.Add(id);
                            }
                        });
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// Uses the level one below the number of tree config entries. It returns an empty list
        /// without a group.
        /// </summary>
        public List<uint> GetAllreeRewardIdList()
        {
            List<uint> ids = new List<uint>();
            if (CurrDanceGroupInfo != null)
            {
                uint currMaxTreeLv = (uint)(Config_t_dance_company_tree.Singleton.configDic.Count - 1);
                ids = GetRewardIdListByTreeLevel(currMaxTreeLv);
            }
            return ids;
        }

        /// <summary>
        /// Rewards of the group's current tree level, or an empty list without a group.
        /// </summary>
        public List<uint> GetTreeRewardIdList()
        {
            List<uint> ids = new List<uint>();
            if (CurrDanceGroupInfo != null)
            {
                uint currTreeLv = CurrDanceGroupInfo.BaseInfo.m_nTreeLv;
                ids = GetRewardIdListByTreeLevel(currTreeLv);
            }
            return ids;
        }

        public DanceGroupTitle CurrSelectDanceGroupTitleInfo
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the local daily counter for a facility type, or 0 for an unknown type.
        /// </summary>
        public byte GetFacilityCountByBuildType(eBaseBuildType buildType)
        {
            if (eBaseBuildType.BaseBuild == buildType)
            {
                return BuildCount;
            }
            else if (eBaseBuildType.FosterTree == buildType)
            {
                return TreeGrowCount;
            }
            else if (eBaseBuildType.CleanHotSpring == buildType)
            {
                return SpringCleanCount;

            }
            else if (eBaseBuildType.ThrowSoap == buildType)
            {
                return ThrowSoapCount;
            }
            else if (eBaseBuildType.PickUpSoap == buildType)
            {
                return PickUpSoapCount;
            }
            else if (eBaseBuildType.BuildStage == buildType)
            {
                return BuildStageCount;
            }
            return 0;
        }
        #endregion

        #region 舞团搜索
        public int CurrTotalPages
        {
            // The last page's index. For example, 13 groups at 6 per page give 2, and 12 give 1.
            get { return Mathf.Max(0, DanceGroup_TotalCount - 1) / DanceGroupList_PerPageCount; }
        }

        /// <summary>
        /// Set from the list response, together with the two fields below.
        /// </summary>
        public int DanceGroupList_CurrPage;
        public int DanceGroup_CurrApplyCount;
        public int DanceGroup_TotalCount;

        /// <summary>
        /// The page is sent as a ushort and the page size as a byte.
        /// </summary>
        public void GetDanceGroupList(int page)
        {
            GameMsg_C2S_DanceGroup_GetList msg = new GameMsg_C2S_DanceGroup_GetList();
            msg.m_nCount = (byte)DanceGroupList_PerPageCount;
            msg.m_nPage = (ushort)page;
            ClientHandle.SendMsgGetDanceGroupList(msg, GetDanceGroupRes);
        }

        /// <summary>
        /// Stores paging data and forwards the list with false. GetSelfApplyListRes sends the same
        /// event with true, so listeners can tell the two lists apart.
        /// </summary>
        private void GetDanceGroupRes(GameMsg_S2C_DanceGroup_GetListRes res)
        {
            if (res != null)
            {
                DanceGroup_CurrApplyCount = res.m_nApplyCount;
                DanceGroupList_CurrPage = res.m_nPage;
                DanceGroup_TotalCount = (int)res.m_nTotalCount;
                Messenger<List<DanceGroupListInfo>, bool>.Broadcast("RefreshDanceGroupList", res.m_listInfo, false);
            }
        }
        #endregion

        #region  舞团查询
        /// <summary>
        /// 通过Id查询舞团信息
        /// </summary>
        /// <param name="id">舞团id</param>
        public void SearchDanceGroupById(uint id)
        {
            GameMsg_C2S_DanceGroup_SearchGroup msg = new GameMsg_C2S_DanceGroup_SearchGroup();
            msg.m_nDanceGroupID = id;
            ClientHandle.SendMsgSearchGroup(msg, SearchDanceGroupRes);
        }

        /// <summary>
        /// Broadcasts a list of zero or one group with the reported rank, so listeners handle not
        /// found through the empty list.
        /// </summary>
        private void SearchDanceGroupRes(GameMsg_S2C_DanceGroup_SearchGroupRes res)
        {
            if (res != null)
            {
                List<DanceGroupListInfo> list = new List<DanceGroupListInfo>();
                if (res.m_bFound)
                {
                    list.Add(res.m_info);
                }

                Messenger<List<DanceGroupListInfo>, int>.Broadcast("SearchDanceGroupRes", list, (int)res.m_nRank);
            }
        }
        #endregion

        #region 申请加入舞团
        /// <summary>
        /// Remembered so the response can be matched to a group. A second apply before the first
        /// answer arrives makes both responses use the later group.
        /// </summary>
        private DanceGroupListInfo CurrApplyInfo;

        public void ApplyDanceGroup(DanceGroupListInfo info)
        {
            CurrApplyInfo = info;
            GameMsg_C2S_DanceGroup_Apply msg = new GameMsg_C2S_DanceGroup_Apply();
            msg.m_nDanceGroupID = info.m_nDanceGroupID;
            ClientHandle.SendMsgDanceGroupApply(msg, ApplyDanceGroupRes);
        }

        /// <summary>
        /// The group joins SelfApplyList only on code 0, but the response is broadcast for any
        /// code.
        /// </summary>
        private void ApplyDanceGroupRes(GameMsg_S2C_DanceGroup_ApplyRes res)
        {
            if (res != null && CurrApplyInfo != null)
            {
                if (res.m_nMsgCode == 0)//成功
                {
                    AddApplyInfo(CurrApplyInfo);
                }
                Messenger<GameMsg_S2C_DanceGroup_ApplyRes, DanceGroupListInfo>.Broadcast("ApplyDanceGroupRes", res, CurrApplyInfo);
            }
        }

        #endregion

        #region 取消申请舞团
        /// <summary>
        /// Remembered like CurrApplyInfo, for CancelApplyDanceGroupRes.
        /// </summary>
        private DanceGroupListInfo CurrCancelApplyInfo;

        public void CancelApplyDanceGroup(DanceGroupListInfo info)
        {
            if (info != null)
            {
                CurrCancelApplyInfo = info;
                GameMsg_C2S_DanceGroup_CancelApply msg = new GameMsg_C2S_DanceGroup_CancelApply();
                msg.m_nDanceGroupID = info.m_nDanceGroupID;
                ClientHandle.SendMsgDanceGroup_CancelApply(msg, CancelApplyDanceGroupRes);
            }
        }

        /// <summary>
        /// The group leaves SelfApplyList only on code 0. The response is broadcast either way.
        /// </summary>
        private void CancelApplyDanceGroupRes(GameMsg_S2C_DanceGroup_CancelApplyRes res)
        {
            if (res != null && CurrCancelApplyInfo != null)
            {
                if (res.m_nMsgCode == 0)//成功
                {
                    RemoveApplyInfo(CurrCancelApplyInfo);
                }
                Messenger<GameMsg_S2C_DanceGroup_CancelApplyRes, DanceGroupListInfo>.Broadcast("CancelApplyDanceGroupRes", res, CurrCancelApplyInfo);
            }
        }
        #endregion

        #region 一键申请
        public void AutoApplyDanceGroup()
        {
            GameMsg_C2S_DanceGroup_AutoApply msg = new GameMsg_C2S_DanceGroup_AutoApply();
            ClientHandle.SendMsgDanceGroupAutoApply(msg, AutoApplyDanceGroupRes);
        }

        /// <summary>
        /// The response is forwarded as it is; SelfApplyList is not changed here.
        /// </summary>
        private void AutoApplyDanceGroupRes(GameMsg_S2C_DanceGroup_AutoApplyRes msg)
        {
            if (msg != null)
            {
                Messenger<GameMsg_S2C_DanceGroup_AutoApplyRes>.Broadcast("AutoApplyDanceGroupRes", msg);
            }
        }
        #endregion

        #region 玩家申请记录
        public int ApplyDanceGroupCount
        {
            get { return SelfApplyList.Count; }
        }

        public List<DanceGroupListInfo> SelfApplyGroupList
        {
            get { return SelfApplyList; }
        }

        /// <summary>
        /// With the limit of 5, a fifth recorded application turns this false.
        /// </summary>
        public bool CanApply
        {
            get { return ApplyDanceGroupCount < ApplyUpperLimit; }
        }

        /// <summary>
        /// 添加申请舞团信息到列表
        /// </summary>
        /// <param name="info"></param>
        public void AddApplyInfo(DanceGroupListInfo info)
        {
            if (info != null)
            {
                bool isExit = true;
                for (int i = 0, max = SelfApplyList.Count; i < max; i++)
                {
                    if (info.m_nDanceGroupID == SelfApplyList[i].m_nDanceGroupID)
                    {
                        isExit = false;
                        break;
                    }
                }

                if (isExit)
                {
                    SelfApplyList.Add(info);
                }
            }
        }

        /// <summary>
        /// 从列表中删除申请舞团信息
        /// </summary>
        /// <param name="info"></param>
        public void RemoveApplyInfo(DanceGroupListInfo info)
        {
            if (info != null)
            {
                DanceGroupListInfo temp = null;
                for (int i = 0, max = SelfApplyList.Count; i < max; i++)
                {
                    if (info.m_nDanceGroupID == SelfApplyList[i].m_nDanceGroupID)
                    {
                        temp = SelfApplyList[i];
                        break;
                    }
                }
                if (temp != null)
                {
                    SelfApplyList.Remove(temp);
                }
            }
        }

        public void GetSelfApplyList()
        {
            GameMsg_C2S_DanceGroup_GetSelfApplyList msg = new GameMsg_C2S_DanceGroup_GetSelfApplyList();
            ClientHandle.SendMsgGetSelfApplyList(msg, GetSelfApplyListRes);
        }

        /// <summary>
        /// Replaces the local list with clones of the server's entries, then broadcasts the
        /// original list with true.
        /// </summary>
        private void GetSelfApplyListRes(GameMsg_S2C_DanceGroup_GetSelfApplyListRes res)
        {
            if (res != null)
            {
                SelfApplyList.Clear();
                for (int i = 0, max = res.m_listInfo.Count; i < max; i++)
                {
                    DanceGroupListInfo info = res.m_listInfo[i].Clone();
                    SelfApplyList.Add(info);
                }
                Messenger<List<DanceGroupListInfo>, bool>.Broadcast("RefreshDanceGroupList", res.m_listInfo, true);
            }
        }

        #endregion

        #region 创建舞团

        /// <summary>
        /// A null name sends nothing. The response is only rebroadcast and no local state changes
        /// here.
        /// </summary>
        public void CreateDanceGroup(string name)
        {
            if (name != null)
            {
                GameMsg_C2S_DanceGroup_Create msg = new GameMsg_C2S_DanceGroup_Create();
                msg.m_strName = name;
                ClientHandle.SendMsgDanceGroupCreate(msg, CreateDanceGroupRes);
            }
        }

        private void CreateDanceGroupRes(GameMsg_S2C_DanceGroup_CreateRes msg)
        {
            if (msg != null)
            {
                Messenger<GameMsg_S2C_DanceGroup_CreateRes>.Broadcast("CreateDanceGroupRes", msg);
            }
        }

        #endregion

        #region 舞团改名
        public void SendMsgDanceGroupRename(string name)
        {
            if (name != null)
            {
                GameMsg_C2S_DanceGroup_Rename msg = new GameMsg_C2S_DanceGroup_Rename();
                msg.m_strNewName = name;
                ClientHandle.SendMsgDanceGroupRename(msg, SendMsgDanceGroupRenameRes);
            }
        }

        /// <summary>
        /// Forwards the rename response. Local state changes when the rename push arrives.
        /// </summary>
        private void SendMsgDanceGroupRenameRes(GameMsg_S2C_DanceGroup_RenameRes msg)
        {
            Messenger<GameMsg_S2C_DanceGroup_RenameRes>.Broadcast("DanceGroupRename", msg);
        }

        /// <summary>
        /// The server's rename push and the ClientRoom name event both end in UpdateDanceGroupName.
        /// </summary>
        private void PushMsgDanceGroupRenameHandle(GameMsg_S2C_DanceGroup_NotifyRename msg)
        {
            if (msg != null)
            {
                UpdateDanceGroupName(msg.m_strNewName);
            }
        }

        /// <summary>
        /// Does nothing without a group. An empty name is logged and ignored. Otherwise it stores
        /// the name, refreshes the local top UI and tells the current room to update other players'
        /// labels.
        /// </summary>
        private void UpdateDanceGroupName(string newName)
        {
            if (CurrDanceGroupInfo != null)
            {
                if (String.IsNullOrEmpty(newName))
                {
                    Debug.LogError("舞团名称为空，请检查服务器下发消息");
                    return;
                }

                CurrDanceGroupInfo.BaseInfo.m_strName = newName;
                Messenger<string>.Broadcast("PushMsgDanceGroupRenameHandle", newName);
                Messenger.Broadcast("RefreshLocalPlayerTopUI");

                RoomBase room = Common.AppInterface.RoomModule.GetRoom();
                if (room != null)
                {
                    room.OnRefreshOtherPlayerTopUIDanceGroupName(newName);
                }
            }
        }
        #endregion

        #region 舞团公告
        public void SendMsgDanceGroupUpdateAnnoncement(string str)
        {
            if (str != null)
            {
                GameMsg_C2S_DanceGroup_UpdateAnnouncement msg = new GameMsg_C2S_DanceGroup_UpdateAnnouncement();
                msg.m_strAnnouncement = str;
                ClientHandle.SendMsgUpdateAnnouncement(msg, SendMsgDanceGroupUpdateAnnoncementRes);
            }
        }

        private void SendMsgDanceGroupUpdateAnnoncementRes(GameMsg_S2C_DanceGroup_UpdateAnnouncementRes msg)
        {
            Messenger<GameMsg_S2C_DanceGroup_UpdateAnnouncementRes>.Broadcast("DanceGroupUpdateAnnouncement", msg);
        }

        /// <summary>
        /// Stores the text only while a group exists, but the refresh event fires for any non-null
        /// text.
        /// </summary>
        private void PushMsgDanceGroupUpdateAnnouncementHandle(GameMsg_S2C_DanceGroup_NotifyUpdateAnnouncement msg)
        {
            if ((msg != null) && (msg.m_strAnnouncement != null))
            {
                if (CurrDanceGroupInfo != null)
                {
                    CurrDanceGroupInfo.BaseInfo.m_strAnno = msg.m_strAnnouncement;
                }
                Messenger.Broadcast("RefreshAnnounceContent");
            }
        }
        #endregion

        #region 职位

        #region  添加职位

        /// <summary>
        /// 添加职位
        /// </summary>
        /// <param name="msg"></param>
        public void SendMsgDanceGroupAddTitle(GameMsg_C2S_DanceGroup_AddTitle msg)
        {
            ClientHandle.SendMsgDanceGroupAddTitle(msg, SendMsgDanceGroupAddTitleRes);
        }

        private void SendMsgDanceGroupAddTitleRes(GameMsg_S2C_DanceGroup_AddTitleRes msg)
        {
            Messenger<GameMsg_S2C_DanceGroup_AddTitleRes>.Broadcast("DanceGroupAddTitleRes", msg);
        }
        #endregion

        #region 修改职位
        public void SendMsgDanceGroupUpdateTitle(GameMsg_C2S_DanceGroup_UpdateTitle msg)
        {
            ClientHandle.SendMsgDanceGroupUpdateTitle(msg, SendMsgDanceGroupUpdateTitleRes);
        }

        private void SendMsgDanceGroupUpdateTitleRes(GameMsg_S2C_DanceGroup_UpdateTitleRes msg)
        {
            Messenger<GameMsg_S2C_DanceGroup_UpdateTitleRes>.Broadcast("DanceGroupUpdateTitleRes", msg);
        }

        /// <summary>
        /// Updates an existing title in place or adds it when the ID is new. The refresh event
        /// fires even for a null message.
        /// </summary>
        private void PushMsgDanceGroupUpdateTitleHandle(GameMsg_S2C_DanceGroup_NotifyUpdateTitle msg)
        {
            if (msg != null)
            {
                if (CurrDanceGroupInfo != null)
                {
                    DanceGroupTitle title = CurrDanceGroupInfo.GetTitleById(msg.m_title.m_nID);
                    if (title != null)
                    {
                        title.UpdateTitle(msg.m_title);
                    }
                    else
                    {
                        CurrDanceGroupInfo.AddTitle(msg.m_title);
                    }
                }
            }
            Messenger.Broadcast("PushMsgDanceGroupRefreshRightUI");
        }
        #endregion

        public void SendMsgDanceGroupRemoveTitle(GameMsg_C2S_DanceGroup_RemoveTitle msg)
        {
            ClientHandle.SendMsgDanceGroupRemoveTitle(msg, SendMsgDanceGroupRemoveTitleRes);
        }

        private void SendMsgDanceGroupRemoveTitleRes(GameMsg_S2C_DanceGroup_RemoveTitleRes msg)
        {
            Messenger<GameMsg_S2C_DanceGroup_RemoveTitleRes>.Broadcast("DanceGroupRemoveTitleRes", msg);
        }

        /// <summary>
        /// Removes the title from the synced info, then refreshes the rights view.
        /// </summary>
        private void PushMsgDanceGroupRemoveTitleHandle(GameMsg_S2C_DanceGroup_NotifyRemoveTitle msg)
        {
            if (msg != null)
            {
                if (CurrDanceGroupInfo != null)
                {
                    CurrDanceGroupInfo.RemoveTitle(msg.m_nTitleID);
                }
                Messenger.Broadcast("PushMsgDanceGroupRefreshRightUI");
            }
        }
        #endregion

        #region 基地建造
        public void SendMsgUpdateFacility(GameMsg_C2S_DanceGroup_UpdateFacility msg)
        {
            if (msg != null)
            {
                ClientHandle.SendMsgUpdateFacility(msg, SendMsgUpdateFacilityRes);
            }
        }

        private void SendMsgUpdateFacilityRes(GameMsg_S2C_DanceGroup_UpdateFacilityRes msg)
        {
            Messenger<GameMsg_S2C_DanceGroup_UpdateFacilityRes>.Broadcast("DanceGroupUpdateFacilityRes", msg);
        }

        /// <summary>
        /// Updates the acting member's weekly and total contribution. It then updates the
        /// experience and level of the facility type: 0 base, 1 tree, 2 spring, 3 stage. The daily
        /// counter for that type goes up only when the actor is the local player.
        /// </summary>
        private void PushMsgDanceGroupUpdateFacilityRes(GameMsg_S2C_DanceGroup_NotifyUpdateFacility msg)
        {
            if (msg != null)
            {
                if (CurrDanceGroupInfo != null)
                {
                    DanceGroupMember member = CurrDanceGroupInfo.GetMember(msg.m_nRoleID);
                    if (member != null)
                    {
                        member.m_nBuild = msg.m_nBuild;
                        member.m_nTotalBuild = msg.m_nTotalBuild;
                    }

                    bool isSelf = msg.m_nRoleID == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;

                    DanceGroupBaseInfo info = CurrDanceGroupInfo.BaseInfo;
                    if (msg.m_nFacilityType == 0)
                    {
                        info.m_nBuild = msg.m_nExp;
                        info.m_nLevel = msg.m_nLevel;
                        if (isSelf)
                        {
                            BuildCount += 1;
                        }
                    }
                    else if (msg.m_nFacilityType == 1)
                    {
                        info.m_nTreeExp = msg.m_nExp;
                        info.m_nTreeLv = msg.m_nLevel;
                        if (isSelf)
                        {
                            TreeGrowCount += 1;
                        }
                    }
                    else if (msg.m_nFacilityType == 2)
                    {
                        info.m_nSpringExp = msg.m_nExp;
                        info.m_nSpringLv = msg.m_nLevel;
                        if (isSelf)
                        {
                            SpringCleanCount += 1;
                        }
                    }
                    else if (msg.m_nFacilityType == 3)
                    {
                        info.m_nStageExp = msg.m_nExp;
                        info.m_nStageLv = msg.m_nLevel;
                        if (isSelf)
                        {
                            BuildStageCount += 1;
                        }
                    }
                }

                // The three events fire for every non-null push, even without a group.
                Messenger.Broadcast("DanceGroupSyncInfo");
                Messenger<byte>.Broadcast("DanceGroupSyncUpdateFacility", msg.m_nFacilityType);
                Messenger.Broadcast("PushMsgDanceGroupBaseInfo");
            }
        }
        #endregion

        #region 成员变动

        #region  踢出成员
        /// <summary>
        /// The kicked member leaves the local list only when the member-out push arrives.
        /// </summary>
        public void SendMsgDanceGroupKickMember(uint id)
        {
            GameMsg_C2S_DanceGroup_KickMember msg = new GameMsg_C2S_DanceGroup_KickMember();
            msg.m_nKickedRoleID = id;
            ClientHandle.SendMsgDanceGroupKickMember(msg, SendMsgDanceGroupKickMemberRes);
        }

        private void SendMsgDanceGroupKickMemberRes(GameMsg_S2C_DanceGroup_KickMemberRes msg)
        {
            if (msg != null)
            {
                Messenger<GameMsg_S2C_DanceGroup_KickMemberRes>.Broadcast("DanceGroupKickMemberRes", msg);
            }
        }
        #endregion

        #region 更新成员信息
        /// <summary>
        /// Copies the pushed base info onto the member. For the local player it refreshes the top
        /// UI except in a Waite room. For others it patches the room player and sends a per-role
        /// refresh.
        /// </summary>
        private void PushMsgDanceGroupeUpdateMemberInfoHandle(GameMsg_S2C_DanceGroup_UpdateMemberInfo msg)
        {
            if (CurrDanceGroupInfo != null && msg != null)
            {
                DanceGroupMember member = CurrDanceGroupInfo.GetMember(msg.m_playerBaseInfo.m_nRoleID);
                if (member != null)
                {
                    member.m_bOnline = msg.m_bOnline;
                    member.m_nLev = msg.m_playerBaseInfo.m_nLev;
                    member.m_nOfflineTime = msg.m_nOfflineTime;
                    member.m_strName = msg.m_playerBaseInfo.m_strName;
                    member.m_strCity = msg.m_playerBaseInfo.m_strCity;
                    member.m_nVipLev = msg.m_playerBaseInfo.m_nVipLev;
                    member.m_bHideVIP = msg.m_playerBaseInfo.m_bHideVIP;
                    member.m_nHeadFrame = msg.m_playerBaseInfo.m_nHeadFrame;
                    member.m_nMood = msg.m_playerBaseInfo.m_nMood;

                    RoomBase room = Common.AppInterface.RoomModule.GetRoom();

                    if (member.m_nRoleID == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
                    {
                        if (room != null)
                        {
                            if(room.EModel != eRoomModel.Waite)
                                Messenger.Broadcast("RefreshLocalPlayerTopUI");
                        }                        
                    }
                    else
                    {
                        if (room != null)
                        {
                            RoomPlayer roomPlayer = room.GetRoomPlayer(member.m_nRoleID);
                            if (roomPlayer != null)
                            {
                                roomPlayer.roomPlayer.roleLevel = msg.m_playerBaseInfo.m_nLev;
                                roomPlayer.roomPlayer.roleName = msg.m_playerBaseInfo.m_strName;
                                roomPlayer.roomPlayer.vipLevel = msg.m_playerBaseInfo.m_nVipLev;
                                roomPlayer.roomPlayer.isHideVip = msg.m_playerBaseInfo.m_bHideVIP;
                            }
                        }

                        Messenger<uint>.Broadcast("RefreshOtherPlayerTopUI", member.m_nRoleID);
                    }
                }
            }
            // These two events fire even when the member or group is missing.
            Messenger.Broadcast("PushMsgDanceGroupeUpdateMemberInfo");
            Messenger.Broadcast("RefreshSocietyDanceGroupList");
        }
        #endregion

        #region 有成员加入
        private void PushMsgDanceGroupeMemberInHandle(GameMsg_S2C_DanceGroup_NotifyMemberIn msg)
        {
            if (msg != null && CurrDanceGroupInfo != null)
            {
                CurrDanceGroupInfo.AddMember(msg.m_member);
                Messenger.Broadcast("PushMsgDanceGroupBaseInfo");
                Messenger.Broadcast("RefreshSocietyDanceGroupList");
            }
        }
        #endregion

        /// <summary>
        /// Set when the local player is removed while in a dance group room. ShowKickedOutTips
        /// shows the tip once and clears it.
        /// </summary>
        private bool isShowKickedOutTips = false;

        public void ShowKickedOutTips()
        {
            if(isShowKickedOutTips)
            {
                UIMessageMgr.ShowMessageTipsById("DanceGroup_Kickedout");
                isShowKickedOutTips = false;
            }
        }

        #region 有成员退出
        /// <summary>
        /// When the removed role is the local player, all group data is dropped and group views are
        /// hidden. Otherwise only that member leaves the list.
        /// </summary>
        private void PushMsgDanceGroupemberOutHandle(GameMsg_S2C_DanceGroup_NotifyMemberOut msg)
        {
            if (msg != null && CurrDanceGroupInfo != null)
            {
                if (CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID == msg.m_nRoleID)
                {
                    // The current room info must exist, since its type is read without a check.
                    if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.DanceGroupRoom)
                    {
                        isShowKickedOutTips = true;
                    }
                    ClearDacneGroupData();
                    Messenger.Broadcast("PushMsgDanceGroupDismiss");
                    Messenger.Broadcast("HideDanceGroupBtns");
                    Messenger.Broadcast("RefreshLocalPlayerTopUI");
                }
                else
                {
                    CurrDanceGroupInfo.RemoveMemberById(msg.m_nRoleID);
                    Messenger.Broadcast("PushMsgDanceGroupBaseInfo");
                }
                Messenger.Broadcast("RefreshSocietyDanceGroupList");
            }
        }
        #endregion

        #region 推送成员周贡献重置
        /// <summary>
        /// Clears the weekly contributions of every member and broadcasts the reset.
        /// </summary>
        private void PushMsgDanceGroupMemberBuildHandle(GameMsg_S2C_DanceGroup_NotifyResetContribute msg)
        {
            ResetCurrMembersContributionVal();
            Messenger.Broadcast("ResetMemberWeekContributionVal");
        }
        #endregion

        #endregion

        #region 舞团职位
        public void SendMsgDanceGroupAssignTitle(GameMsg_C2S_DanceGroup_AssignTitle msg)
        {
            ClientHandle.SendMsgDanceGroupAssignTitle(msg, SendMsgDanceGroupAssignTitleRes);
        }

        private void SendMsgDanceGroupAssignTitleRes(GameMsg_S2C_DanceGroup_AssignTitleRes msg)
        {
            Messenger<GameMsg_S2C_DanceGroup_AssignTitleRes>.Broadcast("DanceGroupAssignTitleRes", msg);
        }

        /// <summary>
        /// Applies the new title ID and title level to the member. Both refresh events fire even
        /// when the member is not found.
        /// </summary>
        private void PushMsgDanceGroupAssignTitleHandle(GameMsg_S2C_DanceGroup_NotifyAssignTitle msg)
        {
            if (msg != null)
            {
                if (CurrDanceGroupInfo != null)
                {
                    DanceGroupMember member = CurrDanceGroupInfo.GetMember(msg.m_nRoleID);
                    if (member != null)
                    {
                        member.m_nTitleLv = msg.m_nTitleLevel;
                        member.m_nTitleId = msg.m_nTitleID;
                    }
                }
            }
            Messenger.Broadcast("PushMsgDanceGroupRefreshRightUI");
            Messenger.Broadcast("PushMsgDanceGroupeUpdateMemberInfo");
        }
        #endregion

        #region 授任团长
        public void SendMsgDanceGroupChangeLeader(uint id)
        {
            GameMsg_C2S_DanceGroup_ChangeLeader msg = new GameMsg_C2S_DanceGroup_ChangeLeader();
            msg.m_nNewLeader = id;
            ClientHandle.SendMsgDanceGroupChangeLeader(msg, DanceGroupChangeLeadeRes);
        }

        private void DanceGroupChangeLeadeRes(GameMsg_S2C_DanceGroup_ChangeLeaderRes msg)
        {
            Messenger<GameMsg_S2C_DanceGroup_ChangeLeaderRes>.Broadcast("DanceGroupChangeLeadeRes", msg);
        }

        /// <summary>
        /// The group info swaps leader roles. The base info event fires for any message.
        /// </summary>
        private void PushMsgDanceGroupChangeLeaderHandle(GameMsg_S2C_DanceGroup_NotifyChangeLeader msg)
        {
            if (msg != null)
            {
                if (CurrDanceGroupInfo != null)
                {
                    CurrDanceGroupInfo.ChangeLeader(msg.m_nOldLeader, msg.m_nNewLeader);
                }
            }
            Messenger.Broadcast("PushMsgDanceGroupBaseInfo");
        }
        #endregion 

        #region 舞团解散
        public void SendMsgDanceGroupDismiss()
        {
            GameMsg_C2S_DanceGroup_Dismiss msg = new GameMsg_C2S_DanceGroup_Dismiss();
            ClientHandle.SendMsgDanceGroupDismiss(msg, SendMsgDanceGroupDismissRes);
        }

        private void SendMsgDanceGroupDismissRes(GameMsg_S2C_DanceGroup_DismissRes msg)
        {
            Messenger<GameMsg_S2C_DanceGroup_DismissRes>.Broadcast("SendMsgDanceGroupDismissRes", msg);
        }

        /// <summary>
        /// Drops the group data whatever the push contains, then hides group buttons and refreshes
        /// views.
        /// </summary>
        private void PushMsgDanceGroupDismissHandle(GameMsg_S2C_DanceGroup_NotifyDismiss msg)
        {
            ClearDacneGroupData();
            Messenger.Broadcast("HideDanceGroupBtns");
            Messenger.Broadcast("PushMsgDanceGroupDismiss");
            Messenger.Broadcast("RefreshLocalPlayerTopUI");
            Messenger.Broadcast("RefreshSocietyDanceGroupList");
        }
        #endregion

        #region 发送舞团邮件
        public void SendMsgDanceGroupSendMail(GameMsg_C2S_DanceGroup_SendMail msg)
        {
            ClientHandle.SendMsgDanceGroupSendMail(msg, SendMsgDanceGroupSendMailRes);
        }

        private void SendMsgDanceGroupSendMailRes(GameMsg_S2C_DanceGroup_SendMailRes msg)
        {
            Messenger<GameMsg_S2C_DanceGroup_SendMailRes>.Broadcast("SendMsgDanceGroupSendMailRes", msg);
        }
        #endregion

        #region 舞团申请列表
        public void SendMsgDanceGroupGetApplyList()
        {
            GameMsg_C2S_DanceGroup_GetApplyList msg = new GameMsg_C2S_DanceGroup_GetApplyList();
            ClientHandle.SendMsgDanceGroupGetApplyList(msg, SendMsgDanceGroupGetApplyListRes);
        }

        /// <summary>
        /// Rebuilds the application list. The event is invoked once per entry, so an empty list
        /// invokes it zero times.
        /// </summary>
        private void SendMsgDanceGroupGetApplyListRes(GameMsg_S2C_DanceGroup_GetApplyListRes msg)
        {
            if (msg != null)
            {
                DanceGroupApplyInfoList.Clear();
                List<DanceGroupApplyInfo> list = msg.m_listInfo;
                for (int i = 0, max = list.Count; i < max; i++)
                {
                    DanceGroupApplyInfo dgInfo = list[i].Create();
                    DanceGroupApplyInfoList.Add(dgInfo);
                    DanceRegimentEvent?.Invoke(false);
                }
                Messenger.Broadcast("SendMsgDanceGroupGetApplyListRes");
            }
        }

        /// <summary>
        /// Adds the application only if no entry exists for the same role, and then invokes the
        /// event with true. The refresh event fires in every case.
        /// </summary>
        private void NotifyPlayerApply(GameMsg_S2C_DanceGroup_NotifyApply msg)
        {
            if (msg != null)
            {
                if (msg != null)
                {
                    DanceGroupApplyInfo info = DanceGroupApplyInfoList.Find(delegate (DanceGroupApplyInfo data)
                    {
                        return data.danceGroupApply.m_nRoleID.Equals(msg.m_applyInfo.danceGroupApply.m_nRoleID);
                    });
                    if (info == null)
                    {
                        info = msg.m_applyInfo.Create();
                        DanceGroupApplyInfoList.Add(info);
                        DanceRegimentEvent?.Invoke(true);
                    }
                }
            }
            Messenger.Broadcast("DanceGroupRefreshApplyList");
        }

        /// <summary>
        /// Removes the cancelling role's application, then refreshes the list.
        /// </summary>
        private void NotifyPlayerCancelApply(GameMsg_S2C_DanceGroup_NotifyCancelApply msg)
        {
            RemoveApplyInfoById(msg.m_nRoleID);
            Messenger.Broadcast("DanceGroupRefreshApplyList");
        }

        /// <summary>
        /// The group info must be set, since the photo flag is written without a check.
        /// </summary>
        private void NotifyChangedPhoto(GameMsg_S2C_DanceGroup_NotifyChangedPhoto msg)
        {
            CurrDanceGroupInfo.BaseInfo.m_nIsCustomPhoto = msg.m_bCustom;
            Messenger.Broadcast("DanceGroupRefreshPhoto");
        }

        #endregion

        #region 玩家处理舞团申请
        public void SendMsgDanceGroupReplyApply(GameMsg_C2S_DanceGroup_ReplyApply msg)
        {
            ClientHandle.SendMsgDanceGroupReplyApply(msg, SendMsgDanceGroupReplyApplyRes);
        }

        /// <summary>
        /// On code 0 the handled application is removed locally, and the response is broadcast
        /// either way.
        /// </summary>
        private void SendMsgDanceGroupReplyApplyRes(GameMsg_S2C_DanceGroup_ReplyApplyRes msg)
        {
            if (msg.m_nMsgCode == 0)
            {
                RemoveApplyInfoById(msg.m_nRemoveRoleId);
            }
            Messenger<GameMsg_S2C_DanceGroup_ReplyApplyRes>.Broadcast("SendMsgDanceGroupReplyApplyRes", msg);
        }
        #endregion

        #region 玩家批量处理舞团申请
        public void SendMsgDanceGroupBatchReplyApply(GameMsg_C2S_DanceGroup_BatchReplyApply msg)
        {
            ClientHandle.SendMsgDanceGroupBatchReplyApply(msg, SendMsgDanceGroupBatchReplyApplyRes);
        }

        /// <summary>
        /// On code 0 with m_bAllow, every application whose role is not in m_listRemoveRole is
        /// removed, and listed roles stay. For example, with applications A, B, C and the list [B],
        /// A and C are removed. Without m_bAllow, all applications are cleared.
        /// </summary>
        private void SendMsgDanceGroupBatchReplyApplyRes(GameMsg_S2C_DanceGroup_BatchReplyApplyRes msg)
        {
            if (msg.m_nMsgCode == 0)
            {
                if (msg.m_bAllow)
                {
                    List<uint> idList = new List<uint>();
                    bool isAdd = false;
                    for (int i = 0, max = DanceGroupApplyInfoList.Count; i < max; i++)
                    {
                        isAdd = true;
                        for (int j = 0, max1 = msg.m_listRemoveRole.Count; j < max1; j++)
                        {
                            if (DanceGroupApplyInfoList[i].danceGroupApply.m_nRoleID == msg.m_listRemoveRole[j])
                            {
                                isAdd = false;
                                break;
                            }
                        }
                        if (isAdd)
                        {
                            idList.Add(DanceGroupApplyInfoList[i].danceGroupApply.m_nRoleID);
                        }
                    }

                    for (int i = 0, max = idList.Count; i < max; i++)
                    {
                        RemoveApplyInfoById(idList[i]);
                    }
                }
                else
                {
                    DanceGroupApplyInfoList.Clear();
                }
            }
            Messenger<GameMsg_S2C_DanceGroup_BatchReplyApplyRes>.Broadcast("SendMsgDanceGroupBatchReplyApplyRes", msg);
        }
        #endregion

        #region 推送申请无效
        private void PushMsgDanceGroupeApplyNotAllowHandle(GameMsg_S2C_DanceGroup_NotifyApplyInvalid msg)
        {
            Messenger.Broadcast("PushMsgDanceGroupeApplyNotAllow");
        }
        #endregion

        #region 请求入团申请设置
        public void SendMsgGetApplySetting()
        {
            GameMsg_C2S_DanceGroup_GetApplySetting msg = new GameMsg_C2S_DanceGroup_GetApplySetting();
            ClientHandle.SendMsgGetApplySetting(msg, GetApplySettingRes);
        }

        private void GetApplySettingRes(GameMsg_S2C_DanceGroup_GetApplySettingRes msg)
        {
            Messenger<GameMsg_S2C_DanceGroup_GetApplySettingRes>.Broadcast("GetApplySettingRes", msg);
        }
        #endregion

        #region 舞团申请设置修改
        public void SendMsgDanceGroupUpdateApplySetting(GameMsg_C2S_DanceGroup_UpdateApplySetting msg)
        {
            ClientHandle.SendMsgDanceGroupUpdateApplySetting(msg, DanceGroupUpdateApplySettingRes);
        }

        private void DanceGroupUpdateApplySettingRes(GameMsg_S2C_DanceGroup_UpdateApplySettingRes msg)
        {
            Messenger<GameMsg_S2C_DanceGroup_UpdateApplySettingRes>.Broadcast("DanceGroupUpdateApplySettingRes", msg);
        }
        #endregion

        #region 舞团事件
        public void GetEventList()
        {
            GameMsg_C2S_DanceGroup_GetRecordList msg = new GameMsg_C2S_DanceGroup_GetRecordList();
            ClientHandle.SendMsgDanceGroupGetRecordList(msg, GetEventListRes);
        }

        /// <summary>
        /// Replaces the list with the response's list, after clearing the old one, and sorts it
        /// newest first by time. The event fires even for a null response.
        /// </summary>
        private void GetEventListRes(GameMsg_S2C_DanceGroup_GetRecordListRes msg)
        {
            if (msg != null)
            {
                DanceGroupRecordList.Clear();
                DanceGroupRecordList = msg.m_listRecord;
                DanceGroupRecordList.Sort(delegate(DanceGroupRecord a, DanceGroupRecord b)
               {
                   return -a.m_nTime.CompareTo(b.m_nTime);
               }
                );
            }
            Messenger.Broadcast("GetEventListRes");
        }
        #endregion

        #region 舞团签到

        public void SengMsgDanceGroupSign()
        {
            GameMsg_C2S_DanceGroup_Sign msg = new GameMsg_C2S_DanceGroup_Sign();
            ClientHandle.SengMsgDanceGroupSign(msg, DanceGroupSignRes);
        }

        /// <summary>
        /// Code 0 sets CanSign to false; any error code leaves signing allowed.
        /// </summary>
        private void DanceGroupSignRes(GameMsg_S2C_DanceGroup_SignRes msg)
        {
            if (msg != null)
            {
                CanSign = msg.m_nMsgCode != 0;
                Messenger<GameMsg_S2C_DanceGroup_SignRes>.Broadcast("DanceGroupSignRes", msg);
            }
        }
        #endregion

        #region 舞团抽签

        public void SendMsgDrawLots(GameMsg_C2S_DanceGroup_DrawLots msg)
        {
            ClientHandle.SendMsgDanceGroupDrawLots(msg, SendMsgDrawLotsRes);
        }

        public void SendMsgDrawLotsRes(GameMsg_S2C_DanceGroup_DrawLotsRes msg)
        {
            Messenger<GameMsg_S2C_DanceGroup_DrawLotsRes>.Broadcast("SendMsgDrawLotsRes", msg);
        }
        #endregion

        #region 舞团头像

        /// <summary>
        /// No response handler is passed; the photo flag changes when NotifyChangedPhoto arrives.
        /// </summary>
        public void SendMsgDanceGroupChangedPhoto(bool isCustomDef)
        {
            GameMsg_C2S_DanceGroup_ChangedPhoto msg = new GameMsg_C2S_DanceGroup_ChangedPhoto();
            msg.isCustomDef = isCustomDef;
            ClientHandle.SendMsgDanceGroupChangedPhoto(msg);
        }
        #endregion

        #region 退出舞团
        public void SendMsgQuitDanceGroup()
        {
            GameMsg_C2S_DanceGroup_Quit msg = new GameMsg_C2S_DanceGroup_Quit();
            ClientHandle.SendMsgQuitDanceGroup(msg, QuitDanceGroupRes);
            // The wait indicator stays up until QuitDanceGroupRes hides it.
            UIMessageMgr.ShowMsgWait(true, "");
        }

        private void QuitDanceGroupRes(GameMsg_S2C_DanceGroup_QuitRes msg)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            Messenger<GameMsg_S2C_DanceGroup_QuitRes>.Broadcast("QuitDanceGroup", msg);
        }
        #endregion

        #region 邀请房间
        /// <summary>
        /// Online members other than the local player and roles on the blacklist, in the order of
        /// GetOnLineMemberList.
        /// </summary>
        public List<PlayerInviteEnterRoom> GetDanceGroupMemberEnterRoom()
        {
            List<PlayerInviteEnterRoom> result = new List<PlayerInviteEnterRoom>();
            GetOnLineMemberList().ForEach(delegate (DanceGroupMember data)
            {
                if (!data.m_nRoleID.Equals(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID) && !CSingleton<ClientFriend>.Singleton.IsInBlackList(data.m_nRoleID))
                {
                    PlayerInviteEnterRoom model = new PlayerInviteEnterRoom(data);
                    result.Add(model);
                }
            }
            );
            return result;
        }

        #endregion 

        #region 啦啦队 关心皂泡

        public void SendMsgThrowSoap(byte lvl, string content)
        {
            UIMessageMgr.ShowMsgWait(true, "");
            GameMsg_C2S_DanceGroup_ThrowSoap msg = new GameMsg_C2S_DanceGroup_ThrowSoap();
            msg.m_nSoapLv = lvl;
            msg.m_strContent = content;
            ClientHandle.SendMsgDanceGroup_ThrowSoap(msg, OnThrowSoapRes);
        }

        /// <summary>
        /// On an error code only a message box is shown. On success the local throw counter goes up
        /// by one.
        /// </summary>
        private void OnThrowSoapRes(GameMsg_S2C_DanceGroup_ThrowSoapRes res)
        {
            UIMessageMgr.ShowMsgWait(false,"");
            if (res.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()), null, null);
                return;
            }
            ThrowSoapCount++;
            Messenger.Broadcast("Str_ThrowSoapSuc");
        }

        public void SendMsgPickUpSoap()
        {
            UIMessageMgr.ShowMsgWait(true,"");
            GameMsg_C2S_DanceGroup_PickUpSoap msg = new GameMsg_C2S_DanceGroup_PickUpSoap();
            ClientHandle.SendMsgDanceGroup_PickUpSoap(msg, OnPickUpSoapRes);
        }

        /// <summary>
        /// Same pattern as throwing: on success the local pick-up counter goes up by one and the
        /// response is forwarded.
        /// </summary>
        private void OnPickUpSoapRes(GameMsg_S2C_DanceGroup_PickUpSoapRes res)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            if (res.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()), null, null);
                return;
            }
            PickUpSoapCount++;
            Messenger<GameMsg_S2C_DanceGroup_PickUpSoapRes>.Broadcast("Str_PickUpSoapSuc", res);
        }

        /// <summary>
        /// Forwards only the role ID from the throw-soap notification.
        /// </summary>
        private void NotifyPlayerPickUpSoap(GameMsg_S2C_NotifyThrowSoap msg)
        {
            Messenger<uint>.Broadcast("Str_NotifyThrowSoap", msg.m_nRoleID);
        }
        #endregion

        #region 团长开始投票

        public void SendMsgVote(GameMsg_C2S_DanceGroup_Vote msg)
        {
            UIMessageMgr.ShowMsgWait(true, "");
            ClientHandle.DanceGroupVote(msg, SendMsgVoteRes);
        }

        /// <summary>
        /// Success is forwarded to listeners. An error code only shows a tip.
        /// </summary>
        private void SendMsgVoteRes(GameMsg_S2C_DanceGroup_VoteRes msg)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            if (msg.m_nMsgCode == 0)
            {
                Messenger<GameMsg_S2C_DanceGroup_VoteRes>.Broadcast("SendMsgDanceGroupVoteRes", msg);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(msg.m_nMsgCode.ToString()));
            }
        }

        /// <summary>
        /// Last vote response. The cached path reuses its voting role and open time.
        /// </summary>
        GameMsg_S2C_DanceGroup_RequestVotesRes data;
        /// <summary>
        /// Asks the server again when more than 300 units of CommonFunc.ConvertDateTimeInt have
        /// passed since the last response, when no vote list is cached, or when forced. Otherwise
        /// it drops members who left and rebroadcasts the cached list.
        /// </summary>
        public void DanceGroupRequestVote(bool force)
        {
            nowTime = CommonFunc.ConvertDateTimeInt(DateTime.Now);
            if (nowTime - flagTime > 300 || voteInfoList.Count == 0 || force)
            {
                UIMessageMgr.ShowMsgWait(true, "");
                GameMsg_C2S_DanceGroup_RequestVotes msg = new GameMsg_C2S_DanceGroup_RequestVotes();
                ClientHandle.DanceGroupRequestVote(msg, RequestVoteRes);
            }
            else
            {
                for (int i = voteInfoList.Count - 1; i >= 0; i--)
                {
                    if (!danceGroupInfo.HasMember(voteInfoList[i].m_nRoleID))
                    {
                        voteInfoList.Remove(voteInfoList[i]);
                    }
                }
                Messenger<List<DanceGroupMember>, uint, uint>.Broadcast("Str_DanceGroupRequestVote", voteInfoList, data.m_nVotingRoleId, data.m_nOpenTime);
            }
        }

        /// <summary>
        /// flagTime is stamped when a vote response arrives; nowTime is stamped on each request.
        /// </summary>
        double flagTime, nowTime;

        /// <summary>
        /// data and flagTime are stored before the null check, so a null response still restarts
        /// the 300-unit window.
        /// </summary>
        private void RequestVoteRes(GameMsg_S2C_DanceGroup_RequestVotesRes msg)
        {
            data = msg;
            flagTime = CommonFunc.ConvertDateTimeInt(DateTime.Now);
            UIMessageMgr.ShowMsgWait(false, "");
            if (msg != null)
            {
                voteInfoDict.Clear();
                if (msg.voteList.Count > 0)
                {
                    for (int i = 0; i < msg.voteList.Count; i++)
                    {
                        // Only roles that are still members keep their votes.
                        if (danceGroupInfo.HasMember(msg.voteList[i].nRoleId))
                        {
                            uint nRoleId = msg.voteList[i].nRoleId;
                            voteInfoDict[nRoleId] = msg.voteList[i];
                        }
                    }
                }
                voteInfoList.Clear();
                List<DanceGroupMember> memberList = danceGroupInfo.m_ListMember;
                // Every member is listed. A member with no vote entry gets 0 votes and vote time
                // 0, which clears values left from an earlier response.
                for (int j = 0; j < memberList.Count; j++)
                {
                    uint nRoleId = memberList[j].m_nRoleID;
                    if (voteInfoDict.ContainsKey(nRoleId))
                    {
                        memberList[j].nVotes = voteInfoDict[nRoleId].nVotes;
                        memberList[j].nVotedTime = voteInfoDict[nRoleId].nVotedTime;
                    }
                    else
                    {
                        memberList[j].nVotes = 0;
                        memberList[j].nVotedTime = 0;
                    }
                    voteInfoList.Add(memberList[j]);
                }
                Messenger<List<DanceGroupMember>, uint, uint>.Broadcast("Str_DanceGroupRequestVote", voteInfoList, msg.m_nVotingRoleId, msg.m_nOpenTime);
            }
            else
            {
                Debug.LogWarning("ClientDanceRegiment ->RequestVoteRes ->msg is NULL");
            }
        }
        #endregion

        #region 众神之宴
        
        public const string OpenFetaStartWnd = "OpenFetaStartWnd";
        

        /// <summary>
        /// Progress snapshot for the feast result. PushNotifySyncSacrificeInfo keeps it current.
        /// </summary>
        public GodFetaSettlement tmpGodFetaSettlement;

        /// <summary>
        /// Reused between updates; RefrenSacrificeInfo copies fields into it rather than replacing
        /// it.
        /// </summary>
        public GodSacrificeInfo CurrGodSacrificeInfo;
        public byte GodSacrificeBuyCount;
        public byte GodSacrificeLeftBuyCount;
        public byte GodSacrificeLeftCount;

        /// <summary>
        /// Set from the stage rank response.
        /// </summary>
        public bool hadFetaCurrStage=false;

        private GodFeteStart feteStartTmpData;

        public bool HasGodFetaTimes
        {
            get { return GodSacrificeLeftCount > 0; }
        }

        public GodFeteStart FeteStartTmpData
        {
            get { return feteStartTmpData; }
        }

        /// <summary>
        /// Creates the holder on first use and then just overwrites its god and stage.
        /// </summary>
        public void RefreshGodFeteStart(uint godId,uint stageId)
        {
            if (feteStartTmpData == null)
            {
                feteStartTmpData = new GodFeteStart();
            }
            feteStartTmpData.RefresnData(godId, stageId);        
        }

        public void ClearFeteStartTmpData()
        {
            feteStartTmpData = null;
        }


        /// <summary>
        /// 0 or less means not loaded, so the config value is read again until it is positive.
        /// </summary>
        private int timeLimit = 0;
        public int TimeLimit
        {
            get
            {
                if (timeLimit <= 0)
                    timeLimit = (int)Config_t_god_constant.Singleton.GetGodFunLimitTime();
                return timeLimit;
            }
        }

        /// <summary>
        /// Server time minus the member's join time, in the same units. It is 0 without a group or
        /// for a non-member.
        /// </summary>
        public int GetJoinDanceGroupDurationById(uint roleId)
        {
            if (IsJoinDanceGroup)
            {
                DanceGroupMember member = CurrDanceGroupInfo.GetMember(roleId);
                if (member != null)
                {
                    int current = CSingleton<ClientPlayer>.Singleton.SavedServerTime;
                    int joinTime = (int)member.m_nInTime;
                    return (current - joinTime);
                }
            }
            return 0;
        }

        public int GetSelfJoinDanceGroupDuration()
        {
            if (CSingleton<ClientPlayer>.Singleton.RoleInfo != null)
            {
                return GetJoinDanceGroupDurationById(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID);
            }
            return 0;
        }

        /// <summary>
        /// GodSacrificeInfo信息刷新
        /// </summary>
        /// <param name="data"></param>
        private void RefrenSacrificeInfo(GodSacrificeInfo data)
        {
            if (data != null)
            {
                if (CurrGodSacrificeInfo == null)
                {
                    CurrGodSacrificeInfo = new GodSacrificeInfo();
                }
                CurrGodSacrificeInfo.m_nGodID = data.m_nGodID;
                CurrGodSacrificeInfo.m_nMusicID = data.m_nMusicID;
                CurrGodSacrificeInfo.m_nScore = data.m_nScore;
                CurrGodSacrificeInfo.m_nStageID = data.m_nStageID;
                CurrGodSacrificeInfo.m_nTarget = data.m_nTarget;
            }
        }

        #region 赠送经验
        public void SendMsgAddGodExp(GameMsg_C2S_God_AddExp msg)
        {
            ClientHandle.SendMsgAddGodExp(msg, SendMsgAddGodExpRes);
        }

        private void SendMsgAddGodExpRes(GameMsg_S2C_God_AddExpRes res)
        {
            Messenger<GameMsg_S2C_God_AddExpRes>.Broadcast("AddGodExpRes", res);
        }
        #endregion

        #region 神灵升级
        public void SendMsgGodUpgrade(GameMsg_C2S_God_Upgrade msg)
        {
            ClientHandle.SendMsgGodUpgrade(msg, SendMsgGodUpgradeRes);
        }

        private void SendMsgGodUpgradeRes(GameMsg_S2C_God_UpgradeRes res)
        {
            Messenger<GameMsg_S2C_God_UpgradeRes>.Broadcast("SendMsgGodUpgradeRes", res);
        }

        /// <summary>
        /// Updates the god's experience and level only while in a group, then broadcasts them with
        /// the current god ID.
        /// </summary>
        private void PushNotifySyncGodExpAndLevel(GameMsg_S2C_God_SyncLevel msg)
        {
            if(IsJoinDanceGroup && msg != null)
            {
                CurrDanceGroupInfo.BaseInfo.m_nGodExp = msg.m_nExp;
                CurrDanceGroupInfo.BaseInfo.m_nGodLv = msg.m_nLevel;
                Messenger<uint, uint, ushort>.Broadcast("NotifyRefresnGodExpAndLevel", CurrDanceGroupInfo.BaseInfo.m_nGodId, msg.m_nExp, msg.m_nLevel);
            }
        }
        #endregion

        #region 舞团切换神灵
        /// <summary>
        /// Stores the new god ID only while in a group.
        /// </summary>
        private void PushNotifySyncNewGod(GameMsg_S2C_God_SyncID msg)
        {
            if(IsJoinDanceGroup && msg != null)
            {
                CurrDanceGroupInfo.BaseInfo.m_nGodId = msg.m_nNewGodId;
                Messenger.Broadcast("PushNotifySyncNewGod");
            }
        }
        #endregion

        #region 获取玩家舞团神灵红点数据
        /// <summary>
        /// Both god requests are skipped unless the god feature is open and the player is in a
        /// group.
        /// </summary>
        public void GetGodRedPointDatal()
        {
            if (CSingleton<ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSwitch_God) && IsJoinDanceGroup)
            {
                GameMsg_C2S_God_GetSacrificeInfo msg1 = new GameMsg_C2S_God_GetSacrificeInfo();
                SendMsgGetSacrificeInfo(msg1);

                GameMsg_C2S_God_GetPrayInfo msg = new GameMsg_C2S_God_GetPrayInfo();
                SendMsgGetPrayInfo(msg);
            }
        }
        #endregion

        #region 众神之宴面板请求

        public void SendMsgGetSacrificeInfo(GameMsg_C2S_God_GetSacrificeInfo msg)
        {
            ClientHandle.SendMsgGetSacrificeInfo(msg, GetSacrificeInfoRes);
        }

        /// <summary>
        /// Stores the purchased and remaining counts and invokes the event with false.
        /// GodSacrificeLeftBuyCount is not set here.
        /// </summary>
        private void GetSacrificeInfoRes(GameMsg_S2C_God_GetSacrificeInfoRes res)
        {
            RefrenSacrificeInfo(res.info);
            GodSacrificeBuyCount = res.m_nBuyCount;
            GodSacrificeLeftCount = res.m_nCount;        
            DanceRegimentEvent?.Invoke(false);
            Messenger<GameMsg_S2C_God_GetSacrificeInfoRes>.Broadcast("GetSacrificeInfoRes", res);
        }

        /// <summary>
        /// The sync may come from a record reward. When the snapshot's stage differs from the
        /// pushed stage, the snapshot is shown as complete (current = target); otherwise score and
        /// target are copied. For example, a snapshot for stage 2 receiving stage 3 data sets
        /// current to its old target.
        /// </summary>
        private void PushNotifySyncSacrificeInfo(GameMsg_S2C_God_SyncSacrificeInfo res)
        {
            RefrenSacrificeInfo(res.info);//破记录获奖导致信息变化
            if (tmpGodFetaSettlement != null)
            {
                if (tmpGodFetaSettlement.stageId != res.info.m_nStageID)//不同阶段，提前完成
                {
                    tmpGodFetaSettlement.currVal = tmpGodFetaSettlement.targetVal;
                }
                else
                {
                    tmpGodFetaSettlement.currVal = res.info.m_nScore;
                    tmpGodFetaSettlement.targetVal = res.info.m_nTarget;
                }
            }

            Messenger<GameMsg_S2C_God_SyncSacrificeInfo>.Broadcast("God_SyncSacrificeInfo", res);
        }

        /// <summary>
        /// CurrGodSacrificeInfo must have been filled by a sacrifice info response first, since its
        /// fields are read without a check.
        /// </summary>
        public void CreateTmpGodFetaSettlement()
        {
            if (tmpGodFetaSettlement == null)
            {
                tmpGodFetaSettlement = new GodFetaSettlement();
            }
            tmpGodFetaSettlement.stageId = CurrGodSacrificeInfo.m_nStageID;
            tmpGodFetaSettlement.currVal = CurrGodSacrificeInfo.m_nScore;
            tmpGodFetaSettlement.targetVal = CurrGodSacrificeInfo.m_nTarget;
        }
        #endregion

        #region  购买神灵祭祀次数
        public void SendMsgGod_BuySacrificeCount(GameMsg_C2S_God_BuySacrificeCount msg)
        {
            ClientHandle.SendMsgGod_BuySacrificeCount(msg, God_BuySacrificeCountRes);
        }

        private void God_BuySacrificeCountRes(GameMsg_S2C_God_BuySacrificeCountRes res)
        {
          
        }
        #endregion 

        #region 当前众神之宴排行

        public void SendMsg_GetStageRank(GameMsg_C2S_God_GetStageInfo msg)
        {
            ClientHandle.SendMsg_GetStageInfo(msg, GetStageRankRes);
        }

        /// <summary>
        /// Copies each rank row into a new list and records whether the player took part in this
        /// stage.
        /// </summary>
        private void GetStageRankRes(GameMsg_S2C_God_GetStageInfoRes res)
        {
            StageRankList.Clear();
            for (int i = 0, max = res.list.Count; i < max; i++)
            {
                SacrificeRankInfo info = new SacrificeRankInfo();
                info.m_nRank = res.list[i].m_nRank;
                info.m_nRoleId = res.list[i].m_nRoleId;
                info.m_nValue = res.list[i].m_nValue;
                StageRankList.Add(info);
            }
            hadFetaCurrStage = res.m_bIsFete;
            Messenger.Broadcast("GetStageRankRes");
        }
        #endregion

        #region 使用众神之宴
        public void SendMsgGod_Sacrifice(GameMsg_C2S_God_Sacrifice msg)
        {
            ClientHandle.SendMsgGod_Sacrifice(msg, God_SacrificeRes);
        }

        /// <summary>
        /// The counts and the event are updated only on code 0. The response is broadcast either
        /// way.
        /// </summary>
        private void God_SacrificeRes(GameMsg_S2C_God_SacrificeRes res)
        {
            if (res != null && res.m_nMsgCode.Equals(0))
            {
                GodSacrificeBuyCount = res.m_nBuyCount;
                CSingleton<ClientDanceRegiment>.Singleton.GodSacrificeLeftCount = res.m_nCount;      
                DanceRegimentEvent?.Invoke(false);
            }
            Messenger<GameMsg_S2C_God_SacrificeRes>.Broadcast("God_SacrificeRes", res);
        }
        #endregion

        #region 众神之宴奖励
        private void PushStageReward(GameMsg_S2C_God_SendStageReward res)
        {
            // Opens the reward window with the pushed reward list.
            UIManager.ShowUISync(UIFlag.ui_item_reward, Modules.UI.UIFlag.none, res.rewardList, Modules.UI.UIFlag.none);
        }
        #endregion

        #region 众神之宴排名
        public ushort mySelfRank;
        public int CurrFetaRankPage = 0;
        private int TotalFetaRankCount = 0;
        public const int FetaRankPerPageCount = 20;

        public void SendMsg_GetSacrificeRank(GameMsg_C2S_God_GetSacrificeRank msg)
        {
            ClientHandle.SendMsg_GetSacrificeRank(msg, GetSacrificeRankRes);
        }

        public int FetaRankTotakPages
        {
            // The last page's index. For example, 45 entries at 20 per page give 2, and 40 give 1.
            get { return Mathf.Max(0, TotalFetaRankCount - 1) / FetaRankPerPageCount; }
        }

        /// <summary>
        /// Also stores the god ID into CurrGodSacrificeInfo, which must already exist. The page and
        /// total feed FetaRankTotakPages.
        /// </summary>
        private void GetSacrificeRankRes(GameMsg_S2C_God_GetSacrificeRankRes res)
        {
            mySelfRank = res.m_nMyRank;
            CurrGodSacrificeInfo.m_nGodID = res.m_nGodId;
            TotalFetaRankCount = res.m_nTotalCount;
            CurrFetaRankPage = res.m_nPage;
            CurrSacrificeRankList.Clear();
            for (int i = 0, max = res.list.Count; i < max; i++)
            {
                SacrificeRankInfo info = new SacrificeRankInfo();
                info.m_nRank = res.list[i].m_nRank;
                info.m_nRoleId = res.list[i].m_nRoleId;
                info.m_nValue = res.list[i].m_nValue;
                CurrSacrificeRankList.Add(info);
            }
            Messenger.Broadcast("GetSacrificeRankRes");
        }
        #endregion
        #endregion

        #region 众神转运
        /// <summary>
        /// Music, god, level and point of the current blessing. The sync pushes below fill them and
        /// ClearData zeroes them.
        /// </summary>
        public uint currBlessMusicId = 0;
        public uint currBlessGodId = 0;
        public ushort currBlessGodLv = 0;
        public uint currBlessPoint = 0;

        /// <summary>
        /// Set from the pray info response. CanPray needs it true.
        /// </summary>
        public bool NowCanPay = false; 

        #region 祈祷
        /// <summary>
        /// 请求祈祷信息
        /// </summary>
        /// <param name="msg"></param>
        public void SendMsgGetPrayInfo(GameMsg_C2S_God_GetPrayInfo msg)
        {
            ClientHandle.SendMsgGetPrayInfo(msg, GetPrayInfoRes);
        }

        /// <summary>
        /// Replaces the list of roles that prayed and stores whether praying is allowed now.
        /// </summary>
        private void GetPrayInfoRes(GameMsg_S2C_God_GetPrayInfoRes res)
        {
            CurrPrayRoleIdList.Clear();
            for (int i = 0, max = res.m_listRoleId.Count; i < max; i++)
            {
                CurrPrayRoleIdList.Add(res.m_listRoleId[i]);
            }
            NowCanPay = res.m_bCanPray;
            DanceRegimentEvent?.Invoke(false);
            Messenger.Broadcast("GetPrayInfoRes");
        }

        /// <summary>
        /// 发送祈祷信息
        /// </summary>
        /// <param name="msg"></param>
        public void SendMsgGodPray(GameMsg_C2S_God_Pray msg)
        {
            ClientHandle.SendMsgGodPray(msg, GodPrayRes);
        }

        /// <summary>
        /// On success the local role is added once, so repeated successes do not duplicate it.
        /// </summary>
        private void GodPrayRes(GameMsg_S2C_God_PrayRes res)
        {
            if (res.m_nMsgCode == 0)
            {
                if (!CurrPrayRoleIdList.Contains(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID))
                {
                    CurrPrayRoleIdList.Add(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID);
                }
            }
            Messenger<GameMsg_S2C_God_PrayRes>.Broadcast("GodPrayRes", res);
        }
        #endregion

        public Dictionary<uint, BlessPosData> CurrBlessData {
            get
            {
                return dicBless;
            }
        }

        /// <summary>
        /// Counts draws within one RandomPosIndex search. It is reset on success and when the
        /// search gives up.
        /// </summary>
        int posCounter;

        /// <summary>
        /// 随机闲置位置，255及在大厅就坐失败
        /// 1、有舞团
        /// 2、有选择舞团
        /// 3、有帮助中的在线好友
        /// PS:没有舞团时邀请人数超出11个不能加入
        /// </summary>
        /// <returns></returns>
        public byte RandomPosIndex()
        {
            posCounter += 1;

            if (allPosCount < 0)
            {
                allPosCount = Config_t_god_constant.Singleton.AllPosCount();
            }

            if (posCounter >= allPosCount)
            {
                posCounter = 0;
                return 255;
            }

            int[] results = CommonFunc.GetRandomArray(1, 0, (allPosCount - 1));

            List<BlessPosData> BlessPosDataList = new List<BlessPosData>();
            foreach (var item in CurrBlessData)
            {
                if (item.Value.posIndex == results[0])
                {
                    return RandomPosIndex();
                }
            }

            posCounter = 0;
            return (byte)results[0];
        }

        public void ClearBlessData()
        {
            dicBless.Clear();
        }

        /// <summary>
        /// A role that already holds a position keeps its first one.
        /// </summary>
        public void AddBleePosData(uint roleId, byte blessPos)
        {
            if (!dicBless.ContainsKey(roleId))
            {
                BlessPosData data = new BlessPosData();
                data.roleId = roleId;
                data.posIndex = blessPos;
                dicBless.Add(roleId, data);
            }
        }

        /// <summary>
        /// Removing an unknown role does nothing.
        /// </summary>
        public void RemoveBlessData(uint roleId)
        {
            if (dicBless.ContainsKey(roleId))
            {
                dicBless.Remove(roleId);
            }
        }

        public bool GetDancePosIsHaveRole(byte pos)
        {
            foreach (var item in dicBless)
            {
                if (item.Value.posIndex == pos)
                {
                    return true;
                }
            }
            return false;
        }

        public BlessPosData GetBlessPosDataByRoleId(uint roleId)
        {
            if (dicBless.ContainsKey(roleId))
            {
                return dicBless[roleId];
            }
            return null;
        }

        public bool CheckIsBlessingByRoleId(uint roleId)
        {
            return dicBless.ContainsKey(roleId);
        }

        /// <summary>
        /// 全员信息(开启祈祷)
        /// </summary>
        /// <param name="info"></param>
        private void GodBlessSyncInfo(GameMsg_S2C_GodBless_SyncInfo info)
        {
            dicBless.Clear();
            currBlessGodId = info.m_nBlessGodId;
            currBlessGodLv = info.m_nBlessGodLv;
            for (int i = 0, max = info.blessPosDataList.Count; i < max; i++)
            {
                AddBleePosData(info.blessPosDataList[i].roleId, info.blessPosDataList[i].posIndex);
            }
            Messenger.Broadcast("SyncAllBlessPlayer");
        }

        /// <summary>
        /// 祈祷关闭
        /// </summary>
        /// <param name="info"></param>
        private void GodBlessSyncClosed(GameMsg_S2C_GodBless_SyncClosed info)
        {
            dicBless.Clear();
            Messenger<bool>.Broadcast("IsShowGodBlessUI", false);
            Messenger.Broadcast("SyncBlessEnd");
        }

        /// <summary>
        /// 新玩家加入祈祷
        /// </summary>
        /// <param name="info"></param>
        private void GodBlessSyncJoin(GameMsg_S2C_GodBless_SyncJoin info)
        {
            AddBleePosData(info.m_nRoleID, info.m_nBlessPos);
            Messenger<uint, byte>.Broadcast("SyncAddBlessPlayer", info.m_nRoleID, info.m_nBlessPos);
        }

        /// <summary>
        /// 玩家离开开启祈祷
        /// </summary>
        /// <param name="info"></param>
        private void GodBlessSyncCancel(GameMsg_S2C_GodBless_SyncCancel info)
        {
            BlessPosData itemData = GetBlessPosDataByRoleId(info.m_nRoleID);
            if (itemData != null)
            {
                Messenger<uint, byte>.Broadcast("UISyncRemoveBlessPlayer", info.m_nRoleID, itemData.posIndex);
            }
            RemoveBlessData(info.m_nRoleID);
            Messenger<uint>.Broadcast("SyncRemoveBlessPlayer", info.m_nRoleID);
        }
        #endregion

        #region 举办祈祷返回的福袋

        #region 访问
        public bool CheckContainBlessBagIndex(byte index)
        {
            return CurrBlessBagIndexList.Contains(index);
        }

        public void RemoveBlessBagIndex(byte index)
        {
            if (CheckContainBlessBagIndex(index))
            {
                CurrBlessBagIndexList.Remove(index);
            }
        }

        public void ClearBlessBagIndex()
        {
            CurrBlessBagIndexList.Clear();
        }
        #endregion

        #region 操作
        /// <summary>
        /// Replaces the bag indices with the pushed reward IDs, then starts the bag animation.
        /// </summary>
        private void GodSyncBlessReward(GameMsg_S2C_God_SyncBlessRewardID info)
        {
            CurrBlessBagIndexList.Clear();
            for (int i = 0, max = info.m_listRewardId.Count; i < max; i++)
            {
                CurrBlessBagIndexList.Add(info.m_listRewardId[i]);
            }
            Messenger.Broadcast("ShowBlessBagAnimation");
        }

        private void GodSyncBlessPoint(GameMsg_S2C_God_SyncBlessPoint info)
        {
            currBlessPoint = info.m_nGodBlessPoint;
            Messenger.Broadcast("RefreshBlessPoint");
        }
        #endregion

        #endregion

        #region 舞团功能开启枚举
        /// <summary>
        /// Needs group membership, an affordable build with tries left, and the BuildGroup function
        /// switch.
        /// </summary>
        public bool CanBuildBase()
        {
            return IsJoinDanceGroup && IsCanBuildBase && FuncOpenManager.Singleton.IsEnabled(eFuncOpenKey.BuildGroup);
        }

        /// <summary>
        /// True only when the player is in a group, has pending applications, the group is below
        /// its member limit, and the local role holds the reply right. Every call also broadcasts
        /// the result to the world chat view.
        /// </summary>
        public bool HavePlayersInAskList()
        {
            bool result = false;
            if (IsJoinDanceGroup)
            {
                if (DanceGroupApplyInfoList.Count > 0)
                {
                    bool haveRight = HasRight(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID, ePosJurisdiction.ReplyApply);
                    if (CurrMemberCount < MemberCountUpperLimit)
                    {
                        if (haveRight)
                        {
                            result = true;
                        }
                    }
                }
            }
            Messenger<bool>.Broadcast(UI_WorldChat_Ctrl.Str_DGQuickApplyShowOrHide, result);

            return result;
        }

        /// <summary>
        /// Sign-in is offered only while in a group and signing is allowed.
        /// </summary>
        public bool CanCard()
        {
            return CanSign && IsJoinDanceGroup;
        }

        public bool CanGrowTree()
        {
            return IsCanCultivateTree;
        }

        public bool CanCleanSpring()
        {
            return IsCanCleanHotSpring;
        }

        public bool CanBuildArena()
        {
            return IsCanBuildStage;
        }

        /// <summary>
        /// Checks the currency type and cost of pray config row 1.
        /// </summary>
        bool CanPrayByGold()
        {
            Item_t_god_pray item = Config_t_god_pray.Singleton.GetConfig(1);
            if (item != null)
            {
                if (CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnough((MallCurrencyType)item.f_PrayType, item.f_PrayCost))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks pray config row 2's cost against pt and gem together.
        /// </summary>
        bool CanPrayByPt()
        {
            Item_t_god_pray item = Config_t_god_pray.Singleton.GetConfig(2);
            if (item != null)
            {
                uint outPrayType, outPrayCost;
                if (CSingleton<ClientPlayer>.Singleton.CheckPtAndGemIsEnough(item.f_PrayCost, out outPrayType, out outPrayCost))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Needs membership longer than TimeLimit, prayer allowed, and either payment route
        /// affordable.
        /// </summary>
        public bool CanPray()
        {
            if (CSingleton<ClientDanceRegiment>.Singleton.GetSelfJoinDanceGroupDuration() > CSingleton<ClientDanceRegiment>.Singleton.TimeLimit && NowCanPay)
            {
                if (CanPrayByGold() || CanPrayByPt())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Needs membership longer than TimeLimit and at least one feast try left.
        /// </summary>
        public bool CanFeta()
        {
            if (CSingleton<ClientDanceRegiment>.Singleton.GetSelfJoinDanceGroupDuration() > CSingleton<ClientDanceRegiment>.Singleton.TimeLimit &&GodSacrificeLeftCount>0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each skill's level-up need parses as [itemId, count] pairs, and a skill qualifies only
        /// when every pair is covered by the stock. For needs [[7, 3], [9, 1]] with 5 of item 7 and
        /// none of item 9, that skill does not qualify. The first qualifying skill returns true.
        /// </summary>
        public bool CanSkillLevelUp()
        {
            List<uint> skillList = System.Linq.Enumerable.ToList(CSingleton<ClientPlayer>.Singleton.RoleInfo.DanceCompanySkill.Values);//获取舞团技能列表
            for (int i = 0; i < skillList.Count; i++)
            {
                bool isAvailable = false;
                uint[][] needitem = GameHelper.ParseuintsArray(Config_t_dance_skill.Singleton.GetConfig(skillList[i]).f_LevelUpNeed);
                if (needitem != null)
                {
                    for (int j = 0; j < needitem.Length; j++)
                    {
                        // Any required item that is short makes isAvailable false and stops the
                        // check.
                        if (needitem[j][1] <= CSingleton<ClientItem>.Singleton.GetItemCount(needitem[j][0]))
                            isAvailable = true;
                        else
                        {
                            isAvailable = false;
                            break;
                        }
                    }
                    // A skill with an empty need list leaves isAvailable false and never
                    // qualifies.
                    if (isAvailable)
                        return isAvailable;
                }
            }
            return false;
        }
        #endregion
    }
}
