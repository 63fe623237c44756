/*
 * Shows up to four dancer heads during a dance, fills them from the current room according to room
 * type and dance game type, and keeps them ordered by score. OnShow sets up the heads and the list
 * position, subscribes to messenger events for round scores, players quitting halfway and rank
 * checks, and starts a repeating CheckScoreRank. OnHide cancels that timer and removes the same
 * listeners, so the two must be called in pairs. Score events update one head and the idol total;
 * CheckScoreRank re-sorts the visible heads, animates them into rank slots and broadcasts the role
 * IDs in rank order.
 */
using ClientData;
using Common;
using Common.Messenger;
using Dance;
using System;
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary> 舞蹈模式一般模式舞者头像的容器对象 </summary>
    public class UI_CommonDanceCtrl : MonoBehaviour
    {
        #region 界面元素对象定义
        /// <summary> 舞者头像UI引用数组 </summary>
        [SerializeField]
        private UI_DancerHeadInfo[] roleHeads;

        /// <summary>
        /// Its parent object is shown only in idol dance modes, in OnShow.
        /// </summary>
        [SerializeField]
        private UILabel totalScoreLbl;//愿望一呼的总分
        #endregion

        /// <summary>
        /// Vertical spacing between rank slots; rank index i is moved to y = 30 - i * cellHeight,
        /// so with 48 the third place (i = 2) sits at y = -66.
        /// </summary>
        [SerializeField]
        private float cellHeight = 48f;
        /// <summary>
        /// RolePos of the head that held each rank slot at the last check; a head is animated only
        /// when this changes, and its four entries mean CheckScoreRank expects at most four visible
        /// heads.
        /// </summary>
        private int[] curRank = new int[4] { 0, 1, 2, 3 };

        /// <summary>排名与roleid对应表</summary>
        private uint[] rankByRoleid = new UInt32[] { 0, 0, 0, 0 };
        /// <summary>
        /// -1 means no own head was found, and the self score and progress handlers then do
        /// nothing.
        /// </summary>
        private int selfIndex = -1;

        /// <summary>
        /// Reused by CheckScoreRank, which clears it first.
        /// </summary>
        private List<UI_DancerHeadInfo> tempCells = new List<UI_DancerHeadInfo>();

        /// <summary>是否为显示状态 显隐状态通过此参数进行判定 而不是通过gameObject.active</summary>
        [HideInInspector]
        public bool IsShow = false;
        /// <summary>
        /// Records whether the IdolCompete listeners were added, so OnHide removes only those it
        /// added.
        /// </summary>
        private bool m_isAdd = false;
        /// <summary>
        /// Set when a player leaves so the next CheckScoreRank replays the move animation for every
        /// head, then cleared there.
        /// </summary>
        private bool isQuitPlayer = false;//玩家中途退出
        [SerializeField]
        private Transform m_transformList;

        /// <summary>
        /// 组件被调用时初始化
        /// </summary>
        public void OnShow()
        {
            // All heads start hidden, and RolePos starts as the array index, which CheckScoreRank
            // later compares with curRank.
            IsShow = true;
            m_isAdd = false;
            for (int i = 0; i < roleHeads.Length; i++)
            {
                roleHeads[i].cachedGameObject.SetActive(false);
                roleHeads[i].RolePos = i;
            }

            //如果是响唱房
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.SpriteRoom)
            {
                // Only the local player's head is filled, in slot 0.
                roleHeads[0].InitInfo(CSingleton<ClientRoom>.Singleton.CurrRoomInfo.meInfo);
                selfIndex = 0;
                m_transformList.localPosition = new Vector3(0.0f, -70.0f, 0);
            }
            else if (Common.AppInterface.DanceModule.DanceLogic != null && Common.AppInterface.DanceModule.DanceLogic.Type == eDanceGameType.IdolCompete)
            {
                roleHeads[0].InitInfo(CSingleton<ClientRoom>.Singleton.CurrRoomInfo.meInfo);
                selfIndex = 0;
                m_transformList.localPosition = new Vector3(0.0f, -70.0f, 0);
            }
            //如果是舞队模式
            else if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.DanceGroupRoom)
            {
                roleHeads[0].InitInfo(CSingleton<ClientRoom>.Singleton.CurrRoomInfo.meInfo);
                selfIndex = 0;
                m_transformList.localPosition = new Vector3(70.0f, -70.0f, 0);
            }
            //派对模式
            else if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.DanceBall)
            {
                // Team members of the dance party: the leader goes to slot 0 and any other member
                // to slot 1.
                foreach (var item in CSingleton<ClientDanceBall>.Singleton.GetMyDanceTeam().m_mapPlayer)
                {
                    RoomPlayerData ctrl = null;
                    if (item.Value.m_bNpc)
                    {
                        // NPC members have no room entry, so a RoomPlayerData is built from the
                        // NPC config with only ID and name.
                        ctrl = new RoomPlayerData();
                        Item_t_world_npc dataById = Config_t_world_npc.Singleton.GetWorldNpc(item.Value.m_nRoleID);
                        ctrl.roleId = item.Value.m_nRoleID;
                        ctrl.roleName = dataById.f_NpcName;
                    }
                    else
                    {
                        // The local player uses meInfo; other players are looked up in AllPlayer
                        // by role ID.
                        ctrl = item.Key != CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID ? CSingleton<ClientRoom>.Singleton.CurrRoomInfo.AllPlayer.Find(s => s.roleId == item.Key) : CSingleton<ClientRoom>.Singleton.CurrRoomInfo.meInfo;
                    }
                    if (item.Value.m_bLeader)
                    {
                        roleHeads[0].InitInfo(ctrl);
                    }
                    else
                    {
                        roleHeads[1].InitInfo(ctrl);
                    }
                }
            }
            else
            {
                //正常模式
                List<RoomPlayerData> dancers;
                dancers = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetListDancer();

                bool isSelfAudience = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.meInfo.roleRoomType == RoleRoomType.Audience;

                int index = 0;
                int roleIndex = 0;
                for (int id = 0; id < dancers.Count; id++)
                {
                    // The dancer's room position selects the head slot; positions at or beyond the
                    // head count are dropped.
                    index = dancers[id].rolePos;

                    if (index < roleHeads.Length)
                    {
                        if (roleHeads[index] != null)
                        {
                            roleHeads[index].InitInfo(dancers[id]);

                            if (roleHeads[index].IsSelf)
                            {
                                selfIndex = index;
                                rankByRoleid[0] = dancers[id].roleId;
                            }
                            else
                            {
                                // When the viewer dances, index 0 is reserved for self and others
                                // fill from 1; an audience viewer has no own entry, so others fill
                                // from 0. With self dancing and two others, they land at 1 and 2.
                                int rankIndex = isSelfAudience ? roleIndex : roleIndex + 1;
                                rankByRoleid[rankIndex] = dancers[id].roleId;
                                roleIndex++;
                            }
                        }
                    }
                }

                if (Common.AppInterface.DanceModule.DanceLogic != null && Common.AppInterface.DanceModule.DanceLogic.IsIdolDance())
                {
                    m_transformList.localPosition = new Vector3(0.0f, -70.0f, 0);
                }
                else
                {
                    // The list shifts right to x = 65 when there is at most one dancer or the
                    // viewer is in the audience.
                    m_transformList.localPosition = dancers.Count > 1 && !isSelfAudience ? new Vector3(0.0f, -70.0f, 0) : new Vector3(65.0f, -70.0f, 0);
                }
            }
            //设置积分分值
            if (Common.AppInterface.DanceModule.DanceLogic != null)
            {
                bool isIdolMode = Common.AppInterface.DanceModule.DanceLogic.IsIdolDance();
                if (totalScoreLbl != null)
                {
                    totalScoreLbl.cachedTransform.parent.gameObject.SetActive(isIdolMode);
                }
                if (isIdolMode && totalScoreLbl != null)
                {
                    // The total starts at zero until score events arrive.
                    totalScoreLbl.text = string.Format(Localization.Get("IdolCall"), 0);
                }
                // Only IdolCompete listens for bubble score and progress events, which update the
                // own head directly.
                if (Common.AppInterface.DanceModule.DanceLogic.Type == eDanceGameType.IdolCompete)
                {
                    m_isAdd = true;
                    Messenger<int, int>.AddListener("BubbleModeScoreChange", onScoreChange);
                    Messenger<int>.AddListener("RefreshDanceProgressRatio", RefreshSelfProgressRatio);
                }
            }
            gameObject.SetActive(true);
            Messenger<byte, int, int>.AddListener("SyncRoomPlayerRoundScore", RefreshScoreByPos);
            Messenger<uint>.AddListener(ClientRoom.str_NotifyQuitHalfwayPlayer, OnQuitHalfwayPlayer);
            Messenger.AddListener(ClientRoom.str_NotifyCheckScoreRank, CheckScoreRank);
            // Cancelling first keeps a repeated OnShow from stacking timers; the check runs at
            // once and then every 5 seconds.
            CancelInvoke("CheckScoreRank");
            InvokeRepeating("CheckScoreRank", 0,5);
        }

        /// <summary>
        /// 组件被调用时关闭
        /// </summary>
        public void OnHide()
        {
            IsShow = false;
            CancelInvoke("CheckScoreRank");
            //清空头像引用
            if (roleHeads != null)
            {
                for (int i = 0; i < roleHeads.Length; ++i)
                {
                    // Each head's texture is cleared on hide.
                    roleHeads[i].ClearTex();
                }
            }
            if (m_isAdd)
            {
                Messenger<int, int>.RemoveListener("BubbleModeScoreChange", onScoreChange);
                Messenger<int>.RemoveListener("RefreshDanceProgressRatio", RefreshSelfProgressRatio);
            }
            Messenger<byte, int, int>.RemoveListener("SyncRoomPlayerRoundScore", RefreshScoreByPos);
            Messenger<uint>.RemoveListener(ClientRoom.str_NotifyQuitHalfwayPlayer, OnQuitHalfwayPlayer);

            Messenger.RemoveListener(ClientRoom.str_NotifyCheckScoreRank, CheckScoreRank);
        }

        /// <summary>
        /// Hides the head of the leaving player and decrements RolePos for that head and every head
        /// after it; with four heads and the one at index 1 leaving, RolePos of heads 1, 2 and 3
        /// become 0, 1 and 2. The ranking is then redone with all heads forced to move.
        /// </summary>
        private void OnQuitHalfwayPlayer(uint roleID)
        {
            bool change = false;
            for (int i = 0; i < roleHeads.Length; ++i)
            {

                if (roleHeads[i].RoleID == roleID)
                {
                    change = true;
                    roleHeads[i].cachedGameObject.SetActive(false);
                }

                if (change)
                {
                    roleHeads[i].RolePos--;
                }
            }
            isQuitPlayer = true;
            CheckScoreRank();
        }


        public void RefreshScoreByPos(byte pos, int score, int roundIndex)
        {
            // These rooms show only the own head, so every score is routed to slot 0.
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.DanceGroupRoom || CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.SpriteRoom)
            {
                pos = 0;
            }
            if (score > 0 && Common.AppInterface.DanceModule.DanceLogic != null)
            {
                // Any positive score marks the round as not all zero.
                Common.AppInterface.DanceModule.DanceLogic.isAllScoreZero = false;
            }
            if ((pos >= 0) && (pos < roleHeads.Length))
            {
                roleHeads[pos].RefreshScoreValue(score);
                if (Common.AppInterface.DanceModule.DanceLogic != null)
                {
                    // Progress is the round index over the total rounds, clamped to 0..1; round 3
                    // of 4 gives 0.75.
                    float progress = Mathf.Clamp01((roundIndex * 1.0f) / Common.AppInterface.DanceModule.DanceLogic.TotalDanceRound);
                    roleHeads[pos].RefreshProgressRatio(progress);
                }
            }
            // Runs even when pos is out of range and nothing was updated.
            RefreshCommonTotalScore();
        }

        private void onScoreChange(int score, int totalNoteScore)
        {
            // The own head must exist and be visible before its score is replaced.
            if (selfIndex >= 0 && roleHeads[selfIndex].cachedGameObject.activeSelf)
            {
                roleHeads[selfIndex].RefreshScoreValue(score);
            }
            RefreshCommonTotalScore();
        }

        /// <summary>
        /// Sums CurrentScore over every head, hidden ones included, and shows it only in idol
        /// dance; in IdolNotice the sum is also stored as the notice score.
        /// </summary>
        private void RefreshCommonTotalScore()
        {
            if (Common.AppInterface.DanceModule.DanceLogic != null && Common.AppInterface.DanceModule.DanceLogic.IsIdolDance())
            {
                int totalScore = 0;
                for (int i = 0, length = roleHeads.Length; i < length; i++)
                {
                    totalScore += roleHeads[i].CurrentScore;
                }
                if (Common.AppInterface.DanceModule.DanceLogic.Type == eDanceGameType.IdolNotice)
                {
                    CSingleton<ClientIdol>.Singleton.noticeScore = totalScore;
                }
                if (totalScoreLbl != null)
                {
                    totalScoreLbl.text = string.Format(Localization.Get("IdolCall"), totalScore.ToString());
                }
            }
        }

        private void RefreshSelfProgressRatio(int index)
        {
            if (selfIndex >= 0
                && roleHeads[selfIndex].cachedGameObject.activeSelf
                && Common.AppInterface.DanceModule.DanceLogic != null)
            {
                // Progress is the round index over the total rounds of the dance logic.
                roleHeads[selfIndex].RefreshProgressRatio((index * 1.0f)
                    / Common.AppInterface.DanceModule.DanceLogic.TotalDanceRound);
            }
        }

        /// <summary>
        /// Ranks the visible heads: higher CurrentScore first, ties broken by lower rankPos. Scores
        /// 100, 200, 200 with rankPos 2, 0, 1 give the order rankPos 0, rankPos 1, then the 100
        /// head.
        /// </summary>
        public void CheckScoreRank()
        {
            //(rankPos为满分排名)
            tempCells.Clear();
            int i = 0;
            int count = 0;
            count = roleHeads.Length;

            for (; i < count; i++)
            {
                if (roleHeads[i].cachedGameObject.activeSelf)
                {
                    tempCells.Add(roleHeads[i]);
                }
            }
            tempCells.Sort((UI_DancerHeadInfo a, UI_DancerHeadInfo b) =>
            {
                return !a.CurrentScore.Equals(b.CurrentScore) ?
                    b.CurrentScore.CompareTo(a.CurrentScore) : a.rankPos.CompareTo(b.rankPos);
            });

            //移动头像和调整排名位置
            i = 0;
            count = tempCells.Count;
            for (; i < count; i++)
            {
                if (curRank[i] != tempCells[i].RolePos || isQuitPlayer)
                {
                    // Moves the head to the slot for rank index i, spaced by cellHeight.
                    tempCells[i].PlayMoveAnim(new Vector3(30, 30 - i * cellHeight, 0));
                    curRank[i] = tempCells[i].RolePos;
                }

                // Ranks shown to players start at 1.
                tempCells[i].RefreshRank(i + 1);
                // Entries past the visible head count keep their earlier values.
                rankByRoleid[i] = tempCells[i].RoleID;
            }
            isQuitPlayer = false;
            // Sent on every check, whether or not any head moved.
            Messenger<UInt32[]>.Broadcast(ClientRoom.str_UpdatePlayerPos, rankByRoleid);
        }
    }
}
