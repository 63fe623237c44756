/*
 * Keeps the client-side state of the party island scene and carries its traffic to and from the
 * server. Public Send* methods build a request, show a wait indicator and pass a private callback
 * that hides it again and shows a localized error box for any nonzero message code. Reg* handlers,
 * hooked up in RegisterMessage, take server pushes, update the cached maps of mood states, titles,
 * hand-holding pairs, furniture angles, pending invitations and team lists, then raise the
 * matching event or Action for the UI. The room player info push replaces those maps as a whole
 * and ClearData sets them back to null, so the per-role lookups depend on that push having
 * arrived. Separate sections run the tooth-bite and card-link mini games, the firework party, the
 * betting guess game, gifts and the clap feature, each with its own turn and first-start flags.
 */
namespace ClientData
{
    using Common;
    using static Common.AppInterface;
    using Common.Messenger;
    using Modules.UI;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Assertions;
    using JallaRa;
    using JallaRa.Network.Utility;

    /// <summary>
    /// Reached through the CSingleton base. It fills the data-processor contract with
    /// RegisterMessage, RemoveMessage, ClearData and Update, and Update does nothing.
    /// </summary>
    public class ClientDreamIsLand : CSingleton<ClientDreamIsLand>, IClentDataProcesser
    {
        /// <summary>
        /// Role who is playing the piano. pianoID and pianoTime sit beside it. All three come from
        /// room player info, and NotifyPerformMusic later updates only the role and the music ID.
        /// </summary>
        private uint pianoRoleId;
        private uint pianoID;
        private uint pianoTime;
        /// <summary>
        /// Server time until which the chat unlock lasts. It is set from room player info and from
        /// the unlock-chat response, and CheckIsInOpenTime compares it with SavedServerTime.
        /// </summary>
        public uint m_mikeTime;
        /// <summary>
        /// Holds both members of every hand-holding pair, inviter and receiver alike, so RoleHand
        /// can answer with one Contains call. It is rebuilt from m_mapPullHands and then kept in
        /// step with it by the pull-hands push and player-quit handlers.
        /// </summary>
        private List<uint> listPullHands = new List<uint>();
        /// <summary>
        /// Outgoing invitations still waiting for an answer, grouped by invite type. RemoveInviting
        /// drops a type key once its list is empty, so an existing key always has at least one role
        /// in its list.
        /// </summary>
        private Dictionary<JallaRa.EDreamIslandInviteType, List<uint>> dicInviting = new Dictionary<JallaRa.EDreamIslandInviteType, List<uint>>();
        /// <summary>
        /// Mood state per role, in a map that room player info assigns as a whole. It is null
        /// before that push and after ClearData.
        /// </summary>
        private Dictionary<uint, byte> m_mapState;
        /// <summary>
        /// Title per role, for roles in kowtow state. It is replaced by room player info and then
        /// edited in place by the kowtow push.
        /// </summary>
        private Dictionary<uint, byte> m_mapTitle;
        /// <summary>
        /// Hand-holding pairs keyed by the inviter's role ID, with the receiver as the value. A
        /// role pulled by someone therefore appears only as a value, never as a key.
        /// </summary>
        private Dictionary<uint, uint> m_mapPullHands;
        /// <summary>
        /// Interaction angle per furniture slot index, read by GetPlayerAngleByIndex.
        /// </summary>
        private Dictionary<uint, float> m_mapFurnitureAngle;
        
        public Dictionary<uint, float> m_InvitedPlayerTime = new Dictionary<uint, float>();
        public uint m_nTodayAddExp;
        /// <summary>
        /// This client's own interaction type. The pull-hands push sets it to PullHands when this
        /// player joins a pair and back to None when the pair ends, and SetInviteState can also set
        /// it directly.
        /// </summary>
        private JallaRa.EDreamIslandInviteType inviteState;
        private bool isRecivePullHands;
        /// <summary>
        /// Half of the firework reward the rank response reports. GetExpectedDiamond builds its
        /// estimate from it.
        /// </summary>
        private float m_fireworkReward;
        /// <summary>
        /// Seconds value written by CheckFireworkOpen. It starts at 86400, one day, and is then
        /// computed or refined by isOpenTime through a ref parameter.
        /// </summary>
        public double FireWorkRepeatTime;
        /// <summary>
        /// Player list of the bite game. Each bite info push replaces it, and its order matches the
        /// server's 1-based m_nRoleIndex.
        /// </summary>
        private List<uint> inviteTeam = new List<uint>();
        /// <summary>
        /// Gates whether a bite invite push opens the invite window. The bite exit request sets it
        /// back to true.
        /// </summary>
        private bool isFirstWaiting = true;
        /// <summary>
        /// Gates BiteStartRes so it fires once per round. It is set back to true on bite finish, on
        /// bite exit and when the room is quit.
        /// </summary>
        private bool isFIrstStart = true;
        /// <summary>
        /// Card grid of the link game, 8 columns by 3 rows, filled from the link start response.
        /// </summary>
        public int[,] allLink = new int[8, 3];
        /// <summary>
        /// True unless this player is the invitee of the current link game. Only the captain, or a
        /// single player, sends the finish request.
        /// </summary>
        private bool isLinkCaption = true;
        /// <summary>
        /// Betting round last queried. At -1 no round has been queried yet, and switching to
        /// another round resets the running bet sum.
        /// </summary>
        public int curOpenIndex = -1;

        public Action BiteRotateBack;
        public Action BiteMyTurn;
        public Action<List<uint>,JallaRa.EDreamIslandInviteType> OnGamesTeamChange;
        public Action<int, RoleInfoData> OnFireMatchSuccessInfo;
        public Action<int, uint, JallaRa.DreamIslandFireWorkResult> OnFireMatchSuccessResInfo;
        public Action<bool> OnFireworkPlayerInfoShow;
        public Action<bool> OnFireworksEffectShow;
        public Action OnFireworkMatchPlayerIdleInfo;
        public Action<int> OnFireworkWaitMatchInfo;
        public Action<EDreamIslandInviteType> OnFireworkSprite;
        public Action<bool> OnFireworkShow;
        public Action<float> OnFireworkSliderValue;
        public Action OnFireworkMatching;
        public Action OnFireworkMatchFail;
        public Action OnFireworkNext;
        public Action<bool> OnFireworkHide;
        public Action<uint> OnFireworkTeamChange;
        public Action<uint> CountDownHandle;
        public Action<uint> GameEndHandle;
        /// <summary>
        /// Caches of localized names. str_iconNames is indexed by jetton index 0 to 3, and
        /// str_results by bet result minus one.
        /// </summary>
        private string[] str_iconNames = new string[4];
        private string[] str_results = new string[3];
        public Action<string> ClickShark;
        public bool isChangeLine;
        public Item_t_partyisland_firework_opentime curConfig;
        public Item_t_partyisland_firework_opentime LastConfig;
        public DreamIslandLuckyFireWork Firework;
        public bool TeamResult;
        public Action<JallaRa.EDreamIslandInviteType> OnInviteClose;
        /// <summary>
        /// Backing store for myRoleid. A value of 0 means the role ID has not been read yet.
        /// </summary>
        private uint m_roleid;
        private bool canClick;
        public bool isSingle;
        public Action<LinkItem> ClickLinkItem;
        public Action<uint> LinkFinish;
        public Action OpenGameBtn;
        public Action CloseGameBtn;
        /// <summary>
        /// Players of the link game, in the order inviter then invitee. It is null outside a link
        /// game and reset to null on link exit.
        /// </summary>
        private List<uint> LinkPlayerlist;
        public int OpenConfigType;
        public Action<GameMsg_S2C_DreamIsland_GetGuessBetInfoRes> OnGuessBetInfoRes;
        public Action<GameMsg_S2C_DreamIsland_GuessGambleRes> OnBetSuccessRes;
        public Action<int, uint> OnGuessResultRes;
        public Action<int, int> OnGuessRankRes;
        public Action OnBetRecordRes;
        public Action OnBetPlayerInfo;
        public Action<bool, int> OnAnimationPlay;
        public Action OnCloseBetWnd;
        public Action<GameObject> OnClickEnterBet;
        public Action OnCreateJettons;
        public Action<int> OnAnimFinish;
        /// <summary>
        /// Returns the field itself, so callers see later in-place adds and removes, and get null
        /// after ClearData.
        /// </summary>
        public Dictionary<uint, uint> mapPullHands
        {
            get
            {
                return m_mapPullHands;
            }
        }

        /// <summary>
        /// Inserts or overwrites the role's state, so repeated updates for one role never throw on
        /// a duplicate key.
        /// </summary>
        private void AddState(uint roleId, byte state) {
            if (!m_mapState.ContainsKey(roleId))
            {
                m_mapState.Add(roleId, state);
            }
            else
            {
                m_mapState[roleId] = state;
            }
        }

        /// <summary>
        /// Calls act once for each role with a stored state, and does nothing while the map is
        /// still null.
        /// </summary>
        public void ForeachState(Action<uint, byte> act)
        {
            if (m_mapState != null)
            {
                foreach (var role in m_mapState)
                {
                    act(role.Key, role.Value);
                }
            }
        }

        /// <summary>
        /// Same as ForeachState, over the title map.
        /// </summary>
        public void ForeachTitle(Action<uint, byte> act)
        {
            if (m_mapTitle != null)
            {
                foreach (var role in this.m_mapTitle)
                {
                    act(role.Key, role.Value);
                }
            }
        }

        public void SetInviteState(JallaRa.EDreamIslandInviteType type)
        {
            inviteState = type;
        }

        public JallaRa.EDreamIslandInviteType SelfInviteState
        {
            get { return inviteState; }
        }

        /// <summary>
        /// Returns 0 for a role with no stored state. It reads m_mapState without a null check, so
        /// room player info must have arrived first.
        /// </summary>
        public byte RoleState(uint roleId)
        {
            if (!m_mapState.ContainsKey(roleId)) 
            {
                return 0;
            }
            return m_mapState[roleId];
        }

        /// <summary>
        /// Looks up the local player's state by the current role ID.
        /// </summary>
        public byte SelfState()
        {
            uint roleId = ClientPlayer.Singleton.RoleInfo.RoleID;
            return RoleState(roleId);
        }

        /// <summary>
        /// True for either side of a hand-holding pair, because listPullHands holds both members.
        /// </summary>
        public bool RoleHand(uint roleId)
        {
            if (listPullHands==null)
            {
                return false;
            }
            return listPullHands.Contains(roleId);
        }

        /// <summary>
        /// True only when an invitation of this type to this role is still pending, that is,
        /// between a successful invite response and the matching respond or pull-hands push.
        /// </summary>
        public bool IsInviting(JallaRa.EDreamIslandInviteType type, uint roleId)
        {
            if (this.dicInviting.ContainsKey(type) && this.dicInviting[type].Contains(roleId))
            {
                return true;
            }
            return false;
        }

        public List<uint> inviteTeamList
        {
            get { return inviteTeam; }
        }

        /// <summary>
        /// Creates the list for the type on first use and skips roles already listed, so each role
        /// appears at most once per type.
        /// </summary>
        private void AddInviting(JallaRa.EDreamIslandInviteType type, uint roleId)
        {
            if (!this.dicInviting.ContainsKey(type))
            {
                this.dicInviting.Add(type, new List<uint>());
            }
            if (!this.dicInviting[type].Contains(roleId))
            {
                this.dicInviting[type].Add(roleId);
            }
        }

        /// <summary>
        /// Removes the role, then drops the whole type entry when its list becomes empty. Unknown
        /// types or roles are ignored.
        /// </summary>
        private void RemoveInviting(JallaRa.EDreamIslandInviteType type, uint roleId)
        {
            if (this.dicInviting.ContainsKey(type) && this.dicInviting[type].Contains(roleId))
            {
                this.dicInviting[type].Remove(roleId);
                if (this.dicInviting[type].Count == 0)
                {
                    this.dicInviting.Remove(type);
                }
            }
        }

