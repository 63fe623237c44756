/*
 * Holds the client's copy of the room it is in, plus a few small data and helper types.
 * ClientRoomInfo is filled in one pass by Serialize when the room is entered. Later server events
 * keep it current through EnterPlayer, QuitPlayer, the host and position changes, the
 * animation-card calls and RefreshPosState. Players, animation cards, position open states and the
 * seat-occupancy map all live in private collections that QuitRoom clears together.
 * SpiritCommonDef maps spirit qualities and skill types to colours, localized names and icon
 * names, and CreateSpriteTeamBase writes and reads a three-field network record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Dance;
using UnityEngine;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace ClientData
{
    /// <summary>
    /// Room state for the local client: the room header, the selected song, mode, level and scene,
    /// the player list, active animation cards, per-position open states and which role occupies
    /// which seat object.
    /// </summary>
    public class ClientRoomInfo
    {
        #region 属性

        /// <summary>
        /// Only these fields are declared here; nothing in this class reads or writes
        /// danceSongRandom.
        /// </summary>
        public bool danceSongRandom;
        /// <summary>
        /// QuitRoom sets this back to true, so every new room starts with a random scene.
        /// </summary>
        public bool danceSceneRandom = true;//本次进入舞蹈随机

        /// <summary>
        /// chooseSceneId, chooseSongId and chooseSongName are left alone by QuitRoom and Serialize,
        /// so the selection carries over from one room to the next.
        /// </summary>
        public int chooseSceneId = 20000;
        public uint chooseSongId = 0;
        public string chooseSongName = "";
        /// <summary>
        /// One entry per position, in the order the server sent them; ChangeRoomPosState and
        /// GetRoomPosState index it directly.
        /// </summary>
        private List<RoomPosState> allPosState = new List<RoomPosState>();
        /// <summary>
        /// Active animation cards, each linking an asker role to a receiver role; SetAnimCardInfo
        /// keeps one card per role involved in a new card.
        /// </summary>
        private List<RoomPlayerAniCardInfo> aniCardInfoList = new List<RoomPlayerAniCardInfo>();

        /// <summary>
        /// Copied from the room's m_nExtend field on Serialize and reset to 0 by QuitRoom.
        /// </summary>
        public uint bossId = 0;
        //游戏逻辑关卡难度
        public SongLevel chooseGameLevel = SongLevel.Easy;
        //游戏模式
        public Dance.eDanceGameMode chooseGameMode = Dance.eDanceGameMode.Bubble;
        /// <summary>
        /// teamType and roomType are reset by QuitRoom, to None and Unknown.
        /// </summary>
        public ERoomTeamType teamType = ERoomTeamType.ERoomTeamType_None;
        public uint starCount = 0;
        public byte reverseKeyCount = 1;
        public string roomName = "";
        public uint roomNum = 0;
        public string roomPwd = "";
        /// <summary>
        /// Raised from Serialize as soon as roomNum is set, before the name, password and players
        /// are filled in, so handlers should only rely on the number.
        /// </summary>
        public event Action<uint> RoomNumEvent;
        public int roomSceneId;
        public CreateRoomType roomType = CreateRoomType.Normal;
        public bool roomHasPwd = false;
        public string checkKey = "";

        /// <summary>
        /// The local player's entry, found by role ID during Serialize; EnterPlayer never sets it,
        /// and QuitRoom clears it.
        /// </summary>
        public RoomPlayerData meInfo = null;

        #endregion

        #region 对外接口
        
        /// <summary>
        /// Builds the card from the action, then removes one existing card for the asker, and one
        /// for the target when the target ID is non-zero, before appending. The lookups below then
        /// find the new card for either role.
        /// </summary>
        public void SetAnimCardInfo(ExecuteActionInfo info)
        {
            RoomPlayerAniCardInfo aniCardInfo = new RoomPlayerAniCardInfo();
            aniCardInfo.Serialize(info);
            // StopAnimCardByQuitPlayer removes only the first card that involves the role, so one
            // earlier card per role is dropped here.
            StopAnimCardByQuitPlayer(info.m_nRoleID);
            if (info.m_nTargetRoleID != 0)
                StopAnimCardByQuitPlayer(info.m_nTargetRoleID);
            aniCardInfoList.Add(aniCardInfo);
        }

        /// <summary>
        /// Removes the first card whose card ID, asker and receiver all match the action; nothing
        /// happens when none match.
        /// </summary>
        public void StopAnimCard(ExecuteActionInfo info)
        {
            var index = -1;
            for (int i = 0; i < aniCardInfoList.Count; i++)
            {
                if (aniCardInfoList[i].CardID == info.m_nActionID && aniCardInfoList[i].AskerID == info.m_nRoleID &&
                    aniCardInfoList[i].RecvID == info.m_nTargetRoleID)
                {
                    index = i;
                    break;
                }
            }

            if (index >= 0)
                aniCardInfoList.RemoveAt(index);
        }

        /// <summary>
        /// Removes the first card in which the role is either asker or receiver; any later cards
        /// for that role stay in the list.
        /// </summary>
        public void StopAnimCardByQuitPlayer(uint roleID)
        {
            var index = -1;
            for (int i = 0; i < aniCardInfoList.Count; i++)
            {
                if (aniCardInfoList[i].AskerID == roleID || aniCardInfoList[i].RecvID == roleID)
                {
                    index = i;
                    break;
                }
            }
            if (index >= 0)
                aniCardInfoList.RemoveAt(index);
        }
        

        /// <summary>
        /// Returns the live list, not a copy, so changes made by the caller change this room's
        /// state.
        /// </summary>
        public List<RoomPlayerAniCardInfo> GetPlayerAniCardInfo()
        {
            return aniCardInfoList;
        }

        /// <summary>
        /// True if the role appears on either side of any active card.
        /// </summary>
        public bool IsUseAnimCard(uint roleId)
        {
            for (int i = 0; i < aniCardInfoList.Count; i++)
            {
                if (aniCardInfoList[i].AskerID == roleId || aniCardInfoList[i].RecvID == roleId)
                    return true;
            }
            return false;
        }

        public RoomPlayerAniCardInfo GetAnimCardInfo(uint roleId)
        {
            for (int i = 0; i < aniCardInfoList.Count; i++)
            {
                if (aniCardInfoList[i].AskerID == roleId || aniCardInfoList[i].RecvID == roleId)
                    return aniCardInfoList[i];
            }
            return null;
        }

        /// <summary>
        /// Only checks the asker side; returns 0 when the role has started no card, or when it is
        /// only a receiver.
        /// </summary>
        public uint GetUseAnimCardRecvID(uint roleId)
        {
            for (int i = 0; i < aniCardInfoList.Count; i++)
            {
                if (aniCardInfoList[i].AskerID == roleId)
                    return aniCardInfoList[i].RecvID;
            }
            return 0;
        }

        /// <summary>
        /// Sets cardID from the first card where the role is asker or receiver; on false cardID
        /// stays 0.
        /// </summary>
        public bool GetPlayAnimCardID(uint roleId, out uint cardID)
        {
            cardID = 0;
            for (int i = 0; i < aniCardInfoList.Count; i++)
            {
                if (aniCardInfoList[i].AskerID == roleId || aniCardInfoList[i].RecvID == roleId)
                {
                    cardID = aniCardInfoList[i].CardID;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Live list in the order of join; the sorted views come from GetListDancer and
        /// GetListAudience.
        /// </summary>
        public List<RoomPlayerData> AllPlayer { get { return listPlayer; } }//获取所有的玩家

        /// <summary>
        /// Names stay in dicPlayerName after QuitPlayer and are cleared only by QuitRoom, so a
        /// player who has left can still be named here; unknown IDs give an empty string.
        /// </summary>
        public string GetEnteredPlayerName(uint roleID)
        {
            if (dicPlayerName.ContainsKey(roleID))
            {
                return dicPlayerName[roleID];
            }

            return "";
        }

        /// <summary> 获取跳舞的人数 </summary>
        public int GetDancerCount()
        {
            int count = 0;
            for (int i = 0, max = listPlayer.Count; i < max; i++)
            {
                if (listPlayer[i].roleRoomType == RoleRoomType.Dancer)
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary> 获取观看的人数 </summary>
        public int GetAudienceCount()
        {
            int count = 0;
            for (int i = 0, max = listPlayer.Count; i < max; i++)
            {
                if (listPlayer[i].roleRoomType == RoleRoomType.Audience)
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary> 获取跳舞的玩家数据 </summary>
        public List<RoomPlayerData> GetListDancer()
        {
            List<RoomPlayerData> list = new List<RoomPlayerData>();
            for (int i = 0, max = listPlayer.Count; i < max; i++)
            {
                if (listPlayer[i].roleRoomType == RoleRoomType.Dancer)
                {
                    list.Add(listPlayer[i]);
                }
            }

            SortData(list);
            return list;
        }

        /// <summary> 获取跳舞的玩家数据按队伍排序 </summary>
        public List<RoomPlayerData> GetListDancerSortByTeam()
        {
            List<RoomPlayerData> list = new List<RoomPlayerData>();
            for (int i = 0, max = listPlayer.Count; i < max; i++)
            {
                if (listPlayer[i].roleRoomType == RoleRoomType.Dancer)
                {
                    list.Add(listPlayer[i]);
                }
            }

            SortDataByTeam(list);
            return list;
        }

        /// <summary> 获取观赛的玩家数据 </summary>
        public List<RoomPlayerData> GetListAudience()
        {
            List<RoomPlayerData> list = new List<RoomPlayerData>();
            for (int i = 0, max = listPlayer.Count; i < max; i++)
            {
                if (listPlayer[i].roleRoomType == RoleRoomType.Audience)
                {
                    list.Add(listPlayer[i]);
                }
            }

            SortData(list);
            return list;
        }

        /// <summary>
        /// The overloads fill in whatever is left out from chooseGameMode, chooseGameLevel and
        /// chooseSongId, all ending in the four-argument form.
        /// </summary>
        public uint GetMusicStar()
        {
            return GetMusicStar(chooseSongId);
        }

        public uint GetMusicStar(uint songId)
        {
            return GetMusicStar(chooseGameMode, chooseGameLevel, songId);
        }
        
        public uint GetMusicStar(Dance.eDanceGameMode mode, SongLevel level)
        {
            return GetMusicStar(mode, level, chooseSongId);
        }

        /// <summary>
        /// Looks up the song's music config and asks it for the star value of that mode and level;
        /// an unknown song ID gives 0.
        /// </summary>
        public uint GetMusicStar(Dance.eDanceGameMode mode, SongLevel level, uint songId)
        {
            var item = Config_t_music.Singleton.GetConfigById(songId);
            if (item != null)
                return Config_t_music.Singleton.GetMusicStar(mode, level, item);
            return 0;
        }
        
        /// <summary> 根据位置获得玩家数据 </summary>
        public RoomPlayerData GetPlayerByPos(int pos)
        {
            return listPlayer.Find(p => { return p.rolePos == pos; });
        }

        /// <summary>
        /// Matches any player by role ID, whether dancer or audience; it does the same lookup as
        /// GetPlayerById.
        /// </summary>
        public RoomPlayerData GetDancerByRoleID(uint roleID)
        {
            return listPlayer.Find(p => { return p.roleId == roleID; });
        }

        public RoomPlayerData GetPlayerById(uint roleID)
        {
            return listPlayer.Find(p => { return p.roleId == roleID; });
        }

        /// <summary> 获取房主玩家</summary>
        public RoomPlayerData GetHostPlayer()
        {
            return listPlayer.Find(p => { return p.isHost; });
        }

        /// <summary>
        /// If any reward has item ID 0, the stored list is cleared and the argument is ignored.
        /// Otherwise the field takes the caller's list object itself, so later changes the caller
        /// makes to that list show up here; an empty list is stored as is.
        /// </summary>
        public void SetRoomStarDrop(List<RewardItemElem> list)
        {
            var exist = false;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].m_nItemID == 0)
                {
                    exist = true;
                    break;
                }
            }

            if (exist)
            {
                starDropList.Clear();
                return;
            }

            starDropList = list;
        }
        #endregion

        #region 序列化

        public bool isInRoom;
        public bool isEnterDance;

        /// <summary>进入房间</summary>
        public void Serialize(JallaRa.RoomInfo roomInfo)
        {
            // 先退出房间
            QuitRoom();

            isInRoom = true;

            bossId = roomInfo.m_nExtend;
            roomType = (CreateRoomType) roomInfo.m_nType;
            teamType = roomInfo.m_nTeamType;
            roomNum = roomInfo.m_nID;
            RoomNumEvent?.Invoke(roomNum);
            roomName = roomInfo.m_strName;
            roomHasPwd = roomInfo.m_bHasPassword;
            roomSceneId = roomInfo.m_nScene;
            roomPwd = roomInfo.m_strPassword;

            // m_listPlayer may be null, in which case the room starts empty; the action, position
            // and seat collections further down are read without a null check.
            if (roomInfo.m_listPlayer != null)
            {
                for (int i = 0, max = roomInfo.m_listPlayer.Count; i < max; i++)
                {
                    RoomPlayerInfo info = roomInfo.m_listPlayer[i];
                    RoomPlayerData playerInfo = new RoomPlayerData();
                    playerInfo.Serialize(info);
                    // The local player is found by comparing against the role ID held by the
                    // ClientPlayer singleton.
                    if (playerInfo.roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
                    {
                        meInfo = playerInfo;
                    }

                    listPlayer.Add(playerInfo);
                    dicPlayerName[playerInfo.roleId] = playerInfo.roleName;
                }
            }

            for (int i = 0, max = roomInfo.m_listActions.Count; i < max; i++)
            {
                // Actions with this one ID are not kept as animation cards; every other action
                // becomes a card.
                if (roomInfo.m_listActions[i].m_nActionID != 5050008u)
                {
                    RoomPlayerAniCardInfo info = new RoomPlayerAniCardInfo();
                    info.Serialize(roomInfo.m_listActions[i]);
                    aniCardInfoList.Add(info);
                }
            }

            allPosState.Clear();
            for (int i = 0, max = roomInfo.m_listRoomPosOpened.Count; i < max; i++)
            {
                // Each opened flag becomes Open or Close at the same index, so position i in the
                // server list is index i here.
                allPosState.Add(roomInfo.m_listRoomPosOpened[i] ? RoomPosState.Open : RoomPosState.Close);
            }

            // Every seat entry needs a matching role ID key in m_dicPlayerRoomId, or the lookup
            // throws KeyNotFoundException. posStateDic was cleared by QuitRoom, so Add cannot hit
            // a duplicate key.
            foreach (var i in roomInfo.m_dicPosState)
            {
                var info = new PosStateInfo();
                info.roleId = i.Value;
                info.playerIndex = roomInfo.m_dicPlayerRoomId[i.Value];
                posStateDic.Add(i.Key, info);
            }
            // This runs last, after players and seats are both loaded, so every player's seated
            // flag and seat indexes reflect the server's seat map.
            RefreshAllDancerIsSitDown();
        }

        /// <summary>玩家进入房间</summary>
        public void EnterPlayer(RoomPlayerInfo playerInfo)
        {
            RoomPlayerData danceInfo = new RoomPlayerData();
            danceInfo.Serialize(playerInfo);
            listPlayer.Add(danceInfo);
            dicPlayerName[danceInfo.roleId] = danceInfo.roleName;
        }
        public void EnterPlayer(RoomPlayerData playerData)
        {
            listPlayer.Add(playerData);
            dicPlayerName[playerData.roleId] = playerData.roleName;
        }
        /// <summary>取消房主</summary>
        public void DismissOldHost(int pos, RoleRoomState state)
        {
            RoomPlayerData info = GetPlayerByPos(pos);
            if (info != null)
            {
                info.DismissOldHost();
                info.roleState = state;
            }
        }

        /// <summary>重新指定房主</summary>
        public void ReassignHost(int pos, RoleRoomState state, string pwd)
        {
            RoomPlayerData info = GetPlayerByPos(pos);
            roomPwd = pwd;
            if (info != null)
            {
                info.SetAsHost();
                info.roleState = state;
            }
        }

        /// <summary>退出房间</summary>
        public uint QuitPlayer(int pos)
        {
            RoomPlayerData info = GetPlayerByPos(pos);
            uint itemQuitedPlayerRoleID = 0;
            if (info != null)
            {
                itemQuitedPlayerRoleID = info.roleId;
                listPlayer.Remove(info);
            }

            // For these room types positions are packed: each remaining player gets its list
            // index. For example, quitting from 0,1,2 leaves two players at 0 and 1.
            if (roomType == CreateRoomType.SpriteRoom || roomType == CreateRoomType.DreamIsland ||
                roomType == CreateRoomType.DanceGroupRoom || roomType == CreateRoomType.Japan ||
                roomType == CreateRoomType.Hawaii)
            {
                //退出完毕后要重新排序
                for (int i = 0; i < listPlayer.Count; i++)
                {
                    listPlayer[i].rolePos = i;
                }
            }
            else if (roomType == CreateRoomType.MarryRoom)
            {
                // Marry rooms only shift positions 4 and up, through 11. Example: the player at 6
                // quits; the players at 7..11 move to 6..10, while 0..3 stay where they are.
                if (pos >= 4)
                {
                    for (int i = pos; i < 12; i++)
                    {
                        // Scanning upward is safe: each player moved from i to i-1 sits below the
                        // next index looked up, so no one is moved twice.
                        info = GetPlayerByPos(i);
                        if (info != null)
                        {
                            info.rolePos--;
                        }
                    }
                }
            }
            else if (roomType == CreateRoomType.Birthday)
            {
                // Birthday rooms keep position 0 fixed and shift everything above the quitter,
                // through 13.
                if (pos >= 1)
                {
                    for (int i = pos; i < 14; i++)
                    {
                        info = GetPlayerByPos(i);
                        if (info != null)
                            info.rolePos--;
                    }
                }
            }
            else if (roomType == CreateRoomType.WeddingDay)
            {
                // Wedding-day rooms keep positions 0 and 1 fixed and shift everything above the
                // quitter, through 13.
                if (pos >= 2)
                {
                    for (int i = pos; i < 14; i++)
                    {
                        info = GetPlayerByPos(i);
                        if (info != null)
                            info.rolePos--;
                    }
                }
            }


            //退房后停止播放动画
            if (itemQuitedPlayerRoleID != 0)
                StopAnimCardByQuitPlayer(itemQuitedPlayerRoleID);
            // This runs even when no player was found; then the role ID passed is 0.
            ReleasePosByRoleId(itemQuitedPlayerRoleID);
            return itemQuitedPlayerRoleID;
        }

        /// <summary>
        /// Only used in marry rooms: moves the player from oldPos to newPos, then, if oldPos was 4
        /// or more, closes the gap left behind. Example: oldPos 5 to newPos 2; the players at 6 and
        /// 7 move to 5 and 6, and the shift stops at the first empty position.
        /// </summary>
        public void MarryRoomLevelUpPos(short oldPos, short newPos)
        {
            if (roomType != CreateRoomType.MarryRoom)
            {
                return;
            }

            RoomPlayerData info = GetPlayerByPos(oldPos);
            if (info != null)
            {
                info.rolePos = newPos;
                if (oldPos >= 4)
                {
                    //更新排位
                    for (int i = oldPos + 1; i < 12; i++)
                    {
                        info = GetPlayerByPos(i);
                        if (info == null)
                        {
                            break;
                        }

                        info.rolePos--;
                    }
                }
            }
        }

        /// <summary>退出房间</summary>
        public void QuitRoom()
        {
            listPlayer.Clear();
            dicPlayerName.Clear();
            allPosState.Clear();
            aniCardInfoList.Clear();

            posStateDic.Clear();

            bossId = 0;
            isInRoom = false;
            starDropList.Clear();
            meInfo = null;
            teamType = ERoomTeamType.ERoomTeamType_None;
            roomType = CreateRoomType.Unknown;
            danceSceneRandom = true;
        }

        /// <summary> 重置所有玩家状态为等待 </summary>
        public void ResetAllDancersWaiteState()
        {
            for (int i = 0, max = listPlayer.Count; i < max; i++)
            {
                listPlayer[i].roleState = listPlayer[i].isHost ? RoleRoomState.Ready : RoleRoomState.Wait;
            }
        }

        /// <summary>
        /// Leaves the dance and re-enters the room's waiting stage. The room type picks the room
        /// model and stage: idol rooms, courtyard rooms using the CourtyardInternal scene config,
        /// or otherwise the plain waiting model with the stage from roomSceneId.
        /// </summary>
        public void GoBackWaiRoom()
        {
            isEnterDance = false;
            // Marks the music player so that the next game entry counts as a first entry again.
            CSingleton<ClientMusicPlayer>.Singleton.isFirstEnterGame = true;
            var param = new Room.RoomParam();
            var mode = Room.eRoomModel.Waite;

            if (roomType == CreateRoomType.IdolNoticeRoom)
            {
                param.m_StageName = "IdoDance_Waiting";
                mode = Room.eRoomModel.IdolNoticeRoom;
            }
            else if (roomType == CreateRoomType.IdolRoadWaitRoom)
            {
                param.m_StageName = "IdoDance_Waiting";
                mode = Room.eRoomModel.IdolRoadWaitRoom;
            }
            else if (roomType == CreateRoomType.Hoom_Room || roomType == CreateRoomType.HomeCourtyard)
            {
                var cfg = Config_t_scene.Singleton.GetSceneByType(SceneType.CourtyardInternal);
                param.m_StageName = cfg.f_Resources;
                param.m_StageID = cfg.f_SceneID;
                mode = Room.eRoomModel.CourtyardWait;
            }
            else
            {
                param.m_MusicName = Localization.Get("SNH48 - 盛夏好声音");
                // Looks up roomSceneId in the scene config, so it must be set before this call.
                param.m_StageName = Config_t_scene.Singleton.GetConfig((uint)roomSceneId).f_Resources;
            }

            AppInterface.RoomModule.EnterRoom(mode, param);
        }

        public void ChangeRoomOtherRoleState(short pos, RoleRoomState state)
        {
            RoomPlayerData info = GetPlayerByPos(pos);
            if (info != null)
                info.SetAsState((state));
        }

        public void ChangeRoomPlayerTeamColor(short pos, ERoomTeamColor teamColor)
        {
            RoomPlayerData info = GetPlayerByPos(pos);
            if (info != null)
                info.TeamColor = teamColor;
        }

        /// <summary>
        /// Out-of-range positions are ignored without error.
        /// </summary>
        public void ChangeRoomPosState(int nPos, RoomPosState state)
        {
            if (nPos >= 0 && nPos < allPosState.Count)
            {
                allPosState[nPos] = state;
            }
        }

        /// <summary>
        /// Dancer positions map straight to indexes 0..3; audience positions are shifted by 4.
        /// Example: audience seat 2 reads allPosState[6]. Negative positions give Close, and a
        /// mapped index past the end throws ArgumentOutOfRangeException.
        /// </summary>
        public RoomPosState GetRoomPosState(RoleRoomType type, int nPos)
        {
            var posState = RoomPosState.Close;
            if (nPos >= 0)
            {
                int pos = (type == RoleRoomType.Audience) ? (nPos + 4) : nPos;
                posState = allPosState[pos];
            }

            return posState;
        }

        /// <summary>
        /// Only Normal, StarSignRoom and HomeCourtyard rooms are handled. New positions below 4 are
        /// dancer slots and 4 or more are audience slots, which matches the +4 offset in
        /// GetRoomPosState. The server's role state is cast straight to RoleRoomState.
        /// </summary>
        public void ChangeRoleType(short newPos, short oldPos, ERoomRoleState state, ERoomTeamColor teamColor)
        {
            if (roomType == CreateRoomType.Normal || roomType == CreateRoomType.StarSignRoom ||
                roomType == CreateRoomType.HomeCourtyard)
            {
                RoomPlayerData info = GetPlayerByPos(oldPos);
                if (info != null)
                {
                    info.ChangeType(newPos < 4 ? RoleRoomType.Dancer : RoleRoomType.Audience, newPos);
                    info.SetAsState((RoleRoomState) state);
                    info.TeamColor = teamColor;
                }
                else
                {
                    Debug.Log(
                        $"Change type error, not find player, newPos type: {newPos}, oldPos: {oldPos}");
                }
            }
        }

        /// <summary>
        /// Seat object index mapped to the occupying role and its player index. The helpers group
        /// keys by key/10000, so all seats of one object share that value.
        /// </summary>
        protected Dictionary<uint,PosStateInfo> posStateDic = new Dictionary<uint,PosStateInfo>();
        #endregion

        #region 内部实现
        /// <summary>
        /// Holds whatever SetRoomStarDrop last stored; cleared by QuitRoom.
        /// </summary>
        public List<RewardItemElem> starDropList = new List<RewardItemElem>();

        private List<RoomPlayerData> listPlayer = new List<RoomPlayerData>();

        private Dictionary<uint, string> dicPlayerName = new Dictionary<uint, string>();

        /// <summary>
        /// 根据roleID获得对局对手的roomplayerdata
        /// </summary>
        /// <returns></returns>
        public RoomPlayerData GetMatchedPlayerData()
        {
            for (int i = 0, max = listPlayer.Count; i < max; i++)
            {
                if (CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID != listPlayer[i].roleId)
                {
                    return listPlayer[i];
                }
            }

            return null;
        }


        /// <summary>
        /// 按照玩家身份，然后按照位置排序
        /// </summary>
        private static void SortData(List<RoomPlayerData> list)
        {
            if (list != null)
                list.Sort((a, b) => 
                {
                    return a.sortKey != b.sortKey ? a.sortKey.CompareTo(b.sortKey) : a.rolePos.CompareTo(b.rolePos);
                });
        }

        private static void SortDataByTeam(List<RoomPlayerData> list)
        {
            if (list != null)
                list.Sort((a, b) =>
                {
                    if (a.TeamColor != b.TeamColor)
                        return a.TeamColor.CompareTo(b.TeamColor);

                    return a.sextype == b.sextype ? 0 : a.sextype.CompareTo(b.sextype);
                });
        }
        
        /// <summary>
        /// Rebuilds each player's seated state from posStateDic. A player with no entry gets false
        /// with index 0 and player index 0.
        /// </summary>
        private void RefreshAllDancerIsSitDown()
        {
            for (int i = 0; i < AllPlayer.Count; i++)
            {
                var roleID = AllPlayer[i].roleId;
                bool sdRet = ContainsPosStateRoleId(roleID);
                var index = GetIndexById(roleID);
                var pindex = GetPlayerIndexById(roleID);
                AllPlayer[i].RefreshObjectInterectionState(sdRet, index, pindex);
            }
        }

        /// <summary>
        /// Appends the given entries without a duplicate check, then refreshes everyone's seat
        /// state, including the new players.
        /// </summary>
        public void AddFakePlayer(List<RoomPlayerData> allPlayers)
        {
            listPlayer.AddRange(allPlayers);
            RefreshAllDancerIsSitDown();
        }
        
        #region 坐下栏位对象数据相关接口

        /// <summary>
        /// 是否包含栏位状态索引
        /// </summary>
        public bool ContainsPosStateRoleId(uint roleId)
        {
            foreach (var i in posStateDic)
            {
                if (i.Value.roleId == roleId)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// 根据角色ID获取物件栏位索引
        /// </summary>
        public uint GetIndexById(uint roleId)
        {
            foreach (var i in posStateDic)
            {
                if (i.Value.roleId == roleId)
                    return i.Key;
            }

            return 0;
        }

        /// <summary>
        /// 根据角色ID获取同一物件栏位索引
        /// </summary>
        public byte GetPlayerIndexById(uint roleId)
        {
            foreach (var i in posStateDic)
            {
                if (i.Value.roleId == roleId)
                    return i.Value.playerIndex;
            }

            return 0;
        }

        /// <summary>
        /// 是否存在上一个角色的数据
        /// </summary>
        public bool ContainsPlayerIndex(uint index, byte playerIndex)
        {
            return posStateDic.ContainsKey(index) && posStateDic[index].playerIndex == playerIndex;
        }

        /// <summary>
        /// 将栏位ID从缓存中移除
        /// </summary>
        public void RemovePosStateByRoleId(uint roleId)
        {
            var index = GetIndexById(roleId);
            if (index != 0)
            {
                RemovePosState(index);
            }
        }

        /// <summary>
        /// 将栏位ID从缓存中移除
        /// </summary>
        public void RemovePosState(uint index)
        {
            if (posStateDic.ContainsKey(index))
            {
                posStateDic.Remove(index);
            }
        }

        /// <summary>
        /// Collects the role IDs of every seat whose key falls in the group for this model and
        /// room, in dictionary order.
        /// </summary>
        public List<uint> GetPosIndexRoleIds(int modelId, byte roomId)
        {
            var l = new List<uint>();
            
            foreach (var i in posStateDic)
            {
                // Derives modelId*10+roomId. Example: modelId 12, roomId 3 gives
                // (1200000+30000)/10000 = 123. A key matches when its own key/10000 equals that
                // value.
                var t = (uint)(modelId * 100000 + roomId * 10000) / 10000;
                if ((i.Key / 10000) == t)
                {
                    l.Add(i.Value.roleId);
                }
            }

            return l;
        }

        /// <summary>
        /// 刷新栏位状态数据
        /// </summary>
        public void RefreshPosState(uint index, uint roleId, bool sitDown, byte playerIndex)
        {
            var roleInfo = GetDancerByRoleID(roleId);
            if (roleInfo != null)
            {
                roleInfo.RefreshObjectInterectionState(sitDown, index, playerIndex);
            }

            if (sitDown)
            {
                if (!posStateDic.ContainsKey(index))
                {
                    var info = new PosStateInfo();
                    info.roleId = roleId;
                    info.playerIndex = playerIndex;
                    posStateDic.Add(index, info);
                    return;
                }
            }
            else
            {
                // The scene is read through the ClientRoom singleton's current room, not through
                // this instance's roomSceneId.
                if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomSceneId !=
                    Config_t_scene.Singleton.GetSceneByType(SceneType.CourtyardInternal).f_SceneID)
                {
                    RemovePosState(index);
                }
            }
        }

        /// <summary>
        /// 检测栏位是否被占用
        /// </summary>
        public bool CheckPosIsFree(uint index, byte playerIndex)
        {
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomSceneId ==
                Config_t_scene.Singleton.GetSceneByType(SceneType.CourtyardInternal).f_SceneID)
            {
                int modelId = 0;
                byte roomId = 0;
                int posId = 0;
                uint type = 0;

                //如果获取成功 其他不算空位
                if (Room.CourtyardInternalRoom.IntGetHomeInteractiveObject(index, ref modelId, ref roomId, ref posId,
                        ref type))
                {
                    var t = (uint)(modelId * 100000 + roomId * 10000) / 10000;
                    // Both sides are unsigned integers turned into strings, so the string
                    // comparison is true just when the two numbers are equal. Example: group 123
                    // and player index 1 are taken if any key from 1230000 to 1239999 holds player
                    // index 1.
                    return !posStateDic.Any(x =>
                        ((x.Key / 10000)).ToString().CompareTo(t.ToString()) == 0 &&
                        x.Value.playerIndex == playerIndex);
                }
            }

            return posStateDic.Count <= 0 || !posStateDic.ContainsKey(index);
        }

        /// <summary>
        /// 根据角色ID将栏位ID从缓存中移除
        /// </summary>
        public void ReleasePosByRoleId(uint roleId)
        {
            uint key = 0;
            foreach (var i in posStateDic)
            {
                if (i.Value.roleId == roleId)
                {
                    key = i.Key;
                    break;
                }
            }

            RemovePosState(key);
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// Plain data for one server entry; the white and black lists start empty rather than null.
    /// </summary>
    public class ServerData
    {
        public uint id;
        public string name;
        public string ip;
        public string bserver;
        public int port;

        public ServerStatus serverStatus;
        public string label;

        //白名单与黑名单GM工具配置
        public List<string> whitelist = new List<string>();
        public List<string> blacklist = new List<string>();
        public string lbsWebServiceKey;

        public string lbsTableID;
    }
    
    /// <summary>精灵大厅通用定义</summary>
    public class SpiritCommonDef
    {
        //品质字体颜色
        private static Color32 Quality_WhiteColor = new Color32(255, 255, 255, 255);
        private static Color32 Quality_GreenColor = new Color32(0x02, 0xA5, 0x5A, 0xFF);
        private static Color32 Quality_BlueColor = new Color32(0x00, 0x9A, 0xFF, 0xFF);
        private static Color32 Quality_PurpleColor = new Color32(0xC6, 0x00, 0xFF, 0xFF);
        private static Color32 Quality_OrangeColor = new Color32(0xFF, 0x6C, 0x00, 0xFF);
        private static Color32 Quality_RedColor = new Color32(255, 0, 0, 255);
        //字体描边颜色
        private static Color32 Quality_GreenColorEffect = new Color32(0x04, 0x99, 0x00, 0xFF);
        private static Color32 Quality_BlueColorEffect = new Color32(0x00, 0x55, 0xAD, 0x0FF);
        private static Color32 Quality_PurpleColorEffect = new Color32(0x85, 0x00, 0xAB, 0xFF);
        private static Color32 Quality_OrangeColorEffect = new Color32(0xAD, 0x66, 0x00, 0xFF);
        private static Color32 Quality_RedColorEffect = new Color32(0x9E, 0x00, 0x29, 0xFF);
        private static Color32 Quality_WhiteColorEffect = new Color32(0x8c, 0x8c, 0x8c, 0xFF);
        private static Color32 Quality_DefaultEffect = new Color32(0x32, 0x71, 0xF7, 0xFF);
        private static Vector2 Vector2_Two = new Vector2(2, 2);
        public static SpiritQualityEnumComparer SpiritQualityEnumComparer = new SpiritQualityEnumComparer();
        public static SpiritFullSkillEnumComparer SpiritFullSkillEnumComparer = new SpiritFullSkillEnumComparer();
        /// <summary>
        /// A null label is ignored. White-quality names get an 8-direction outline offset by (2,2)
        /// in the white outline colour; all other qualities get no outline, and any earlier outline
        /// is turned off.
        /// </summary>
        public static void SetSpiritNameColor(UILabel lbl, eSpiritQuality qual)
        {
            if (lbl != null)
            {
                lbl.color = GetSpiritNameQualityColor(qual);
                if (qual == eSpiritQuality.Quality_White)
                {
                    lbl.effectStyle = UILabel.Effect.Outline8;
                    lbl.effectDistance = Vector2_Two;
                    lbl.effectColor = Quality_WhiteColorEffect;
                }
                else
                {
                    lbl.effectStyle = UILabel.Effect.None;
                }
            }
        }

        /// <summary>
        /// 获取精灵品质颜色
        /// </summary>
        public static Color32 GetSpiritNameQualityColor(eSpiritQuality quality)
        {
            if (quality == eSpiritQuality.Quality_Green) return Quality_GreenColor;
            if (quality == eSpiritQuality.Quality_Blue) return Quality_BlueColor;
            if (quality == eSpiritQuality.Quality_Purple) return Quality_PurpleColor;
            if (quality == eSpiritQuality.Quality_Orange) return Quality_OrangeColor;
            if (quality == eSpiritQuality.Quality_Red) return Quality_RedColor;
            return Quality_WhiteColor;
        }

        /// <summary>
        /// 获取精灵品质描边颜色
        /// </summary>
        public static Color32 GetSpiritNameQualityColorEffect(eSpiritQuality quality)
        {
            if (quality == eSpiritQuality.Quality_Green) return Quality_GreenColorEffect;
            if (quality == eSpiritQuality.Quality_Blue) return Quality_BlueColorEffect;
            if (quality == eSpiritQuality.Quality_Purple) return Quality_PurpleColorEffect;
            if (quality == eSpiritQuality.Quality_Orange) return Quality_OrangeColorEffect;
            if (quality == eSpiritQuality.Quality_Red) return Quality_RedColorEffect;
            return Quality_WhiteColorEffect;
        }

        /// <summary>
        /// 根据满星技能类型获取名称
        /// </summary>
        public static string GetSpiritFullStarSkillName(eSpiritSkillType skillType)
        {
            string skillTypeStr = "";
            if (skillType == eSpiritSkillType.Avatar)
            {
                skillTypeStr = Localization.Get("化身");
            }
            else if (skillType == eSpiritSkillType.Illusion)
            {
                skillTypeStr = Localization.Get("幻化");
            }
            else if (skillType == eSpiritSkillType.SpiritMount)
            {
                skillTypeStr = Localization.Get("灵骑");
            }
            else if (skillType == eSpiritSkillType.Zoarium)
            {
                skillTypeStr = Localization.Get("合体");
            }
            return skillTypeStr;
        }

        /// <summary>
        /// 根据探索技能类型获取名称
        /// </summary>
        public static string GetSpiritTakeSkillName(eSpiritTakeSkillType skillType)
        {
            string skillTypeStr = "";
            if (skillType == eSpiritTakeSkillType.Gold)
            {
                skillTypeStr = Localization.Get("金币探索");
            }
            else if (skillType == eSpiritTakeSkillType.Exp)
            {
                skillTypeStr = Localization.Get("经验探索");
            }
            else if (skillType == eSpiritTakeSkillType.PowerPoint)
            {
                skillTypeStr = Localization.Get("体力探索");
            }
            else if (skillType == eSpiritTakeSkillType.Gift)
            {
                skillTypeStr = Localization.Get("礼物探索");
            }
            return skillTypeStr;
        }

        /// <summary>
        /// 根据探索技能类型获取图标名称
        /// </summary>
        public static string GetSpiritTakeSkillIconName(eSpiritTakeSkillType skillType)
        {
            string skillIconName = "";
            if (skillType == eSpiritTakeSkillType.Gold)
            {
                skillIconName = "item_gold_coins1";
            }
            else if (skillType == eSpiritTakeSkillType.Exp)
            {
                skillIconName = "item_exp";
            }
            else if (skillType == eSpiritTakeSkillType.PowerPoint)
            {
                skillIconName = "item_physical_strength1";
            }
            else if (skillType == eSpiritTakeSkillType.Gift)
            {
                skillIconName = "item_red_gifts1";
            }
            return skillIconName;
        }

        /// <summary>
        /// Follows f_NextStarID at most two steps and returns the skill type of the furthest config
        /// found. Example: A to B to C returns C's type; if B is missing it returns A's. An unknown
        /// spiritID gives an empty string.
        /// </summary>
        public static string GetSpiritFullSkill(uint spiritID)
        {
            var skillType = string.Empty;
            var spirit = Config_t_spirit.Singleton.GetConfigById(spiritID);
            if (spirit != null)
            {
                skillType = spirit.f_SkillType;
                var next = Config_t_spirit.Singleton.GetConfigById(spirit.f_NextStarID);
                if (next != null)
                {
                    skillType = next.f_SkillType;
                    var nextNext = Config_t_spirit.Singleton.GetConfigById(next.f_NextStarID);
                    if (nextNext != null)
                    {
                        skillType = nextNext.f_SkillType;
                    }
                }
            }

            return skillType;
        }
    }

    /// <summary>
    /// Compares qualities by value and hashes them to their underlying integer, so equal values
    /// always get equal hashes.
    /// </summary>
    public class SpiritQualityEnumComparer : IEqualityComparer<eSpiritQuality>
    {
        public bool Equals(eSpiritQuality x, eSpiritQuality y)
        {
            return x == y;
        }

        public int GetHashCode(eSpiritQuality x)
        {
            return (int)x;
        }
    }
    
    /// <summary>
    /// Same value equality and integer hash as the quality comparer, for skill types.
    /// </summary>
    public class SpiritFullSkillEnumComparer : IEqualityComparer<eSpiritSkillType>
    {
        public bool Equals(eSpiritSkillType x, eSpiritSkillType y)
        {
            return x == y;
        }

        public int GetHashCode(eSpiritSkillType x)
        {
            return (int)x;
        }
    }

    /// <summary> 精灵游戏额外数据(数据格式定义看设计) </summary>
    public class SpiritGameExData
    {
        public byte area;
        public ushort spiritPoint;
        public eSpiritCatchType gameModel;

        public uint spiritID;//聚能位助力的精灵ID

        public bool bExData = false; //关卡设计师编辑的 是否 额外的关卡奖励数据；
    }

    /// <summary>
    /// 创建精灵房间，队伍信息
    /// </summary>
    public class CreateSpriteTeamBase
    {
        public UInt32 m_nChapterID;                      // 章ID
        public bool m_bTeam;                                   // 是否可以结队
        public bool m_bOpen;
        
        /// <summary>序列化</summary>
        public bool doEncode(NetWriteBuffer DataOut)
            {
                DataOut.PutUInt(this.m_nChapterID);
                DataOut.PutBool(this.m_bTeam);
                DataOut.PutBool(this.m_bOpen);
                return true;
            }

        public bool doDecode(NetReadBuffer DataIn)
        {
            m_nChapterID = DataIn.GetUInt();
            m_bTeam = DataIn.GetBool();
            m_bOpen = DataIn.GetBool();
            return true;
        }
    }
}
