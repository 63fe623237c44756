/*
 * Holds the client's side of a casual PvP dance battle: the current team, the leader's chosen
 * match modes, per-robot judge levels and scores, and the final results. Public Send methods pass
 * requests to AppInterface.ClientHandle or PVPClientHandle, most of them showing a wait overlay.
 * The matching private Get handlers hide it, update the fields and broadcast a Messenger event
 * under one of the static string keys for the UI to react to. RegisterMessage must run before
 * server-pushed messages (invites, team updates, rewards, room dissolution, room entry, robot
 * score sync) reach their handlers. The flow is: create or enter a team, start matching, follow
 * team states, enter the room to receive robot judge data, exchange robot scores each round, then
 * assemble end results when the sync says the game is over. ClearData resets the per-team data
 * after leaving.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Common;
using JallaRa;
using JallaRa.Network.Utility;

namespace ClientData
{

    /// <summary>
    /// Every field lives on the one CSingleton instance, so values carry across screens until
    /// ClearData resets them.
    /// </summary>
    public class ClientCasualBattle : CSingleton<ClientCasualBattle>, IClentDataProcesser
    {
        public const string Str_TxCasualBattleFolderName = "CasualBattle/";
        /// <summary>
        /// Null whenever no team is held. It is replaced whole by a successful create or enter
        /// response and by every team notification.
        /// </summary>
        public PVPTeamInfo m_PvpTeamInfo;
        /// <summary>
        /// The last team state acted on by GetNotifyTeam. It lets state-entry work run once per
        /// change, and ClearData does not reset it.
        /// </summary>
        private EPVPState state;

        /// <summary>
        /// The match modes the leader has toggled on. They are saved per role in PlayerPrefs as
        /// comma-separated numbers.
        /// </summary>
        List<byte> selfMode = new List<byte>();
        /// <summary>
        /// Names of players who dropped out while the team was in the invite state. It stays null
        /// until GetNotifyTeam first builds it.
        /// </summary>
        List<string> leaveRole;
        /// <summary>
        /// Keyed by robot role ID. Each list is indexed by note or round: judge levels come from
        /// room entry and scores from SendMsgPVPSyncRobotScore.
        /// </summary>
        Dictionary<uint, List<PVPRobotScoreInfo>> m_RobotScoreInfo;
        /// <summary>
        /// Final per-role results, built only after a sync message carries the end flag.
        /// </summary>
        Dictionary<uint, DancingResult> m_EndScoreInfo;
        GameMsg_S2C_PVP_Reward m_Reward;
        /// <summary>
        /// Team ID taken from the enter-room response and passed to every PVP server call.
        /// </summary>
        public uint m_nTeamID;        
        /// <summary>
        /// Set by SetRobotNoteNum. The sync treats the game as ended once a node number plus one
        /// reaches it.
        /// </summary>
        int m_MaxNoteNum; 

        Dictionary<uint, RobotLoveHeart> m_RobotLoveHeart = null;
        /// <summary>
        /// Leader-side love-heart bookkeeping for one robot. m_SendRound is the last round sent and
        /// m_LastRound is the last round whose echo came back, while m_AddNum collects place values
        /// between echoes.
        /// </summary>
        class RobotLoveHeart
        {
            public ushort m_LoveHeart;
            public int m_LastRound;
            public int m_SendRound;
            public byte m_AddNum;
            /// <summary>
            /// True when the last sent round has been echoed back, or when nothing has been sent
            /// yet (both fields start at 0).
            /// </summary>
            public bool IsSameRound { get { return m_LastRound == m_SendRound; } }
        }

        /// <summary>
        /// Returns the live list, not a copy. It is null before any departure is seen and after
        /// ClearData.
        /// </summary>
        public List<string> GetLeaveRoles()
        {
            return leaveRole;
        }

        /// <summary>
        /// True whenever team info is held, whatever the team's state.
        /// </summary>
        public bool IsPvP()
        {
            return m_PvpTeamInfo != null;
        }

        /// <summary>
        /// A position in listPlayer; any position at or past Count gives null. A team must be held.
        /// </summary>
        public CasualBattlePlayerInfo GetRoleInfo(int index)
        {
            if (m_PvpTeamInfo.listPlayer.Count > index)
            {
                return m_PvpTeamInfo.listPlayer[index];
            }
            return null;


        }

        /// <summary>
        /// Linear search that returns the first player with a matching RoleID, or null if none
        /// matches.
        /// </summary>
        public CasualBattlePlayerInfo GetRoleInfo(uint roleId)
        {
            for (int i = 0, imax = m_PvpTeamInfo.listPlayer.Count; i < imax; ++i)
            {
                if (m_PvpTeamInfo.listPlayer[i].RoleID == roleId)
                {
                    return m_PvpTeamInfo.listPlayer[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Only the leader loads saved modes. Other members keep whatever selfMode already holds,
        /// which is empty after ClearData.
        /// </summary>
        public void InitMode()
        {
            if (m_PvpTeamInfo.selfIsLeader)
            {
                ReadMode();
            }

        }

        /// <summary>
        /// Toggles a mode and saves at once. With {1}, AddMode(3) gives {1,3} and saves "1,3";
        /// AddMode(1) after that gives {3} and saves "3".
        /// </summary>
        public void AddMode(byte mode)
        {
            if (!selfMode.Contains(mode))
            {
                selfMode.Add(mode);
            }
            else
            {
                selfMode.Remove(mode);
            }
            WriteMode();
        }

        public bool ContainsMode(byte mode)
        {
            return selfMode.Contains(mode);
        }

        public List<byte> GetModes()
        {
            return selfMode;
        }
         

        /// <summary>
        /// The key is the role ID plus "_CasualBattleMode", so each role on the device keeps its
        /// own set. An empty set writes an empty string, which ReadMode treats as nothing saved, so
        /// the next load comes back as {1}.
        /// </summary>
        void WriteMode()
        {
            StringBuilder sb = new StringBuilder("");
            uint roleid = ClientPlayer.Singleton.RoleInfo.RoleID;
            for (int i = 0; i < selfMode.Count; ++i)
            {
                string itemSplitFlag = ",";
                // A separator goes before every item except the first, so there is no leading or
                // trailing comma.
                if (i != 0)
                {
                    sb.Append(itemSplitFlag);
                }
                sb.Append(selfMode[i].ToString());
            }
            PlayerPrefs.SetString((new StringBuilder()).Append(roleid).Append("_").Append("CasualBattleMode").ToString(), sb.ToString());

        }

        void ReadMode()
        {
            uint roleid = ClientPlayer.Singleton.RoleInfo.RoleID;
            string readString = PlayerPrefs.GetString((new StringBuilder()).Append(roleid).Append("_").Append("CasualBattleMode").ToString());
            // With nothing saved, mode 1 is added as the default and parsing is skipped.
            if (string.IsNullOrEmpty(readString))
            {
                selfMode.Add(1);
                return;
            }
            // Clearing first makes the saved set replace the current one rather than add to it.
            selfMode.Clear();
            string[] mode = readString.Split(',');
            for (int i = 0, imax = mode.Length; i < imax; ++i)
            {
                selfMode.Add(byte.Parse(mode[i]));
            }

        }

        /// <summary>
        /// An index past the end clamps to the last entry: with 5 entries, index 7 returns entry 4.
        /// An unknown robot gives null.
        /// </summary>
        public PVPRobotScoreInfo GetRobotScoreLevel(uint uid, int index)
        {
            if (m_RobotScoreInfo.ContainsKey(uid))
            {
                int count = m_RobotScoreInfo[uid].Count ; 
                if (count <= index)
                {
                    return m_RobotScoreInfo[uid][count - 1];
                }
                return m_RobotScoreInfo[uid][index];
            }
            return null;
        }

        /// <summary>
        /// Also sets the end threshold used by the sync. Each robot list keeps only its first value
        /// entries: with 120 entries and value 100, the 20 entries from index 100 are removed.
        /// </summary>
        public void SetRobotNoteNum(int value)
        {
            m_MaxNoteNum = value; 
            foreach (var item in m_RobotScoreInfo)
            {
                int count = item.Value.Count;

                item.Value.RemoveRange(m_MaxNoteNum, count - m_MaxNoteNum); 
            }
        }


        /// <summary>
        /// Builds a result only for robots not yet in m_EndScoreInfo, so repeated calls never
        /// overwrite earlier results.
        /// </summary>
        void RefresEndScoreInfo()
        {
            if (m_EndScoreInfo == null)
            {
                m_EndScoreInfo = new Dictionary<uint, DancingResult>();
            }

            // One entry index is shared by every robot. It is picked from the first new robot
            // whose scan ends on a non-zero index.
            int index = 0;

            foreach (var item in m_RobotScoreInfo)
            {
                uint uid = item.Key;
                if (!m_EndScoreInfo.ContainsKey(uid))
                {
                    m_EndScoreInfo.Add(uid, new DancingResult());
                    // The scan covers the last 10 entries and keeps the highest one with a
                    // non-zero score. With 50 entries and non-zero scores up to 46, index becomes
                    // 46. If none qualify, index stays 0 and the next new robot scans again.
                    if (index == 0)
                    {
                        int count = item.Value.Count;
                        for (int i = count - 10, imax = count; i < imax; ++i)
                        {
                            if (item.Value[i].m_Score != 0)
                                index = i;
                        }
                    }

                    // Only judge counts and combo are copied here. Place, grade, mark and love
                    // hearts are added by GetSyncRobotScore right after this call.
                    PVPRobotScoreInfo score = item.Value[index];

                    DancingResult room = m_EndScoreInfo[uid];
                    room.m_nPerfect = score.m_Perfect;
                    room.m_nGreat = score.m_Great;
                    room.m_nCool = score.m_Cool;
                    room.m_nBad = score.m_Bad;
                    room.m_nMiss = score.m_Miss;
                    room.m_nMaxCombo = score.m_MaxCombo;
                    room.m_nRoleID = uid;
                }
            }
        }

        /// <summary>
        /// Hooks handlers only for pushed messages. Responses to requests arrive through the
        /// callbacks passed on each send.
        /// </summary>
        public void RegisterMessage()
        {
            Common.AppInterface.ClientHandle.RegPVPNotifyInvited(GetNotifyInvited);
            Common.AppInterface.ClientHandle.RegPVPNotifyTeam(GetNotifyTeam);
            Common.AppInterface.ClientHandle.RegMsgPVPReward(GetReward);
            Common.AppInterface.ClientHandle.RegMsgPVPDissRoomRes(GetDissRoom);
            Common.AppInterface.ClientHandle.RegMsgPVPEnterRoomRes(GetEnterRoomRes);
            Common.AppInterface.PVPClientHandle.RegPVPSyncRobotScore(GetSyncRobotScore);
        }

        public void RemoveMessage()
        {
            Common.AppInterface.ClientHandle.RemoveAllCasualBattleRegisterMsg();
            Common.AppInterface.PVPClientHandle.RemovePVPReg();
        }

        /// <summary>
        /// The wait overlay stays up until GetCreateTeam hides it.
        /// </summary>
        public void SendMsgPVPCreateTeam(EPVPType pvpType)
        {
            Common.AppInterface.ClientHandle.SendMsgPVPCreateTeam(pvpType, GetCreateTeam);
            UIMessageMgr.ShowMsgWait(true, "");
        }

        /// <summary>
        /// Code 0 means success and stores the team. The event is broadcast on failure too, so
        /// listeners must check m_nMsgCode.
        /// </summary>
        void GetCreateTeam(GameMsg_S2C_PVP_CreateTeamRes msg)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            if (msg.m_nMsgCode == 0)
            {
                m_PvpTeamInfo = msg.pvpTeamInfo;
            }
            Common.Messenger.Messenger<GameMsg_S2C_PVP_CreateTeamRes>.Broadcast(str_CallCreateTeamRes, msg);
        }


        /// <summary>
        /// Joins the team led by leaderId. GetEnterTeam stores the team only on code 0 and always
        /// broadcasts.
        /// </summary>
        public void SendMsgPVPEnterTeam(uint leaderId)
        {
            Common.AppInterface.ClientHandle.SendMsgPVPEnterTeam(leaderId, GetEnterTeam);
            UIMessageMgr.ShowMsgWait(true, "");
        }
        void GetEnterTeam(GameMsg_S2C_PVP_EnterTeamRes msg)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            if (msg.m_nMsgCode == 0)
            {
                m_PvpTeamInfo = msg.pvpTeamInfo;
            }
            Common.Messenger.Messenger<GameMsg_S2C_PVP_EnterTeamRes>.Broadcast(str_CallEnterTeamRes, msg);
        }


        /// <summary>
        /// Event keys that UI listeners subscribe with. Changing a value breaks any listener that
        /// used the old string.
        /// </summary>
        public static string str_CallCreateTeamRes = "CallCreateTeamRes";
        public static string str_CallEnterTeamRes = "CallEnterTeamRes";
        public static string str_CallLevelTeamRes = "CallLevelTeamRes";
        public static string str_CallInvitePlayerRes = "CallInvitePlayerRes";
        public static string str_CallStartMatchRes = "CallStartMatchRes";
        public static string str_CallCancelMatchRes = "CallCancelMatchRes";
        public static string str_CallMatchSucRes = "str_CallMatchSucRes";
        public static string str_CallSelectMusicRes = "CallSelectMusicRes";
        public static string str_CallEnterRoomRes = "CallEnterRoomRes";
        public static string str_UpdatePVPTeamInfo = "str_UpdatePVPTeamInfo";

        /// <summary>
        /// Broadcast with no argument. Listeners read the names through GetLeaveRoles.
        /// </summary>
        public static string str_CallLeaveTeamInfo = "CallLeavePVPTeamInfo";



        /// <summary>
        /// Sends the leave-team request and shows the wait overlay.
        /// </summary>
        public void SendMsgPVPLevelTeam()
        {
            Common.AppInterface.ClientHandle.SendMsgPVPLeaveTeam(GetLevelTeam);
            UIMessageMgr.ShowMsgWait(true, "");
        }
        /// <summary>
        /// On success ClearData runs before the broadcast, so listeners already see no team, no
        /// modes and no robot data.
        /// </summary>
        void GetLevelTeam(GameMsg_S2C_PVP_LeaveTeamRes msg)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            if (msg.m_nMsgCode == 0)
            {
                ClearData();
            }
            Common.Messenger.Messenger<GameMsg_S2C_PVP_LeaveTeamRes>.Broadcast(str_CallLevelTeamRes, msg);
        }

        public void SendMsgPVPGetInviteeList()
        {
            Common.AppInterface.ClientHandle.SendMsgPVPGetInviteeList(GetInviteeList);
            UIMessageMgr.ShowMsgWait(true, "");
        }
        /// <summary>
        /// Keeps players who are not blacklisted and whose level is at least the unlock level from
        /// Config_t_levellock entry 404. They are then sorted by level, highest first, because
        /// CompareTo is negated: levels 20, 35, 28 become 35, 28, 20.
        /// </summary>
        void GetInviteeList(GameMsg_S2C_PVP_GetInviteeListRes msg)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            List<PlayerInviteEnterRoom> roomlist = new List<PlayerInviteEnterRoom>();
            List<InviteeInfo> palyerList = msg.playerInfos;
            uint level = Config_t_levellock.Singleton.GetConfig(404).f_UnlockLevel;
            for (int i = 0; i < palyerList.Count; i++)
            {
                if (!CSingleton<ClientFriend>.Singleton.IsInBlackList(palyerList[i].m_nRoleID) && palyerList[i].m_nLev >= level)
                {
                    PlayerInviteEnterRoom roomdata = new PlayerInviteEnterRoom(palyerList[i]);
                    roomlist.Add(roomdata);
                }
            }
            roomlist.Sort((PlayerInviteEnterRoom a, PlayerInviteEnterRoom b) => { return -a.level.CompareTo(b.level); });
            Common.Messenger.Messenger<List<PlayerInviteEnterRoom>>.Broadcast("RefreshInviteePlayerList", roomlist);
        }

        public void SendMsgPVPInvitePlayer(List<uint> invitedIds)
        {
            Common.AppInterface.ClientHandle.SendPVPInvitePlayer(invitedIds, GetInvitePlayerRes);
            UIMessageMgr.ShowMsgWait(true, "");
        }
        /// <summary>
        /// Only hides the overlay and forwards the response. No state changes.
        /// </summary>
        void GetInvitePlayerRes(GameMsg_S2C_PVP_InvitePlayerRes msg)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            Common.Messenger.Messenger<GameMsg_S2C_PVP_InvitePlayerRes>.Broadcast(str_CallInvitePlayerRes, msg);
        }
             
        /// <summary>
        /// Shows the invite popup only when no novice guide is running, no dance is in progress,
        /// the player accepts invitations and the leader is not blacklisted. Otherwise the invite
        /// is dropped without notice.
        /// </summary>
        void GetNotifyInvited(JallaRa.GameMsg_S2C_PVP_NotifyInvited msg)
        {
            if (!NoviceGuide.IsRunning && AppInterface.DanceModule.DanceLogic == null && CSingleton<ClientSetting>.Singleton.GetAcceptInvitation() && !CSingleton<ClientFriend>.Singleton.IsInBlackList(msg.m_LeaderId))
            {
                RoomInviterInfo inviteInfo = new RoomInviterInfo();
                InviterInfo inviterinfo = new InviterInfo();
                inviterinfo.m_nRoleId = msg.m_LeaderId;
                inviterinfo.m_nSex = msg.m_Sex;
                inviteInfo.m_nRoomType = msg.m_Type;
                inviterinfo.m_strName = msg.m_Nick;
                // The popup data carries a single inviter entry: the team leader from the message.
                inviteInfo.m_listInfo.Add(inviterinfo);
                Modules.UI.UIManager.ShowUISync(Modules.UI.UIFlag.ui_casual_battle, Modules.UI.UIFlag.ui_casual_battle_invited, Modules.UI.UIFlag.none, false, inviteInfo);

            }
        }

        /// <summary>
        /// Compares the incoming team with the one held, then replaces it. It runs robot setup when
        /// the state changes and always broadcasts an update at the end. A team must already be
        /// held, because its state and player list are read first.
        /// </summary>
        void GetNotifyTeam(JallaRa.GameMsg_S2C_PVP_NotifyTeam msg)
        {
            Debug.Log(string.Format("GetNotifyTeam state={0},", msg.pvpTeamInfo.state));
            // Uses the held state, not the incoming one. A shrinking list in the invite state
            // counts as departures: 3 held and 2 incoming gives one leaver name. An incoming empty
            // list is skipped.
            if (m_PvpTeamInfo.state == EPVPState.EPVPState_Invite && m_PvpTeamInfo.listPlayer.Count > msg.pvpTeamInfo.listPlayer.Count && msg.pvpTeamInfo.listPlayer.Count > 0)
            {
                List<uint> roleIdList = new List<uint>();
                for (int i = 0, imax = msg.pvpTeamInfo.listPlayer.Count; i < imax; ++i)
                {
                    roleIdList.Add(msg.pvpTeamInfo.listPlayer[i].RoleID);
                }
                if (leaveRole == null)
                {
                    leaveRole = new List<string>();
                }
                leaveRole.Clear();
                for (int i = 0, imax = m_PvpTeamInfo.listPlayer.Count; i < imax; ++i)
                {
                    CasualBattlePlayerInfo roleInfo = m_PvpTeamInfo.listPlayer[i];
                    if (!roleIdList.Contains(roleInfo.RoleID))
                    {
                        leaveRole.Add(roleInfo.basePlayerInfo.m_strName);
                    }
                }
                Common.Messenger.Messenger.Broadcast(str_CallLeaveTeamInfo);

            }
            // The swap happens before the state check, so the switch reads the new state.
            m_PvpTeamInfo = msg.pvpTeamInfo;
            // Compared with the separate state field so robot setup runs once when SelectMusic is
            // entered, not on every notification in that state.
            if (state != m_PvpTeamInfo.state)
            {
                switch (m_PvpTeamInfo.state)
                {
                    case EPVPState.EPVPState_Init:
                    case EPVPState.EPVPState_Invite:
                    case EPVPState.EPVPState_Matching:
                        break;
                    case EPVPState.EPVPState_SelectMusic:
                        // Fills each robot's look and name from Config_t_match_robot by role ID.
                        // Robots with no config entry keep what the server sent.
                        for (int i = 0, imax = m_PvpTeamInfo.listPlayer.Count; i < imax; ++i)
                        {
                            CasualBattlePlayerInfo roleInfo = m_PvpTeamInfo.listPlayer[i];
                            if (roleInfo.m_IsRobot)
                            {
                                uint roleId = roleInfo.basePlayerInfo.m_nRoleID;
                                Item_t_match_robot configData = Config_t_match_robot.Singleton.GetConfig(roleId);
                                if (configData != null)
                                {
                                    // f_Sex 0 maps to model 1; any other value maps to 3.
                                    roleInfo.m_ModelID = (byte)(configData.f_Sex == 0 ? 1 : 3);
                                    roleInfo.basePlayerInfo.m_strName = configData.f_Name_old;

                                    uint[] fashionIds = GameHelper.ParseUIntArray(configData.f_Fashion);
                                    for (int j = 0, jmax = fashionIds.Length; j < jmax; ++j)
                                    {
                                        roleInfo.m_ListEquip.Add(fashionIds[j], new ItemDiscolor());
                                    }
                                }
                            }
                        }
                        // Sent after the robots are filled, so listeners see their names and
                        // equipment.
                        Common.Messenger.Messenger.Broadcast(str_CallMatchSucRes);
                        break;
                    case EPVPState.EPVPState_ToStart:
                        break;
                    case EPVPState.EPVPState_Gameing:
                        break;
                    case EPVPState.EPVPState_Reward:
                        break;
                    case EPVPState.EPVPState_Max:
                        break;
                }
                state = m_PvpTeamInfo.state;
            }
            Common.Messenger.Messenger.Broadcast(str_UpdatePVPTeamInfo);
        }

        /// <summary>
        /// The last reward message. It is null before the first reward and is not cleared by
        /// ClearData.
        /// </summary>
        public GameMsg_S2C_PVP_Reward EndGameReward
        {
            get { return m_Reward; }
        }

        /// <summary>
        /// Stores the reward, passes the dance results on under ClientRoom's end-dancing key,
        /// announces the reward, then at once asks to dissolve the room.
        /// </summary>
        void GetReward(GameMsg_S2C_PVP_Reward msg)
        {
            m_Reward = msg;
            Common.Messenger.Messenger<List<DancingResult>>.Broadcast(ClientRoom.str_NotifyEndDancing, msg.m_DanceResult);
            Common.Messenger.Messenger.Broadcast(str_CallRewardRes);
            SendMsgPVPDissRoom(true);

        }

        /// <summary>
        /// Sends the mode list. No overlay is shown here, but GetStartMatchRes still hides one.
        /// </summary>
        public void SendMsgPVPStartMatch(List<byte> mode)
        {
            Common.AppInterface.ClientHandle.SendMsgPVPStartMatch(mode, GetStartMatchRes);
        }

        void GetStartMatchRes(GameMsg_S2C_PVP_StartMatchRes msg)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            Common.Messenger.Messenger<GameMsg_S2C_PVP_StartMatchRes>.Broadcast(str_CallStartMatchRes, msg);
        }

        public void SendMsgPVPCancelMatch()
        {
            Common.AppInterface.ClientHandle.SendMsgPVPCancelMatch(GetCancelMatchRes);
            UIMessageMgr.ShowMsgWait(true, "");
        }
        void GetCancelMatchRes(GameMsg_S2C_PVP_CancelMatchRes msg)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            Common.Messenger.Messenger<GameMsg_S2C_PVP_CancelMatchRes>.Broadcast(str_CallCancelMatchRes, msg);
        }

        /// <summary>
        /// isRobot is passed through with the music choice. The response is only forwarded.
        /// </summary>
        public void SendMsgPVPSelectMusic(uint musicId, bool isRobot)
        {
            Common.AppInterface.ClientHandle.SendMsgPVPSelectMusic(musicId, isRobot, GetSelectMusicRes);
            UIMessageMgr.ShowMsgWait(true, "");
        }
        void GetSelectMusicRes(GameMsg_S2C_PVP_SelectMusicRes msg)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            Common.Messenger.Messenger<GameMsg_S2C_PVP_SelectMusicRes>.Broadcast(str_CallSelectMusicRes, msg);
        }

        /// <summary>
        /// Takes no callback. The result arrives through GetEnterRoomRes, which RegisterMessage
        /// hooks.
        /// </summary>
        public void SendMsgPVPEnterRoom()
        {
            Common.AppInterface.ClientHandle.SendMsgPVPEnterRoom();
        }

        /// <summary>
        /// On failure nothing is stored and nothing is broadcast.
        /// </summary>
        void GetEnterRoomRes(GameMsg_S2C_PVP_EnterRoomRes msg)
        {
            if (msg.m_nMsgCode == 0)
            {
                if (m_RobotScoreInfo == null)
                {
                    m_RobotScoreInfo = new Dictionary<uint, List<PVPRobotScoreInfo>>();
                }
                // Merges judge levels into the robot lists, reusing existing entries and adding
                // new ones as needed. Lists already longer than the new data are not shortened. An
                // empty list receiving 3 levels gets 3 new entries.
                foreach (var item in msg.m_RobotScore)
                {
                    if (!m_RobotScoreInfo.ContainsKey(item.Key))
                    {
                        m_RobotScoreInfo.Add(item.Key, new List<PVPRobotScoreInfo>());
                    }
                    List<PVPRobotScoreInfo> scoreLsit = m_RobotScoreInfo[item.Key];
                    for (int i = 0; i < item.Value.Count; ++i)
                    {
                        if (scoreLsit.Count <= i)
                        {
                            scoreLsit.Add(new PVPRobotScoreInfo());
                        }
                        scoreLsit[i].m_JudgeLevel = item.Value[i];
                    }
                }
                m_nTeamID = msg.m_nTeamID;
                Common.Messenger.Messenger<GameMsg_S2C_PVP_EnterRoomRes>.Broadcast(str_CallEnterRoomRes, msg);
            }
        }

        /// <summary>
        /// The diss flag is passed through unchanged. The response comes back through GetDissRoom.
        /// </summary>
        public void SendMsgPVPDissRoom(bool diss)
        {
            Common.AppInterface.ClientHandle.SendMsgPVPDissRoom(diss);
        }

        public static string str_CallDissRoomRes = "CallDissRoomRes";
        public static string str_CallRewardRes = "CallRewardRes";
        void GetDissRoom(GameMsg_S2C_PVP_DissRoomRes msg)
        {
            Common.Messenger.Messenger<GameMsg_S2C_PVP_DissRoomRes>.Broadcast(str_CallDissRoomRes, msg);
        }

        /// <summary>
        /// Runs each round with the local player's rank marks and the current robot scores.
        /// robotScores must hold every robot key in m_RobotScoreInfo, or the indexer throws
        /// KeyNotFoundException.
        /// </summary>
        public void SendMsgPVPSyncRobotScore(ushort round, List<RankMark> lstRoundRank, Dictionary<uint, PVPRobotScoreInfo> robotScores, byte count = 0)
        {
            if (m_PvpTeamInfo == null)
            {
                return;
            }
            // By default the place value is the number of rank marks. A leader in mode 4 sums
            // nodeLevel instead: marks with 2, 3 and 1 give 6 rather than 3. The byte sum wraps
            // past 255.
            byte myPlace = (byte)lstRoundRank.Count;
            Dictionary<uint, PVPRobotScoreInfo> robotScore = new Dictionary<uint, PVPRobotScoreInfo>();
            bool isEnd = false;
            if (m_PvpTeamInfo.selfIsLeader)
            {
                if (m_PvpTeamInfo.mode == 4)
                {
                    myPlace = 0;
                    for (int i = 0,imax = lstRoundRank.Count; i < imax; ++i)
                    {
                        myPlace += lstRoundRank[i].nodeLevel;
                    }
                }
                // m_RobotLoveHeart starts out null and is built here on first use, and rebuilt
                // after ClearData has set it to null.
                if (m_RobotLoveHeart == null)
                {
                    m_RobotLoveHeart = new Dictionary<uint, RobotLoveHeart>();
                    foreach (var item in m_RobotScoreInfo)
                    {
                        m_RobotLoveHeart.Add(item.Key, new RobotLoveHeart());
                    }
                }
            }
            // Node numbers are 1-based: node n is written into list entry n-1. isEnd is
            // overwritten for each robot, so the last robot in the loop decides it. With
            // m_MaxNoteNum 100, node 99 sets it.
            foreach (var item in m_RobotScoreInfo)
            {
                PVPRobotScoreInfo robotScoreInfo = robotScores[item.Key];
                PVPRobotScoreInfo receiveScore = item.Value[robotScoreInfo.m_NodeNumb - 1];
                isEnd = robotScoreInfo.m_NodeNumb + 1 >= m_MaxNoteNum;
                // Non-leaders never build m_RobotLoveHeart, so for them addNum stays the plain
                // place value.
                byte addNum = myPlace;
                if (m_RobotLoveHeart != null && m_RobotLoveHeart.ContainsKey(item.Key))
                {
                    receiveScore.m_LoveHeart = m_RobotLoveHeart[item.Key].m_LoveHeart;
                    // If the last sent round was echoed, the new place adds onto the zero left by
                    // the echo. If the send is still unanswered, m_AddNum is overwritten with the
                    // new place.
                    if (m_RobotLoveHeart[item.Key].IsSameRound)
                    {
                        m_RobotLoveHeart[item.Key].m_AddNum += myPlace;
                    }
                    else
                    {
                        m_RobotLoveHeart[item.Key].m_AddNum = myPlace;
                    }
                    m_RobotLoveHeart[item.Key].m_SendRound = round;
                    // addNum takes this robot's running total. myPlace keeps the original place
                    // value, so each robot builds on that value alone.
                    addNum = m_RobotLoveHeart[item.Key].m_AddNum;
                }
                // The stored entry is changed in place, and that same object goes into the
                // outgoing dictionary, so m_RobotScoreInfo keeps the latest values.
                receiveScore.m_NoteCount = count;
                receiveScore.m_RobotAddNum = addNum;
                receiveScore.m_Score = robotScoreInfo.m_Score;
                receiveScore.m_Combo = robotScoreInfo.m_Combo;
                receiveScore.m_MaxCombo = robotScoreInfo.m_MaxCombo;
                receiveScore.m_Miss = robotScoreInfo.m_Miss;
                receiveScore.m_Bad = robotScoreInfo.m_Bad;
                receiveScore.m_Cool = robotScoreInfo.m_Cool;
                receiveScore.m_Great = robotScoreInfo.m_Great;
                receiveScore.m_Perfect = robotScoreInfo.m_Perfect;
                receiveScore.m_NodeNumb = robotScoreInfo.m_NodeNumb;
                robotScore.Add(item.Key, receiveScore);
            }
            // Only the leader sends. Other members just refresh their local entries.
            if (m_PvpTeamInfo.selfIsLeader)
            {
                AppInterface.PVPClientHandle.SendPVPSyncRobotScore(m_nTeamID, CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID, robotScore, round, isEnd);
            }
        }

        /// <summary>
        /// Handles the score echo from the PVP server. Robots that are not dancers in the current
        /// room are skipped, apart from the per-entry OnDanceScoreSyncToServer broadcast.
        /// </summary>
        void GetSyncRobotScore(GameMsg_P2C_PVP_SyncRobot msg)
        {
            Dictionary<uint, PVPRobotScoreInfo> robotScore = msg.m_RobotScore;
            ushort round = msg.m_Round;
            bool isEnd = msg.m_IsEnd;
            foreach (var item in robotScore)
            {
                uint roleId = item.Key;
                RoomPlayerData playerData = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetDancerByRoleID(roleId);
                if (playerData != null)
                {
                    if (m_RobotScoreInfo.ContainsKey(roleId))
                    {
                        int count = m_RobotScoreInfo[roleId].Count;
                        // A round past the end clamps to the last entry: with 100 entries, round
                        // 120 reads entry 99.
                        PVPRobotScoreInfo levelInfo = round >= count ? m_RobotScoreInfo[roleId][count - 1] : m_RobotScoreInfo[roleId][round];
                        if (m_RobotLoveHeart != null && m_RobotLoveHeart.ContainsKey(item.Key))
                        {
                            m_RobotLoveHeart[item.Key].m_LoveHeart = item.Value.m_LoveHeart;
                            // The echo for the last sent round marks it as acknowledged and zeroes
                            // the collected places, so the next send starts over.
                            if (m_RobotLoveHeart[item.Key].m_SendRound == round)
                            {
                                m_RobotLoveHeart[item.Key].m_LastRound = round;
                                m_RobotLoveHeart[item.Key].m_AddNum = 0;
                            }
                        }
                        // The round score is broadcast by seat position, while the grade and love
                        // value use the role ID.
                        byte rolePos = (byte)playerData.rolePos;
                        int rolescore = item.Value.m_Score;
                        Common.Messenger.Messenger<byte, int, int>.Broadcast("SyncRoomPlayerRoundScore", rolePos, rolescore, round);
                        Common.Messenger.Messenger<int, int>.Broadcast("ShowOtherPlayerGrade", (int)roleId, levelInfo.m_JudgeLevel);
                    }
                    // A love value of zero is never broadcast.
                    if (item.Value.m_LoveHeart != 0)
                    {
                        Common.Messenger.Messenger<int, int>.Broadcast("SyncPlayersLoveValue", (int)item.Key, item.Value.m_LoveHeart);
                    }
                }
                // Inside the loop, so this fires once for each entry in the message, not once per
                // message.
                Common.Messenger.Messenger<int>.Broadcast("OnDanceScoreSyncToServer", round);
            }
            // End results are built in two steps: judge counts from the robot lists, then place,
            // grade, mark and love hearts from this message. Roles missing from the robot data get
            // a fresh result with only these four fields.
            if (isEnd)
            {
                RefresEndScoreInfo();
                foreach (var item in robotScore)
                {
                    if (!m_EndScoreInfo.ContainsKey(item.Key))
                    {
                        m_EndScoreInfo.Add(item.Key, new DancingResult());
                    }
                    DancingResult room = m_EndScoreInfo[item.Key];
                    room.m_nPlace = item.Value.m_Rank;
                    room.m_nGrade = item.Value.m_Grade;
                    room.m_nMark = item.Value.m_Score;
                    room.m_nLoveHeart = item.Value.m_LoveHeart;
                }
            }
        }
        /// <summary>
        /// connectAction runs only on a successful connect. A disconnect is only logged.
        /// </summary>
        public void Connect(string server, int port, Action connectAction)
        {
            Common.AppInterface.PVPClientHandle.Connect(server, port,
                   (GameMsg_Connect gameMsgConnect) =>
                   {
                       Debug.Log(string.Format("{0}:{1} connect", server, port));

                       connectAction.Invoke();
                   },
                   (GameMsg_Disconnect dis) =>
                   {
                       Debug.Log(string.Format("{0}:{1} Disconnect", server, port));
                   });
        }

        /// <summary>
        /// The login response is only logged. No state is stored.
        /// </summary>
        public void SendLogin(uint teamID, uint roleID)
        {
            Common.AppInterface.PVPClientHandle.SendPVPLogin(teamID,
            roleID,
            (GameMsg_P2C_PVP_GameLoginRes res) =>
            {
                Common.LogManager.DebugLog("LoginSuccess");
            });

        }

        /// <summary>
        /// Uses the team ID from room entry and the current player's role ID. It depends on
        /// GetEnterRoomRes having run first.
        /// </summary>
        public void SendPVPWaitToStart()
        {
            Common.AppInterface.PVPClientHandle.SendPVPWaitToStart(m_nTeamID, CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID);
        }
        public void SendPVPWaitToEnd()
        {
            Common.AppInterface.PVPClientHandle.SendPVPWaitToEnd(m_nTeamID, CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID);
        }
        /// <summary>
        /// Resets per-team data. state, m_nTeamID, m_MaxNoteNum and m_Reward are left as they are.
        /// </summary>
        public void ClearData()
        {
            m_PvpTeamInfo = null;
            selfMode.Clear();
            leaveRole = null;
            m_RobotScoreInfo = null;
            m_EndScoreInfo = null;
            m_RobotLoveHeart = null;
        }

        public void Update()
        {
        }
    }
}