        /// <summary>
        /// True while this player is the receiving side of a hand-holding pair. The pull-hands push
        /// sets and clears it together with the joystick broadcast.
        /// </summary>
        public bool IsRecivePullHands
        {
            get { return isRecivePullHands; }
        }

        /// <summary>
        /// Checks only whether the role has a title entry. Like RoleState, it needs the map to be
        /// filled first.
        /// </summary>
        public bool IsTitle(uint roleId)
        {
            return this.m_mapTitle.ContainsKey(roleId);
        }

        public bool SelfIsTitle()
        {
            return IsTitle(ClientPlayer.Singleton.RoleInfo.RoleID);
        }

        /// <summary>
        /// Returns 255 when the role has no title entry, otherwise the stored title byte.
        /// </summary>
        public byte TitleState(uint roleId)
        {
            if (!m_mapTitle.ContainsKey(roleId))
            {
                return 255;
            }
            return m_mapTitle[roleId];
        }

        public byte SelfTitleState()
        {
            return TitleState(ClientPlayer.Singleton.RoleInfo.RoleID);
        }

        /// <summary>
        /// True when at least one daily island quest is in the completed state.
        /// </summary>
        private bool IsGetDayQuestRedPoint
        {
            get
            {
                List<ClientQuestData> DayQuestList = ClientTask.Singleton.DreamIsLandDayQuest.FindAll(s => s.EState == eQuestState.eQuestState_Completed);
                if (DayQuestList.Count > 0) return true;
                else return false;
            }
        }

        /// <summary>
        /// Same check as above, over the double-reward island quests.
        /// </summary>
        private bool IsGetDoubleQuestRedPoint
        {
            get
            {
                List<ClientQuestData> DoubleQuestList = ClientTask.Singleton.DreamIsLandDoubleQuest.FindAll(s => s.EState == eQuestState.eQuestState_Completed);
                if (DoubleQuestList.Count > 0) return true;
                else return false;
            }
        }
        #region
        /// <summary>
        /// Returns the tuple in the order piano player role, piano or music ID, time.
        /// </summary>
        public ValueTuple<uint, uint, uint> GetPainoInfo()
        {
            return new ValueTuple<uint, uint, uint>(pianoRoleId, pianoID, pianoTime);
        }

        public float FireworkReward { get { return m_fireworkReward; } }
        #endregion

#region　邀请
        public event Action<GameMsg_S2C_DreamIsland_GetIdleInviteListRes> GetIdleInviteListRes;
        public event Action<GameMsg_S2C_DreamIsland_InvitePlayerRes> InvitePlayerRes;
        public event Action RoomInviteRes;
        public event Action<GameMsg_S2C_DreamIsland_RespondInviteRes> RespondInviteRes;
        public event Action NotifyRoomInvite;
        public event Action<GameMsg_S2C_DreamIsland_NotifyInvited> NotifyInvited;
        public event Action<GameMsg_S2C_DreamIsland_NotifyRespondInvited> NotifyRespondInvited;
        public event Action NotifyRoomPlayerInfo;       // 广播房间里玩家信息
        public event Action<uint> NotifySayHello;       // 弹幕：打招呼
        public event Action<uint, uint> NotifyClapChoice;

        public event Action<GameMsg_S2C_DreamIsland_NotifyPullHands> NotifyPullHands;

        public event Action<byte> StateChangeRes;
        public event Action<uint, byte> NotifyStateChange;
        public event Action<bool> SwitchKowtowStateRes;
        public event Action<bool, uint, byte> NotifySwitchKowtowState;
        public event Action<bool, uint, uint> PerformMusicRes;
        public event Action<uint, uint, uint> NotifyPerformMusic;
        public event Action<GameMsg_S2C_DreamIsland_NotifyBegReward> NotifyBegRewardRes;
        public event Action<GameMsg_S2C_DreamIsland_BegRewardRes> BegRewardRes;

        public event Action<GameMsg_S2C_DreamIsland_NotifyBegToAll> NotifyBegRewardToAllRes;    // 广播求打赏（具体打赏数量与内容）
        public event Action CancelPullHandsRes;

        #endregion

        #region　心灵相通游戏

        public event Action LandLinkStartRes;
        public event Action<int> LinkOpenRes;
        public event Action LinkTipRes;
        public event Action<string> LinkFinishRes;
        public event Action<uint> LinkExitRes;
        public event Action<uint> LinkWhoseTurn;

        public bool IsInLinkTeam(uint roleID)
        {
            return LinkPlayerlist == null ? false : LinkPlayerlist.Contains(roleID);

        }
        #endregion

        public event Action BiteStartRes;
        public event Action<float> BiteRotateRes;
        public event Action<int> BiteSelectRes;
        public event Action<string> BiteEntrueRes;
        public event Action<List<uint>> BiteInviteInfo;
        public event Action<List<uint>> BitePlayerInfo;
        public event Action<List<byte>> BiteToothInfo;
        public event Action<uint> BiteWhoseTurn;
        public event Action<List<DreamIslandBiteFinish>> BiteFinish;

        public event Action<uint> BiteExit;

        #region　烟火

        public event Action<GameMsg_S2C_DreamIsland_NotifyFireWorkTeam> NotifyFireWorkTeam;
        public event Action<GameMsg_S2C_DreamIsland_RankRes> RankRes;
        public event Action<GameMsg_S2C_DreamIsland_PreRankRes> LastRankRes;
        public event Action<uint> FireStartRes;

        #endregion

        #region 美酒

        public event Action DrinkRes;
        public event Action<GameMsg_S2C_DreamIsland_NotifyDrink> NotifyDrink;

        #endregion
            #region 精灵屋


        public event Action NotifyAddExp;
        public event Action UnlockChatRes;
        public event Action<uint, uint> DreamAddTodayExp;

        #endregion
            #region 蹭饭

        public event Action SwitchBeg;
        public event Action ChangeInteractionAngleRes;
        public event Action<GameMsg_S2C_DreamIsland_NotifyInteractionAngleChange> NotifyInteractionAngleChange;

        #endregion

        #region　送礼物
        public event Action<Dictionary<byte, uint>> GetGiftInfoRes;
        public event Action<byte> PickGiftRes;
        public event Action<byte, uint> NotifyGiftInfo;
        #endregion

        #region Msg

        /// <summary>
        /// Subscribes to the room-created and player-quit notifications through Messenger, then
        /// registers one handler per server push with ClientHandle. Responses to requests are not
        /// hooked here; each Send method passes its own callback. The link start and link finish
        /// handlers are registered here and also passed as send callbacks, so those results reach
        /// them by either route.
        /// </summary>
        public void RegisterMessage()
        {
            Messenger<GameMsg_S2C_CreateRoomSuc>.AddListener(ClientRoom.m_StringCallBackCreateRoomSuc, OnCreateRoomSuc);
            Messenger<uint>.AddListener(ClientRoom.str_NotifyQuitPlayerSuc, OnRoomQuitPlayer);

            ClientHandle.RegMsgDreamIslandNotifyRoomInvite(RegMsgDreamIslandNotifyRoomInvite);
            ClientHandle.RegMsgDreamIslandNotifyInvited(RegMsgDreamIslandNotifyInvited);
            ClientHandle.RegMsgDreamIslandNotifyRespondInvited(RegMsgDreamIslandNotifyRespondInvited);

            ClientHandle.RegMsgDreamIslandNotifyRoomPlayerInfo(RegMsgDreamIslandNotifyRoomPlayerInfo);
            ClientHandle.RegMsgDreamIslandNotifySayHello(RegMsgDreamIslandNotifySayHello);
            ClientHandle.RegMsgDreamIslandNotifyPullHands(RegMsgDreamIslandNotifyPullHands);
            ClientHandle.RegMsgDreamIslandNotifyStateChange(RegMsgDreamIslandNotifyStateChange);

            ClientHandle.RegMsgDreamIslandBiteInfo(RegMsgDreamIslandBiteInfo);
            ClientHandle.RegMsgDreamIslandBiteRotateRes(RegMsgDreamIslandBiteRotateRes);
            ClientHandle.RegMsgDreamIslandBiteFinish(RegMsgDreamIslandBiteFinish);
            ClientHandle.RegMsgDreamIslandNotifySwitchKowtowState(RegMsgDreamIslandNotifySwitchKowtowState);
            ClientHandle.RegMsgDreamIslandNotifyPerformMusic(RegMsgDreamIslandNotifyPerformMusic);
            ClientHandle.RegMsgDreamIslandNotifyNotifyBegReward(RegMsgDreamIslandNotifyBegReward);
            ClientHandle.RegMsgDreamIslandNotifyNotifyBegToAll(RegMsgDreamIslandNotifyNotifyBegToAll);


            ClientHandle.RegMsgDreamIslandLinkInviteRes(RegMsgDreamIslandLinkInviteRes);
            ClientHandle.RegMsgDreamIslandLinkStartRes(RegMsgDreamIslandLinkStartRes);
            ClientHandle.RegMsgDreamIslandLandLinkOpen(RegMsgDreamIslandLandLinkOpen);
            ClientHandle.OnDreamIslandLandLinkFinsh(OnDreamIslandLandLinkFinsh);
            ClientHandle.RegMsgDreamIslandLinkExitRes(RegMsgDreamIslandLinkExitRes);

            ClientHandle.RegMsgDreamIslandNotifyInteractionAngleChange(RegMsgDreamIslandNotifyInteractionAngleChange);

            ClientHandle.RegMsgDreamIslandNotifyFireWorkTeam(RegMsgDreamIslandNotifyFireWorkTeam);
            ClientHandle.RegMsgDreamIslandFireWorkStart(RegDreamIsland_FireWorkStart);

            ClientHandle.RegMsgDreamIslandNotifyDrink(RegMsgDreamIslandNotifyDrink);
            ClientHandle.RegMsgDreamIslandSyncGuessResults(RegMsgDreamIslandSyncGuessResults);
            ClientHandle.RegMsgDreamIslandNotifyClap(RegMsgDreamIslandNotifyClap);

            ClientHandle.RegMsgDreamIslandNotifyAddExp(RegMsgDreamIslandNotifyAddExp);

            ClientHandle.RegMsgDreamIslandNotifyGiftInfo(RegMsgDreamIslandNotifyGiftInfo);
        }

        /// <summary>
        /// One call unhooks every island push handler. The Messenger listeners are then removed
        /// with the same keys and delegates used in RegisterMessage.
        /// </summary>
        public void RemoveMessage()
        {
            ClientHandle.RemoveAllDreamIslandMsg();

            Messenger<GameMsg_S2C_CreateRoomSuc>.RemoveListener(ClientRoom.m_StringCallBackCreateRoomSuc, OnCreateRoomSuc);
            Messenger<uint>.RemoveListener(ClientRoom.str_NotifyQuitPlayerSuc, OnRoomQuitPlayer);
        }
        /// <summary>
        /// Nulls the four server-supplied maps and empties the local lists, which puts the role
        /// lookups back in their not-yet-filled state. Event subscribers and the bet, link and bite
        /// flags are left as they are.
        /// </summary>
        public void ClearData()
        {
            m_mapState = null;
            m_mapTitle = null;
            m_mapPullHands = null;
            m_mapFurnitureAngle = null;
            listPullHands.Clear();
            dicInviting.Clear();
            inviteState = EDreamIslandInviteType.EDreamIslandInviteType_None;
            isRecivePullHands = false;
            this.inviteTeam.Clear();
            Firework = null;
        }

        public void Update()
        {
            
        }
        #endregion

