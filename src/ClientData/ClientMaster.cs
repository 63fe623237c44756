/*
 * Keeps the client's copy of the player's mentor group state and exchanges messages about it with
 * the server. Public Send methods build a request message and pass a private callback; most also
 * show a wait indicator that the callback hides. Each callback updates the cached fields and
 * raises the matching event when the message code is 0; otherwise it shows an OK box whose text is
 * looked up by the code as a localization key. RegisterMessage connects server-pushed
 * notifications to the RegMsg handlers, which change the same cached state. masterInfo holds the
 * group the player is in, while listApply, listInvite, listTag, city and timeTag hold the player's
 * own state while outside a group; ClearData resets all of it.
 */
using static Common.AppInterface;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace ClientData
{
    /// <summary>
    /// A single shared instance, reached the way this class reaches ClientPlayer and ClientFriend,
    /// through CSingleton&lt;T&gt;.Singleton. Its fields keep their values between calls until
    /// ClearData or one of the other Clear methods resets them.
    /// </summary>
    public class ClientMaster : CSingleton<ClientMaster>, IClentDataProcesser
    {
        public Action CheckMasterInfo;
        #region Field
        /// <summary>
        /// Tags the player set while not in a group. SendMasterApply sends them with an
        /// application. Once the player is in a group, tags are stored on
        /// masterInfo.Player.m_nBase.m_setTag instead, as SendMasterSetTagRes shows.
        /// </summary>
        List<uint> listTag = new List<uint>();
        /// <summary>
        /// Group the player belongs to. It is null before the first info response and after
        /// leaving. SendMasterPromoteRes replaces it with a new empty MasterInfo, so HasMaster
        /// checks m_nID as well as null.
        /// </summary>
        MasterInfo masterInfo;
        /// <summary>
        /// Paging cursor for SendMasterList. It only rises to the highest leader role ID seen that
        /// is also on the friend list. ClearList sets it back to 0.
        /// </summary>
        private uint lastRoleId;
        /// <summary>
        /// Paging cursor for SendMasterList holding the highest master ID seen so far. It is reset
        /// to 0 by ClearList.
        /// </summary>
        private uint lastMaster;
        /// <summary>
        /// IDs of groups the player has applied to. SendMasterApply checks it to block a second
        /// application, a successful apply adds to it, an invalid notification removes from it, and
        /// a base info sync replaces it.
        /// </summary>
        List<uint> listApply = new List<uint>();
        /// <summary>
        /// Invitations the player has received from groups while outside one. A join clears them. A
        /// decline or an invalid notification removes one.
        /// </summary>
        List<MasterInviteInfo> listInvite = new List<MasterInviteInfo>();
        /// <summary>
        /// Pages of the group list gathered so far. It stays null until the first successful list
        /// response and is set back to null by ClearList so the next response starts a fresh list
        /// instead of appending.
        /// </summary>
        List<MasterListInfo> masterListInfos;
        uint city;
        byte timeTag;
        /// <summary>
        /// ID of the group the player graduated from. Any nonzero value makes SendMasterApply
        /// refuse, and it seeds the graduation info request after a group is created.
        /// </summary>
        uint promoteMaster;
        /// <summary>
        /// Count of gift mails. It is raised by one on each received-gift push and recomputed after
        /// rewards are claimed or a gift becomes invalid.
        /// </summary>
        ushort giftMailCount;
        /// <summary>
        /// Gift mails keyed by mail ID, replaced as a whole by SendMasterGetMasterMailInfoRes.
        /// </summary>
        Dictionary<uint, MasterMailGift> dicMailGift = new Dictionary<uint, MasterMailGift>();
        /// <summary>
        /// Graduation info for a group, from the latest SendMasterGetPromotePlayerInfo response.
        /// The player's own role is removed from its m_mapPromote.
        /// </summary>
        MasterPromote masterPromote = new MasterPromote();
        /// <summary>
        /// Base info of graduates, keyed by role ID, from the same response. SendMasterBeLikeRes
        /// uses it as its last lookup.
        /// </summary>
        Dictionary<uint, MasterBase> promotePlayer = new Dictionary<uint, MasterBase>();
        /// <summary>
        /// Role ID from a successful graduation info response, or uint.MaxValue after code 8251.
        /// While it is nonzero, SendMasterGetPromotePlayerInfo1 sends nothing.
        /// </summary>
        public uint PromoteMasterRoleID = 0;
        /// <summary>
        /// Set to true when the fetched graduation info belongs to a group other than the current
        /// one. SendMasterGetPromotePlayerInfo1 then stops sending automatic requests.
        /// </summary>
        public bool IsPromoteMaster = false;
        /// <summary>
        /// Copy of ClientPlayer.CurDtServerTime, taken when group info arrives or a group is
        /// created.
        /// </summary>
        public DateTime ServerTime;
        #endregion
        #region Event
        /// <summary>
        /// Most events below are raised from response callbacks only on message code 0, after the
        /// cached state they concern has been changed, so handlers can read it straight away.
        /// </summary>
        public event Action<MasterInfo> MasterInfoRes;
        public event Action MasterCreateRes;
        public event Action<MasterInfo> MasterSyncInfo;
        /// <summary>
        /// Raised whether the search succeeded or not. The listener gets the message code and
        /// decides what to show, because the search callback shows no error box.
        /// </summary>
        public event Action<uint, MasterListInfo> MasterSearchRes;
        public event Action NotifyApply;
        public event Action MasterApplyRes;
        public event Action SyncMasterBaseInfo;
        public event Action NotifyMemberIn;
        public event Action<MasterInfo> ReplyApplyRes;
        public event Action ExitRes;
        public event Action FireRes;
        public event Action AddMemeberLimitRes;
        public event Action<byte> GetBondRewardRes;
        public event Action<byte> GetReputationRewardRes;
        public event Action<ushort> GetAccumuActiveRewardRes;
        public event Action<byte> GetPromoteRewardRes;
        public event Action SetTagRes;
        public event Action<List<RewardItemElem>> CheckInRes;
        public event Action<uint> BeLikeRes;
        public event Action RecruitRes;
        public event Action ReplyApprenticeRes;
        public event Action ApprenticeRes;
        public event Action<List<MasterListInfo>> ListRes;
        public event Action<MasterPromote, Dictionary<uint, MasterBase>> GetPromotePlayerInfoRes;
        public event Action NotifyApplyInvalid;
        public event Action NotifyDismiss;
        public event Action<GameMsg_S2C_Master_InviteListRes> InviteListRes;
        public event Action<bool> NotifyChangeName;
        public event Action NotifyApprentInvalid;
        public event Action SendMemberExpRes;
        public event Action<bool> ChangeInfoRes;
        public event Action NotifyBeInvited;
        public event Action<uint, uint> SendGiftRes;
        public event Action<Config_t_consume.eConsumeItemType> NotifyMasterConsume;
        public event Action UpdateMasterConsume;
        public event Action PromoteRes;
        public event Action<List<RewardItemElem>> GetMasterPromoteRewardRes;
        public event Action GetMasterMailInfoRes;
        public event Action<List<RewardItemElem>> GetMasterMailRewardRes;
        public event Action<uint> SyncMemberInfo;
        public event Action DismissRes;
        public event Action SetCityInfoRes;
        public event Action<uint> NotifyGiftInvalid;
        public event Action NotifyMemberPromote;
        public event Action<bool> NotifyMemberOut;
        public event Action NotifyReceiveGift;
        public event Action NotifyCancelApply;
        #endregion

        #region 相关常量
        /// <summary>
        /// Gives 8 when the interface language is Simplified or Traditional Chinese and 16 for any
        /// other language. The three limits below split by language the same way, with 80 and 160.
        /// </summary>
        public int MasterNameLimit
        {
            get
            {
                if (LanguageSetting.CurrentLanguage != Language.ChineseSimplified && LanguageSetting.CurrentLanguage != Language.ChineseTraditional)
                {
                    return 16;
                }
                else
                {
                    return 8;
                }
            }
        }
        /// <summary>
        /// Gives 80 for either Chinese language and 160 for any other language.
        /// </summary>
        public int MasterContentLimit
        {
            get
            {
                if (LanguageSetting.CurrentLanguage != Language.ChineseSimplified && LanguageSetting.CurrentLanguage != Language.ChineseTraditional)
                {
                    return 160;
                }
                else
                {
                    return 80;
                }
            }
        }
        /// <summary>
        /// Gives 80 for either Chinese language and 160 for any other language.
        /// </summary>
        public int MasterApplyLimit
        {
            get
            {
                if (LanguageSetting.CurrentLanguage != Language.ChineseSimplified && LanguageSetting.CurrentLanguage != Language.ChineseTraditional)
                {
                    return 160;
                }
                else
                {
                    return 80;
                }
            }
        }
        /// <summary>
        /// Gives 80 for either Chinese language and 160 for any other language.
        /// </summary>
        public int MasterGiftLimit
        {
            get
            {
                if (LanguageSetting.CurrentLanguage != Language.ChineseSimplified && LanguageSetting.CurrentLanguage != Language.ChineseTraditional)
                {
                    return 160;
                }
                else
                {
                    return 80;
                }
            }
        }

        #endregion

        /// <summary>
        /// Drops pending applications and received invitations. These only matter while the player
        /// is outside a group, so creating, joining or being accepted into a group calls this.
        /// </summary>
        void ClearInviteApply()
        {
            listApply.Clear();
            listInvite.Clear();
        }
        #region Property
        public List<MasterListInfo> MasterListInfos { get { return masterListInfos; } }
        public uint City { get { return city; } }
        public byte TimeTag { get { return timeTag; } }
        public uint PromoteMaster { get { return promoteMaster; } }
        public ushort GiftMailCount { get { return giftMailCount; } }
        public List<uint> ListTag { get { return listTag; } }
        public List<uint> ListApply { get { return listApply; } }
        public List<MasterInviteInfo> ListInvite { get { return listInvite; } }
        /// <summary>
        /// True only when masterInfo is loaded and its m_nID is nonzero. After a graduation,
        /// masterInfo is an empty MasterInfo rather than null, and this stays false as long as that
        /// object's ID is 0.
        /// </summary>
        public bool HasMaster { get { return masterInfo != null && masterInfo.m_nID != 0; } }
        public MasterInfo MasterInfo { get { return masterInfo; } }
        public Dictionary<uint, MasterMailGift> DicMailGift { get { return dicMailGift; } }
        public MasterPromote MasterPromote { get { return masterPromote; } }
        #endregion
        #region 注册消息
        /// <summary>
        /// Connects each server push to its handler. Several handlers, including NotifyApply,
        /// NotifyMemberIn, NotifyMasterConsume, SyncMemberInfo and NotifyCancelApply, read
        /// masterInfo directly, so they expect group info to be loaded when those pushes arrive.
        /// </summary>
        public void RegisterMessage()
        {
            ClientHandle.RegMsgMasterSyncInfo(RegMsgMasterSyncInfo);            
            ClientHandle.RegMsgMasterNotifyApply(RegMsgMasterNotifyApply);
            ClientHandle.RegMsgMasterNotifyApplyInvalid(RegMsgMasterNotifyApplyInvalid);
            ClientHandle.RegMsgMasterNotifyMemberIn(RegMsgMasterNotifyMemberIn);
            ClientHandle.RegMsgMasterSyncMasterBaseInfo(RegMsgMasterSyncMasterBaseInfo);
            ClientHandle.RegMsgMasterNotifyDismiss(RegMsgMasterNotifyDismiss);
            ClientHandle.RegMsgMasterNotifyChangeName(RegMsgMasterNotifyChangeName);            
            ClientHandle.RegMsgMasterNotifyApprentInvalid(RegMsgMasterNotifyApprentInvalid);            
            ClientHandle.RegMsgMasterNotifyBeInvited(RegMsgMasterNotifyBeInvited);
            ClientHandle.RegMsgMasterNotifyMasterConsume(RegMsgMasterNotifyMasterConsume);
            ClientHandle.RegMsgMasterUpdateMasterConsume(RegMsgMasterUpdateMasterConsume);
            ClientHandle.RegMsgMasterSyncMemberInfo(RegMsgMasterSyncMemberInfo);            
            ClientHandle.RegMsgMasterNotifyGiftInvalid(RegMsgMasterNotifyGiftInvalid);
            ClientHandle.RegMsgMasterNotifyMemberPromote(RegMsgMasterNotifyMemberPromote);
            ClientHandle.RegMsgMasterNotifyMemberOut(RegMsgMasterNotifyMemberOut);
            ClientHandle.RegMsgMasterNotifyReceiveGift(RegMsgMasterNotifyReceiveGift);
            ClientHandle.RegMsgMasterNotifyCancelApply(RegMsgMasterNotifyCancelApply);
        }

        public void RemoveMessage()
        {

        }
        #endregion

        #region Function

        /// <summary>
        /// Resets every cached value for a fresh session state. masterPromote, promotePlayer and
        /// dicMailGift are replaced with new objects rather than emptied, so references that
        /// listeners got earlier through events keep their old contents. listTag is emptied in
        /// place, so anyone holding it through ListTag sees it become empty.
        /// </summary>
        public void ClearData()
        {
            ClearMaster();
            masterInfo = null;
            listTag.Clear();
            giftMailCount = 0;
            promoteMaster = 0;
            timeTag = 0;
            city = 0;
            IsPromoteMaster = false;
            PromoteMasterRoleID = 0;
            masterPromote = new MasterPromote();
            promotePlayer = new Dictionary<uint, MasterBase>();
            dicMailGift = new Dictionary<uint, MasterMailGift>();
        }

        /// <summary>
        /// Clears invitations, applications and list paging but leaves masterInfo alone. Callers
        /// that leave a group set masterInfo separately.
        /// </summary>
        public void ClearMaster()
        {
            ClearInviteApply();
            ClearList();
        }
        public void Update()
        {

        }

        /// <summary>
        /// Zeroes both cursors so the next SendMasterList asks for the first page. It sets the list
        /// to null so that first response starts a new list instead of adding to old pages.
        /// </summary>
        public void ClearList()
        {
            lastRoleId = 0;
            lastMaster = 0;
            masterListInfos = null;
        }

        #region RedPoint
        /// <summary>
        /// Returns false at once when there is no group, which lets the four checks below use
        /// masterInfo without null tests. All combines the four checks, and Honour combines the two
        /// honour checks.
        /// </summary>
        public bool RedPoint(EMasterRedPointType type)
        {
            if (!HasMaster)
            {
                return false;
            }
            switch (type)
            {
                case EMasterRedPointType.All:
                    return IsGetHonourRedPoint || IsHonourRewardRedPoint || IsElevaterRedPoint || IsBondRedPoint;                    
                case EMasterRedPointType.Elevater:
                    return IsElevaterRedPoint;
                case EMasterRedPointType.Bond:
                    return IsBondRedPoint;
                case EMasterRedPointType.Honour:
                    return IsGetHonourRedPoint || IsHonourRewardRedPoint;
                case EMasterRedPointType.GetHonour:
                    return IsGetHonourRedPoint;                    
                case EMasterRedPointType.HonourReward:
                    return IsHonourRewardRedPoint;
                default:
                    return false;
            }            
        }

        /// <summary>
        /// Leader only: true when any of the honour quests held by ClientTask is in the completed
        /// state.
        /// </summary>
        bool IsGetHonourRedPoint
        {
            get
            {
                if (masterInfo.SelfIsLeader)
                {
                    var listCompleted = ClientTask.Singleton.MasterHonourQuest.FindAll(s => s.EState == eQuestState.eQuestState_Completed);
                    if (listCompleted.Count > 0)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Leader only. Walks the reputation tiers in array order and stops at the first tier the
        /// leader has not reached, so it assumes the config array is sorted by ascending
        /// f_ReputationVal. Example: with tiers at 100, 200 and 300, a reputation of 250 and only
        /// the first tier's ID claimed, the second tier gives true. With both claimed, the loop
        /// reaches 300, which is more than 250, breaks and returns false.
        /// </summary>
        bool IsHonourRewardRedPoint
        {
            get
            {
                if (masterInfo.SelfIsLeader)
                {
                    var master = masterInfo.Player;
                    var cfg = Config_t_master_reputation.Singleton.Array;
                    for (int i = 0, imax = cfg.Length; i < imax; i++)
                    {
                        // 声望值不够
                        if (master.m_nReputation < cfg[i].f_ReputationVal)
                        {
                            break;
                        }
                        // 这个是没有领取的
                        if (!master.m_nBase.m_setReputation.Contains((byte)cfg[i].f_ReputationId))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Non-leader only. Same walk as the reputation check, over graduation tiers by
        /// contribution m_nBuild. A tier counts as claimed when its f_GraId is in m_setPromote, the
        /// set that SendMasterGetPromoteRewardRes fills.
        /// </summary>
        bool IsElevaterRedPoint
        {
            get
            {
                if (!masterInfo.SelfIsLeader)
                {
                    var cfg = Config_t_master_graduation.Singleton.Array;
                    uint build = masterInfo.Player.m_nBuild;
                    for (int i = 0, imax = cfg.Length; i < imax; i++)
                    {
                        // 贡献值不够
                        if (build < cfg[i].f_ContributionVal)
                        {
                            break;
                        }
                        // 这个是没有领取的
                        if (!masterInfo.Player.m_nBase.m_setPromote.Contains((byte)cfg[i].f_GraId))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Non-leader only. Walks the bond config dictionary in enumeration order and breaks at the
        /// first entry above the member's bond, so the early stop assumes entries come in ascending
        /// f_BondVal order. Claimed IDs are in m_setBond, which SendMasterGetBondRewardRes fills.
        /// </summary>
        bool IsBondRedPoint
        {
            get
            {
                if (!masterInfo.SelfIsLeader)
                {
                    var bond = masterInfo.Player.m_nBond;
                    foreach (var pair in Config_t_master_bond.Singleton.configDic)
                    {
                        // 羁绊值不够
                        if (bond < pair.Value.f_BondVal)
                        {
                            break;
                        }
                        // 这个是没有领取的
                        if (!masterInfo.Player.m_nBase.m_setBond.Contains((byte)pair.Value.f_BondId))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }
        #endregion RedPoint

        #endregion

        #region 请求

        #region 获取师门信息
        /// <summary>
        /// Unlike the other requests, this shows no wait indicator. The exit, dismiss and
        /// self-removal paths call it to reload group state.
        /// </summary>
        public void SendMasterInfo()
        {
            GameMsg_C2S_Master_Info msg = new GameMsg_C2S_Master_Info();
            Common.AppInterface.ClientHandle.SendMsgMasterInfo(msg, SendMsgMasterInfoRes);
        }
        /// <summary>
        /// Replaces masterInfo without checking the message code. When the player record is
        /// present, the gift mail count is rebuilt from its m_setMailGift. Graduation info for the
        /// player's m_nPromoteMaster may also be requested, and SendMasterGetPromotePlayerInfo1
        /// decides whether that request is sent.
        /// </summary>
        private void SendMsgMasterInfoRes(GameMsg_S2C_Master_InfoRes res)
        {
            ServerTime = CSingleton<ClientPlayer>.Singleton.CurDtServerTime;
            masterInfo = res.m_MasterInfo;
            if (masterInfo.Player != null)
            {
                giftMailCount = (ushort)masterInfo.Player.m_nBase.m_setMailGift.Count;
                SendMasterGetPromotePlayerInfo1(masterInfo.Player.m_nBase.m_nPromoteMaster);
            }
            if (MasterInfoRes != null)
                MasterInfoRes(masterInfo);
        }
        #endregion

        #region 创建师门
        public void SendMasterCreate(string strName)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_Master_Create msg = new GameMsg_C2S_Master_Create();
            msg.m_strName = strName;
            Common.AppInterface.ClientHandle.SendMsgMasterCreate(msg, SendMasterCreateRes);
        }

        /// <summary>
        /// On success, this clears invitations and applications, asks for graduation info about the
        /// group in promoteMaster, then raises MasterCreateRes and NotifyApprentInvalid in that
        /// order. The new group's data is not stored by this callback.
        /// </summary>
        private void SendMasterCreateRes(GameMsg_S2C_Master_CreateRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                ServerTime = CSingleton<ClientPlayer>.Singleton.CurDtServerTime;
                ClearInviteApply();
                SendMasterGetPromotePlayerInfo1(promoteMaster);
                if (MasterCreateRes != null)
                    MasterCreateRes();
                if (NotifyApprentInvalid != null)
                    NotifyApprentInvalid();
                return;
            }
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
        }

        #endregion

        #region 查找师门
        public void SendMasterSearch(EMasterSearchType searchType, uint id, string strName)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_Master_Search msg = new GameMsg_C2S_Master_Search();
            msg.m_nType = (byte)searchType;
            msg.m_nID = id;
            msg.m_strName = strName;
            Common.AppInterface.ClientHandle.SendMsgMasterSearch(msg, SendMasterSearchRes);
        }

        private void SendMasterSearchRes(GameMsg_S2C_Master_SearchRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (MasterSearchRes != null)
                MasterSearchRes(res.m_nMsgCode, res.m_Master);
        }
        #endregion

        #region 申请加入师门
        /// <summary>
        /// Checks run in a fixed order: already in a group, already applied to this group, already
        /// graduated, then enough gold for f_MasterMailCost from the first constant row.
        /// CheckCurrencyEnoughAndTurnBuy must return true before the request goes out. The request
        /// uses the stored tags and time tag, no present (ID 0, count 1) and a localized default
        /// text.
        /// </summary>
        public void SendMasterApply(uint masterId)
        {
            if (HasMaster)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("你已经有师门了，不能再加入师门"));
                return;
            }
            if (ListApply.Contains(masterId))
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("你已经申请了当前师门"));
                return;
            }
            if (PromoteMaster != 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("你已经毕业了，不能加入师门"));
                return;
            }
            uint price = Config_t_master_constant.Singleton.Array[0].f_MasterMailCost;
            if (CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnoughAndTurnBuy(MallCurrencyType.MallCurrencyType_Gold, price, true))
            {
                SendMasterApply(ListTag, 0, 1, masterId, TimeTag, Localization.Get("我想申请加入师门"));
            }

        }
        /// <summary>
        /// Sends an application with values supplied by the caller and none of the checks done by
        /// the single-argument overload. The tag list is placed on the message as given.
        /// </summary>
        public void SendMasterApply(List<uint> listTags, uint presentID, uint count, uint masterId, byte timeTag, string content)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_Master_Apply msg = new GameMsg_C2S_Master_Apply();
            msg.m_setApplyTag = listTags;
            msg.m_nPresentID = presentID;
            msg.m_nCount = count;
            msg.m_nMasterID = masterId;
            msg.m_nTimeTag = timeTag;
            msg.m_strContent = content;
            Common.AppInterface.ClientHandle.SendMsgMasterApply(msg, SendMasterApplyRes);
        }

        /// <summary>
        /// Records the group ID from the response in listApply, which the duplicate check in
        /// SendMasterApply reads.
        /// </summary>
        private void SendMasterApplyRes(GameMsg_S2C_Master_ApplyRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                listApply.Add(res.m_nMasterID);
                if (MasterApplyRes != null)
                    MasterApplyRes();
                UIMessageMgr.ShowMessageTips("你已经成功申请加入了师门");
                return;
            }
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
        }
        #endregion

        #region 处理入门申请
        public void SendMasterReplyApply(bool agree, uint roleId)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_Master_ReplyApply msg = new GameMsg_C2S_Master_ReplyApply();
            msg.m_bAgree = agree;
            msg.m_nRoleID = roleId;
            Common.AppInterface.ClientHandle.SendMsgMasterReplyApply(msg, SendMasterReplyApplyRes);
        }

        /// <summary>
        /// Removes m_nRemoveRole from the pending applications whether the reply was accept or
        /// decline. This callback does not add the member to m_mapPlayer;
        /// RegMsgMasterNotifyMemberIn does that when its push arrives.
        /// </summary>
        private void SendMasterReplyApplyRes(GameMsg_S2C_Master_ReplyApplyRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                masterInfo.m_mapApply.Remove(res.m_nRemoveRole);
                if (ReplyApplyRes != null)
                    ReplyApplyRes(masterInfo);
                
                return;
            }
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
        }
        #endregion

        #region 师门列表
        /// <summary>
        /// Sends the current cursors, so repeated calls page forward until ClearList resets them.
        /// </summary>
        public void SendMasterList()
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_Master_List msg = new GameMsg_C2S_Master_List();
            msg.m_nLastRole = lastRoleId;
            msg.m_nLastMaster = lastMaster;
            Common.AppInterface.ClientHandle.SendMsgMasterList(msg, SendMasterListRes);
        }

        /// <summary>
        /// Adds each page to masterListInfos and moves the cursors forward. Example: starting from
        /// 0 and 0, a page with group 5 (leader 20, a friend) and group 9 (leader 15, not a friend)
        /// leaves lastRoleId at 20 and lastMaster at 9. An empty page leaves the cursors as they
        /// are, and ListRes still gets the whole list gathered so far.
        /// </summary>
        private void SendMasterListRes(GameMsg_S2C_Master_ListRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                if (masterListInfos == null)
                {
                    masterListInfos = new List<MasterListInfo>();
                }
                masterListInfos.AddRange(res.m_listInfo);
                List<FriendInfo> listFriend = CSingleton<ClientFriend>.Singleton.ListFriend;                
                if (res.m_listInfo.Count > 0)
                {
                    for (int i = 0, imax = res.m_listInfo.Count; i < imax; i++)
                    {
                        if (listFriend.Find(s => s.RoleID == res.m_listInfo[i].m_LeadPlayerBaseInfo.m_nRoleID) != null && lastRoleId < res.m_listInfo[i].m_LeadPlayerBaseInfo.m_nRoleID)
                        {
                            lastRoleId = res.m_listInfo[i].m_LeadPlayerBaseInfo.m_nRoleID;
                        }
                        if (lastMaster < res.m_listInfo[i].m_nMasterID)
                        {
                            lastMaster = res.m_listInfo[i].m_nMasterID;
                        }
                    }
                }
                if (ListRes != null)
                    ListRes(masterListInfos);
                return;
            }
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
        }
        #endregion

        #region 邀请拜师
        public void SendMasterApprentice(uint inviteRoleId)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_Master_Apprentice msg = new GameMsg_C2S_Master_Apprentice();
            msg.m_nInviteRoleID = inviteRoleId;
            Common.AppInterface.ClientHandle.SendMsgMasterApprentice(msg, SendMasterApprenticeRes);
        }

        /// <summary>
        /// On success, this adds an empty MasterInvite keyed by the invited role to the group's
        /// outgoing invitations. Dictionary.Add throws if that role is already a key.
        /// </summary>
        private void SendMasterApprenticeRes(GameMsg_S2C_Master_ApprenticeRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                masterInfo.m_mapInvite.Add(res.m_nInviteRoleID, new MasterInvite());
                if (ApprenticeRes != null)
                    ApprenticeRes();
                return;
            }
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
        }
        #endregion

        #region 处理拜师邀请
        public void SendMasterReplyApprentice(bool join, uint masterId)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_Master_ReplyApprentice msg = new GameMsg_C2S_Master_ReplyApprentice();
            msg.m_bJoin = join;
            msg.m_nMasterID = masterId;
            Common.AppInterface.ClientHandle.SendMsgMasterReplyApprentice(msg, SendMasterReplyApprenticeRes);
        }

        /// <summary>
        /// When joining, this clears pending invitations, applications and paging, then takes the
        /// group info sent with the response. When declining, it removes only the invitation from
        /// that group.
        /// </summary>
        private void SendMasterReplyApprenticeRes(GameMsg_S2C_Master_ReplyApprenticeRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                if (res.m_bJoin)
                {
                    ClearMaster();
                    masterInfo = res.masterInfo;
                }
                else
                {
                    MasterInviteInfo inviteInfo = listInvite.Find(s => s.m_nMasterID == res.m_nMasterID);
                    listInvite.Remove(inviteInfo);
                }
                if (ReplyApprenticeRes != null)
                    ReplyApprenticeRes();
                return;
            }
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
        }
        #endregion

        #region 敬请考教
        public void SendMasterBeLike(uint roleId)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_Master_BeLike msg = new GameMsg_C2S_Master_BeLike();
            msg.m_nRoleID = roleId;
            Common.AppInterface.ClientHandle.SendMsgMasterBeLike(msg, SendMasterBeLikeRes);
        }

        /// <summary>
        /// Finds the target's MasterBase by looking first in current members, then in graduates in
        /// masterPromote, then in promotePlayer. When a record is found, its like count goes up by
        /// one and the player's own m_mapLike stores the saved server time for that role,
        /// overwriting any earlier time. BeLikeRes is raised even when no record is found.
        /// </summary>
        private void SendMasterBeLikeRes(GameMsg_S2C_Master_BeLikeRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                MasterBase nBase = null;
                if (masterInfo.m_mapPlayer.ContainsKey(res.m_nRoleID))
                {
                    nBase = masterInfo.m_mapPlayer[res.m_nRoleID].m_nBase;
                }
                else if (masterPromote != null)
                {
                    if (masterPromote.m_mapPromote != null && masterPromote.m_mapPromote.ContainsKey(res.m_nRoleID))
                    {
                        nBase = masterPromote.m_mapPromote[res.m_nRoleID];
                    }
                    else if (promotePlayer != null && promotePlayer.ContainsKey(res.m_nRoleID))
                    {
                        nBase = promotePlayer[res.m_nRoleID];
                    }
                }
                if (nBase != null)
                {
                    nBase.m_nBeLike += 1;
                    MasterBase p = masterInfo.Player.m_nBase;
                    uint servertime = (uint)CSingleton<ClientPlayer>.Singleton.SavedServerTime;
                    if (!p.m_mapLike.ContainsKey(res.m_nRoleID))
                    {
                        p.m_mapLike.Add(res.m_nRoleID, servertime);
                    }
                    else
                    {
                        p.m_mapLike[res.m_nRoleID] = servertime;
                    }
                }
                if (BeLikeRes != null)
                    BeLikeRes(res.m_nRoleID);
                return;
            }
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
        }
        #endregion

        #region 签到
        public void SendMasterCheckIn()
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_Master_CheckIn msg = new GameMsg_C2S_Master_CheckIn();
            Common.AppInterface.ClientHandle.SendMsgMasterCheckIn(msg, SendMasterCheckInRes);
        }

        /// <summary>
        /// Stamps the check-in time with the saved server time and adds one to the check-in count.
        /// The rewards listed in the response are passed to listeners.
        /// </summary>
        private void SendMasterCheckInRes(GameMsg_S2C_Master_CheckInRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                var p = masterInfo.Player;
                p.m_nCheckInTime = (uint)CSingleton<ClientPlayer>.Singleton.SavedServerTime;
                p.m_nCheckInCount++;
                if (CheckInRes != null)
                    CheckInRes(res.m_listInfo);
                return;
            }
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
        }
        #endregion

        #region 师门自定义相关
        public void SendMasterSetTag(EMasterApplyTimeTag timeTag, List<uint> tags)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_Master_SetTag msg = new GameMsg_C2S_Master_SetTag();
            msg.m_nTimeTag = (byte)timeTag;
            msg.m_setTag = tags;
            Common.AppInterface.ClientHandle.SendMsgMasterSetTag(msg, SendMasterSetTagRes);
        }

        /// <summary>
        /// Where the new tags go depends on HasMaster. Outside a group they replace listTag and
        /// timeTag; inside one they go onto the player's group record.
        /// </summary>
        private void SendMasterSetTagRes(GameMsg_S2C_Master_SetTagRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                if (!HasMaster)
                {
                    listTag = res.m_setTag;
                    timeTag = res.m_nTimeTag;
                }
                else
                {
                    masterInfo.Player.m_nBase.m_setTag = res.m_setTag;
                    masterInfo.Player.m_nBase.m_nTimeTag = res.m_nTimeTag;
                }
                if (SetTagRes != null)
                    SetTagRes();
                return;
            }
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
        }
        #endregion

        #region 师门资质
        public void SendMasterGetPromoteReward(byte id)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_Master_GetPromoteReward msg = new GameMsg_C2S_Master_GetPromoteReward();
            msg.m_nID = id;
            Common.AppInterface.ClientHandle.SendMsgMasterGetPromoteReward(msg, SendMasterGetPromoteRewardRes);
        }

        /// <summary>
        /// Adds the graduation reward ID at most once. The set it adds to is read by
        /// IsElevaterRedPoint.
        /// </summary>
        private void SendMasterGetPromoteRewardRes(GameMsg_S2C_Master_GetPromoteRewardRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                var list = masterInfo.Player.m_nBase.m_setPromote;
                if (!list.Contains(res.m_nID))
                {
                    list.Add(res.m_nID);
                }
                if (GetPromoteRewardRes != null)
                    GetPromoteRewardRes(res.m_nID);
                return;
            }
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
        }
        #endregion

        #region 获取累积活跃度奖励
        public void SendMasterGetAccumuActiveReward(ushort active)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_Master_GetAccumuActiveReward msg = new GameMsg_C2S_Master_GetAccumuActiveReward();
            msg.m_nActive = active;
            Common.AppInterface.ClientHandle.SendMsgMasterGetAccumuActiveReward(msg, SendMasterGetAccumuActiveRewardRes);
        }

        /// <summary>
        /// Marks the activity reward as claimed in m_setActive and then signals a task change with
        /// false. NotifyMasterConsume empties this set when activity drops to 0.
        /// </summary>
        private void SendMasterGetAccumuActiveRewardRes(GameMsg_S2C_Master_GetAccumuActiveRewardRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                masterInfo.Player.m_setActive.Add(res.m_nActive);
                if (GetAccumuActiveRewardRes != null)
                    GetAccumuActiveRewardRes(res.m_nActive);
                ClientTask.Singleton.InvokeTaskChangeEvent(false);
                return;
            }
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
        }
        #endregion

        #region 获取累积声望值奖励
        public void SendMasterGetReputationReward(byte reputationID)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_Master_GetReputationReward msg = new GameMsg_C2S_Master_GetReputationReward();
            msg.m_nReputationID = reputationID;
            Common.AppInterface.ClientHandle.SendMsgMasterGetReputationReward(msg, SendMasterGetReputationRewardRes);
        }

        /// <summary>
        /// The set updated here is what IsHonourRewardRedPoint uses to skip claimed tiers.
        /// </summary>
        private void SendMasterGetReputationRewardRes(GameMsg_S2C_Master_GetReputationRewardRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                masterInfo.Player.m_nBase.m_setReputation.Add(res.m_nReputationID);
                if (GetReputationRewardRes != null)
                    GetReputationRewardRes(res.m_nReputationID);
                return;
            }
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
        }
        #endregion

        #region 获取累积羁绊奖励
        public void SendMasterGetBondReward(byte bondId)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_Master_GetBondReward msg = new GameMsg_C2S_Master_GetBondReward();
            msg.m_nBondID = bondId;
            Common.AppInterface.ClientHandle.SendMsgMasterGetBondReward(msg, SendMasterGetBondRewardRes);
        }

        /// <summary>
        /// The set updated here is what IsBondRedPoint uses to skip claimed tiers.
        /// </summary>
        private void SendMasterGetBondRewardRes(GameMsg_S2C_Master_GetBondRewardRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                masterInfo.Player.m_nBase.m_setBond.Add(res.m_nBondID);
                if (GetBondRewardRes != null)
                    GetBondRewardRes(res.m_nBondID);
                return;
            }
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
        }
        #endregion

        #region 脱离师门
        public void SendMasterExit()
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_Master_Exit msg = new GameMsg_C2S_Master_Exit();
            Common.AppInterface.ClientHandle.SendMsgMasterExit(msg, SendMasterExitRes);
        }

        /// <summary>
        /// Clears masterInfo, raises ExitRes and requests fresh info. Unlike LeaveMaster, it does
        /// not copy the player's city, tags or graduation ID back into the standalone fields.
        /// </summary>
        private void SendMasterExitRes(GameMsg_S2C_Master_ExitRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                masterInfo = null;
                if (ExitRes != null)
                    ExitRes();
                SendMasterInfo();
                return;
            }
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
        }
        #endregion

        #region 逐出师门
        public void SendMasterFire(uint roleId)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_Master_Fire msg = new GameMsg_C2S_Master_Fire();
            msg.m_nRoleID = roleId;
            Common.AppInterface.ClientHandle.SendMsgMasterFire(msg, SendMasterFireRes);
        }

        /// <summary>
        /// Leaves m_mapPlayer unchanged. The handler shown that removes another member is
        /// RegMsgMasterNotifyMemberOut.
        /// </summary>
        private void SendMasterFireRes(GameMsg_S2C_Master_FireRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                if (FireRes != null)
                    FireRes();
                return;
            }
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
        }
        #endregion

        /// <summary>
        /// Sends the graduation info request only when the player is not yet marked as graduated,
        /// the group ID is nonzero, and PromoteMasterRoleID is still 0. Example: after a success
        /// that stores role 42, or after code 8251 stores uint.MaxValue, later info refreshes send
        /// nothing until ClearData sets it back to 0.
        /// </summary>
        private void SendMasterGetPromotePlayerInfo1(uint masterId)
        {
            if (!IsPromoteMaster && masterId != 0 && PromoteMasterRoleID == 0)
            {
                SendMasterGetPromotePlayerInfo(masterId);
            }
        }
        #region 获取毕业的师门信息
        public void SendMasterGetPromotePlayerInfo(uint masterId)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_Master_GetPromotePlayerInfo msg = new GameMsg_C2S_Master_GetPromotePlayerInfo();
            msg.m_nMasterID = masterId;
            Common.AppInterface.ClientHandle.SendMsgMasterGetPromotePlayerInfo(msg, SendMasterGetPromotePlayerInfoRes);
        }

        /// <summary>
        /// Removes the player's own role from the graduate map before storing it. When the fetched
        /// group ID differs from the current group's ID, the player is marked as graduated from it
        /// and the returned role is recorded. Code 8251 sets PromoteMasterRoleID to uint.MaxValue
        /// with no error box, which stops later automatic requests.
        /// </summary>
        private void SendMasterGetPromotePlayerInfoRes(GameMsg_S2C_Master_GetPromotePlayerInfoRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                if (res.m_promote.m_mapPromote.Count > 0)
                {
                    res.m_promote.m_mapPromote.Remove(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID);
                }
                masterPromote = res.m_promote;
                if (masterPromote.m_nMasterID != masterInfo.m_nID)
                {
                    IsPromoteMaster = true;                    
                    PromoteMasterRoleID = res.m_nMasterRoleID;
                }
                promotePlayer = res.m_mapMasterBaseInfo;
                if (GetPromotePlayerInfoRes != null)
                    GetPromotePlayerInfoRes(res.m_promote, res.m_mapMasterBaseInfo);
                return;
            }
            else if (res.m_nMsgCode == 8251)
            {
                IsPromoteMaster = false;
                PromoteMasterRoleID = uint.MaxValue;
                return;
            }
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
        }
        #endregion

        #region 添加弟子上限
        public void SendMasterAddMemeberLimit()
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_Master_AddMemeberLimit msg = new GameMsg_C2S_Master_AddMemeberLimit();
            Common.AppInterface.ClientHandle.SendMsgMasterAddMemeberLimit(msg, SendMasterAddMemeberLimitRes);
        }

        /// <summary>
        /// Stores the member count sent back by the server instead of adding to it locally.
        /// </summary>
        private void SendMasterAddMemeberLimitRes(GameMsg_S2C_Master_AddMemeberLimitRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                masterInfo.m_nMemberCount = res.m_nCount;
                if (AddMemeberLimitRes != null)
                    AddMemeberLimitRes();
                return;
            }
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
        }
        #endregion

        #region 招收
        /// <summary>
        /// The lastRoleId parameter hides the field of the same name, so this paging cursor comes
        /// from the caller and the group list cursor is not touched.
        /// </summary>
        public void SendMasterInviteList(EMasterInviteType inviteType, uint lastRoleId)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_Master_InviteList msg = new GameMsg_C2S_Master_InviteList();
            msg.m_nInviteType = (byte)inviteType;
            msg.m_nLastRole = lastRoleId;
            Common.AppInterface.ClientHandle.SendMsgMasterInviteList(msg, SendMasterInviteListRes);
        }

        /// <summary>
        /// Nothing is cached; listeners get the whole response.
        /// </summary>
        private void SendMasterInviteListRes(GameMsg_S2C_Master_InviteListRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                if (InviteListRes != null)
                    InviteListRes(res);
                return;
            }
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
        }
        #endregion

        #region 传功
        public void SendMasterSendMemberExp(uint roleId)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_Master_SendMemberExp msg = new GameMsg_C2S_Master_SendMemberExp();
            msg.m_nRoleID = roleId;
            Common.AppInterface.ClientHandle.SendMsgMasterSendMemberExp(msg, SendMasterSendMemberExpRes);
        }

        /// <summary>
        /// Adds the saved server time to the list of transfer times for that role, creating the
        /// list on the first transfer.
        /// </summary>
        private void SendMasterSendMemberExpRes(GameMsg_S2C_Master_SendMemberExpRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                if (!masterInfo.m_mapSendExp.ContainsKey(res.m_nRoleID))
                {
                    List<uint> newlist = new List<uint>();
                    newlist.Add((uint)CSingleton<ClientPlayer>.Singleton.SavedServerTime);
                    masterInfo.m_mapSendExp.Add(res.m_nRoleID, newlist);
                }
                else
                {
                    masterInfo.m_mapSendExp[res.m_nRoleID].Add((uint)CSingleton<ClientPlayer>.Singleton.SavedServerTime);
                }
                if (SendMemberExpRes != null)
                    SendMemberExpRes();
                return;
            }
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
        }
        #endregion

        #region 修改师门信息
        public void SendMasterChangeInfo(EMasterChangeInfoType changeInfoType, string strName)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_Master_ChangeInfo msg = new GameMsg_C2S_Master_ChangeInfo();
            msg.m_nType = (byte)changeInfoType;
            msg.m_strInfo = strName;
            Common.AppInterface.ClientHandle.SendMsgMasterChangeInfo(msg, SendMasterChangeInfoRes);
        }

        /// <summary>
        /// A type of 1 updates the group name and any other value updates the content text. The
        /// event's flag is true only for a name change, and RegMsgMasterNotifyChangeName follows
        /// the same rule.
        /// </summary>
        private void SendMasterChangeInfoRes(GameMsg_S2C_Master_ChangeInfoRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                var lastName = res.m_nType == 1;
                if (lastName)
                {
                    masterInfo.m_strName = res.m_strInfo;
                }
                else
                {
                    masterInfo.m_strContent = res.m_strInfo;
                }
                if (ChangeInfoRes != null)
                    ChangeInfoRes(lastName);
                return;
            }
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
        }
        #endregion

        #region 赠送礼物
        public void SendMasterSendGift(uint reciverRoleId, uint presentId, uint count, string content)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_Master_SendGift msg = new GameMsg_C2S_Master_SendGift();
            msg.m_nReceiverID = reciverRoleId;
            msg.m_nPresentID = presentId;
            msg.m_nCount = count;
            msg.m_strContent = content;
            Common.AppInterface.ClientHandle.SendMsgMasterSendGift(msg, SendMasterSendGiftRes);
        }

        /// <summary>
        /// Nothing is cached; listeners get the present ID and count from the response.
        /// </summary>
        private void SendMasterSendGiftRes(GameMsg_S2C_Master_SendGiftRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                if (SendGiftRes != null)
                    SendGiftRes(res.m_nPresentID, res.m_nCount);
                return;
            }
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
        }
        #endregion

        #region 师门毕业
        public void SendMasterPromote()
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_Master_Promote msg = new GameMsg_C2S_Master_Promote();
            Common.AppInterface.ClientHandle.SendMsgMasterPromote(msg, SendMasterPromoteRes);
        }

        /// <summary>
        /// Saves the current group ID in promoteMaster, which makes later applications refuse. It
        /// then puts an empty MasterInfo in place of the group instead of null.
        /// </summary>
        private void SendMasterPromoteRes(GameMsg_S2C_Master_PromoteRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                promoteMaster = masterInfo.m_nID;
                masterInfo = new MasterInfo();
                if (PromoteRes != null)
                    PromoteRes();
                return;
            }
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
        }
        #endregion

        #region 领取师门资格奖励
        public void SendMasterGetMasterPromoteReward(uint promoteRole)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_Master_GetMasterPromoteReward msg = new GameMsg_C2S_Master_GetMasterPromoteReward();
            msg.m_nPromoteRole = promoteRole;
            Common.AppInterface.ClientHandle.SendMsgMasterGetMasterPromoteReward(msg, SendMasterGetMasterPromoteRewardRes);
        }

        /// <summary>
        /// Marks that graduate's reward as claimed by adding the role to masterPromote.m_setReward.
        /// </summary>
        private void SendMasterGetMasterPromoteRewardRes(GameMsg_S2C_Master_GetMasterPromoteRewardRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                masterPromote.m_setReward.Add(res.m_nPromoteRole);
                if (GetMasterPromoteRewardRes != null)
                    GetMasterPromoteRewardRes(res.m_listItem);
                return;
            }
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
        }
        #endregion

        #region 获取师门邮箱信息
        public void SendMasterGetMasterMailInfo()
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_Master_GetMasterMailInfo msg = new GameMsg_C2S_Master_GetMasterMailInfo();
            Common.AppInterface.ClientHandle.SendMsgMasterGetMasterMailInfo(msg, SendMasterGetMasterMailInfoRes);
        }

        /// <summary>
        /// Replaces the whole mail map. giftMailCount is not recalculated here.
        /// </summary>
        private void SendMasterGetMasterMailInfoRes(GameMsg_S2C_Master_GetMasterMailInfoRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                dicMailGift = res.m_mapGift;
                if (GetMasterMailInfoRes != null)
                    GetMasterMailInfoRes();
                return;
            }
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
        }
        #endregion

        #region 领取师门邮件附件
        public void SendMasterGetMasterMailReward(List<uint> ids)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_Master_GetMasterMailReward msg = new GameMsg_C2S_Master_GetMasterMailReward();
            msg.m_listID = ids;
            Common.AppInterface.ClientHandle.SendMsgMasterGetMasterMailReward(msg, SendMasterGetMasterMailRewardRes);
        }

        /// <summary>
        /// Each claimed mail with present ID 0 is kept and marked open, and any other claimed mail
        /// is removed. Example: with mail 1 (present 0), mail 2 (present 7) and unclaimed mail 3,
        /// claiming 1 and 2 leaves mail 1 open, removes mail 2 and sets the count to 1, for mail 3.
        /// Each entry in m_mapPresent becomes a reward item whose item ID comes from the matching
        /// Config_t_present row.
        /// </summary>
        private void SendMasterGetMasterMailRewardRes(GameMsg_S2C_Master_GetMasterMailRewardRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                for (int i = 0, imax = res.m_listID.Count; i < imax; i++)
                {
                    var id = res.m_listID[i];
                    if (dicMailGift.ContainsKey(id))
                    {
                        if (dicMailGift[id].m_nPresentID == 0)
                        {
                            dicMailGift[id].isOpen = true;
                        }
                        else
                        {
                            dicMailGift.Remove(id);
                        }
                    }
                }
                giftMailCount = (ushort)dicMailGift.Values.Where(s => !s.isOpen).ToList().Count;
                List<RewardItemElem> list = new List<RewardItemElem>();
                foreach (var item in res.m_mapPresent)
                {
                    var present = Config_t_present.Singleton.Array.FirstOrDefault(s => s.f_PresentId == item.Key);
                    RewardItemElem rewardItemElem = new RewardItemElem() {
                        m_nItemID = present.f_ItemID,
                        m_nCount = item.Value,
                        m_nMatune = 0,
                    };
                    list.Add(rewardItemElem);
                }
                if (GetMasterMailRewardRes != null)
                    GetMasterMailRewardRes(list);
                return;
            }
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
        }
        #endregion

        #region 解散师门
        public void SendMasterDismiss()
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_Master_Dismiss msg = new GameMsg_C2S_Master_Dismiss();
            Common.AppInterface.ClientHandle.SendMsgMasterDismiss(msg, SendMasterDismissRes);
        }

        /// <summary>
        /// Raises NotifyApply and then DismissRes, and leaves masterInfo in place. Leaving the
        /// group locally is done by RegMsgMasterNotifyDismiss.
        /// </summary>
        private void SendMasterDismissRes(GameMsg_S2C_Master_DismissRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                if (NotifyApply != null)
                    NotifyApply();
                if (DismissRes != null)
                    DismissRes();
                return;
            }
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
        }
        #endregion

        #region 设置城市
        /// <summary>
        /// The area ID is cast to a byte, so only its low 8 bits are sent; for example 300 goes out
        /// as 44.
        /// </summary>
        public void SendMasterSetCityInfo(uint areaId)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_Master_SetCityInfo msg = new GameMsg_C2S_Master_SetCityInfo();
            msg.m_nAreaID = (byte)areaId;
            Common.AppInterface.ClientHandle.SendMsgMasterSetCityInfo(msg, SendMasterSetCityInfoRes);
        }

        /// <summary>
        /// The city is always stored in the standalone field. When the player is in a group, it is
        /// also stored on the player's group record.
        /// </summary>
        private void SendMasterSetCityInfoRes(GameMsg_S2C_Master_SetCityInfoRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                if (HasMaster)
                {
                    masterInfo.Player.m_nBase.m_nCity = res.m_nAreaID;
                }
                city = res.m_nAreaID;
                if (SetCityInfoRes != null)
                    SetCityInfoRes();
                return;
            }
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
        }
        #endregion
        #endregion
        #region 接收消息

        #region 领取师门信息
        /// <summary>
        /// When no group was loaded and the player is not the leader, this counts as being
        /// accepted. A message built from the group name and the master's player name, looked up by
        /// m_nMasterRoleID in m_mapPlayer, is shown, and pending invitations and applications are
        /// cleared. masterInfo is then replaced in every case.
        /// </summary>
        void RegMsgMasterSyncInfo(GameMsg_S2C_Master_SyncInfo res)
        {            
            if (masterInfo == null && !res.m_MasterInfo.SelfIsLeader)
            {
                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("恭喜恭喜~ 您成功拜入{0}，被{1}收为徒弟啦")
                    , res.m_MasterInfo.m_strName, res.m_MasterInfo.m_mapPlayer[res.m_MasterInfo.m_nMasterRoleID].m_nBase.basePlayer.m_strName));
                ClearInviteApply();
            }
            masterInfo = res.m_MasterInfo;
            if (MasterSyncInfo != null)
                MasterSyncInfo(masterInfo);
        }
        #endregion

        #region 领取用户申请师门
        /// <summary>
        /// Creates the applicant map when it is missing. Dictionary.Add throws if that applicant's
        /// role ID is already a key.
        /// </summary>
        void RegMsgMasterNotifyApply(GameMsg_S2C_Master_NotifyApply res)
        {
            if (masterInfo.m_mapApply == null)
            {
                masterInfo.m_mapApply = new Dictionary<uint, MasterApply>();
            }
            masterInfo.m_mapApply.Add(res.m_applyInfo.m_base.basePlayer.m_nRoleID, res.m_applyInfo);
            if (NotifyApply != null)
                NotifyApply();
        }
        #endregion

        #region 领取师门申请失效通知
        void RegMsgMasterNotifyApplyInvalid(GameMsg_S2C_Master_NotifyApplyInvalid res)
        {
            if (listApply.Contains(res.m_nMasterID))
            {
                listApply.Remove(res.m_nMasterID);
            }
            if (NotifyApplyInvalid != null)
                NotifyApplyInvalid();
        }
        #endregion

        #region 领取同意入门通知
        /// <summary>
        /// Updates the group's build value, adds the member if absent, and drops that role from
        /// pending applications and outgoing invitations, so it is not shown as both member and
        /// applicant.
        /// </summary>
        void RegMsgMasterNotifyMemberIn(GameMsg_S2C_Master_NotifyMemberIn res)
        {
            masterInfo.m_nBuild = res.m_nBuild;
            uint roleId = res.m_member.m_nBase.basePlayer.m_nRoleID;
            if (!masterInfo.m_mapPlayer.ContainsKey(roleId))
            {
                masterInfo.m_mapPlayer.Add(roleId, res.m_member);
            }
            if (masterInfo.m_mapApply.ContainsKey(roleId))
            {
                masterInfo.m_mapApply.Remove(roleId);
            }
            if (masterInfo.m_mapInvite.ContainsKey(roleId))
            {
                masterInfo.m_mapInvite.Remove(roleId);
            }
            if (NotifyMemberIn != null)
                NotifyMemberIn();
        }
        #endregion

        #region 领取师门基础信息
        /// <summary>
        /// Replaces every standalone field with the server's values. The apply, invite and tag
        /// lists become the message's own lists rather than copies into the old ones.
        /// </summary>
        void RegMsgMasterSyncMasterBaseInfo(GameMsg_S2C_Master_SyncMasterBaseInfo res)
        {
            listApply = res.m_setApplyInfo;
            listInvite = res.m_setInviteInfo;
            city = res.m_nCity;
            timeTag = res.m_nTimeTag;
            promoteMaster = res.m_nPromoteMaster;
            giftMailCount = res.m_nMailCount;
            listTag = res.m_setTag;
            if (SyncMasterBaseInfo != null)
                SyncMasterBaseInfo();
        }
        #endregion

        #region 领取师门解散通知
        /// <summary>
        /// Runs LeaveMaster, raises NotifyDismiss, then reloads info from the server.
        /// </summary>
        void RegMsgMasterNotifyDismiss(GameMsg_S2C_Master_NotifyDismiss res)
        {
            LeaveMaster();
            if (NotifyDismiss != null)
                NotifyDismiss();
            SendMasterInfo();
        }

        /// <summary>
        /// Requires masterInfo to be non-null. Before dropping the group, it copies the player's
        /// own city, time tag, graduation ID and tags from the group record into the standalone
        /// fields, so they stay available outside a group.
        /// </summary>
        private void LeaveMaster()
        {
            ClearMaster();
            var p = masterInfo.Player;
            if (p != null)
            {
                city = p.m_nBase.m_nCity;
                timeTag = p.m_nBase.m_nTimeTag;
                promoteMaster = p.m_nBase.m_nPromoteMaster;
                listTag = p.m_nBase.m_setTag;
            }
            masterInfo = null;
        }
        #endregion

        #region 领取师门改名通知
        /// <summary>
        /// Type 1 updates the name and any other value updates the content, the same rule as
        /// SendMasterChangeInfoRes.
        /// </summary>
        void RegMsgMasterNotifyChangeName(GameMsg_S2C_Master_NotifyChangeName res)
        {
            var lastName = res.m_nType == 1;
            if (lastName)
            {
                masterInfo.m_strName = res.m_strNewName;
            }
            else
            {
                masterInfo.m_strContent = res.m_strNewName;
            }
            if (NotifyChangeName != null)
                NotifyChangeName(lastName);
        }
        #endregion

        #region 领取弟子入门邀请失效
        /// <summary>
        /// Inside a group, this removes an outgoing invitation to that role if one exists.
        /// Otherwise it removes a received invitation whose master base has that role ID, and it
        /// removes nothing if none matches.
        /// </summary>
        void RegMsgMasterNotifyApprentInvalid(GameMsg_S2C_Master_NotifyApprentInvalid res)
        {
            if (HasMaster && masterInfo.m_mapInvite.ContainsKey(res.m_nRoleID))
            {
                masterInfo.m_mapInvite.Remove(res.m_nRoleID);
            }
            else
            {
                int index = listInvite.FindIndex(s=>s.m_base.basePlayer.m_nRoleID == res.m_nRoleID);
                if (index >= 0)
                {
                    listInvite.RemoveAt(index);
                }
            }
            if (NotifyApprentInvalid != null)
                NotifyApprentInvalid();
        }
        #endregion

        #region 领取被邀请拜师
        /// <summary>
        /// Builds a received invitation from the group info, using the base record of the group's
        /// master found by m_nMasterRoleID. It is appended with no duplicate check.
        /// </summary>
        void RegMsgMasterNotifyBeInvited(GameMsg_S2C_Master_NotifyBeInvited res)
        {
            MasterInviteInfo invitInfo = new MasterInviteInfo()
            {
                m_nMasterID = res.m_info.m_nID,
                m_strName = res.m_info.m_strName,
                m_strContent = res.m_info.m_strContent,
                m_base = res.m_info.m_mapPlayer[res.m_info.m_nMasterRoleID].m_nBase,
            };
            listInvite.Add(invitInfo);
            if (NotifyBeInvited != null)
                NotifyBeInvited();
        }
        #endregion

        #region 领取师门属性消耗
        /// <summary>
        /// The member is fetched with the dictionary indexer, which throws when the role is not in
        /// m_mapPlayer. Which fields the numeric parameters update depends on the type. When
        /// activity reaches 0, m_setActive is emptied. Types outside the four cases change no field
        /// but still raise the event and the task change with true.
        /// </summary>
        void RegMsgMasterNotifyMasterConsume(GameMsg_S2C_Master_NotifyMasterConsume res)
        {
            var member = masterInfo.m_mapPlayer[res.m_nRoleID];
            var type = (Config_t_consume.eConsumeItemType)res.m_nConsumeType;
            switch (type)
            {
                case Config_t_consume.eConsumeItemType.MasterActive:
                    member.m_nActivity = (ushort)res.m_nPara1;
                    if (member.m_nActivity == 0)
                    {
                        member.m_setActive.Clear();
                    }
                    break;
                case Config_t_consume.eConsumeItemType.MasterBuild:
                    masterInfo.m_nBuild = res.m_nPara1;
                    masterInfo.m_nLevel = (ushort)res.m_nPara3;
                    member.m_nBuild = res.m_nPara2;
                    break;
                case Config_t_consume.eConsumeItemType.MasterBond:
                    member.m_nBond = res.m_nPara1;
                    member.m_nGiftBond = res.m_nPara2;
                    break;
                case Config_t_consume.eConsumeItemType.MasterReputation:
                    member.m_nReputation = res.m_nPara1;
                    break;
            }
            if (NotifyMasterConsume != null)
                NotifyMasterConsume(type);
            ClientTask.Singleton.InvokeTaskChangeEvent(true);
        }
        #endregion

        #region 领取同步师门属性
        /// <summary>
        /// Only forwards the push to listeners; no cached state changes.
        /// </summary>
        void RegMsgMasterUpdateMasterConsume(GameMsg_S2C_Master_UpdateMasterConsume res)
        {
            if (UpdateMasterConsume != null)
                UpdateMasterConsume();
        }
        #endregion

        #region 领取师门成员同步信息
        /// <summary>
        /// Overwrites the member's record if the role is present and adds it otherwise.
        /// </summary>
        void RegMsgMasterSyncMemberInfo(GameMsg_S2C_Master_SyncMemberInfo res)
        {
            uint roleId = res.m_Player.m_nBase.basePlayer.m_nRoleID;
            if (masterInfo.m_mapPlayer.ContainsKey(roleId))
            {
                masterInfo.m_mapPlayer[roleId] = res.m_Player;
            }
            else
            {
                masterInfo.m_mapPlayer.Add(roleId, res.m_Player);
            }
            if (SyncMemberInfo != null)
                SyncMemberInfo(roleId);
        }
        #endregion

        #region 领取师门礼物失效通知
        /// <summary>
        /// After removing the gift, the count is set to every remaining entry, opened or not.
        /// </summary>
        void RegMsgMasterNotifyGiftInvalid(GameMsg_S2C_Master_NotifyGiftInvalid res)
        {
            if (dicMailGift.ContainsKey(res.m_nID))
            {
                dicMailGift.Remove(res.m_nID);
            }
            giftMailCount = (ushort)dicMailGift.Count;
            if (NotifyGiftInvalid != null)
                NotifyGiftInvalid(res.m_nID);
        }
        #endregion

        #region 领取师门成员毕业
        /// <summary>
        /// Runs only inside a group. It removes the graduate from the members and adds the role to
        /// m_setPromote at most once. The event is raised either way.
        /// </summary>
        void RegMsgMasterNotifyMemberPromote(GameMsg_S2C_Master_NotifyMemberPromote res)
        {
            if (HasMaster)
            {
                if (masterInfo.m_mapPlayer.ContainsKey(res.m_nRoleID))
                {
                    masterInfo.m_mapPlayer.Remove(res.m_nRoleID);
                }
                if (!masterInfo.m_setPromote.Contains(res.m_nRoleID))
                {
                    masterInfo.m_setPromote.Add(res.m_nRoleID);
                }
            }
            if (NotifyMemberPromote != null)
                NotifyMemberPromote();
        }
        #endregion
        #region 领取成员脱离师门通知
        /// <summary>
        /// Inside a group, if the leaving role is the player's own, this runs LeaveMaster and
        /// reloads info; if not, it removes that member. The event gets the self flag even when no
        /// group is loaded.
        /// </summary>
        void RegMsgMasterNotifyMemberOut(GameMsg_S2C_Master_NotifyMemberOut res)
        {
            bool IsSelf = res.m_nRoleID == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
            if (HasMaster)
            {
                if (IsSelf)
                {
                    LeaveMaster();
                    SendMasterInfo();
                }
                else
                {
                    masterInfo.m_mapPlayer.Remove(res.m_nRoleID);
                }
            }
            if (NotifyMemberOut != null)
                NotifyMemberOut(IsSelf);
        }
        #endregion

        #region 领取送礼通知
        /// <summary>
        /// Only raises the count. The mail map stays as it is until SendMasterGetMasterMailInfo
        /// fetches it again.
        /// </summary>
        void RegMsgMasterNotifyReceiveGift(GameMsg_S2C_Master_NotifyReceiveGift res)
        {            
            giftMailCount++;
            if (NotifyReceiveGift != null)
                NotifyReceiveGift();
        }
        #endregion

        #region 领取申请失效通知
        /// <summary>
        /// Removes the cancelled applicant, if present, from the group's pending applications.
        /// </summary>
        void RegMsgMasterNotifyCancelApply(GameMsg_S2C_Master_NotifyCancelApply res)
        {
            if (masterInfo.m_mapApply.ContainsKey(res.m_nRoleID))
            {
                masterInfo.m_mapApply.Remove(res.m_nRoleID);
            }
            if (NotifyCancelApply != null)
                NotifyCancelApply();
        }
        #endregion

        #endregion
    }
}
