/*
 * Keeps the client's state for parties and the party game and syncs it with the server. Each Send
 * method builds a request and passes a reply handler to AppInterface.ClientHandle. The handler
 * updates fields, then broadcasts a Messenger event whose key is held in a public static string,
 * so UI code listens on those keys. Server pushes registered in RegisterMessage update the same
 * state (myPartyInfo, CurrentPartyGame, the flyer and start fields, the invite list) with no
 * request. CurrentParty must be set by a join reply before any method that reads its party ID is
 * called.
 */
using Common;
using static Common.AppInterface;
using Common.Messenger;
using Modules.UI;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace ClientData
{
    public class ClientParty : CSingleton<ClientParty>, IClentDataProcesser
    {
        /// <summary>
        /// Set by the party-info push and by a successful buy reply; cleared by ClearData.
        /// </summary>
        public bool isBuy = false;
        /// <summary>
        /// Set by each invite-list reply to whether that reply brought a party not already in
        /// myPartyInviteList.
        /// </summary>
        public bool isGetNewInvite;
        /// <summary>
        /// Server time of the last invite-list request call; SendSearchMyInvite compares against it
        /// to drop repeat calls made at the same time value.
        /// </summary>
        int clickSendInviteTime = 0;
        public PartyInfo myPartyInfo = new PartyInfo();
        /// <summary>
        /// Hooks every party push on ClientHandle to its handler below, and adds the Messenger
        /// listener that requests party info after role creation.
        /// </summary>
        public void RegisterMessage()
        {
            AppInterface.ClientHandle.RegNotifyUpdateMyParty(NotifyUpdateMyPartyInfo);
            AppInterface.ClientHandle.RegNotifyInviteRole(NotifyGetMyInInvite);

            AppInterface.ClientHandle.RegNotifyPartyFly(OnNotifyPartyFlyCopter);
            AppInterface.ClientHandle.RegNotifyPartyPlayer(OnNotifyPartyPlayer);
            AppInterface.ClientHandle.RegNotifyPartyStart(OnNotifyPartyStart);
            AppInterface.ClientHandle.RegNotifyPartyGameStart(OnNotifyPartyGameStart);
            AppInterface.ClientHandle.RegNotifyPartyGameWish(OnNotifyPartyGameWish);
            AppInterface.ClientHandle.RegNotifyPartyGameEnd(OnNotifyPartyGameEnd);
            AppInterface.ClientHandle.RegNotifyPartyBulletScreen(OnNotifyPartyBulletSceen);

            // Creating a role triggers the same party-info request as a login.
            Messenger.AddListener("OnCreateRoleSuc", SendMsgGetPartyInfo);
        }

        public void RemoveMessage()
        {
            // Undoes the Messenger listener added in RegisterMessage.
            Messenger.RemoveListener("OnCreateRoleSuc", SendMsgGetPartyInfo);
        }
        /// <summary>
        /// Resets only the own-party data and the purchase flag; CurrentParty, CurrentPartyGame,
        /// the invite list and both counters keep their values.
        /// </summary>
        public void ClearData()
        {
            myPartyInfo = new PartyInfo();
            isBuy = false;
        }
        public void Update()
        {

        }
        #region 主界面
        /// <summary>
        /// 每次登陆初始化，需要发此信息
        /// </summary>
        public void SendMsgGetPartyInfo()
        {
            ClientHandle.SendGetPartyInfo();
        }
        /// <summary>
        /// Both counters come from the party-info push; the client also raises them locally,
        /// GameTimes after a successful game start and CashGiftTimes after a paid bullet-screen
        /// message, until the next push overwrites them.
        /// </summary>
        public byte CashGiftTimes { get; private set; }
        public byte GameTimes { get; private set; }
        /// <summary>
        /// Push carrying the own party, purchase flag and both counters; all four are overwritten
        /// together.
        /// </summary>
        private void NotifyUpdateMyPartyInfo(GameMsg_S2C_Party_InfoRes res)
        {
            myPartyInfo = res.m_party;
            isBuy = res.m_bBuy;
            CashGiftTimes = res.m_nCashGiftTimes;
            GameTimes = res.m_nGameTimes;
        }
        private void NotifyGetMyInInvite(GameMsg_S2C_Party_NotifyInviteRole res)
        {
            // Invites are dropped, not queued, while a dance is running, while the novice guide is
            // active, or when the player's setting refuses invitations.
            if (DanceModule.DanceLogic != null)
                return;
            if (NoviceGuide.IsRunning)
                return;
            if (CSingleton<ClientSetting>.Singleton.GetAcceptInvitation())
            {
                // If the invitation panel is already open, the new invite is appended so the entry
                // it shows stays at the front; otherwise it goes to index 0 and the panel opens on
                // that entry.
                if(UIManager.IsUIShowing(UIFlag.ui_yacht_invitation))
                {
                    myPartyInviteList.Add(res.m_inviteInfo);
                }
                else
                {
                    myPartyInviteList.Insert(0, res.m_inviteInfo);
                    UIManager.ShowUISync(UIFlag.ui_select_room, UIFlag.ui_yacht_invitation, 
                        UIFlag.none, false, myPartyInviteList[0], UIFlag.none);
                }
            }
        }

        #endregion
        #region 派对列表
        /// <summary>
        /// Latest page of party summaries; each list reply replaces it wholesale.
        /// </summary>
        public List<PartyBriefInfo> m_PartyBriefInfoList = new List<PartyBriefInfo>();
        /// <summary>
        /// 每次点击按钮发一次派对列表
        /// </summary>
        public void SendGetPartyRoomList(ushort page)
        {
            GameMsg_C2S_Party_List msg = new GameMsg_C2S_Party_List();
            msg.m_nPage = page;
            AppInterface.ClientHandle.SendGetPartyRoomList(msg, GetPartyRoomListRes);
        }
        private void GetPartyRoomListRes(GameMsg_S2C_Party_ListRes msg)
        {
            m_PartyBriefInfoList = msg.m_listInfo;
            Messenger<GameMsg_S2C_Party_ListRes>.Broadcast(str_CallBackUpdatePartyRoomList, msg);
        }
        public static string str_CallBackUpdatePartyRoomList = "CallBackUpdatePartyRoomList";
        #endregion

        #region 创建派对
        public void SendCreateParty(GameMsg_C2S_Party_Create msg)
        {
            AppInterface.ClientHandle.SendCreateParty(msg, GetCreatePartyRes);
        }
        private void GetCreatePartyRes(GameMsg_S2C_Party_CreateRes msg)
        {
            Messenger<GameMsg_S2C_Party_CreateRes>.Broadcast(str_CallBackCreateParty, msg);
        }
        public static string str_CallBackCreateParty = "CallBackCreateParty";
        #endregion

        #region 加入房间
        public void SendJoinParty(GameMsg_C2S_Party_Join msg)
        {
            // The join reply fills CurrentParty; ClientRoom's CreateRoomSucHandle is passed to
            // ClientHandle as a second callback.
            AppInterface.ClientHandle.SendJoinParty(msg, OnJoinPartyRes, CSingleton<ClientRoom>.Singleton.CreateRoomSucHandle);
        }
        /// <summary>
        /// 开始时间
        /// </summary>
        public uint PartyStartTime
        {
            // Reads CurrentParty directly, so a join reply must have set it first; PartyEndTime
            // below has the same precondition.
            get { return CurrentParty.m_nStartTime; }
        }
        public uint PartyEndTime
        {
            get { return CurrentParty.m_nEndTime; }
        }

        /// <summary>
        /// 是否是大富翁房主
        /// </summary>
        public bool IsPartyOwner
        {
            get
            {
                if (CurrentParty != null)
                {
                    // True when the local role ID matches either of the party's two recorded IDs,
                    // m_nOwnerID or m_nOhterID; false when no party has been joined.
                    if (CurrentParty.m_nOwnerID == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID ||
                        CurrentParty.m_nOhterID == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Party the player has joined, set only by OnJoinPartyRes; it is separate from
        /// myPartyInfo, which the info push and the settings reply fill.
        /// </summary>
        public PartyInfo CurrentParty
        {
            get;
            private set;
        }
        private void OnJoinPartyRes(GameMsg_S2C_Party_JoinRes msg)
        {
            CurrentParty = msg.m_PartyInfo;
            Messenger<GameMsg_S2C_Party_JoinRes>.Broadcast(str_CallBackJoinParty, msg);
        }
        static public string str_CallBackJoinParty = "CallBackJoinParty";
        #endregion

        #region 搜索房间
        public void SendSearchParty(uint id)
        {
            GameMsg_C2S_Party_Search msg = new GameMsg_C2S_Party_Search();
            msg.m_nPartyID = id;
            AppInterface.ClientHandle.SendSearchParty(msg, GetSearchPartyRes);
        }
        private void GetSearchPartyRes(GameMsg_S2C_Party_SearchRes msg)
        {
            Messenger<GameMsg_S2C_Party_SearchRes>.Broadcast(str_CallBackSearchParty, msg);
        }
        public static string str_CallBackSearchParty = "CallBackSearchParty";
        #endregion
        #region 匹配大富翁
        public void SendQuickJoinParty()
        {
            GameMsg_C2S_Party_QuickEnter msg = new GameMsg_C2S_Party_QuickEnter();
            AppInterface.ClientHandle.SendQuickEnterParty(msg, GetQuickJoinPartyRes);
        }

        private void GetQuickJoinPartyRes(GameMsg_S2C_Party_QuickEnterRes msg)
        {
            Messenger<GameMsg_S2C_Party_QuickEnterRes>.Broadcast(str_CallBackQuickJoinParty, msg);
        }

        static public string str_CallBackQuickJoinParty = "CallBackQuickJoinParty";
        #endregion

        #region 房间设置
        public void SendReSetParty(GameMsg_C2S_Party_Set msg)
        {
            AppInterface.ClientHandle.SendReSetParty(msg, GetReSetPartyRes);
        }
        private void GetReSetPartyRes(GameMsg_S2C_Party_SetRes msg)
        {
            // The cached own party is replaced only for a success code that is not a cancel;
            // listeners get the reply in every case and must check the code themselves.
            if (msg.m_nMsgCode == 0 && msg.m_bCancel == false)
            {
                myPartyInfo = msg.m_party;
            }
            Messenger<GameMsg_S2C_Party_SetRes>.Broadcast(str_CallBackReSetParty, msg);
        }
        public static string str_CallBackReSetParty = "CallBackReSetParty";
        #endregion
        #region 微信小游戏购买
        public void SendBuyYacht(GameMsg_C2S_Party_Buy msg)
        {
            // The wait indicator shown here is closed by GetBuyPartyRes whatever the result code.
            UIMessageMgr.ShowMsgWait(true, "");
            AppInterface.ClientHandle.SendBuyYacht(msg, GetBuyPartyRes);
        }
        private void GetBuyPartyRes(GameMsg_S2C_Party_BuyRes msg)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            // Only a zero code marks the party as bought; the reply is broadcast either way.
            if (msg.m_nMsgCode == 0)
            {
                isBuy = true;
            }
            Messenger<GameMsg_S2C_Party_BuyRes>.Broadcast(str_CallBackBuyYacht, msg);
        }
        public static string str_CallBackBuyYacht = "CallBackBuyYacht";
        #endregion

        #region 房间邀请
        /// <summary>
        /// Pending invites; pushes add to it, and each invite-list reply rebuilds it from scratch.
        /// </summary>
        public List<PartyInviteInfo> myPartyInviteList = new List<PartyInviteInfo>();
        public void SendSearchMyInvite(GameMsg_C2S_Party_InviteList msg)
        {
            // Sends only if server time has moved since the last call, and the stamp is updated
            // even when the send is skipped. Example: two calls while SavedServerTime reads 500
            // send once; a call at 501 sends again.
            if (CSingleton<ClientPlayer>.Singleton.SavedServerTime - clickSendInviteTime > 0)
            {
                AppInterface.ClientHandle.SendSearchMyInvite(msg, GetMyInviteInfoRes);
            }
            clickSendInviteTime = CSingleton<ClientPlayer>.Singleton.SavedServerTime;
        }
        private void GetMyInviteInfoRes(GameMsg_S2C_Party_InviteListRes msg)
        {
            // Walks backwards so RemoveAt does not shift unvisited entries; invites to the
            // player's own party are removed from the reply itself, so listeners also get the
            // filtered list.
            for (int i = msg.m_listInvites.Count - 1; i >= 0; i--)
            {
                if (msg.m_listInvites[i].m_nPartyID == myPartyInfo.m_nPartyID)
                {
                    msg.m_listInvites.RemoveAt(i);
                }
            }
            // Must run before the list is cleared, because it compares the reply with the previous
            // contents of myPartyInviteList.
            isGetNewInvite = CheckIsGetNewInvite(msg.m_listInvites);
            myPartyInviteList.Clear();
            for (int i = 0; i < msg.m_listInvites.Count; i++)
            {
                if (msg.m_listInvites[i].m_nPartyID != myPartyInfo.m_nPartyID)
                {
                    myPartyInviteList.Add(msg.m_listInvites[i]);
                }
            }
            Messenger<GameMsg_S2C_Party_InviteListRes>.Broadcast(str_CallBackMyInviteList, msg);
        }
        public static string str_CallBackMyInviteList = "CallBackMyInviteList";
        /// <summary>
        /// True when the reply holds a party ID missing from the current invite list. An empty
        /// reply gives false, and an empty current list with a non-empty reply gives true. Example:
        /// current parties {7, 9} with reply {9, 12} gives true because 12 is unmatched; reply {7}
        /// gives false. The local flag turns true on a match, so a false flag after the inner loop
        /// means unseen.
        /// </summary>
        private bool CheckIsGetNewInvite(List<PartyInviteInfo> msg)
        {
            if (msg.Count == 0)
            {
                return false;
            }
            if (myPartyInviteList.Count == 0)
            {
                return true;
            }
            for (int i = 0; i < msg.Count; i++)
            {
                if (msg[i].m_nPartyID != myPartyInfo.m_nPartyID)
                {
                    bool isNewInfo = false;
                    for (int j = 0; j < myPartyInviteList.Count; j++)
                    {
                        if (myPartyInviteList[j].m_nPartyID == msg[i].m_nPartyID)
                        {
                            isNewInfo = true;
                        }
                    }
                    if (!isNewInfo)
                        return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Sends all the role IDs in one request; on success the reply handler broadcasts a refresh
        /// of the invite countdown, on failure it only closes the wait indicator.
        /// </summary>
        public void SendMsgPartyInviteRole(List<uint> list)
        {
            UIMessageMgr.ShowMsgWait(true, "");
            var msg = new GameMsg_C2S_Party_InviteRole();
            msg.mInviteList = list;
            AppInterface.ClientHandle.SendPartyInviteRole(msg, OnPartyInviteRoleRes);
        }

        private void OnPartyInviteRoleRes(GameMsg_S2C_Party_InviteRoleRes res)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            if (res.m_nMsgCode == 0)
            {
                Messenger.Broadcast("RefreshInvitePlayersTimeCountDown");
            }
        }
        #endregion

        #region 登上大富翁
        public int LastSkyWheelTime
        {
            get;
            private set;
        }
        /// <summary>
        /// Server time of this player's last successful fly request, set in OnPartyFlyCopterRes.
        /// </summary>
        public int SelfLastCopterTime
        {
            get;
            private set;
        }
        /// <summary>
        /// Start time and role of the room's current flyer, taken from either the fly push or the
        /// party-player push.
        /// </summary>
        public int LastRoomCopterBeginTime
        {
            get;
            private set;
        }
        public uint RoomCopterFlyerRoleID
        {
            get;
            private set;
        }
        /// <summary>
        /// Set from the party-player push (nonzero start time) or by the start push.
        /// </summary>
        public bool IsStartParty
        {
            get;
            private set;
        }
        public static string str_PartyRoomCopterFlying = "str_PartyRoomCoupterFlying";
        public static string str_PartyRoomCoupterFlyRes = "str_PartyRoomCoupterFlyRes";
        public void SendMsgFlyCopter()
        {
            UIMessageMgr.ShowMsgWait(true, string.Empty);
            GameMsg_C2S_PartyFly msg = new GameMsg_C2S_PartyFly();
            // Uses CurrentParty's ID, so a join must have completed first.
            msg.m_nPartyID = CurrentParty.m_nPartyID;
            AppInterface.ClientHandle.SendMsgPartyFly(msg, OnPartyFlyCopterRes);
        }

        private void OnPartyFlyCopterRes(GameMsg_S2C_PartyFlyRes res)
        {
            UIMessageMgr.ShowMsgWait(false, string.Empty);
            // A failure shows the localized code text and skips both the timestamp and the
            // broadcast.
            if (res.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(res.m_nMsgCode.ToString()));
                return;
            }
            SelfLastCopterTime = CSingleton<ClientPlayer>.Singleton.SavedServerTime;
            Messenger.Broadcast(str_PartyRoomCoupterFlyRes);
        }

        private void OnNotifyPartyFlyCopter(GameMsg_S2C_NotifyPartyFly res)
        {
            LastRoomCopterBeginTime = (int)res.m_nFlyerStartTime;
            RoomCopterFlyerRoleID = res.m_nFlyerID;
            Messenger<uint>.Broadcast(str_PartyRoomCopterFlying, res.m_nFlyerID);
        }

        /// <summary>
        ///  开始派对事件通知
        /// </summary>
        private void OnNotifyPartyPlayer(GameMsg_S2C_NotifyPartyPlayer res)
        {
            // Previous rewards are saved before RefreshData overwrites them so a change can be
            // detected. Example: gem 0 to 50 with gold unchanged fires the reward-refresh
            // broadcast; equal values fire nothing while other fields still update.
            uint lastGem = CurrentPartyGame.rewardGem;
            uint lastGold = CurrentPartyGame.rewardGold;
            CurrentPartyGame.RefreshData(res.m_PartyGameInfo);
            LastRoomCopterBeginTime = (int)res.m_nFlyerStartTime;
            RoomCopterFlyerRoleID = res.m_nFlyerID;
            IsStartParty = res.m_nPartyStartTime == 0 ? false : true;
            if (lastGem != CurrentPartyGame.rewardGem ||
                lastGold != CurrentPartyGame.rewardGold)
            {
                Messenger.Broadcast(str_OnRefreshPartyGameReward);
            }
        }

        /// <summary>
        /// Sends gem and gold for the party's reward storage; success broadcasts
        /// str_OnPartyAddRewardSuc, failure shows an OK box with the localized code.
        /// </summary>
        public void SendMsgAddPartyReward(uint gem, uint gold)
        {
            UIMessageMgr.ShowMsgWait(true, string.Empty);
            GameMsg_C2S_Party_Storage msg = new GameMsg_C2S_Party_Storage();
            msg.m_storage = new PartyStorageInfo();
            msg.m_storage.m_nGem = gem;
            msg.m_storage.m_nGold = gold;
            AppInterface.ClientHandle.SendPartyAddReward(msg, OnPartyAddRewardRes);
        }
        private void OnPartyAddRewardRes(GameMsg_S2C_Party_StorageRes res)
        {
            UIMessageMgr.ShowMsgWait(false, string.Empty);
            if (res.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()), null, null);
                return;
            }
            Messenger.Broadcast(str_OnPartyAddRewardSuc);
        }
        public static string str_OnPartyAddRewardSuc = "str_OnPartyAddRewardSuc";
        public static string str_OnRefreshPartyGameReward = "str_OnRefreshPartyGameReward";
        #endregion


        //发起派对
        public void SendMsgPartyStart()
        {
            UIMessageMgr.ShowMsgWait(true, string.Empty);
            // The reply changes no state; IsStartParty is set only when the start push reaches
            // OnNotifyPartyStart.
            AppInterface.ClientHandle.SendMsgPartyStart(OnPartyStartRes);
        }
        private void OnPartyStartRes(GameMsg_S2C_PartyStartRes res)
        {
            UIMessageMgr.ShowMsgWait(false, string.Empty);
            if (res.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()), null, null);
            }
        }
        private void OnNotifyPartyStart(GameMsg_S2C_NotifyPartyStart res)
        {
            IsStartParty = true;
            Messenger.Broadcast(str_NotifyPartyStart);
        }

        public static int BeginPartyPlayerCount = 3;
        public static string str_NotifyPartyStart = "str_NotifyPartyStart";

        #region 大富翁游戏
        /// <summary>
        /// One game record reused across rounds; pushes refresh it in place and the end push clears
        /// it.
        /// </summary>
        public ClientPartyGame CurrentPartyGame = new ClientPartyGame();
        /// <summary>
        /// 游戏有奖励
        /// </summary>
        public bool IsFirstGame
        {
            get
            {
                // True while the joined party still holds a gold or gem reward; a successful game
                // end zeroes both, which turns this false.
                return CurrentParty != null && (CurrentParty.m_nGold != 0 || CurrentParty.m_nGem != 0);
            }
        }
        /// <summary>
        /// 游戏中是否被祝福过
        /// </summary>
        public bool IsBeBlessed
        {
            get
            {
                // Checks the local role against the game's two blessed IDs.
                return CurrentPartyGame != null && CurrentPartyGame.IsBeBlessed(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID);
            }
        }
        public void SendMsgPartyGameStart(uint gem, uint gold)
        {
            UIMessageMgr.ShowMsgWait(true, string.Empty);
            GameMsg_C2S_PartyGameStart msg = new GameMsg_C2S_PartyGameStart();
            msg.m_nPartyID = CurrentParty.m_nPartyID;
            msg.m_nGem = gem;
            msg.m_nGold = gold;
            AppInterface.ClientHandle.SendMsgPartyGameStart(msg, OnPartyGameStartRes);
        }
        private void OnPartyGameStartRes(GameMsg_S2C_PartyGameStartRes res)
        {
            UIMessageMgr.ShowMsgWait(false, string.Empty);
            if (res.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()), null, null);
                return;
            }
            // Local increment so the count reflects this start before the next party-info push
            // overwrites it.
            GameTimes++;
        }
        public static string str_NotifyPartyGameStart = "str_NotifyPartyGameStart";
        private void OnNotifyPartyGameStart(GameMsg_S2C_NotifyPartyGameStart res)
        {
            CurrentPartyGame.RefreshData(res.m_PartyGameInfo);
            // Resets the top score for the new round; maxScoreID keeps its old value until a wish
            // push sets it.
            CurrentPartyGame.maxScore = 0;
            Messenger.Broadcast(str_NotifyPartyGameStart);
        }


        public static string str_NotifyPartyGameEnd = "str_NotifyPartyGameEnd";
        private void OnNotifyPartyGameEnd(GameMsg_S2C_NotifyPartyGameEnd res)
        {
            // Snapshot taken before the record is cleared, so listeners receive the round's
            // rewards, IDs and top scorer; Clone does not copy maxScore, so the snapshot's
            // maxScore stays 0.
            ClientPartyGame lastGame = new ClientPartyGame();
            lastGame.Clone(CurrentPartyGame);

            if (res.m_nMsgCode != 0)
            {
                // On an error end while the party still holds a reward, EndErrorGame keeps
                // rewardGold and rewardGem; otherwise EndGame clears them. In both cases the
                // snapshot's top scorer is zeroed.
                if (IsFirstGame)
                {
                    CurrentPartyGame.EndErrorGame();
                }
                else
                {
                    CurrentPartyGame.EndGame();
                }
                lastGame.maxScoreID = 0;
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()), null, null);
                Messenger<ClientPartyGame>.Broadcast(str_NotifyPartyGameEnd, lastGame);
            }
            else
            {
                CurrentPartyGame.EndGame();
                // A normal end consumes the party's reward, so IsFirstGame is false afterwards.
                CurrentParty.m_nGem = 0;
                CurrentParty.m_nGold = 0;
                Messenger<ClientPartyGame>.Broadcast(str_NotifyPartyGameEnd, lastGame);
            }
        }

        #endregion

        /// <summary>
        /// Blesses the given role in the current game; success broadcasts the sender's new total
        /// value, failure shows a tip. No wait indicator is used here.
        /// </summary>
        public void SendMsgPartyGameWish(uint roleID)
        {
            GameMsg_C2S_PartyGameWish msg = new GameMsg_C2S_PartyGameWish();
            msg.m_nTargetID = roleID;
            msg.m_nPartyID = CurrentParty.m_nPartyID;
            AppInterface.ClientHandle.SendMsgPartyGameWish(msg, OnPartyGameWishRes);
        }
        private void OnPartyGameWishRes(GameMsg_S2C_PartyGameWishRes res)
        {
            if (res.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(res.m_nMsgCode.ToString()));
                return;
            }
            Messenger<uint>.Broadcast(str_SynPartyGameSelfScore, res.m_nTotalValue);
        }
        public static string str_SynPartyGameSelfScore = "str_SynPartyGameSelfScore";

        public static string str_NotifyPartyGameScore = "str_NotifyPartyGameScore";
        private void OnNotifyPartyGameWish(GameMsg_S2C_NotifyPartyGameWish res)
        {
            // Push with the room's current top value and the role holding it, stored for UI to
            // read after the broadcast.
            CurrentPartyGame.maxScore = res.m_nMaxValue;
            CurrentPartyGame.maxScoreID = res.m_nMaxRoleID;
            Messenger.Broadcast(str_NotifyPartyGameScore);
        }

        #region 弹幕功能
        /// <summary>
        /// Local switch: when false, incoming bullet-screen pushes are dropped instead of
        /// forwarded, while sending still works.
        /// </summary>
        public bool IsOpenBulletScreen
        {
            get { return isOpenBulletScreen; }
            set { isOpenBulletScreen = value; }
        }
        bool isOpenBulletScreen = true;
        public void SendMsgPartyBulletScreen(byte type, uint count, string content)
        {
            UIMessageMgr.ShowMsgWait(true, string.Empty);
            GameMsg_C2S_PartyBulletScreen msg = new GameMsg_C2S_PartyBulletScreen();
            msg.m_nPartyID = CurrentParty.m_nPartyID;
            msg.m_nType = type;
            msg.m_nCost = count;
            msg.m_strContent = content;

            AppInterface.ClientHandle.SendMsgPartyBulletScreen(msg, OnPartyBulletSceenRes);
        }

        private void OnPartyBulletSceenRes(GameMsg_S2C_PartyBulletScreenRes res)
        {
            UIMessageMgr.ShowMsgWait(false, string.Empty);
            if (res.m_nMsgCode == 0)
            {
                // A nonzero cost or type counts toward CashGiftTimes; a free plain message with
                // both at zero does not.
                if (res.m_nCost != 0 || res.m_nType != 0)
                {
                    CashGiftTimes++;
                }
                Messenger.Broadcast(str_SendBulletScreenSuc);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()), null, null);
            }
        }
        public static string str_SendBulletScreenSuc = "str_SendBulletScreenSuc";

        public static string str_NotifyPartyBulletSceen = "str_NotifyPartyBulletSceen";
        private void OnNotifyPartyBulletSceen(GameMsg_S2C_NotifyPartyBulletScreen res)
        {
            if (IsOpenBulletScreen)
            {
                Messenger<GameMsg_S2C_NotifyPartyBulletScreen>.Broadcast(str_NotifyPartyBulletSceen, res);
            }
        }
        #endregion

    }

    /// <summary>
    /// Per-round record copied from CPartyGameInfo by RefreshData; maxScore and maxScoreID are set
    /// only from outside it.
    /// </summary>
    public class ClientPartyGame
    {
        public uint partyID;
        public uint rewardGold;
        public uint rewardGem;
        public uint gameStartTime;
        public uint gameEndTime;
        public uint targetID;
        public uint otherID;
        public uint maxScore;
        public uint maxScoreID;

        public void RefreshData(CPartyGameInfo gameInfo)
        {
            partyID = gameInfo.m_nPartyID;
            rewardGold = gameInfo.m_nRewardGold;
            rewardGem = gameInfo.m_nRewardGem;
            gameStartTime = gameInfo.m_nGameStartTime;
            gameEndTime = gameInfo.m_nGameEndTime;
            targetID = gameInfo.m_nTargetID;
            otherID = gameInfo.m_nOtherID;
        }
        //游戏结束
        public void EndGame()
        {
            // Clears rewards, times and blessed IDs, but keeps partyID, maxScore and maxScoreID.
            rewardGold = 0;
            rewardGem = 0;
            gameStartTime = 0;
            gameEndTime = 0;
            targetID = 0;
            otherID = 0;
        }
        //异常结束
        public void EndErrorGame()
        {
            // Like EndGame but keeps rewardGold and rewardGem, so the reward survives an error
            // end.
            gameStartTime = 0;
            gameEndTime = 0;
            targetID = 0;
            otherID = 0;
        }

        public bool IsBeBlessed(uint roleID)
        {
            // A role ID of 0 never counts as blessed, even after EndGame sets both IDs to 0.
            return roleID != 0 && (roleID == targetID || roleID == otherID);
        }

        public bool IsInGame(int time)
        {
            // Both bounds are exclusive: with start 100 and end 200, times 100 and 200 give false
            // and 150 gives true; after EndGame both are 0, so every time gives false.
            return time > gameStartTime &&
                   time < gameEndTime;
        }

        public bool HasGameReward()
        {
            return rewardGold > 0 || rewardGem != 0;
        }

        public void Clone(ClientPartyGame other)
        {
            // Copies every field except maxScore.
            this.partyID = other.partyID;
            this.rewardGold = other.rewardGold;
            this.rewardGem = other.rewardGem;
            this.gameStartTime = other.gameStartTime;
            this.gameEndTime = other.gameEndTime;
            this.targetID = other.targetID;
            this.otherID = other.otherID;
            this.maxScoreID = other.maxScoreID;
        }
    }
}