        /// <summary>
        /// Reacts only to rooms of the DreamIsland type. Any other room created while this listener
        /// is active is ignored.
        /// </summary>
        private void OnCreateRoomSuc(GameMsg_S2C_CreateRoomSuc msg)
        {
            if (msg.m_RoomInfo.m_nType == (byte)CreateRoomType.DreamIsland)
            {
                // An existing room is left first and isChangeLine is set, so the quit can be told
                // apart from a normal exit before the island room is entered.
                if (RoomModule.GetRoom() != null)
                {
                    isChangeLine = true;
                    RoomModule.QuitRoom();
                }
                // The scene resource and scene ID for the island come from the scene config,
                // looked up by scene type.
                Item_t_scene item = Config_t_scene.Singleton.GetSceneByType(SceneType.DreamIsLand);
                var param = new Room.RoomParam
                {
                    m_StageName = item.f_Resources,
                    m_StageID = item.f_SceneID,
                };
                RoomModule.EnterRoom(Room.eRoomModel.DreamIsLand, param);
            }
        }

        /// <summary>
        /// Assumes a current room exists. It returns early unless that room is in island mode.
        /// </summary>
        private void OnRoomQuitPlayer(uint delId)
        {
            if (RoomModule.GetRoom().EModel != Room.eRoomModel.DreamIsLand)
            {
                return;
            }
            if (m_mapState.ContainsKey(delId))
            {
                m_mapState.Remove(delId);
            }
            // Only the first pair that contains the leaving role is removed, as inviter or
            // receiver. The break also stops enumeration, which could not continue after the
            // dictionary was changed.
            foreach (KeyValuePair<UInt32, UInt32> kv in m_mapPullHands)
            {
                if (delId == kv.Key || delId == kv.Value)
                {
                    m_mapPullHands.Remove(kv.Key);
                    if (listPullHands.Contains(kv.Key))
                    {
                        listPullHands.Remove(kv.Key);
                    }
                    if (listPullHands.Contains(kv.Value))
                    {
                        listPullHands.Remove(kv.Value);
                    }
                    break;
                }
            }
        }

        #region 请求队友列表信息

        /// <summary>
        /// Casts the status enum to its byte value and forwards it to the byte overload.
        /// </summary>
        public void SendMsgDreamIslandGetIdleInviteList(EDreamIslandStatus type) => SendMsgDreamIslandGetIdleInviteList((byte)type);

        /// <summary>
        /// The response callback either raises GetIdleInviteListRes with the whole message or shows
        /// the localized error.
        /// </summary>
        public void SendMsgDreamIslandGetIdleInviteList(byte type)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_DreamIsland_GetIdleInviteList msg = new GameMsg_C2S_DreamIsland_GetIdleInviteList();
            msg.m_inviteType = type;
            CClientCore.Singleton.SendMsgDreamIslandGetIdleInviteList(msg, DreamIsland_GetIdleInviteListRes);
        }

