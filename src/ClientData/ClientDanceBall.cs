/*
 * Keeps the client-side state of a scheduled dance-ball event and carries its request and response
 * traffic with the server. Most public SendMsg methods build a packet, send it through
 * ClientHandle with a private callback and show a wait indicator. The callback hides the
 * indicator, stores returned state on success or shows a localized error box, and usually
 * broadcasts a Messenger event for UI listeners. Server pushes wired up in RegisterMessage update
 * shared state: the wait team, the dance-team list, the position-to-team map of dancing pairs and
 * per-role power states. Opening windows come from a start-to-end time map that is fetched at most
 * once per server day, and dance-team pushes that arrive before the ball room has loaded are held
 * until ReNotifyDanceTeam replays them.
 */
using Common;
using static Common.AppInterface;
using Common.Messenger;
using Dance; using MusicTool = Dance.MusicTool;
using Modules.UI;
using Room;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace ClientData
{
    /// <summary>
    /// Singleton processor driven through IClentDataProcesser: RegisterMessage and RemoveMessage
    /// attach and detach its handlers, ClearData and ClearDanceBall reset state, and Update is
    /// empty here.
    /// </summary>
    public class ClientDanceBall : CSingleton<ClientDanceBall>, IClentDataProcesser
    {
        /// <summary>
        /// Messenger event keys that this class broadcasts after responses and notifications.
        /// Listeners must subscribe with the same string value and with the same generic argument
        /// types used in the matching Broadcast call, or they will not receive the event.
        /// </summary>
        public const string str_CallDancePartyStatusRes = "str_CallDancePartyStatusRes";
        public const string str_CallDancePartyInfoRes = "str_CallDancePartyInfoRes";
        public const string str_CallDancePartyEnterWaitRes = "str_CallDancePartyEnterWaitRes";
        public const string str_CallDancePartyQuitWaitRes = "str_CallDancePartyQuitWaitRes";
        public const string str_CallDancePartyTeamInviteListRes = "str_CallDancePartyTeamInviteListRes";
        public const string str_CallDancePartyNotifyTeamInfo = "str_CallDancePartyNotifyTeamInfo";
        public const string str_CallDancePartyTeamReadyRes = "str_CallDancePartyTeamReadyRes";
        public const string str_CallDancePartyDanceInviteRes = "str_CallDancePartyDanceInviteRes";
        public const string str_CallDancePartyNotifyDanceInvite = "str_CallDancePartyNotifyDanceInvite";
        public const string str_CallDancePartyReplyDanceInviteRes = "str_CallDancePartyReplyDanceInviteRes";
        public const string str_CallDancePartyNotifyReplyDanceInvite = "str_CallDancePartyNotifyReplyDanceInvite";
        public const string str_CallDancePartyChangeAreaRes = "str_CallDancePartyChangeAreaRes";
        public const string str_CallDancePartyNotifyChangeArea = "str_CallDancePartyNotifyChangeArea";
        public const string str_CallDancePartySelectMusicRes = "str_CallDancePartySelectMusicRes";
        public const string str_CallDancePartyNotifyMoveToDance = "str_CallDancePartyNotifyMoveToDance";
        public const string str_CallDancePartyNotifyMoveToRunArea = "str_CallDancePartyNotifyMoveToRunArea";
        public const string str_CallDancePartyGiftRewardRes = "str_CallDancePartyGiftRewardRes";
        public const string str_CallDancePartyRankRes = "str_CallDancePartyRankRes";
        public const string str_CallDancePartyCloseMusicUI = "str_CallDancePartyCloseMusicUI";
        public const string str_DancePartyInviteRangle = "str_DancePartyInviteRangle";
        public const string str_SwithDanceBallReflection = "str_SwithDanceBallReflection";
        public const string str_UpdateSelfPowerEffectActive = "str_UpdateSelfPowerEffectActive";
        public const string str_UpdateOtherPlayerPowerEffect = "str_UpdateOtherPlayerPowerEffect";
        public const string str_CloseSettlementWnd = "str_CloseSettlementWnd";
        public const string Str_BeginDanceBall = "Str_BeginDanceBall";
        public const string Str_EndDanceBall = "Str_EndDanceBall";

        public const string Str_StartPlayDanceMusic = "Str_StartPlayDanceMusic";
        /// <summary>
        /// The string value differs from the constant's name, and listeners match on the value, so
        /// subscribe through this constant rather than a typed literal.
        /// </summary>
        public const string Str_DanceBallNpcDanceNote = "Str_DanceBallDanceNoteCal";
        public const string Str_RefreshNextOpenTime = "Str_RefreshNextOpenTime";
        public const string Str_SetDanceCritEffectShow = "Str_SetDanceCritEffectShow";
        public string[] boyInviteGirl = new string[] { "yaoqing_bg_01", "yaoqing_bg_02" };
        public string[] boyInviteBoy = new string[] { "yaoqing_bb_01", "yaoqing_bb_02" };
        public string[] girlInviteBoy = new string[] { "yaoqing_gb_01", "yaoqing_gb_02" };
        public string[] girlInviteGirl = new string[] { "yaoqing_gg_01", "yaoqing_gg_02" };

        public string[] inviteGuanjia = new string[] { "npc_guanjia_shouyao_b", "npc_guanjia_shouyao_g" };
        public string[] inviteNvpu = new string[] { "npc_nvpu_shouyao_b", "npc_nvpu_shouyao_g" };
        public string[] inviteYoulunnan = new string[] { "npc_youlunnan_shouyao_b", "npc_youlunnan_shouyao_g" };

        /// <summary>
        /// Server time of the last successful status response, in the same integer form as
        /// SavedServerTime. SendMsgStatus compares its calendar day with the current day, and 0
        /// means no status has been received yet.
        /// </summary>
        int m_PreSendTime;
        string m_strTitle;
        /// <summary>
        /// Opening windows from the status response: each key is a start time and its value is the
        /// matching end time, as RefreshStatus tests now &gt;= key &amp;&amp; now &lt; value.
        /// </summary>
        Dictionary<uint, uint> m_mapTime;
        /// <summary>
        /// Key of the window in m_mapTime that contains the current server time, or 0 when none
        /// does; RefreshStatus recomputes it.
        /// </summary>
        uint m_curOpenTime;
        /// <summary>
        /// Start key of the next window later today, or 0 when none remains; GetOpenTime then falls
        /// back to the next day's configured time.
        /// </summary>
        uint m_nextOpenTime;
        public DancePartyRoleInfo m_party;
        /// <summary>
        /// Team received from team-info pushes. When it changes from null to non-null the client
        /// enters the wait room, so OnQuitWaitRes and ClearDanceBall reset it to null to let the
        /// next push enter again.
        /// </summary>
        public DancePartyTeam m_team;
        /// <summary>
        /// Every dance team collected from dance-team pushes. GetDanceTeam searches it, and
        /// change-area pushes drop the teams at a position that has been emptied.
        /// </summary>
        private List<DancePartyDanceTeam> m_listTeam;
        /// <summary>
        /// Set when a dance invite is sent and corrected by the invite response and by the reply
        /// push. It ends up true only while a non-NPC, non-cancel invite is pending or accepted.
        /// </summary>
        public bool isInvite = false;
        public uint invitedDanceId;
        public Dictionary<uint, float> m_InvitedPlayerTime = new Dictionary<uint, float>();
        public bool isInviteDanceNpc;
        /// <summary>
        /// Filled from a successful reply-invite response and set back to null once a music
        /// selection succeeds.
        /// </summary>
        public Dictionary<uint, byte> m_mapInviteStarLevel = null;//邀请者筛选的曲谱
        /// <summary>
        /// Best records, nested as music ID, then star level, then record. Built only through
        /// AddMusicRecordData and null until the first record arrives.
        /// </summary>
        public Dictionary<uint , DancePartyMusicRecordData> musicRecord = null;
        /// <summary>
        /// Remaining ball time that CanInviteDance checks. ClearDanceBall sets it to 0, so invites
        /// are refused until it is updated again, as long as the configured countdown is positive.
        /// </summary>
        public float leftDanceBallTime = 0.0F;
        public bool isShowCancelInvite = false;
        public bool isTurnOnDancePartyReflection = false;
        /// <summary>
        /// Latest boolean state per role ID from power-state pushes; created lazily on the first
        /// push.
        /// </summary>
        public Dictionary<uint, bool> m_mapState = null;
        public string StrTitle
        {
            // Localizes the server-supplied title; a null or empty title falls back to the fixed
            // localization key below.
            get
            {
                if (!string.IsNullOrEmpty(m_strTitle))
                {
                    return Localization.Get(m_strTitle);
                }
                return Localization.Get("浪漫舞会");
            }
        }

        /// <summary>
        /// True only while RefreshStatus found the current server time inside one of the windows.
        /// </summary>
        public bool IsCurOpenTime { get { return m_curOpenTime != 0; } }

        public int LeftOpenTime
        {
            get
            {
                // Seconds left in the current window: its end time minus now. For example, window
                // 1000→2000 at now 1500 gives 500. Check IsCurOpenTime first, because the
                // dictionary indexer requires m_curOpenTime to be a key of m_mapTime.
                return (int)m_mapTime[m_curOpenTime] - ClientPlayer.Singleton.SavedServerTime;
            }
        }

        /// <summary>
        /// Converts either the current or the next window into DateTimes. A next window of 0 means
        /// none remains today, so the config's next-day time is used instead. Otherwise the start
        /// comes from the chosen key and the end from its mapped value.
        /// </summary>
        public void GetOpenTime(bool isNext, out DateTime startTime, out DateTime endTime)
        {
            uint time = isNext ? m_nextOpenTime : m_curOpenTime;//当天传入下个就传入0
            if (time == 0 && isNext)//下次开放时间只有一个时间，就是第二天，处理第二天时间
            {
                Config_t_ball_opentime.Singleton.GetNextDayOpenTime(out startTime, out endTime);
            }
            else
            {
                // Reached when asking for the current window while m_curOpenTime is 0. The end is
                // taken from the last pair in m_mapTime's enumeration order.
                uint endTimenum = time == 0 ? m_mapTime.LastOrDefault().Value : m_mapTime[time];//取当天最大时间所以直接用lastordefault
                startTime = CommonFunc.ConvertIntDateTime(time);
                endTime = CommonFunc.ConvertIntDateTime(endTimenum);
            }
        }

        public DancePartyDanceTeam GetMyDanceTeam()
        {
            // Looks up the team of the local role in m_listTeam, so it returns null before any
            // dance-team push has been applied.
            return GetDanceTeam(ClientPlayer.Singleton.RoleInfo.RoleID);
        }

        private DancePartyDanceTeam selfDanceTeam;

        /// <summary>
        /// Set by DancePartyNotifyDanceTeam whenever the local player is found in a team. Other
        /// code may also assign it.
        /// </summary>
        public DancePartyDanceTeam SelfDanceTeam
        {
            get { return selfDanceTeam; }
            set { selfDanceTeam = value; }
        }

        /// <summary>
        /// Returns the first team in m_listTeam whose player map contains roleID, or null when the
        /// list is null or nothing matches. Because NPC partners are stored under key 0, passing 0
        /// matches the first team that has an NPC.
        /// </summary>
        public DancePartyDanceTeam GetDanceTeam(uint roleID)
        {
            DancePartyDanceTeam team = null;
            if (m_listTeam != null)
            {
                team = m_listTeam.Find(s => { return s.m_mapPlayer.ContainsKey(roleID); });
            }
            return team;
        }

        /// <summary>
        /// Per-judge-level counts for the NPC dancer. The setter copies entries into this
        /// dictionary, so references obtained from the getter stay valid.
        /// </summary>
        Dictionary<MusicTool.eNoteJudgeLevel, int> npcJudgeRank = new Dictionary<MusicTool.eNoteJudgeLevel, int>();
        public Dictionary<MusicTool.eNoteJudgeLevel, int> NpcJudgeRank
        {
            get { return npcJudgeRank; }
            set
            {
                // The existing dictionary is cleared and refilled rather than replaced. The
                // assigned value must not be null because it is enumerated.
                npcJudgeRank.Clear();
                foreach (KeyValuePair<MusicTool.eNoteJudgeLevel, int> info in value)
                {
                    npcJudgeRank.Add(info.Key, info.Value);
                }
            }
        }

        public int NpcDanceScore { get; set; }
        public int NpcDanceCombo { get; set; }

        /// <summary>
        /// Hooks every server push this class handles. Pair it with RemoveMessage so that the
        /// handlers and the room-created listener are not registered twice.
        /// </summary>
        public void RegisterMessage()
        {
            ClientHandle.RegDancePartyStatus(RegDancePartyStatus);
            ClientHandle.RegDancePartyNotifyTeamInvite(RegDancePartyNotifyTeamInvite);
            ClientHandle.RegDancePartyNotifyTeamInfo(RegDancePartyNotifyTeamInfo);
            ClientHandle.RegDancePartyNotifyDanceInvite(RegDancePartyNotifyDanceInvite);
            ClientHandle.RegDancePartyNotifyLobbyInvite(RegDancePartyNotifyLobbyInvite);
            ClientHandle.RegDancePartyNotifyReplyDanceInvite(RegDancePartyNotifyReplyDanceInvite);
            ClientHandle.RegDancePartyNotifyChangeArea(RegDancePartyNotifyChangeArea);
            ClientHandle.RegDancePartyNotifyDanceTeam(RegDancePartyNotifyDanceTeam);
            ClientHandle.RegisterNotifyEndDancing(NotifyEndDancing);
            ClientHandle.RegDancePartyInviteStateNotify(RegDancePartyInviteStateNotify);

            // Listens on ClientRoom's shared create-room event. OnCreateRoomSuc only reacts to the
            // dance-ball room type.
            Messenger<GameMsg_S2C_CreateRoomSuc>.AddListener(ClientRoom.m_StringCallBackCreateRoomSuc, OnCreateRoomSuc);
        }

        public void RemoveMessage()
        {
            // Removes the dance-party pushes through ClientHandle's bulk call and detaches the
            // room listener added in RegisterMessage.
            ClientHandle.RemoveAllDancePartyMsg();
            Messenger<GameMsg_S2C_CreateRoomSuc>.RemoveListener(ClientRoom.m_StringCallBackCreateRoomSuc, OnCreateRoomSuc);
        }

        /// <summary>
        /// Full reset: clears the schedule, title, cached status time, records and party info, then
        /// the per-ball state. Because m_PreSendTime is zeroed, the next SendMsgStatus queries the
        /// server again.
        /// </summary>
        public void ClearData()
        {
            m_PreSendTime = 0;
            m_strTitle = null;
            m_mapTime = null;
            m_curOpenTime = 0;
            m_nextOpenTime = 0;
            musicRecord = null;
            m_party = null;
            ClearDanceBall();
        }

        /// <summary>
        /// Resets only the state of one ball session (teams, invites, position map, power states)
        /// and the dance-ball music held by Config_t_music. The schedule and records are left in
        /// place.
        /// </summary>
        public void ClearDanceBall()
        {
            m_team = null;
            m_listTeam = null;
            isInvite = false;
            invitedDanceId = 0;
            isInviteDanceNpc = false;
            m_mapInviteStarLevel = null;
            leftDanceBallTime = 0.0F;
            m_mapState = null;
            // Cleared in place rather than replaced, so references taken from
            // DanceBallDancerAreaDir see the empty map.
            danceBallDancerAreaDir.Clear();

            Config_t_music.Singleton.ClearDanceBallMusic();
        }

        public void Update()
        {
        }

        /// <summary>
        /// Handles creation of a dance-ball room. It copies the room info into ClientRoom, leaves
        /// any current room and enters the dance-ball scene.
        /// </summary>
        private void OnCreateRoomSuc(GameMsg_S2C_CreateRoomSuc msg)
        {
            if (msg.m_RoomInfo.m_nType == (byte)CreateRoomType.DanceBall)
            {
                ClientRoom.Singleton.CurrRoomInfo.Serialize(msg.m_RoomInfo);
                // The current room is left before entering, so the two rooms are never entered at
                // the same time.
                if (Common.AppInterface.RoomModule.GetRoom() != null)
                {
                    Common.AppInterface.RoomModule.QuitRoom();
                }
                // The scene is chosen by SceneType.DanceBall, and its ID and resource name become
                // the stage of the new room.
                Item_t_scene scene = Config_t_scene.Singleton.GetSceneByType(SceneType.DanceBall);
                RoomParam param = new RoomParam
                {
                    m_StageID = scene.f_SceneID,
                    m_StageName = scene.f_Resources
                };
                Common.AppInterface.RoomModule.EnterRoom(eRoomModel.DanceBallRoom, param);
            }
        }

        /// <summary>
        /// Dancing pairs keyed by dance-floor position. Filled by dance-team and change-area
        /// pushes, and cleared by ClearDanceBall.
        /// </summary>
        Dictionary<byte, DancePartyDanceTeam> danceBallDancerAreaDir = new Dictionary<byte, DancePartyDanceTeam>();
        public Dictionary<byte, DancePartyDanceTeam> DanceBallDancerAreaDir
        {
            get { return danceBallDancerAreaDir; }
        }

        /// <summary>
        /// 检查某个玩家是否在队伍中
        /// </summary>
        /// <param name="roleId"></param>
        /// <returns></returns>
        public bool CheckPlayerIsInTeam(uint roleId)
        {
            // Searches the position map of active dancers, not m_listTeam, so a team that is
            // listed but not placed at a position is not found here.
            foreach (KeyValuePair<byte, DancePartyDanceTeam> pair in danceBallDancerAreaDir)
            {
                if (pair.Value.m_mapPlayer.ContainsKey(roleId))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Dance-team pushes held while the ball room is missing or still loading;
        /// ReNotifyDanceTeam drains it.
        /// </summary>
        List<GameMsg_S2C_DanceParty_NotifyDanceTeam> tempTeamDanceTeamMsg = new List<GameMsg_S2C_DanceParty_NotifyDanceTeam>();
        public List<GameMsg_S2C_DanceParty_NotifyDanceTeam> TempTeamDanceTeamMsg
        {
            get { return tempTeamDanceTeamMsg; }
            set { tempTeamDanceTeamMsg = value; }
        }

        /// <summary>
        /// Applies the held dance-team pushes in arrival order, once the room is ready.
        /// </summary>
        public void ReNotifyDanceTeam()
        {
            if (tempTeamDanceTeamMsg.Count > 0)
            {
                for (int i = 0; i < tempTeamDanceTeamMsg.Count; i++)
                {
                    DancePartyNotifyDanceTeam(tempTeamDanceTeamMsg[i]);
                }
                // The buffer is cleared after the replay so each held message is applied only
                // once.
                tempTeamDanceTeamMsg.Clear();
            }
        }

        /// <summary>
        /// Moves a dancer's entry from oldID to newID in every placed team that holds oldID. The
        /// player object itself is kept unchanged.
        /// </summary>
        public void ChangeUnderLinePlayerID(uint oldID, uint newID) 
        {
            foreach (KeyValuePair<byte, DancePartyDanceTeam> pair in danceBallDancerAreaDir)
            {
                if (pair.Value.m_mapPlayer.ContainsKey(oldID))
                {
                    DancePartyDancePlayer player = pair.Value.m_mapPlayer[oldID];
                    // Any entry already under newID is overwritten before the old key is removed.
                    pair.Value.m_mapPlayer[newID] = player;
                    pair.Value.m_mapPlayer.Remove (oldID);
                }
            }
        }

        /// <summary>
        /// True only when records exist for the music and for that star level. This guards the
        /// indexers in GetMusicRecord.
        /// </summary>
        private bool Contains(uint musicId, byte starLevel)
        {
            return musicRecord != null && musicRecord.ContainsKey(musicId) && musicRecord[musicId].dicInfo.ContainsKey(starLevel);
        }

        public DancePartyMusicRecord GetMusicRecord(uint musicId, byte starLevel)
        {
            if (Contains(musicId, starLevel))
            {
                return musicRecord[musicId].dicInfo[starLevel];
            }
            return null;
        }

        /// <summary>
        /// Counts records whose star level equals starLevel across all music. Since inner keys are
        /// each record's own star level, this is the number of songs with a record at that level.
        /// For example, records (5,1), (5,2), (7,1) give 2 for level 1. Returns 0 while musicRecord
        /// is null.
        /// </summary>
        public int GetRecordDiffCount(byte starLevel)
        {
            if (musicRecord != null)
            {
                int count = 0;
                foreach (var item in musicRecord)
                {
                    foreach (var info in item.Value.dicInfo)
                    {
                        if (info.Value.m_nStarLevel == starLevel)
                        {
                            count++;
                        }
                    }
                }
                return count;
            }
            return 0;
        }

        /// <summary>
        /// Merges each record in list order. Later entries for the same music and star level
        /// replace earlier ones.
        /// </summary>
        public void AddMusicRecordData(List<DancePartyMusicRecord> records)
        {
            for (int i = 0, count = records.Count; i < count; i++)
            {
                AddMusicRecordData(records[i]);
            }
        }

        /// <summary>
        /// Creates the outer map on first use, then either adds a new song entry holding this
        /// record or inserts or replaces the record under its star level in the existing entry.
        /// </summary>
        public void AddMusicRecordData(DancePartyMusicRecord record)
        {
            if (musicRecord == null)
            {
                musicRecord = new Dictionary<uint, DancePartyMusicRecordData>();
            }
            uint musicId = record.m_nMusicID;
            Dictionary<byte, DancePartyMusicRecord> info;
            DancePartyMusicRecordData data;
            if (!musicRecord.ContainsKey(musicId))
            {
                info = new Dictionary<byte, DancePartyMusicRecord>() {{record.m_nStarLevel, record}};
                data = new DancePartyMusicRecordData() { dicInfo = info };
                musicRecord.Add(musicId, data);
            }
            else
            {
                DancePartyMusicRecordData temp = musicRecord[musicId];
                if (temp.dicInfo.ContainsKey(record.m_nStarLevel))
                {
                    temp.dicInfo[record.m_nStarLevel] = record;
                }
                else 
                {
                    temp.dicInfo.Add(record.m_nStarLevel, record);
                }
            }
        }

        /// <summary>
        /// Asks the server for status at most once per calendar day. On a later call the same day
        /// it reuses the cached schedule, recomputes the windows, still requests info and records,
        /// and broadcasts the status event the same way a fresh response does.
        /// </summary>
        public void SendMsgStatus()//进入界面主动请求数据
        {
            bool isNeedAskServer = true;
            if (m_PreSendTime > 0)
            {
                DateTime dtLast = CommonFunc.ConvertIntDateTime(m_PreSendTime);
                DateTime dtNow = ClientPlayer.Singleton.CurDtServerTime;
                // Example: a last request on day 100 and a current day of 100 in the same year
                // skips the server. Day 101, or a new year, sends the request again.
                if (dtNow.Year == dtLast.Year && dtNow.DayOfYear <= dtLast.DayOfYear)
                {
                    isNeedAskServer = false;
                }
            }
            if (isNeedAskServer)
            {
                GameMsg_C2S_DanceParty_Status packet = new GameMsg_C2S_DanceParty_Status();
                ClientHandle.SendMsgDancePartyStatus(packet);
                UIMessageMgr.ShowMsgWait();
            }
            else
            {
                // Same follow-up sequence as RegDancePartyStatus, so UI listeners cannot tell a
                // cached status from a fresh one.
                RefreshStatus();
                SendMsgInfo();
                SendMsgDancePartyRecord();
                Messenger.Broadcast(str_CallDancePartyStatusRes);
            }
        }

        /// <summary>
        /// Status response. On code 0 it caches the send time, title and windows, then runs the
        /// same refresh, info, record and broadcast chain as the cached path. Nonzero codes only
        /// hide the wait indicator.
        /// </summary>
        private void RegDancePartyStatus(GameMsg_S2C_DanceParty_StatusRes msg)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (msg.m_nMsgCode == 0)
            {
                m_PreSendTime = ClientPlayer.Singleton.SavedServerTime;
                m_strTitle = msg.m_strTitle;
                m_mapTime = msg.m_mapTime;
                RefreshStatus();
                SendMsgInfo();
                SendMsgDancePartyRecord();
                Messenger.Broadcast(str_CallDancePartyStatusRes);
            }
        }

        /// <summary>
        /// Recomputes m_curOpenTime and m_nextOpenTime from m_mapTime at the saved server time. It
        /// does nothing while no schedule has been received.
        /// </summary>
        public void RefreshStatus()
        {
            if (m_mapTime != null)
            {
                int now = ClientPlayer.Singleton.SavedServerTime;
                m_curOpenTime = 0;
                m_nextOpenTime = 0;
                foreach (KeyValuePair<uint, uint> pair in m_mapTime)
                {
                    // Example: windows {1000:2000, 3000:4000}. At now=1500 this picks 1000; at
                    // 2500 none matches, so it stays 0.
                    if (now >= pair.Key && now < pair.Value)
                    {
                        m_curOpenTime = pair.Key;
                    }
                }
                // The last pair in enumeration order decides whether any start is still ahead. At
                // now=3500 with the example windows, 3000 is not ahead, so m_nextOpenTime stays 0.
                KeyValuePair<uint, uint> first = m_mapTime.LastOrDefault();
                if (now < first.Key)
                {
                    // Takes the first key in enumeration order that is later than now. For
                    // now=1500 or 2500 in the example this is 3000.
                    foreach (KeyValuePair<uint, uint> pair in m_mapTime)
                    {
                        if (now < pair.Key)
                        {
                            m_nextOpenTime = pair.Key;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Requests party info. OnInfoRes stores it in m_party, which later callbacks update in
        /// place.
        /// </summary>
        public void SendMsgInfo()
        {
            GameMsg_C2S_DanceParty_Info packet = new GameMsg_C2S_DanceParty_Info();
            ClientHandle.SendMsgDancePartyInfo(packet, OnInfoRes);
            UIMessageMgr.ShowMsgWait();
        }

        /// <summary>
        /// On success it replaces m_party and broadcasts the full response. On failure the numeric
        /// code is used as a localization key for the error box.
        /// </summary>
        private void OnInfoRes(GameMsg_S2C_DanceParty_InfoRes msg)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (msg.m_nMsgCode == 0)
            {
                m_party = msg.m_party;
                Messenger<GameMsg_S2C_DanceParty_InfoRes>.Broadcast(str_CallDancePartyInfoRes, msg);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null);
            }
        }

        public void SendMsgEnterWait()
        {
            GameMsg_C2S_DanceParty_EnterWait packet = new GameMsg_C2S_DanceParty_EnterWait();
            ClientHandle.SendMsgDancePartyEnterWait(packet, OnEnterWaitRes);
            UIMessageMgr.ShowMsgWait();
        }

        /// <summary>
        /// Wait-room entry only broadcasts on success. Joining the team itself happens when the
        /// team-info push arrives.
        /// </summary>
        private void OnEnterWaitRes(GameMsg_S2C_DanceParty_EnterWaitRes msg)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (msg.m_nMsgCode == 0)
            {
                Messenger<GameMsg_S2C_DanceParty_EnterWaitRes>.Broadcast(str_CallDancePartyEnterWaitRes, msg);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null);
            }
        }

        public void SendMsgQuitWait()
        {
            GameMsg_C2S_DanceParty_QuitWait packet = new GameMsg_C2S_DanceParty_QuitWait();
            ClientHandle.SendMsgDancePartyQuitWait(packet, OnQuitWaitRes);
            UIMessageMgr.ShowMsgWait();
        }

        /// <summary>
        /// Clearing m_team on success lets the next team-info push enter the wait room again.
        /// </summary>
        private void OnQuitWaitRes(GameMsg_S2C_DanceParty_QuitWaitRes msg)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (msg.m_nMsgCode == 0)
            {
                m_team = null;
                Messenger<GameMsg_S2C_DanceParty_QuitWaitRes>.Broadcast(str_CallDancePartyQuitWaitRes, msg);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null);
            }
        }

        /// <summary>
        /// The party type is sent as a byte in m_nType.
        /// </summary>
        public void SendMsgTeamInviteList(EDancePartyType partyType)
        {
            GameMsg_C2S_DanceParty_TeamInviteList packet = new GameMsg_C2S_DanceParty_TeamInviteList();
            packet.m_nType = (byte)partyType;
            ClientHandle.SendMsgDancePartyTeamInviteList(packet, OnTeamInviteListRes);
            UIMessageMgr.ShowMsgWait();
        }

        private void OnTeamInviteListRes(GameMsg_S2C_DanceParty_TeamInviteListRes msg)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (msg.m_nMsgCode == 0)
            {
                Messenger<GameMsg_S2C_DanceParty_TeamInviteListRes>.Broadcast(str_CallDancePartyTeamInviteListRes, msg);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null);
            }
        }

        public void SendMsgTeamInvite(List<uint> listInvitees)
        {
            GameMsg_C2S_DanceParty_TeamInvite packet = new GameMsg_C2S_DanceParty_TeamInvite();
            packet.m_listInvitees = listInvitees;
            ClientHandle.SendMsgDancePartyTeamInvite(packet, OnTeamInviteRes);
            UIMessageMgr.ShowMsgWait();
        }

        /// <summary>
        /// On success it broadcasts a literal event name rather than one of the constants above, so
        /// listeners must use that exact string.
        /// </summary>
        private void OnTeamInviteRes(GameMsg_S2C_DanceParty_TeamInviteRes msg)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (msg.m_nMsgCode == 0)
            {
                Messenger.Broadcast("RefreshInvitePlayersTimeCountDown");
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null);
            }
        }

        /// <summary>
        /// Team invites carry no room, so 0 is passed as the room ID.
        /// </summary>
        private void RegDancePartyNotifyTeamInvite(GameMsg_S2C_DanceParty_NotifyTeamInvite msg)
        {
            NotifyInvite(0, msg.m_nInviteID, msg.m_strInviteName, msg.m_nLine);
        }

        /// <summary>
        /// Shows an invitation window unless a dance is in progress, the novice guide is running,
        /// the local setting refuses invitations, or the inviter is blacklisted. In each of those
        /// cases the push is dropped.
        /// </summary>
        void NotifyInvite(uint roomId, uint inviteID, string inviteName, int line)
        {
            if (Common.AppInterface.DanceModule.DanceLogic != null)
            {
                return;
            }
            if (NoviceGuide.IsRunning)
            {
                return;
            }
            if (ClientSetting.Singleton.GetAcceptInvitation())
            {
                if (ClientFriend.Singleton.IsInBlackList(inviteID))
                {
                    return;
                }
                List<InviterInfo> inviterInfo = new List<InviterInfo>();
                InviterInfo info = new InviterInfo();
                info.m_nRoleId = inviteID;
                info.m_strName = inviteName;
                inviterInfo.Add(info);
                // The window receives the inviter as host and as the only entry in the inviter
                // list, and the server line in m_nExtend.
                UI_DanceBall_InviterWnd.CreateWnd(new RoomInviterInfo 
                {
                    m_nRoomId = roomId, 
                    m_nHostRoleID = inviteID, 
                    m_nRoomType = 9,
                    m_listInfo = inviterInfo,
                    m_nExtend = (uint)line
                });
            }
            else
            {
                Debug.Log("not accept invitation!");
            }
        }

        public void SendMsgAcceptTeamInvite(uint inviteID)
        {
            GameMsg_C2S_DanceParty_AcceptTeamInvite packet = new GameMsg_C2S_DanceParty_AcceptTeamInvite();
            packet.m_nInviteID = inviteID;
            ClientHandle.SendMsgDancePartyAcceptTeamInvite(packet, OnAcceptTeamInviteRes);
            UIMessageMgr.ShowMsgWait();
        }

        /// <summary>
        /// A successful accept broadcasts the literal event with false. OnLobbyInviteRes broadcasts
        /// the same event.
        /// </summary>
        private void OnAcceptTeamInviteRes(GameMsg_S2C_DanceParty_AcceptTeamInviteRes msg)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (msg.m_nMsgCode == 0)
            {
                Messenger<bool>.Broadcast("Str_AcceptTeamInviteRes", false);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null);
            }
        }

        /// <summary>
        /// The first team-info push after m_team was null marks the player as in a room and enters
        /// the wait room. Later pushes only update m_team and broadcast the message.
        /// </summary>
        private void RegDancePartyNotifyTeamInfo(GameMsg_S2C_DanceParty_NotifyTeamInfo msg)
        {
            bool isUpdate = false;
            if (m_team == null)
            {
                isUpdate = true;
            }
            m_team = msg.m_team;
            
            if (isUpdate)
            {
                // isInRoom is set before EnterRoom, so code that runs during entry already sees
                // the flag.
                ClientRoom.Singleton.CurrRoomInfo.isInRoom = true;
                RoomParam param = new RoomParam ();
                Common.AppInterface.RoomModule.EnterRoom(eRoomModel.DanceBallWaitRoom, param);
            }
            else
            {
                Messenger<GameMsg_S2C_DanceParty_NotifyTeamInfo>.Broadcast(str_CallDancePartyNotifyTeamInfo, msg);
            }
        }

        public void SendMsgTeamReady(bool ready)
        {
            GameMsg_C2S_DanceParty_TeamReady packet = new GameMsg_C2S_DanceParty_TeamReady();
            packet.m_bReady = ready;
            ClientHandle.SendMsgDancePartyTeamReady(packet, OnTeamReadyRes);
            UIMessageMgr.ShowMsgWait();
        }

        private void OnTeamReadyRes(GameMsg_S2C_DanceParty_TeamReadyRes msg)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (msg.m_nMsgCode == 0)
            {
                Messenger<GameMsg_S2C_DanceParty_TeamReadyRes>.Broadcast(str_CallDancePartyTeamReadyRes, msg);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null);
            }
        }

        public void SendMsgTeamLobby()
        {
            GameMsg_C2S_DanceParty_TeamLobby packet = new GameMsg_C2S_DanceParty_TeamLobby();
            ClientHandle.SendMsgDancePartyTeamLobby(packet, OnTeamLobbyRes);
            UIMessageMgr.ShowMsgWait();
        }

        /// <summary>
        /// A successful lobby move is followed by a quit-wait request, whose response clears
        /// m_team.
        /// </summary>
        private void OnTeamLobbyRes(GameMsg_S2C_DanceParty_TeamLobbyRes msg)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (msg.m_nMsgCode == 0)
            {
                SendMsgQuitWait();
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null);
            }
        }

        public void SendMsgLobbyInvite(List<uint> listInvitees)
        {
            GameMsg_C2S_DanceParty_LobbyInvite packet = new GameMsg_C2S_DanceParty_LobbyInvite();
            packet.m_listInvitees = listInvitees;
            ClientHandle.SendMsgDancePartyLobbyInvite(packet, OnLobbyInviteRes);
            UIMessageMgr.ShowMsgWait();
        }

        private void OnLobbyInviteRes(GameMsg_S2C_DanceParty_LobbyInviteRes msg)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (msg.m_nMsgCode == 0)
            {
                Messenger<bool>.Broadcast("Str_AcceptTeamInviteRes", false);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null);
            }
        }

        /// <summary>
        /// Lobby invites pass the room ID from the push; team invites pass 0 instead.
        /// </summary>
        private void RegDancePartyNotifyLobbyInvite(GameMsg_S2C_DanceParty_NotifyLobbyInvite msg)
        {
            NotifyInvite(msg.m_nRoomID, msg.m_nInviteID, msg.m_strInviteName, msg.m_nLine);
        }

        /// <summary>
        /// Sends a dance invite, a cancel, or an NPC invite. It does nothing when CanInviteDance
        /// refuses, and shows a tip instead while the local player is using an animation card.
        /// </summary>
        public void SendMsgDanceInvite(uint roleID, bool isNpc, bool isCancel)
        {
            if (CanInviteDance())
            {
                if (ClientRoom.Singleton.CurrRoomInfo.IsUseAnimCard(ClientPlayer.Singleton.RoleInfo.RoleID))
                {
                    UIMessageMgr.ShowMessageTipsById(Localization.Get("请您先解除当前交互"));
                    return;
                }
                // isInvite is raised before sending and is corrected by OnDanceInviteRes on either
                // outcome.
                isInvite = true;
                GameMsg_C2S_DanceParty_DanceInvite packet = new GameMsg_C2S_DanceParty_DanceInvite();
                packet.m_nOtherID = roleID;
                packet.m_bNpc = isNpc;
                packet.m_bCancel = isCancel;
                ClientHandle.SendMsgDancePartyDanceInvite(packet, OnDanceInviteRes);
                UIMessageMgr.ShowMsgWait();
            }
        }

        /// <summary>
        /// On success it records who was invited and whether that was an NPC, then broadcasts. On
        /// failure it clears isInvite and shows the error.
        /// </summary>
        private void OnDanceInviteRes(GameMsg_S2C_DanceParty_DanceInviteRes msg)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (msg.m_nMsgCode == 0)
            {
                invitedDanceId = msg.m_nOtherID;
                isInviteDanceNpc = msg.m_bNpc;
                // Example: an accepted player invite gives true; a cancel or an NPC invite gives
                // false.
                isInvite = !msg.m_bCancel && !msg.m_bNpc;
                                
                Messenger<GameMsg_S2C_DanceParty_DanceInviteRes>.Broadcast(str_CallDancePartyDanceInviteRes, msg);
            }
            else
            {
                isInvite = false;
                // This one code is shown as a transient tip and returns early; every other failure
                // code opens a message box.
                if (msg.m_nMsgCode == 7956)
                {
                    UIMessageMgr.ShowMessageTipsById(Localization.Get(msg.m_nMsgCode.ToString()));
                    return;
                }
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null);
            }
        }

        /// <summary>
        /// Refuses once the remaining ball time drops below the countdown in the first constant
        /// row. For example, a countdown of 30 with 20 left shows the tip and returns false.
        /// </summary>
        private bool CanInviteDance()
        {
            if (leftDanceBallTime < Config_t_ball_constant.Singleton.Array[0].f_BallEndCountdown)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("舞会即将结束，您无法邀请他人共舞"));
                return false;
            }

            return true;
        }

        private void RegDancePartyNotifyDanceInvite(GameMsg_S2C_DanceParty_NotifyDanceInvite msg)
        {
            Messenger<GameMsg_S2C_DanceParty_NotifyDanceInvite>.Broadcast(str_CallDancePartyNotifyDanceInvite, msg);
        }

        /// <summary>
        /// Declining is always sent; accepting goes through the same end-of-ball check as sending
        /// an invite.
        /// </summary>
        public void SendMsgReplyDanceInvite(uint roleID, bool agree)
        {
            if (agree && !CanInviteDance())
            {
                return;
            }
            GameMsg_C2S_DanceParty_ReplyDanceInvite packet = new GameMsg_C2S_DanceParty_ReplyDanceInvite();
            packet.m_nInviteID = roleID;
            packet.m_bAgree = agree;
            ClientHandle.SendMsgDancePartyReplyDanceInvite(packet, OnReplyDanceInviteRes);
            UIMessageMgr.ShowMsgWait();
        }

        /// <summary>
        /// On success it keeps the inviter's star-level filter for music selection;
        /// OnSelectMusicRes clears it.
        /// </summary>
        private void OnReplyDanceInviteRes(GameMsg_S2C_DanceParty_ReplyDanceInviteRes msg)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (msg.m_nMsgCode == 0)
            {
                m_mapInviteStarLevel = msg.m_mapInviteStarLevel;
                Messenger<GameMsg_S2C_DanceParty_ReplyDanceInviteRes>.Broadcast(str_CallDancePartyReplyDanceInviteRes, msg);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null);
            }
        }

        /// <summary>
        /// Push telling the inviter the answer. isInvite follows the answer, and acceptance
        /// immediately requests entry into the dance area.
        /// </summary>
        private void RegDancePartyNotifyReplyDanceInvite(GameMsg_S2C_DanceParty_NotifyReplyDanceInvite msg)
        {
            isInvite = msg.m_bAgree;
            Messenger<GameMsg_S2C_DanceParty_NotifyReplyDanceInvite>.Broadcast(str_CallDancePartyNotifyReplyDanceInvite, msg);
            if (msg.m_bAgree)
            {
                SendMsgChangeArea(true);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("对方拒绝了您的共舞邀请"));
            }
        }

        /// <summary>
        /// Requests moving into the dance area (true) or out of it (false). The resulting placement
        /// arrives through the change-area push.
        /// </summary>
        public void SendMsgChangeArea(bool enterDance)
        {
            GameMsg_C2S_DanceParty_ChangeArea packet = new GameMsg_C2S_DanceParty_ChangeArea();
            packet.m_bEnterDance = enterDance;
            ClientHandle.SendMsgDancePartyChangeArea(packet, OnChangeAreaRes);
            UIMessageMgr.ShowMsgWait();
        }

        private void OnChangeAreaRes(GameMsg_S2C_DanceParty_ChangeAreaRes msg)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (msg.m_nMsgCode == 0)
            {
                Messenger<GameMsg_S2C_DanceParty_ChangeAreaRes>.Broadcast(str_CallDancePartyChangeAreaRes, msg);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null);
            }
        }

        /// <summary>
        /// Keeps the position map in step with area changes and always broadcasts the raw push
        /// afterwards.
        /// </summary>
        private void RegDancePartyNotifyChangeArea(GameMsg_S2C_DanceParty_NotifyChangeArea msg)
        {
            if (msg.m_bEnterDance)
            {
                // When a position is already occupied, the existing team is kept and the incoming
                // one is ignored.
                if (!danceBallDancerAreaDir.ContainsKey(msg.m_nPos))
                {
                    danceBallDancerAreaDir.Add(msg.m_nPos, msg.m_team);
                }
            }
            else
            {
                if (msg.m_nRoleIDs == 0)//弄空方位里面的退出队伍
                {
                    // With no role given, the teams at that position are removed from m_listTeam
                    // so that GetDanceTeam no longer finds them.
                    if (m_listTeam != null) 
                    {
                        m_listTeam.RemoveAll(x => { return x.m_nPos == msg.m_nPos; });
                    }
                }

                if (danceBallDancerAreaDir.ContainsKey (msg.m_nPos)) 
                {
                    DancePartyDanceTeam dancingTeam = danceBallDancerAreaDir[msg.m_nPos];
                    // A nonzero role ID means one dancer left but the pair stays at the position.
                    if (msg.m_nRoleIDs > 0)
                    {
                        // Key 0 holds an NPC partner, so the room's role change is only applied to
                        // pairs without an NPC.
                        if (!dancingTeam.m_mapPlayer.ContainsKey(0))
                        {
                            DanceBallRoom ball = Common.AppInterface.RoomModule.GetRoom() as DanceBallRoom;
                            if (ball != null)
                            {
                                ball.ChangeUnderLineRoleID(msg.m_nRoleIDs);
                            }
                        }
                    }
                    else 
                    {
                        // An emptied position is removed from the map.
                        danceBallDancerAreaDir.Remove(msg.m_nPos);
                    }
                    // dancingTeam was read before any removal, so listeners still get the team
                    // that occupied the position.
                    Messenger<uint, DancePartyDanceTeam, PlayerPostion>.Broadcast(str_CallDancePartyNotifyMoveToRunArea, msg.m_nRoleIDs, dancingTeam, msg.m_position);
                }
            }
            Messenger<GameMsg_S2C_DanceParty_NotifyChangeArea>.Broadcast(str_CallDancePartyNotifyChangeArea, msg);
        }

        /// <summary>
        /// Converts the star rating into a SongLevel through the music config and sends it as a
        /// byte.
        /// </summary>
        public void SendMsgReplySelectMusic(uint musicId, byte star)
        {
            SongLevel level = Config_t_music.Singleton.GetMusicLevel(musicId, star);
            GameMsg_C2S_DanceParty_SelectMusic packet = new GameMsg_C2S_DanceParty_SelectMusic();
            packet.m_nMusicID = musicId;
            packet.m_nLevel = (byte)level;
            ClientHandle.SendMsgDancePartySelectMusic(packet, OnSelectMusicRes);
            UIMessageMgr.ShowMsgWait();
        }

        /// <summary>
        /// On success it uses up one free selection, clears the invite filter and broadcasts.
        /// </summary>
        private void OnSelectMusicRes(GameMsg_S2C_DanceParty_SelectMusicRes msg)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (msg.m_nMsgCode == 0)
            {
                // A timed-out selection does not use a free selection, and the counter stops at 0.
                // For example, 1 drops to 0, and 0 stays 0.
                if (!msg.m_bTimeOut && m_party.m_nFreeNum > 0)
                {
                    m_party.m_nFreeNum--;
                }
                m_mapInviteStarLevel = null;
                Messenger<GameMsg_S2C_DanceParty_SelectMusicRes>.Broadcast(str_CallDancePartySelectMusicRes, msg);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null);
            }
        }

        /// <summary>
        /// Applies a dance-team push only once the ball room exists and has finished loading.
        /// Before that the push is held for ReNotifyDanceTeam, and a message already held is not
        /// added twice.
        /// </summary>
        private void RegDancePartyNotifyDanceTeam(GameMsg_S2C_DanceParty_NotifyDanceTeam msg)
        {
            DanceBallRoom ballRoom = Common.AppInterface.RoomModule.GetRoom() as DanceBallRoom;
            if (ballRoom == null || !ballRoom.IsAllComplete)//room不存在或未全部完成则都先加入等待
            {
                if (!tempTeamDanceTeamMsg.Contains(msg))
                {
                    tempTeamDanceTeamMsg.Add(msg);
                }
                return;
            }
            DancePartyNotifyDanceTeam(msg);
        }

        /// <summary>
        /// Merges new teams, fills single dancers with an NPC partner, places every team at its
        /// position, and, when the local player is in a team, prepares ClientRoom to start the
        /// dance.
        /// </summary>
        private void DancePartyNotifyDanceTeam(GameMsg_S2C_DanceParty_NotifyDanceTeam msg)
        {
            // The first batch becomes m_listTeam directly; later batches are appended to it.
            if (m_listTeam == null || m_listTeam.Count == 0)
            {
                m_listTeam = msg.m_listTeam;
            }
            else
            {
                m_listTeam.AddRange(msg.m_listTeam);
            }

            List<byte> listPosition = new List<byte>();
            for (int i = 0; i < msg.m_listTeam.Count; i++)
            {
                DancePartyDanceTeam teamInfo = msg.m_listTeam[i];
                // A team with one player gets an NPC partner, so every placed team holds two
                // entries.
                if (teamInfo.m_mapPlayer.Count < 2)
                {
                    uint firstRoleId = teamInfo.m_mapPlayer.Keys.ToList()[0];
                    uint npcID = 0;
                    DanceBallRoom danceBall = Common.AppInterface.RoomModule.GetRoom() as DanceBallRoom;
                    RoomPlayer rpleayer = danceBall.GetRoomPlayer(firstRoleId);
                    // The NPC takes the opposite sex of the single player.
                    Sex_Type sexNpc = rpleayer.roomPlayer.sextype == Sex_Type.Boy ? Sex_Type.Girl : Sex_Type.Boy;
                    // Uses the first world NPC of that sex in the room's stage. When none is
                    // configured, npcID stays 0.
                    Item_t_world_npc val = Config_t_world_npc.Singleton.GetWorldNpcListByScene(danceBall.RoomParam.m_StageID).FirstOrDefault(x => x.f_NpcSex == (byte)sexNpc);
                    if (val != null)
                    {
                        npcID = val.f_NpcID;
                    }
                    DancePartyDancePlayer player = new DancePartyDancePlayer();
                    player.m_bLeader = false;
                    player.m_bNpc = true;
                    player.m_nRoleID = npcID;
                    // The NPC is always stored under key 0. Change-area handling and GetDanceTeam
                    // rely on this key.
                    teamInfo.m_mapPlayer[0] = player;
                    Debug.Log(string.Format("only one player,so create a diff sex npc.playerId:{0}  npcID:{1}", firstRoleId, npcID));
                }
                // Only positions not already occupied are reported to listeners as new dancers.
                if (!danceBallDancerAreaDir.ContainsKey(teamInfo.m_nPos))
                {
                    listPosition.Add(teamInfo.m_nPos);
                }
                // The incoming team always replaces whatever was stored at its position.
                danceBallDancerAreaDir[teamInfo.m_nPos] = teamInfo;
                // A nonzero start time means the pair has already started, so listeners are told
                // to begin the dance at that position.
                if (teamInfo.m_nStartTime > 0)
                {
                    Messenger<byte>.Broadcast(Str_BeginDanceBall, teamInfo.m_nPos);
                }
            }
            Messenger<List<byte>>.Broadcast(str_CallDancePartyNotifyMoveToDance, listPosition);

            DancePartyDanceTeam self = GetMyDanceTeam();
            if (self != null)
            {
                selfDanceTeam = self;
                ClientRoom.Singleton.CurrRoomInfo.chooseSongId = self.m_nMusicID;
                ClientRoom.Singleton.CurrRoomInfo.chooseGameLevel = (SongLevel)self.m_nLevel;
                ClientRoom.Singleton.CurrRoomInfo.chooseGameMode = eDanceGameMode.DanceBall;
                // The full-progress report is sent before the wait-to-start message, in that
                // order.
                ClientRoom.Singleton.SendMsgDancePreparingProgress(100);
                ClientRoom.Singleton.SendMsgWaitToStart();
            }
        }

        /// <summary>
        /// Forwards the end-of-dance results to listeners on ClientRoom's shared event.
        /// </summary>
        private void NotifyEndDancing(GameMsg_S2C_EndDancing msg)
        {
            Messenger<List<DancingResult>>.Broadcast(ClientRoom.str_NotifyEndDancing, msg.m_listResult);
        }

        public void SendMsgGiftReward(List<uint> giftID)
        {
            GameMsg_C2S_DanceParty_GiftReward packet = new GameMsg_C2S_DanceParty_GiftReward();
            packet.m_nGiftIDs = giftID;
            ClientHandle.SendMsgDancePartyGiftReward(packet, OnGiftRewardRes);
            UIMessageMgr.ShowMsgWait();
        }

        private void OnGiftRewardRes(GameMsg_S2C_DanceParty_GiftRewardRes msg)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (msg.m_nMsgCode == 0)
            {
                // Claimed gift IDs are appended to the cached party info, and the rewards window
                // opens before the broadcast.
                m_party.m_nGiftIDs.AddRange(msg.m_nGiftIDs);
                UI_ItemRewardWnd.Create(msg.m_listReward);
                Messenger<GameMsg_S2C_DanceParty_GiftRewardRes>.Broadcast(str_CallDancePartyGiftRewardRes, msg);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null);
            }
        }

        /// <summary>
        /// Rank query by type, page size and page.
        /// </summary>
        public void SendMsgPartyRank(uint type, byte count, ushort page)
        {
            GameMsg_C2S_DanceParty_Rank packet = new GameMsg_C2S_DanceParty_Rank();
            packet.m_nType = type;
            packet.m_nCount = count;
            packet.m_nPage = page;
            ClientHandle.SendMsgDancePartyRank(packet, OnEndRankRes);
            UIMessageMgr.ShowMsgWait();
        }

        /// <summary>
        /// Sent with an empty callback, so no wait indicator is shown and the response is ignored.
        /// </summary>
        public void SendMsgDancePartyNpcScore(GameMsg_C2S_DanceParty_NpcScore msg)
        {
            Common.AppInterface.ClientHandle.SendMsgDancePartyNpcScore(msg, x => { });
        }

        /// <summary>
        /// Broadcasts the rank response without checking its code; listeners must handle failures
        /// themselves.
        /// </summary>
        private void OnEndRankRes(GameMsg_S2C_DanceParty_RankRes msg)
        {
            UIMessageMgr.ShowMsgWait(false);
            Messenger<GameMsg_S2C_DanceParty_RankRes>.Broadcast(str_CallDancePartyRankRes, msg);
        }

        /// <summary>
        /// The wait indicator is shown before sending and hidden in OnRecordRes.
        /// </summary>
        public void SendMsgDancePartyRecord()
        {
            UIMessageMgr.ShowMsgWait();
            GameMsg_C2S_DanceParty_Record packet = new GameMsg_C2S_DanceParty_Record();
            ClientHandle.SendMsgDancePartyRecord(packet, OnRecordRes);
        }

        /// <summary>
        /// Merges the returned records into musicRecord without checking a result code, then hides
        /// the wait indicator.
        /// </summary>
        private void OnRecordRes(GameMsg_S2C_DanceParty_RecordRes msg)
        {

            AddMusicRecordData(msg.m_mapRecord);
            UIMessageMgr.ShowMsgWait(false);
        }

        /// <summary>
        /// Sent without a callback. The resulting states arrive through the power-state push.
        /// </summary>
        public void SendMsgDancePartyDancePowerChange()
        {
            GameMsg_C2S_DanceParty_DancePowerChange packet = new GameMsg_C2S_DanceParty_DancePowerChange();
            ClientHandle.SendMsgDancePartyDancePowerChange(packet);
        }

        /// <summary>
        /// Inserts or updates each role's state, creating the map on the first push.
        /// </summary>
        private void RegDancePartyInviteStateNotify(GameMsg_S2C_DanceParty_DancePowerState msg)
        {
            if (m_mapState == null)
            {
                m_mapState = new Dictionary<uint, bool>();
            }
            foreach (var info in msg.m_mapInviteState)
            {
                if (!m_mapState.ContainsKey(info.Key))
                {
                    m_mapState.Add(info.Key, info.Value);
                }
                else 
                {
                    m_mapState[info.Key] = info.Value;
                }
                LogManager.DebugLog(info.Key + "," + info.Value);
                // One event is broadcast per role entry, so listeners update each player
                // separately.
                Messenger<uint, bool>.Broadcast(str_UpdateOtherPlayerPowerEffect, info.Key,info.Value);
            }
        }
    }
}