        private void DreamIsland_GetIdleInviteListRes(GameMsg_S2C_DreamIsland_GetIdleInviteListRes msg)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (msg.m_nMsgCode == 0)
            {
                if (GetIdleInviteListRes != null) GetIdleInviteListRes(msg);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()));
            }
        }

        #endregion

        #region 请求邀请玩家
        /// <summary>
        /// roleId defaults to 0 for invite types that target no particular player.
        /// </summary>
        public void SendMsgDreamIslandInvitePlayer(EDreamIslandInviteType type, uint roleId = 0)
        {
            byte param = 0;
            if (type == EDreamIslandInviteType.EDreamIslandInviteType_TeasePlayer)
            {
                // Random.Range with int bounds excludes the upper bound, so with 5 message rows
                // the index is 0 to 4. The chosen row's order ID is sent as the tease text
                // parameter.
                int index = UnityEngine.Random.Range(0, Config_t_partyisland_message.Singleton.Array.Length);
                param = (byte)Config_t_partyisland_message.Singleton.Array[index].f_OrderId;
            }

            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_DreamIsland_InvitePlayer msg = new GameMsg_C2S_DreamIsland_InvitePlayer
            {
                m_nType = (byte)type,
                m_nRoleID = roleId,
                m_nParam = param
            };
            CClientCore.Singleton.SendMsgDreamIslandInvitePlayer(msg, DreamIsland_InvitePlayerRes);
        }

        private void DreamIsland_InvitePlayerRes(GameMsg_S2C_DreamIsland_InvitePlayerRes msg)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (msg.m_nMsgCode == 0)
            {
                // The response echoes the invite type, which picks the follow-up behaviour.
                EDreamIslandInviteType inviteType = (EDreamIslandInviteType)msg.m_nType;
                // Firework match invites only trigger the effect broadcast. They are neither
                // recorded as pending nor forwarded to InvitePlayerRes.
                if (inviteType == EDreamIslandInviteType.EDreamIslandInviteType_GameFireWorkNormal || inviteType == EDreamIslandInviteType.EDreamIslandInviteType_GameFireWorkLuxury)
                {
                    Messenger.Broadcast("PlayFireworkEffect");
                    return;  // 匹配成功请求 都直接返回                    
                }

                {
                    // Every other type is recorded as pending before listeners run, so IsInviting
                    // already answers true inside InvitePlayerRes handlers.
                    AddInviting(inviteType, msg.m_nRoleID);
                    if (InvitePlayerRes != null) InvitePlayerRes(msg);

                    if (inviteType == EDreamIslandInviteType.EDreamIslandInviteType_PullHands)
                    {
                        UIMessageMgr.ShowMessageTips(Localization.Get("你正在向该玩家发起牵手，静待对方应答"));
                    }
                    else if (inviteType == EDreamIslandInviteType.EDreamIslandInviteType_GameBite || inviteType == EDreamIslandInviteType.EDreamIslandInviteType_GameLink)
                    {
                        UIMessageMgr.ShowMessageTips(Localization.Get("你正在向该玩家发起游戏邀请，静待对方应答"));
                    }

                    // Sent for every non-firework invite, whatever its type, so countdown displays
                    // refresh.
                    Messenger.Broadcast("RefreshInvitePlayersTimeCountDown");
                }
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()));
            }
        }
        #endregion

        #region 请求心情更新
        /// <summary>
        /// Choosing the state the player already has sends 0 instead, which makes the button a
        /// toggle. For example, with the current state 3 and a request for 3, the server receives
        /// 0.
        /// </summary>
        public void SendMsgDreamIslandChangeState(byte state)
        {
            byte selfState = SelfState();
            if (state == selfState)
            {
                state = 0;
            }
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_DreamIsland_ChangeState msg = new GameMsg_C2S_DreamIsland_ChangeState
            {
                m_nStateID = state
            };

            CClientCore.Singleton.SendMsgDreamIslandChangeState(msg, DreamIsland_ChangeStateRes);
        }

        private void DreamIsland_ChangeStateRes(GameMsg_S2C_DreamIsland_ChangeStateRes msg)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (msg.m_nMsgCode == 0)
            {
                uint roleId = ClientPlayer.Singleton.RoleInfo.RoleID;
                // The local map is updated with the state the server returns, not the one
                // requested. The own-state change is written here, and the state-change push
                // handles other roles.
                AddState(roleId, msg.m_stateData);
                if (StateChangeRes != null) StateChangeRes(msg.m_stateData);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()));
            }
        }
        #endregion

        #region 弹琴
        public void SendMsgDreamIslandPerformMusic(bool start)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_DreamIsland_PerformMusic msg = new GameMsg_C2S_DreamIsland_PerformMusic
            {
                m_bStart = start
            };

            CClientCore.Singleton.SendMsgDreamIslandPerformMusic(msg, DreamIsland_PerformMusicRes);
        }

        private void DreamIsland_PerformMusicRes(GameMsg_S2C_DreamIsland_PerformMusicRes msg)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (msg.m_nMsgCode == 0)
            {
                // Forwards the start flag, the music ID and the end time. The cached piano fields
                // are not changed on this path.
                if (PerformMusicRes != null) this.PerformMusicRes(msg.m_bStart, msg.m_nMusicID, msg.m_nEndTime);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()));
            }
        }
        #endregion

        #region 请求房间邀请
        public void SendDreamIslandRoomInvite(List<uint> roleIds)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_DreamIsland_RoomInvite msg = new GameMsg_C2S_DreamIsland_RoomInvite
            {
                m_listRoleID = roleIds
            };
            // On success the response raises RoomInviteRes and asks invite countdowns to refresh.
            ClientHandle.SendMsgDreamIslandRoomInvite(msg, SendDreamIslandRoomInviteRes);
        }

        private void SendDreamIslandRoomInviteRes(GameMsg_S2C_DreamIsland_RoomInviteRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                if (RoomInviteRes != null) RoomInviteRes();
                Messenger.Broadcast("RefreshInvitePlayersTimeCountDown");
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }
        #endregion

        #region 请求邀请回应
        /// <summary>
        /// result carries the accept or decline choice. The type and the inviting role identify
        /// which invitation is being answered.
        /// </summary>
        public void SendDreamIslandRespondInvite(EDreamIslandInviteType type, uint roleId, bool result)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_DreamIsland_RespondInvite msg = new GameMsg_C2S_DreamIsland_RespondInvite
            {
                m_nType = (byte)type,
                m_nRoleId = roleId,
                m_bResult = result
            };

            ClientHandle.SendMsgDreamIslandRespondInvite(msg, SendDreamIslandRespondInviteRes);
        }

        private void SendDreamIslandRespondInviteRes(GameMsg_S2C_DreamIsland_RespondInviteRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                if (RespondInviteRes != null) RespondInviteRes(res);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }
        #endregion

        #region 请求打招呼
        public void SendDreamIslandSayHello(byte type)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_DreamIsland_SayHello msg = new GameMsg_C2S_DreamIsland_SayHello
            {
                m_nType = type
            };

            ClientHandle.SendMsgDreamIslandSayHello(msg, SendDreamIslandSayHelloRes);
        }

        private void SendDreamIslandSayHelloRes(GameMsg_S2C_DreamIsland_SayHelloRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                // On success NotifySayHello is raised with the own role ID, the same event the
                // push handler raises for other players.
                if (NotifySayHello != null) NotifySayHello(ClientPlayer.Singleton.RoleInfo.RoleID);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }
        #endregion

        #region 请求指定房间
        /// <summary>
        /// No wait indicator is shown here. Success and failure go to ClientRoom's room handlers
        /// rather than to this class.
        /// </summary>
        public void SendDreamIslandEnterRoom(uint roomId, string pwd)
        {
            GameMsg_C2S_DreamIsland_EnterRoom msg = new GameMsg_C2S_DreamIsland_EnterRoom
            {
                m_nRoomID = roomId,
                m_strPassword = pwd
            };
            ClientHandle.SendMsgDreamIslandEnterRoom(msg, ClientRoom.Singleton.CreateRoomSucHandle, ClientRoom.Singleton.EnterRoomFailHandle);
        }

        public void SendDreamIslandQuickEnterRoom()
        {
            GameMsg_C2S_DreamIsland_QuickEnterRoom msg = new GameMsg_C2S_DreamIsland_QuickEnterRoom();
            ClientHandle.SendMsgDreamIslandQuickEnterRoom(msg, ClientRoom.Singleton.CreateRoomSucHandle, ClientRoom.Singleton.QuickEnterRoomFailHandle);
        }

        public void SendDreamIslandQuitRoom()
        {
            // Resets the bite first-start flag, so the next game start in any room raises
            // BiteStartRes again.
            this.IsFIrstStart = true;
            GameMsg_C2S_DreamIsland_QuitRoom msg = new GameMsg_C2S_DreamIsland_QuitRoom();
            Common.AppInterface.ClientHandle.SendMsgDreamIslandQuitRoom(msg, ClientRoom.Singleton.QuitRoomFailed);
        }
        #endregion

        #region 请求撤销牵手
        public void SendDreamIslandCancelPullHands()
        {
            // The player counts as the inviter when their role ID is a key of the pairs map,
            // because pairs are keyed by inviter. That is what m_IsInvite tells the server.
            uint selfRoleId = ClientPlayer.Singleton.RoleInfo.RoleID;
            bool self = m_mapPullHands.ContainsKey(selfRoleId);
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_DreamIsland_CancelPullHands msg = new GameMsg_C2S_DreamIsland_CancelPullHands
            {
                m_IsInvite = self
            };
            ClientHandle.SendMsgDreamIslandCancelPullHands(msg, SendDreamIslandCancelPullHandsRes);
        }

        private void SendDreamIslandCancelPullHandsRes(GameMsg_S2C_DreamIsland_CancelPullHandsRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                if (CancelPullHandsRes != null) CancelPullHandsRes();
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }
        #endregion

        #region 请求叩拜或切换称号
        /// <summary>
        /// One request serves both purposes: bKowtow switches the kowtow state, and title selects
        /// the title to show with it.
        /// </summary>
        public void SendDreamIslandSwitchKowtowState(bool bKowtow, byte title)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_DreamIsland_SwitchKowtowState msg = new GameMsg_C2S_DreamIsland_SwitchKowtowState
            {
                m_bKowtow = bKowtow,
                m_nTitle = title
            };
            ClientHandle.SendMsgDreamIslandSwitchKowtowState(msg, SendDreamIslandSwitchKowtowStateRes);
        }

        private void SendDreamIslandSwitchKowtowStateRes(GameMsg_S2C_DreamIsland_SwitchKowtowStateRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                if (SwitchKowtowStateRes != null) SwitchKowtowStateRes(res.m_bKowtow);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }
        #endregion

        #region 修改家具互动角度
        /// <summary>
        /// Sent without a wait indicator. Other clients see the change through the
        /// interaction-angle push.
        /// </summary>
        public void SendDreamIslandChangeInteractionAngle(uint index, float angle)
        {
            GameMsg_C2S_DreamIsland_ChangeInteractionAngle msg = new GameMsg_C2S_DreamIsland_ChangeInteractionAngle
            {
                m_nIndex = index,
                m_dAngle = angle
            };
            ClientHandle.SendMsgDreamIslandChangeInteractionAngle(msg, SendDreamIslandChangeInteractionAngleRes);
        }

        private void SendDreamIslandChangeInteractionAngleRes(GameMsg_S2C_DreamIsland_ChangeInteractionAngleRes res)
        {
            if (res.m_nMsgCode == 0)
            {
                if (ChangeInteractionAngleRes != null) ChangeInteractionAngleRes();
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }

        #endregion

        #region 烟火处理
        /// <summary>
        /// 检查烟火派对是否开启
        /// </summary>
        /// <returns></returns>
        public bool CheckFireworkOpen(out Item_t_partyisland_firework_opentime LastFirework, out bool isOpenConfig)
        {
            // Both out values are cleared first, so every return path leaves them defined.
            LastFirework = null;
            isOpenConfig = false;
            Item_t_partyisland_firework_opentime[] firework_cfgs = Config_t_partyisland_firework_opentime.Singleton.Array;
            DateTime curDate = ClientPlayer.Singleton.CurDtServerTime;
            // Default of one day in seconds, kept when no config matches the current time.
            FireWorkRepeatTime = 24 * 60 * 60;
            // Walks the configs in array order. The last config that has already ended becomes
            // LastFirework, and the first config that contains the current time wins.
            for (int i = 0; i < firework_cfgs.Length; i++)
            {
                var config = firework_cfgs[i];
                DateTime date1 = Convert.ToDateTime(config.f_EndDate);
                // A config that has already ended is remembered and skipped. A config not yet
                // begun matches neither branch and is passed over silently.
                if (date1 < curDate)
                {
                    LastFirework = config;
                    continue;
                }
                else if (Convert.ToDateTime(config.f_BeginDate) <= curDate && Convert.ToDateTime(config.f_EndDate) >= curDate)
                {
                    curConfig = config;
                    isOpenConfig = true;
                    // Because begin is at or before now, this difference is zero or negative. For
                    // example, a config that began two hours ago gives -7200 before isOpenTime
                    // refines it through ref.
                    FireWorkRepeatTime = (Convert.ToDateTime(config.f_BeginDate) - curDate).TotalSeconds;
                    // Being inside a config's date range only sets isOpenConfig. Whether the party
                    // is open at this moment is decided by the config's own isOpenTime check.
                    return config.isOpenTime(curDate, ref FireWorkRepeatTime);
                }
            }
            return false;
        }

        private void RegMsgDreamIslandNotifyFireWorkTeam(GameMsg_S2C_DreamIsland_NotifyFireWorkTeam res)
        {
            // The team data is stored before the window opens, so the window can read Firework and
            // TeamResult while it is being built.
            Firework = res.m_fireWork;
            TeamResult = res.m_bResult;
            if (global::Modules.UI.UIManager.GetUIWnd(UIFlag.ui_dreamisland_fireworks) == null)
            {
                UIManager.ShowUISync(UIFlag.ui_dream_is_land, UIFlag.ui_dreamisland_fireworks);
                // The loop blocks until the window has left the caching state, so
                // NotifyFireWorkTeam is raised only after that point.
                while (UIManager.IsUICaching(UIFlag.ui_dreamisland_fireworks))
                { }
            }
            if (NotifyFireWorkTeam != null) NotifyFireWorkTeam(res);
        }

        // 离开烟火派对
        public void SendDreamIslandFireWorkExit()
        {
            // Fire-and-forget: no response callback is passed.
            GameMsg_C2S_DreamIsland_FireWorkExit msg = new GameMsg_C2S_DreamIsland_FireWorkExit();
            ClientHandle.SendMsgDreamIslandFireWorkExit(msg);
        }

        // 普通烟火派对组队开始匹配
        public void SendFireworkMatch(bool isCancel, JallaRa.EDreamIslandInviteType type)
        {
            // isCancel chooses between starting and cancelling matching for the given firework
            // type.
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_DreamIsland_FireWork_Match msg = new GameMsg_C2S_DreamIsland_FireWork_Match();
            msg.m_nType = (byte)type;
            msg.m_bCancel = isCancel;
            ClientHandle.SendMsgDreamIsLandFireworkMatch(msg, OnFireworkMatchRes);
        }

        private void OnFireworkMatchRes(GameMsg_S2C_DreamIsland_FireWork_MatchRes res)
        {
            UIMessageMgr.ShowMsgWait(false);

            if (res.m_nMsgCode == 0)
            {
                // A cancel confirmation raises OnFireworkMatchFail. A start confirmation plays the
                // firework effect instead.
                if (res.m_bCancel)
                {
                    Debug.Log("收到取消匹配的res");
                    // 收到取消的res了就重置一开始那样子
                    if (OnFireworkMatchFail != null)
                    {
                        OnFireworkMatchFail();
                    }

                }
                else
                {
                    Messenger.Broadcast("PlayFireworkEffect");
                }
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }
        #endregion

        // 进入游戏时的人物数量
        public int GetInviteTeamNum()
        {
            if (this.inviteTeam != null)
            {
                // Counts only nonzero role IDs in the team list. For example, [5, 0, 7] gives 2.
                int num = 0;
                for (int i = 0; i < this.inviteTeam.Count; i++)
                {
                    if (this.inviteTeam[i] != 0u)
                    {
                        num++;
                    }
                }

                return num;
            }

            return 0;
        }

        #region 请求发起烟火派对

        public void SendDreamIslandFireWorkStart()
        {
            // A statistics entry is queued before the start request is sent. The send passes no
            // callback, because the start response arrives as a registered push.
            WebQueue.Singleton.Add("1004", WebQueue.SendType.Statistic);
            GameMsg_C2S_DreamIsland_FireWorkStart msg = new GameMsg_C2S_DreamIsland_FireWorkStart();
            ClientHandle.SendMsgDreamIslandFireWorkStart(msg);
        }

        /// <summary>
        /// Successful starts raise nothing here. Only a nonzero code is forwarded to FireStartRes
        /// listeners.
        /// </summary>
        public void RegDreamIsland_FireWorkStart(GameMSG_S2C_DreamIsland_FireWorkStartRes res)
        {
            // 发起烟火派对只有失败会收到res
            if (res.m_nMsgCode != 0u)
            {
                if (FireStartRes != null) FireStartRes(res.m_nMsgCode);
            }
        }

        #endregion

        #region 请求奖励排名

        /// <summary>
        /// Always asks for the diamond rank type with detail type 0. pageCount is the number of
        /// rows per page.
        /// </summary>
        public void SendDreamIslandRank(byte pageCount, ushort page)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_DreamIsland_Rank msg = new GameMsg_C2S_DreamIsland_Rank();
            msg.m_nPage = page;
            msg.m_nCount = pageCount;
            msg.m_nDetailType = 0;
            msg.m_nType = (byte)JallaRa.ERankType.RANK_DIA;
            ClientHandle.SendMsgDreamIslandRank(msg, OnDreamIslandRankRes);
        }

        private void OnDreamIslandRankRes(GameMsg_S2C_DreamIsland_RankRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            // The stored reward is half the reported value. For example, 3000 becomes 1500.0,
            // which GetExpectedDiamond then uses.
            m_fireworkReward = res.m_nFireWorkReward * 0.5f;
            if (RankRes != null) RankRes(res);
        }
        #endregion

        #region 请求上一次派对获得排行

        public void SendDreamIsLandPreRank()
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_DreamIsland_PreRank msg = new GameMsg_C2S_DreamIsland_PreRank();
            ClientHandle.SendMsgDreamIsLandPreRank(msg, OnDreamIsLandPreRankRes);
        }
        private void OnDreamIsLandPreRankRes(GameMsg_S2C_DreamIsland_PreRankRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (LastRankRes != null) LastRankRes(res);
        }
        #endregion

        #region 请求解锁聊天
        /// <summary>
        /// num is sent as the number of unlock days.
        /// </summary>
        public void SendDreamIslandUnlockChat(uint num)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_DreamIsland_UnlockChat msg = new GameMsg_C2S_DreamIsland_UnlockChat();
            msg.m_nUnlockDays = num;
            ClientHandle.SendMsgDreamIslandUnlockChat(msg, SendDreamIslandUnlockChatRes);
        }

        /// <summary>
        /// 请求解锁弹幕回应
        /// </summary>
        /// <param name="res"></param>
        private void SendDreamIslandUnlockChatRes(GameMsg_S2C_DreamIsland_UnlockChatRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                // The new unlock end time extends CheckIsInOpenTime before UnlockChatRes listeners
                // run.
                this.m_mikeTime = res.m_nUnlockMikeTime;
                if (UnlockChatRes != null) UnlockChatRes();
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get((res.m_nMsgCode).ToString()));
            }
        }
        #endregion

        #region　请求美酒服务

        /// <summary>
        /// index picks which drink service is requested. Success raises DrinkRes without arguments.
        /// </summary>
        public void SendDreamIslandDrink(uint index)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_DreamIsland_Drink msg = new GameMsg_C2S_DreamIsland_Drink();
            msg.m_nIndex = index;
            ClientHandle.SendMsgDreamIslandDrink(msg, SendDreamIslandDrinkRes);
        }

        /// <summary>
        /// 请求美酒服务回应
        /// </summary>
        /// <param name="res"></param>
        private void SendDreamIslandDrinkRes(GameMsg_S2C_DreamIsland_DrinkRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                if (DrinkRes != null)
                {
                    DrinkRes();
                }
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get((res.m_nMsgCode).ToString()));
            }
        }
        #endregion

        #region 收到信息
        /// <summary>
        /// 房间邀请回应
        /// </summary>
        /// <param name="res"></param>
        private void RegMsgDreamIslandNotifyRoomInvite(GameMsg_S2C_DreamIsland_NotifyRoomInvite res)
        {
            // Invitations are dropped during a dance or the novice guide. These early returns also
            // skip the NotifyRoomInvite event.
            if (Common.AppInterface.DanceModule.DanceLogic != null)
            {
                return;
            }

            if (NoviceGuide.IsRunning)
            {
                return;
            }

            // The invite window opens only when the player accepts invitations and is not in a
            // fashion battle room.
            if (ClientSetting.Singleton.GetAcceptInvitation() && ClientRoom.Singleton.CurrRoomInfo.roomType != CreateRoomType.FashionBattle)
            {
                // A blacklisted inviter causes an early return, so NotifyRoomInvite is not raised
                // in that case either.
                if (ClientFriend.Singleton.IsInBlackList(res.m_nInviteID))
                {
                    return;
                }
                List<InviterInfo> info = new List<InviterInfo>();
                InviterInfo InviteInfo = new InviterInfo();
                InviteInfo.m_nRoleId = res.m_nInviteID;
                InviteInfo.m_strName = res.m_strName;
                info.Add(InviteInfo);
                // The window receives a single inviter entry, the island room model and no room
                // password.
                UI_ResponseInviteWnd.Create(new RoomInviterInfo
                {
                    m_nRoomId = res.m_nRoomID,
                    m_nHostRoleID = res.m_nInviteID,
                    m_nRoomType = (byte)Room.eRoomModel.DreamIsLand,
                    m_sRoomPwd = "",
                    m_listInfo = info,
                });
            }
            else
            {
                Debug.Log("not accept invitation!");
            }
            // Raised whether or not the window was shown, provided none of the early returns above
            // was taken.
            if (NotifyRoomInvite != null) NotifyRoomInvite();
        }

        /// <summary>
        /// 被邀请
        /// </summary>
        /// <param name="res"></param>
        private void RegMsgDreamIslandNotifyInvited(GameMsg_S2C_DreamIsland_NotifyInvited res)
        {
            if (NotifyInvited != null) NotifyInvited(res);
        }

        /// <summary>
        /// 回应邀请
        /// </summary>
        /// <param name="res"></param>
        private void RegMsgDreamIslandNotifyRespondInvited(GameMsg_S2C_DreamIsland_NotifyRespondInvited res)
        {
            // A reply from the invited role clears that pending invitation before listeners run,
            // so IsInviting is already false inside NotifyRespondInvited handlers.
            EDreamIslandInviteType type = (EDreamIslandInviteType)res.m_nType;
            RemoveInviting(type, res.m_nRoleID);
            if (NotifyRespondInvited != null) NotifyRespondInvited(res);
        }

        private void RegMsgDreamIslandNotifyRoomPlayerInfo(GameMsg_S2C_DreamIsland_NotifyRoomPlayerInfo res)
        {
            // This push resets the room snapshot. Every map is replaced by the server's copy
            // rather than merged.
            pianoRoleId = res.m_nRoleId;
            pianoID = res.m_nPianoID;
            m_mikeTime = res.m_nMikeTime;
            pianoTime = res.m_nTime;
            m_mapState = res.m_mapState;
            m_mapPullHands = res.m_mapPullHands;
            m_mapTitle = res.m_mapTitle;
            // The flat list is rebuilt from the new pairs map, adding both roles of each pair. For
            // example, {A: B} gives [A, B].
            listPullHands.Clear();
            foreach (KeyValuePair<UInt32, UInt32> kv in m_mapPullHands)
            {
                listPullHands.Add(kv.Key);
                listPullHands.Add(kv.Value);
            }
            m_mapFurnitureAngle = res.m_mapFurnitureAngle;
            this.m_nTodayAddExp = res.m_nTodayAddExp;
            if (NotifyRoomPlayerInfo != null)
            {
                NotifyRoomPlayerInfo();
            }
        }

        private void RegMsgDreamIslandNotifySayHello(GameMsg_S2C_DreamIsland_NotifySayHello res)
        {
            // 弹幕显示
            if (NotifySayHello != null)
            {
                NotifySayHello(res.m_nRoleID);
            }
        }

        /// <summary>
        /// self is true when the local player is either end of the pair. Only then do inviteState,
        /// the receiver flag and the joystick change.
        /// </summary>
        private void RegMsgDreamIslandNotifyPullHands(GameMsg_S2C_DreamIsland_NotifyPullHands res)
        {
            uint roleId = ClientPlayer.Singleton.RoleInfo.RoleID;
            bool self = roleId == res.m_nInviterID || roleId == res.m_nReceiverID;
            if (res.m_bEnd == false)
            {
                // 开始牵手
                m_mapPullHands.Add(res.m_nInviterID, res.m_nReceiverID);
                listPullHands.Add(res.m_nInviterID);
                listPullHands.Add(res.m_nReceiverID);
                if (self)
                {
                    inviteState = EDreamIslandInviteType.EDreamIslandInviteType_PullHands;
                    // Only the receiver gets isRecivePullHands and the joystick broadcast. The
                    // inviter's state changes alone.
                    if (roleId == res.m_nReceiverID)
                    {
                        isRecivePullHands = true;
                        Messenger<bool>.Broadcast("SetJoyStickShow", true);
                    }
                }
            }
            else
            {
                // Ending is looked up by inviter, matching how pairs are keyed, and both roles
                // leave the flat list.
                m_mapPullHands.Remove(res.m_nInviterID);
                listPullHands.Remove(res.m_nInviterID);
                listPullHands.Remove(res.m_nReceiverID);
                if (self)
                {
                    inviteState = EDreamIslandInviteType.EDreamIslandInviteType_None;
                    if (roleId == res.m_nReceiverID)
                    {
                        isRecivePullHands = false;
                        Messenger<bool>.Broadcast("SetJoyStickShow", false);
                    }
                }
            }

            // Both ends are cleared from the pending pull-hands invitations whether the pair
            // started or ended.
            RemoveInviting(EDreamIslandInviteType.EDreamIslandInviteType_PullHands, res.m_nInviterID);
            RemoveInviting(EDreamIslandInviteType.EDreamIslandInviteType_PullHands, res.m_nReceiverID);

            if (NotifyPullHands != null) NotifyPullHands(res);
        }

        private void RegMsgDreamIslandNotifyStateChange(GameMsg_S2C_DreamIsland_NotifyStateChange res)
        {
            // Upserts the role's state before raising NotifyStateChange, so listeners that call
            // RoleState see the new value.
            AddState(res.m_nRoleID, res.m_stateData);

            if (NotifyStateChange != null) NotifyStateChange(res.m_nRoleID, res.m_stateData);
        }


        private void RegMsgDreamIslandNotifySwitchKowtowState(GameMsg_S2C_DreamIsland_NotifySwitchKowtowState res)
        {
            // Kowtow on adds the title only when the role has none yet; an existing title is not
            // overwritten. Kowtow off removes the entry.
            if (res.m_bKowtow)
            {
                if (!m_mapTitle.ContainsKey(res.m_nRoleID))
                {
                    m_mapTitle.Add(res.m_nRoleID, res.m_nTitle);
                }
            }
            else
            {
                if (m_mapTitle.ContainsKey(res.m_nRoleID))
                {
                    m_mapTitle.Remove(res.m_nRoleID);
                }
            }
            if (NotifySwitchKowtowState != null) NotifySwitchKowtowState(res.m_bKowtow, res.m_nRoleID, res.m_nTitle);
        }

        private void RegMsgDreamIslandNotifyPerformMusic(GameMsg_S2C_DreamIsland_NotifyPerformMusic res)
        {
            // The push carries no time, so the event passes 0 as the third argument and the cached
            // pianoTime keeps its previous value.
            pianoRoleId = res.m_nRoleID;
            pianoID = res.m_nMusicID;
            if (NotifyPerformMusic != null) NotifyPerformMusic(res.m_nRoleID, res.m_nMusicID, 0);
        }

        private void RegMsgDreamIslandNotifyDrink(GameMsg_S2C_DreamIsland_NotifyDrink res)
        {
            if (NotifyDrink != null)
            {
                NotifyDrink(res);
            }
        }

        private void RegMsgDreamIslandNotifyGiftInfo(GameMsg_S2C_DreamIsland_NotifyGiftInfo res)
        {
            if (NotifyGiftInfo != null)
            {
                NotifyGiftInfo(res.m_index, res.m_giftID);
            }
        }
        #endregion

        #region Bite 抢牙齿
        /// <summary>
        /// Reads the player's role ID once and reuses it. Because 0 marks the value as unread, a
        /// real ID of 0 would be read again on every access.
        /// </summary>
        private uint myRoleid
        {
            get
            {
                if (m_roleid == 0u)
                {
                    m_roleid = ClientPlayer.Singleton.RoleInfo.RoleID;
                }
                return m_roleid;
            }
        }

        public bool CanClick
        {
            get { return canClick; }
            set { canClick = value; }
        }

        /// <summary>
        /// Linear search of the bite team. It returns false when the list is null.
        /// </summary>
        public bool isTeammate(uint roleid)
        {
            if (inviteTeam == null)
            {
                return false;
            }
            for (int i = 0; i < inviteTeam.Count; i++)
            {
                if (roleid == inviteTeam[i])
                {
                    return true;
                }
            }
            return false;
        }

        // 请求开始
        public void SendDreamIsLandBiteStart()
        {
            // Only a failure code is acted on, with an error box. The game itself starts through
            // the bite info push.
            GameMsg_C2S_DreamIsland_BiteStart msg = new GameMsg_C2S_DreamIsland_BiteStart();
            ClientHandle.SendMsgDreamIsLandBiteStart(msg, OnDreamIslandBiteStart);
        }

        private void OnDreamIslandBiteStart(GameMsg_S2C_DreamIsland_BiteStartRes res)
        {
            if (res.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get((res.m_nMsgCode).ToString()));
            }
        }

        //　自动旋转
        public void SendMsgDreamIsLandBiteRotate(float offset)
        {
            // In single-player mode the rotation is not sent to the server at all.
            if (isSingle)
            {
                return;
            }
            GameMsg_C2S_DreamIsland_BiteRotate msg = new GameMsg_C2S_DreamIsland_BiteRotate();
            msg.m_fRotate = offset;
            ClientHandle.SendMsgDreamIsLandBiteRotate(msg, RegMsgDreamIslandBiteRotateRes);
        }

        private void RegMsgDreamIslandBiteRotateRes(GameMsg_S2C_DreamIsland_BiteRotateRes res)
        {
            if (BiteRotateRes != null)
            {
                BiteRotateRes(res.m_fRotate);
            }
        }

        // 点击牙齿
        public void SendMsgDreamIsLandBiteSelect(string toothName)
        {
            // The tooth object's name must be a decimal number, since int.Parse throws otherwise.
            // The value is cast to byte, so only 0 to 255 arrive unchanged.
            int num = int.Parse(toothName);
            GameMsg_C2S_DreamIsland_BiteSelect msg = new GameMsg_C2S_DreamIsland_BiteSelect();
            msg.m_nTeethIndex = (byte)num;
            ClientHandle.SendMsgDreamIsLandBiteSelect(msg, OnDreamIslandBiteSelect);
        }
        private void OnDreamIslandBiteSelect(GameMsg_S2C_DreamIsland_BiteSelectRes res)
        {
            if (BiteSelectRes != null)
            {
                BiteSelectRes(res.m_nTeethIndex);
            }
        }

        // 确认选择
        public void SendMsgDreamIsLandBiteEnsure(string toothName)
        {
            // Same name-to-index conversion as the select request. A successful response turns the
            // index back into a string for BiteEntrueRes.
            int index = int.Parse(toothName);
            GameMsg_C2S_DreamIsland_BiteEnsure msg = new GameMsg_C2S_DreamIsland_BiteEnsure();
            msg.m_nTeethIndex = (byte)index;
            ClientHandle.SendMsgDreamIsLandBiteEnsure(msg, OnDreamIslandBiteEnsure);
        }

        private void OnDreamIslandBiteEnsure(GameMsg_S2C_DreamIsland_BiteEnsureRes res)
        {
            if (res.m_nMsgCode == 0)
            {
                if (BiteEntrueRes != null)
                {
                    BiteEntrueRes(res.m_nTeethIndex.ToString());
                }
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get((res.m_nMsgCode).ToString()));
            }
        }

        public bool IsFirstWaiting
        {
            get { return isFirstWaiting; }
            set { isFirstWaiting = value; }
        }

        /// <summary>
        /// 提示只进入开始界面一次
        /// </summary>
        public bool IsFIrstStart
        {
            get { return isFIrstStart; }
            set { isFIrstStart = value; }
        }

        //请求下一个人
        public void SendMsgDreamIsLandBiteNext()
        {
            {
                // Clicking is locked until the next turn is decided. A single player gets the turn
                // back at once through BiteMyTurn, without waiting for the server.
                canClick = false;
                GameMsg_C2S_DreamIsland_BiteNext msg = new GameMsg_C2S_DreamIsland_BiteNext();
                ClientHandle.SendMsgDreamIsLandBiteNext(msg);

                if (isSingle)
                {
                    if (BiteMyTurn != null)
                    {
                        BiteMyTurn();
                    }
                    canClick = true;
                }
            }
        }

        //碎牙信息
        private void RegMsgDreamIslandBiteInfo(GameMsg_S2C_DreamIsland_BiteInfo res)
        {
            // info is shared by the invite window and by the events below, and its player list
            // becomes the team at the end.
            AllPlayerInfo info = new AllPlayerInfo();
            info.allPlayers = res.m_listRole;
            // MySelfIndex stays at its default when the local role is not in the list.
            for (int i = 0; i < res.m_listRole.Count; i++)
            {
                if (myRoleid == res.m_listRole[i])
                {
                    info.MySelfIndex = i;
                    break;
                }
            }

            if (res.m_bStart == false)
            {
                // Slots still open out of six. For example, 2 joined players leave 4.
                info.inviterCount = 6 - info.allPlayers.Count;
                info.GameType = eGamesType.SharkInviting;
                if (BiteInviteInfo != null)
                {
                    BiteInviteInfo(info.allPlayers);
                }
                if (OnGamesTeamChange != null)
                {
                    OnGamesTeamChange(info.allPlayers, EDreamIslandInviteType.EDreamIslandInviteType_GameBite);
                }
                // The invite window opens only while isFirstWaiting holds; later pushes just
                // refresh it through the broadcast.
                if (isFirstWaiting)
                {
                    UIManager.ShowUISync(UIFlag.ui_dream_is_land, UIFlag.ui_dreamisland_gameinvite, UIFlag.none, false, info);
                }
                Messenger.Broadcast("RefreshGameInviteWnd");
            }
            else
            {
                info.inviterCount = 0;
                info.GameType = eGamesType.SharkPlaying;
                // m_nRoleIndex is 1-based. With players [A, B, C] and index 2, B has the turn, and
                // clicking is enabled only if B is the local player.
                canClick = info.allPlayers[(int)res.m_nRoleIndex - 1] == myRoleid;
                if (isFIrstStart)
                {
                    // Single mode is decided once per round, from the team size at the first start
                    // push.
                    isSingle = info.allPlayers.Count == 1;
                    if (BiteStartRes != null)
                    {
                        BiteStartRes();
                    }
                    IsFIrstStart = false;
                }
                if (BitePlayerInfo != null)
                {
                    BitePlayerInfo(info.allPlayers);
                }
                if (BiteWhoseTurn != null)
                {
                    BiteWhoseTurn(info.allPlayers[(int)res.m_nRoleIndex - 1]);
                }
                if (BiteToothInfo != null)
                {
                    BiteToothInfo(res.m_setTeeth);
                }
            }

            // Runs on both the inviting and the playing path, so the team always mirrors the
            // latest push.
            inviteTeam = info.allPlayers;
        }

        // 碎掉后广播信息
        private void RegMsgDreamIslandBiteFinish(GameMsg_S2C_DreamIsland_BiteFinish res)
        {
            // One entry per role with the number of teeth pulled. isBit marks the role that set
            // off the bite.
            List<DreamIslandBiteFinish> finishinslandbites = new List<DreamIslandBiteFinish>();
            foreach (var itor in res.m_mapRole)
            {
                DreamIslandBiteFinish info = new DreamIslandBiteFinish();
                info.roleID = itor.Key;
                info.count = itor.Value;
                info.isBit = (itor.Key == res.m_nBiteRoleID);
                Debug.Log(string.Format("{0}拔掉的牙齿数量为：{1}", info.roleID, info.count));
                finishinslandbites.Add(info);
            }
            // Reset before BiteFinish listeners run, so the next round's first start push raises
            // BiteStartRes again.
            IsFIrstStart = true;
            if (BiteFinish != null)
            {
                BiteFinish(finishinslandbites);
            }
        }

        // 退出游戏
        public void SendMsgDreamIsLandBiteExit()
        {
            // Both first flags are reset so a new invite shows the window and a new start raises
            // BiteStartRes.
            this.IsFIrstStart = isFirstWaiting = true;
            GameMsg_C2S_DreamIsland_BiteExit msg = new GameMsg_C2S_DreamIsland_BiteExit();

            if (BiteExit != null)
            {
                BiteExit(ClientPlayer.Singleton.RoleInfo.RoleID);
            }

            if (OpenGameBtn != null)
            {
                OpenGameBtn();
            }

            // The local team is cleared before the exit request goes out. The request has no
            // response callback.
            QuitBiteGame();
            ClientHandle.SendMsgDreamIsLandBiteExit(msg);
        }

        public void QuitBiteGame()
        {
            if (inviteTeam != null)
                inviteTeam.Clear();
        }

        #endregion

        #region　心灵相通往来路线
        private void RegMsgDreamIslandLinkInviteRes(GameMsg_S2C_DreamIsland_LinkInviteRes res)
        {
            // The invitee is the non-captain. Any other local player, normally the inviter,
            // becomes the captain.
            isLinkCaption = (res.m_nBeInvitedID != myRoleid);

            AllPlayerInfo info = new AllPlayerInfo();
            // A fresh list per invitation, inviter first. Turn order and the team ID later depend
            // on that order.
            LinkPlayerlist = new List<uint> { res.m_nInviteID, res.m_nBeInvitedID };
            // The first invite opens the window. When it is already showing, the same team list
            // goes to the bite and team-change events instead.
            if (!UIManager.IsUIShowing(UIFlag.ui_dreamisland_gameinvite))
            {
                info.GameType = eGamesType.ConheartInviting;
                info.MySelfIndex = 1;
                info.inviterCount = 0;
                info.allPlayers = LinkPlayerlist;
                UIManager.ShowUISync(UIFlag.ui_dream_is_land, UIFlag.ui_dreamisland_gameinvite, UIFlag.none, false, info);
            }
            else
            {
                if (BiteInviteInfo != null)
                {
                    BiteInviteInfo(LinkPlayerlist);
                }
                if (OnGamesTeamChange != null)
                {
                    OnGamesTeamChange(LinkPlayerlist, EDreamIslandInviteType.EDreamIslandInviteType_GameLink);
                }
            }
        }

        public void SendMsgDreamIsLandLinkStart()
        {
            GameMsg_C2S_DreamIsland_LinkStart msg = new GameMsg_C2S_DreamIsland_LinkStart();
            ClientHandle.SendMsgDreamIsLandLinkStart(msg, RegMsgDreamIslandLinkStartRes);
            UIMessageMgr.ShowMsgWait(true);
        }

        private void RegMsgDreamIslandLinkStartRes(GameMsg_S2C_DreamIsland_LinkStartRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                // Card keys are 1-based and laid out in rows of 8. For example, key 10 gives
                // column 1 and row 1, and key 24 gives column 7 and row 2.
                foreach (var itor in res.m_mapCard)
                {
                    int w = (itor.Key - 1) % 8;
                    int h = (itor.Key - 1) / 8;
                    int value = itor.Value;
                    allLink[w, h] = value;
                }
                if (LandLinkStartRes != null)
                {
                    LandLinkStartRes();
                }

                // With a team, the inviter at index 0 moves first and their role ID names the
                // voice team. With no team list, the local player plays alone.
                if (LinkPlayerlist != null)
                {
                    isSingle = false;
                    ZegoManager.instance.SetTeamID(LinkPlayerlist[0].ToString());
                    if (LinkWhoseTurn != null)
                    {
                        LinkWhoseTurn(LinkPlayerlist[0]);
                    }
                }
                else
                {
                    isSingle = true;
                    if (LinkWhoseTurn != null)
                    {
                        LinkWhoseTurn(myRoleid);
                    }
                }

                // The click lock follows the turn just announced: always open when alone,
                // otherwise open only for the first player.
                canClick = (isSingle || LinkPlayerlist[0] == myRoleid);
            }
        }

        // 卡片翻开
        public void SendMsgDreamIsLinkOpen(int index)
        {
            // In a team game the click is locked until the server's open push passes the turn.
            // Alone, the player keeps clicking and nothing is sent.
            if (!isSingle)
            {
                canClick = false;
                GameMsg_C2S_DreamIsland_LinkOpen msg = new GameMsg_C2S_DreamIsland_LinkOpen();
                msg.m_nIndex = (byte)index;
                ClientHandle.SendMsgDreamIsLinkOpen(msg);
            }
            else
            {
                canClick = true;
            }
        }
        /// <summary>
        /// LinkPlayerlist must be set when this push arrives.
        /// </summary>
        private void RegMsgDreamIslandLandLinkOpen(GameMsg_S2C_DreamIsland_LinkOpenRes res)
        {
            // The turn goes to every listed player other than the one who opened a card. In a
            // two-player list that is exactly the partner.
            for (int i = 0; i < LinkPlayerlist.Count; i++)
            {
                if (res.m_nRoleID != LinkPlayerlist[i])
                {
                    if (LinkWhoseTurn != null)
                    {
                        LinkWhoseTurn(LinkPlayerlist[i]);
                    }
                    canClick = (LinkPlayerlist[i] == myRoleid);
                }
            }
            // The opener's own client already flipped the card, so only others replay it. The
            // server index is 1-based and becomes 0-based, so 1 becomes 0.
            if (res.m_nRoleID != myRoleid && res.m_nIndex > 0)
            {
                if (LinkOpenRes != null)
                {
                    LinkOpenRes(res.m_nIndex - 1);
                }
            }
        }

        // 查看解决程序
        public void SendMsgDreamIsLandLinkTip()
        {
            GameMsg_C2S_DreamIsland_LinkTip msg = new GameMsg_C2S_DreamIsland_LinkTip();
            ClientHandle.SendMsgDreamIsLandLinkTip(msg, OnDreamIslandLandLinkTip);
        }

        private void OnDreamIslandLandLinkTip(GameMsg_S2C_DreamIsland_LinkTipRes res)
        {
            if (res.m_nMsgCode == 0)
            {
                if (LinkTipRes != null)
                {
                    LinkTipRes();
                }
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get((res.m_nMsgCode).ToString()));
            }
        }

        /// <summary>
        /// 请求游戏结束
        /// </summary>
        /// <param name="isSucced">bool是否成功</param>
        /// <param name="cosum">使用时间 秒</param>
        public void SendMsgDreamIsLandLinkFinish(bool isSucced, UInt32 cosum)
        {
            // In a team game only the captain reports the result, so the finish request is sent
            // once per team.
            if (!isSingle && !isLinkCaption)
            {
                return;
            }
            GameMsg_C2S_DreamIsland_LinkFinish msg = new GameMsg_C2S_DreamIsland_LinkFinish();
            msg.m_bSuccess = isSucced;
            msg.m_nCostTime = cosum;
            ClientHandle.SendMsgDreamIsLandLinkFinish(msg, OnDreamIslandLandLinkFinsh);
        }

        private void OnDreamIslandLandLinkFinsh(GameMsg_S2C_DreamIsland_LinkFinishRes res)
        {
            if (res.m_nMsgCode == 0)
            {
                // Formats the day's challenger count, success count and the player's time rank
                // into one localized message.
                string str = string.Format(Localization.Get("心有灵犀今日共有{0}人挑战，成功{1}人\n你的挑战用时排名：{2}"), res.m_nTotalNum, res.m_nSuccessNum, res.m_nRank);
                if (LinkFinishRes != null)
                {
                    LinkFinishRes(str);
                }
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get((res.m_nMsgCode).ToString()));
            }
        }

        public void SendMsgDreamIsLandLinkExit()
        {
            // Leaving resets the link state to solo mode with no team before the exit is sent and
            // the game buttons return.
            isLinkCaption = isSingle = true;
            LinkPlayerlist = null;

            GameMsg_C2S_DreamIsland_LinkExit msg = new GameMsg_C2S_DreamIsland_LinkExit();
            ClientHandle.SendMsgDreamIsLandLinkExit(msg);

            Messenger.Broadcast("OnLandLinkExit");
            if (OpenGameBtn != null)
            {
                OpenGameBtn();
            }
        }

        private void RegMsgDreamIslandLinkExitRes(GameMsg_S2C_DreamIsland_LinkExitRes res)
        {
            // When the partner leaves, the game continues solo: their ID is removed, the click
            // lock is lifted and the local player gets the turn.
            isLinkCaption = isSingle = true;
            LinkPlayerlist.Remove(res.m_nRoleID);
            canClick = true;

            if (LinkWhoseTurn != null)
            {
                LinkWhoseTurn(myRoleid);
            }
            if (LinkExitRes != null)
            {
                LinkExitRes(res.m_nRoleID);
            }
            if (BiteInviteInfo != null)
            {
                BiteInviteInfo(LinkPlayerlist);
            }
        }
        #endregion

        #region　求打赏

        // 求打赏回应
        private void RegMsgDreamIslandNotifyBegReward(GameMsg_S2C_DreamIsland_NotifyBegReward res)
        {
            if (NotifyBegRewardRes != null)
            {
                NotifyBegRewardRes(res);
            }
        }

        // 请求打赏
        public void SendMsgDreamIslandBegReward(uint m_nRoleID, byte m_nType, List<ShoppingCart_Goods> list
            , uint m_nGiftID, uint count)
        {
            // SwitchBeg is raised before the message is built.
            UIMessageMgr.ShowMsgWait(true);

            if (SwitchBeg != null)
            {
                SwitchBeg();
            }

            GameMSG_C2S_DreamIsland_BegReward msg = new GameMSG_C2S_DreamIsland_BegReward();
            msg.m_nRoleID = m_nRoleID;
            msg.m_nType = m_nType;

            if (list != null)
            {
                for (int i = 0, count1 = list.Count; i < count1; i++)
                {
                    // Only selected cart entries become items. Each carries item ID, count,
                    // currency, price type and total cost.
                    if (list[i].m_IsSelected)
                    {
                        BuyItem item = new BuyItem();
                        item.m_nItemType = list[i].m_Goods.ItemData.ItemID;
                        item.m_nCount = list[i].m_BuyCount;
                        item.m_nCurrency = (byte)list[i].m_Goods.CurrencyType;
                        item.m_nPriceType = (byte)list[i].m_PriceType;
                        ClientGoodsPrices prices = list[i].m_Goods.GetGoodsPrices(list[i].m_PriceType);
                        // Total cost is the current unit price times the count. For example, a
                        // price of 50 with a count of 3 gives 150.
                        item.m_nCost = prices.CurrentPrice * list[i].m_BuyCount;
                        msg.m_listItems.Add(item);
                    }
                }
            }

            msg.m_nGiftID = m_nGiftID;
            msg.m_nCount = count;
            // The sender's and the receiver's title texts are chosen at random from the beg
            // config, one for giving and one for accepting.
            Item_t_partyisland_state_beg item_state = Config_t_partyisland_state_beg.Singleton.GetRandomPartyStateBeg(PartyislandStateBeg.SendGift);
            msg.m_nTitle = (byte)item_state.f_OrderId;
            Item_t_partyisland_state_beg item_state1 = Config_t_partyisland_state_beg.Singleton.GetRandomPartyStateBeg(PartyislandStateBeg.AccecptGift);
            msg.m_nReplyTitle = (byte)item_state1.f_OrderId;

            CClientCore.Singleton.SendMsgDreamIslandBegReward(msg, DreamIsland_BegRewardRes);
        }

        // 请求打赏回应
        private void DreamIsland_BegRewardRes(GameMsg_S2C_DreamIsland_BegRewardRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                if (BegRewardRes != null)
                {
                    BegRewardRes(res);
                }
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }

        // 广播求打赏（具体打赏数量与内容）
        public void RegMsgDreamIslandNotifyNotifyBegToAll(GameMsg_S2C_DreamIsland_NotifyBegToAll res)
        {
            if (NotifyBegRewardToAllRes != null)
            {
                NotifyBegRewardToAllRes(res);
            }
        }
        #endregion

        /// <summary>
        /// 根据索引，获取该角色相应的家具位置角度偏移
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public float GetPlayerAngleByIndex(uint index)
        {
            // Returns 0 for an unknown index or while the map is still null.
            if (m_mapFurnitureAngle != null && m_mapFurnitureAngle.ContainsKey(index)){
                return m_mapFurnitureAngle[index];
            }
            return 0.0f;
        }

        /// <summary>
        /// /家具角度数据
        /// </summary>
        /// <returns></returns>
        public Dictionary<uint,float> GetMapFurnitureAngle()
        {
            return m_mapFurnitureAngle;
        }

        //互动角度　广播
        private void RegMsgDreamIslandNotifyInteractionAngleChange(GameMsg_S2C_DreamIsland_NotifyInteractionAngleChange res)
        {
            if (NotifyInteractionAngleChange != null)
            {
                NotifyInteractionAngleChange(res);
            }
        }

        // 预期钻石数量
        public uint GetExpectedDiamond(ushort rank)
        {
            // curConfig must have been set by CheckFireworkOpen. The rank row is taken from that
            // config's index.
            Item_t_partyisland_firework_rank rankConfig = Config_t_partyisland_firework_rank.Singleton.GetRankConfig(curConfig.f_Index, rank);
            // The lucky-award percentage is taken out and the result scaled down by 10000. For
            // example, a reward of 1000 and a ratio of 20 give 1000 * 80 / 10000 = 8.
            float diamond = m_fireworkReward * (100 - Config_t_partyisland_firework.Singleton.Array[0].f_LuckyAwardRatio) / 10000;
            // Ranks of 50 and above get 0 without looking at the table.
            if (rank < 50)
            {
                for (int i = 0; i < Config_t_partyisland_firework_rank.Singleton.Array.Length; i++)
                {
                    int[] ratio = GameHelper.ParseIntArray(Config_t_partyisland_firework_rank.Singleton.Array[i].f_Ranking);
                    // The loop only checks that the rank lies inside some "low,high" range. The
                    // amount comes from rankConfig. For example, a ratio of 1.5 times 8 rounds to
                    // 12.00, and the ceiling keeps 12.
                    if (rank >= ratio[0] && rank <= ratio[1])
                    {
                        return (uint)Math.Ceiling(Math.Round(rankConfig.f_RankRewardRation * diamond, 2));
                    }
                }
                return 0;
            }
            return 0;
        }

        #region　下注
        /// <summary>
        /// Bet sides numbered 1 to 3, the same numbers GetResultString handles. None is -1.
        /// </summary>
        public enum EBetType
        {
            None = -1,
            TuanZi = 1,
            Dogfall,
            SongZi,
        }

        /// <summary>
        /// Currencies numbered from 1.
        /// </summary>
        public enum EBetConsumeType
        {
            gold = 1,
            pt,
            gem
        }

        #region　筹码信息

        /// <summary>
        /// 查询下注记录
        /// </summary>
        /// <param name="openIndex">第x场竞猜,从1开始</param>
        public void SendDreamIslandGetGuessBetInfo(int openIndex)
        {
            UIMessageMgr.ShowMsgWait(true);
            // Switching to another round clears the running bet sum and the bet list. Re-querying
            // the same round keeps them.
            if (curOpenIndex != openIndex)
            {
                m_BetSum = 0;
                BetRobList = null;
                curOpenIndex = openIndex;
            }
            GameMsg_C2S_DreamIsland_GetGuessBetInfo msg = new GameMsg_C2S_DreamIsland_GetGuessBetInfo();
            ClientHandle.SendMsgDreamIslandGetGuessBetInfo(msg, OnDreamIslandGetGuessBetInfoRes);
        }

        private void OnDreamIslandGetGuessBetInfoRes(GameMsg_S2C_DreamIsland_GetGuessBetInfoRes msg)
        {
            UIMessageMgr.ShowMsgWait(false);

            if (msg.m_nMsgCode == 0)
            {
                if (OnGuessBetInfoRes != null)
                {
                    OnGuessBetInfoRes(msg);
                }
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()));
            }

        }
        #endregion

        #region　下注消息

        /// <summary>
        ///　 下注
        /// </summary>
        /// <param name="indexID">第x轮比赛,从1开始</param>
        /// <param name="result">下注方向ID</param>
        /// <param name="jetton">筹码ID</param>
        /// <param name="count">下注数量</param>
        public void SendDreamIslandGuessGamble(int indexID, int result, int jetton, int count)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_DreamIsland_GuessGamble msg = new GameMsg_C2S_DreamIsland_GuessGamble();
            msg.m_nResult = (byte)result;
            msg.m_nBetJetton = (UInt16)jetton;
            msg.m_nCount = (UInt32)count;
            // The response goes to the overload that takes the gamble result; only the parameter
            // type tells the two apart. result becomes a byte, jetton a ushort and count a uint.
            ClientHandle.SendMsgDreamIslandGuessGamble(msg, OnDreamIslandGetGuessBetInfoRes);
        }

        private void OnDreamIslandGetGuessBetInfoRes(GameMsg_S2C_DreamIsland_GuessGambleRes msg)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (msg.m_nMsgCode == 0)
            {
                // The running sum grows by jetton times count. For example, a jetton of 2 with a
                // count of 5 adds 10.
                m_BetSum += ((int)msg.m_nBetJetton * (int)msg.m_nCount);
                if (OnBetSuccessRes != null)
                {
                    OnBetSuccessRes(msg);
                }
                Debug.Log(string.Format("=投注档位为：{0}===投注数量为：{1}==,当前开放第{2}轮，总计投注数量为{3}"
                    , msg.m_nBetJetton, msg.m_nCount, curOpenIndex, m_BetSum));
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()));
            }
        }
        #endregion

        #region　下注记录

        // 查询下注记录
        public void SendDreamIslandGetGuessRecord()
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_DreamIsland_GetGuessRecord msg = new GameMsg_C2S_DreamIsland_GetGuessRecord();
            ClientHandle.SendMsgDreamIslandGetGuessRecord(msg, OnDreamIslandGetGuessRecordRes);
        }

        private void OnDreamIslandGetGuessRecordRes(GameMsg_S2C_DreamIsland_GetGuessRecordRes msg)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (msg.m_nMsgCode == 0)
            {
                // The record list is static, so it is shared by every access point rather than
                // kept per instance.
                BetRecordList = msg.m_listBetResult;
                if (OnBetRecordRes != null)
                {
                    OnBetRecordRes();
                }
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get((msg.m_nMsgCode).ToString()));
            }
        }
        #endregion

        #region　竞猜结果变更通知

        //  竞猜结果变更通知
        private void RegMsgDreamIslandSyncGuessResults(GameMsg_S2C_DreamIsland_SyncGuessResult msg)
        {
            // The latest result is kept in BetResult before listeners get the result and count.
            BetResult = msg.m_nResult;
            if (OnGuessResultRes != null)
            {
                OnGuessResultRes(msg.m_nResult, msg.m_nCount);
            }
        }
        #endregion

        #region　竞猜排行

        // 请求竞猜排行（团子，松子的）
        public void SendMsgDreamIslandGetGuessBetRank(ushort page)
        {
            UIMessageMgr.ShowMsgWait(true);
            // The page size is fixed at perPageMaxCount, which is 10, and the rank type is the gem
            // guess rank.
            GameMsg_C2S_DreamIsland_GuessBetRank msg = new GameMsg_C2S_DreamIsland_GuessBetRank
            {
                m_nPage = page,
                m_nCount = perPageMaxCount,
                m_nDetailType = 0,
                m_nType = (byte)JallaRa.ERankType.ERankDataType_GuessBetGem
            };
            ClientHandle.SendMsgDreamIslandGetGuessBetRank(msg, OnDreamIslandGetGuessBetRankRes);
        }

        private void OnDreamIslandGetGuessBetRankRes(GameMsg_S2C_DreamIsland_GuessBetRankRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            // 排行结果
            int num = res.m_nTotalCount % perPageMaxCount > 0 ? 1 : 0;
            totlaPages = res.m_nTotalCount / perPageMaxCount + num;

            // A new list is built on each response, so a consumer holding the old list keeps the
            // earlier page.
            BetRankRowInfoList = new List<CRankRowInfo>();
            foreach (var item in res.m_listRowInfo)
            {
                BetRankRowInfoList.Add(item);
            }

            //　竞猜次数与竞猜排名
            if (OnGuessRankRes != null)
            {
                OnGuessRankRes((int)res.m_nMyValue, res.m_nMyRank);
            }
        }

        // 我的排行消息
        public static List<CRankRowInfo> BetRankRowInfoList;
        public static List<DreamIslandGuessBetResult> BetRecordList;
        #endregion

        #region　Utitlity
        public int BetResult = 0;
        public List<BetPlayerInfo> BetPlayerInfoList;

        /// <summary>
        /// result must be 1, 2 or 3 because it indexes the cache at result - 1. The localized side
        /// name is stored there and returned.
        /// </summary>
        public string GetResultString(int result)
        {
            if (str_results[result - 1] != string.Empty)
            {
                switch (result)
                {
                    case 1:
                        str_results[0] = Localization.Get("团子胜");
                        break;
                    case 2:
                        str_results[1] = Localization.Get("平局");
                        break;
                    case 3:
                        str_results[2] = Localization.Get("松子胜");
                        break;
                    default:
                        return string.Empty;
                }
            }
            return str_results[result - 1];
        }

        /// <summary>
        /// Guess choices. draw is -1, and the rest count on from 0.
        /// </summary>
        public enum EBetGuess
        {
            draw = -1,
            stone,
            fabric,
            scissor,
        }

        /// <summary>
        /// Jetton tiers 0 to 3, the same numbers GetJettonString uses as indexes into str_iconNames
        /// and into the config's jetton amounts.
        /// </summary>
        public enum EBetJetton
        {
            None = -1,
            JettonOne,
            JettonTwo,
            JettonThree,
            JettonFour,
        }

        public class BetPlayerInfo
        {
            // 玩家名
            public string m_name;
            // 玩家标识gd
            public int m_roleID;
        }

        //  下注成功后有不同的投注选项
        public List<PlayerHeadItem> BetRobList;

        #region　当期投注数量统计

        /// <summary>
        /// Per-round bet counts per role. Nothing in this class writes it.
        /// </summary>
        public Dictionary<uint, DreamIslandGuessBetRole> MyBetJetton;    // 当期投注数量统计
        private int m_BetSum;  // 总计数

        #endregion
        #region　当期投注总结算
        public bool isMarqueeEnter = false;
        /// <summary>
        /// Rows per rank page. It is used both in the request and in the page-count calculation.
        /// </summary>
        public const int perPageMaxCount = 10;
        public int totlaPages = 0;
        #endregion

        /// <summary>
        /// index must be 0 to 3. consume is always read from the current bet config, except that
        /// unknown tiers set it to 0.
        /// </summary>
        public string GetJettonString(int index, out int consume)
        {
            EBetJetton jetton = (EBetJetton)index;
            bool state = str_iconNames[index] == string.Empty;
            consume = Config_t_partyisland_bet.Singleton.GetCurConfig().GetJettonNum(index);
            if (!state)
            {
                switch (jetton)
                {
                    case EBetJetton.JettonOne:
                        str_iconNames[0] = Localization.Get("绿宝石");
                        break;
                    case EBetJetton.JettonTwo:
                        str_iconNames[1] = Localization.Get("蓝明珠");
                        break;
                    case EBetJetton.JettonThree:
                        str_iconNames[2] = Localization.Get("五彩星");
                        break;
                    case EBetJetton.JettonFour:
                        str_iconNames[3] = Localization.Get("红水晶");
                        break;
                    default:
                        consume = 0;
                        return string.Empty;
                }
            }
            return str_iconNames[index];
        }

        /// <summary>
        /// The localized confirmation template is fetched on first use and then reused. It takes
        /// four format arguments.
        /// </summary>
        public string TipContent
        {
            get
            {
                if (string.IsNullOrEmpty(str_tipContent))
                {
                    str_tipContent = Localization.Get("给{0}下注{1}需要消耗 [ea670c]{2}[-]{3}，是否确认？");
                }
                return str_tipContent;
            }
        }

        private string str_tipContent = null;
        #endregion
        #endregion

        #region　心灵感应弹幕拍一拍
        // 区别与之前的拍一拍，将拍一拍功能移到充场景界面做一个感叹号
        public bool canReceiveClap;

        // 保存收到拍手的ID的集合，只针对陌生人，综合判断后清空
        public List<uint> ClapIDList;

        // 在派对中所有有过交互记录的人，以id-索引存储，每次拍手更新该记录
        public Queue<uint> AroundRoles = new Queue<uint>();

        // 初始化拍手状态为开启
        public void InitClapOpenState()
        {
            // Reads the saved clap preference, which defaults to 1, so the feature starts enabled
            // on a fresh install.
            this.canReceiveClap = PlayerPrefs.GetInt("SocityClapChoice", 1) == 1 ? true : false;
        }

        // 向好友发送拍手信息，使用和添加好友相同功能的协议，添加好友会停止拍手，非好友自动拍手仍然会拍手
        public void SendClapToFriend()
        {
            // With roles queued, only the oldest one is clapped, marked as a friend locally first,
            // and then the whole queue is emptied.
            if (this.AroundRoles.Count > 0)
            {
                UIMessageMgr.ShowMsgWait(true);

                GameMsg_C2S_DreamIsland_ClapToFriend msg = new GameMsg_C2S_DreamIsland_ClapToFriend();
                msg.m_nRoleID = this.AroundRoles.Dequeue();
                ClientFriend.Singleton.SetFriendByClapChoice(true, msg.m_nRoleID);
                ClientHandle.SendMsgDreamIslandClapToFriend(msg, OnClapToFriendRes);

                // Clearing after the dequeue drops any other queued roles, so one call claps at
                // most one friend.
                AroundRoles.Clear();
            }
            else
            {
                // With no queued roles the call falls back to a plain greeting of type 0.
                SendDreamIslandSayHello(0);
            }
        }

        private void OnClapToFriendRes(GameMsg_S2C_DreamIsland_ClapToFriendRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            // On failure the local friend mark set before sending is undone for the role the
            // response names.
            if (res.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get((res.m_nMsgCode).ToString()));
                ClientFriend.Singleton.SetFriendByClapChoice(false, res.m_nRoleID);
            }
        }

        // 是否允许自动拍手
        public void SendChangeClapChoice(bool isAutoAdd)
        {
            UIMessageMgr.ShowMsgWait(true);
            // Changing the choice starts a new, empty list of stranger claps.
            ClapIDList = new List<uint>();

            GameMsg_C2S_DreamIsland_ChangeClapChoice msg = new GameMsg_C2S_DreamIsland_ChangeClapChoice();
            msg.m_bAutoAdd = isAutoAdd;
            ClientHandle.SendMsgDreamIslandChangeClapChoice(msg, OnChangeClapChoiceRes);

            // The local flag changes at once, without waiting for the response, which only hides
            // the wait indicator.
            this.canReceiveClap = isAutoAdd;
        }

        private void OnChangeClapChoiceRes(GameMsg_S2C_DreamIsland_ChangeClapChoiceRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
        }

        private void RegMsgDreamIslandNotifyClap(GameMsg_S2C_DreamIsland_NotifyClap res)
        {
            // The list is created lazily, because claps can arrive before SendChangeClapChoice
            // ever ran.
            if (ClapIDList == null)
            {
                ClapIDList = new List<uint>();
            }
            uint roleId = ClientPlayer.Singleton.RoleInfo.RoleID;
            // Only claps involving the local player are tracked, and the other party is added only
            // when they are not a friend.
            if (roleId == res.m_nInviterID)
            {
                if (ClientFriend.Singleton.GetFriend(res.m_nReceiverID) == null)
                {
                    ClapIDList.Add(res.m_nReceiverID);
                }
            }
            else if (roleId == res.m_nReceiverID)
            {
                if (ClientFriend.Singleton.GetFriend(res.m_nInviterID) == null)
                {
                    ClapIDList.Add(res.m_nInviterID);
                }
            }

            if (NotifyClapChoice != null)
            {
                NotifyClapChoice(res.m_nInviterID, res.m_nReceiverID);
            }
        }
        #endregion

        #region 派对积分
        /// <summary>
        /// Forwards the gained exp and the day's new total. m_nTodayAddExp is not updated on this
        /// path.
        /// </summary>
        private void RegMsgDreamIslandNotifyAddExp(GameMsg_S2C_DreamIsland_NotifyAddExp res)
        {
            if (DreamAddTodayExp != null)
            {
                DreamAddTodayExp(res.m_nAddExp, res.m_nTodayAddExp);
            }
        }
        #endregion

        #region 礼物
        public void SendDreamIslandGetGiftInfo()
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_DreamIsland_GetGiftInfo msg = new GameMsg_C2S_DreamIsland_GetGiftInfo();
            ClientHandle.SendMsgDreamIslandGetGiftInfo(msg, SendDreamIslandGetGiftInfoRes);

        }

        /// <summary>
        /// The gift map is forwarded without checking the message code.
        /// </summary>
        private void SendDreamIslandGetGiftInfoRes(GameMsg_S2C_DreamIsland_GetGiftInfoRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (GetGiftInfoRes != null)
            {
                GetGiftInfoRes(res.m_mapGiftInfo);
            }
        }

        public void SendDreamIslandPickGift(byte index, uint giftID)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_DreamIsland_PickGift msg = new GameMsg_C2S_DreamIsland_PickGift();
            msg.m_index = index;
            msg.m_giftId = giftID;
            ClientHandle.SendMsgDreamIslandPickGift(msg, SendDreamIslandPickGiftRes);

        }

        private void SendDreamIslandPickGiftRes(GameMsg_S2C_DreamIsland_PickGiftRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                // A successful pick shows the reward window with exactly one of the picked gift.
                List<RewardItemElem> olist = new List<RewardItemElem>();
                RewardItemElem item = new RewardItemElem();
                item.m_nItemID = res.m_giftID;
                item.m_nCount = 1;
                item.m_nMatune = -1;
                olist.Add(item);
                UIManager.ShowUISync(UIFlag.ui_item_reward, UIFlag.none, olist);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get((res.m_nMsgCode).ToString()));
            }
        }

        #endregion

        #region 开放时长

        /// <summary>
        /// 检查是否在开启时间之内
        /// </summary>
        /// <returns></returns>
        public bool CheckIsInOpenTime()
        {
            // True while the unlock end time lies after the saved server time. Once the two are
            // equal, it returns false.
            if (m_mikeTime > ClientPlayer.Singleton.SavedServerTime)
            {

                return true;
            }
            return false;
        }

        #endregion
    }
}
