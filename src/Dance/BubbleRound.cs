/*
 * Collects per-note judgement results for one round and turns them into a round-score sync
 * message. Each CloseNote call adds that note's score to RoundScore and queues a RankMark.
 * SendRoundResult builds a PvP (C2P) or non-PvP (C2S) message from those totals, adds a crit bonus
 * when critCount is nonzero, stamps the room's check key and sends it through ClientRoom. The PvP
 * path also forwards the same ranks for robot score sync. IsEnd and IsSendMsg let callers check
 * whether all notes are closed and whether the result has been sent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using Dance;
using Dance.MusicTool;
using ClientData;

namespace Dance
{
    public class BubbleRound
    {
        public int Round;
        public List<BubbleNote> NoteList = new List<BubbleNote>();
        public int NoteCount { get { return NoteList.Count; } }

        public int CloseNoteCount;
        /// <summary>
        /// True once CloseNoteCount equals the note total, so an empty NoteList with a zero count
        /// counts as ended at once; CloseNote leaves CloseNoteCount unchanged.
        /// </summary>
        public bool IsEnd
        {
            get { return CloseNoteCount == NoteList.Count; }
        }

        public bool IsSendMsg { get; private set; }

        public int RoundScore;      // 本回合总分数
        public int critScore;
        public int critNoteCount;

        /// <summary>
        /// Per-note marks in CloseNote call order; nothing here clears the list, so both send paths
        /// copy every mark added over this object's life.
        /// </summary>
        private List<RankMark> sendList = new List<RankMark>();
        public void CloseNote(BubbleNote note, int score, eNoteJudgeLevel rank, uint skillID, bool isMissCrit)
        {
            RoundScore += score;

            RankMark cell = new RankMark();
            cell.m_nNodeType = (byte)note.Channel;
            cell.m_nRank = (byte)rank;
            // The rank is sent one higher than its enum value, e.g. enum value 0 goes out as 1;
            // the byte casts keep only the low 8 bits of larger values.
            cell.m_nRank++;
            cell.skillID = (byte)skillID;
            // Burst is flagged only for a Critical note that was not marked as a missed crit.
            if (note.Type == eNoteType.Critical && !isMissCrit)
            {
                cell.m_bBurst = true;
            }
            else
            {
                cell.m_bBurst = false;
            }
            sendList.Add(cell);
        }

        public void SendRoundResult(int critCount, Dictionary<uint, PVPRobotScoreInfo> robot)
        {
            // Set before either branch, so it is true as soon as this method is entered.
            IsSendMsg = true;

            if (CSingleton<ClientCasualBattle>.Singleton.IsPvP())
            {
                GameMsg_C2P_SyncRoundMark gmsg = new GameMsg_C2P_SyncRoundMark();
                gmsg.m_nRound = (ushort)Round;
                gmsg.m_nMark = RoundScore;
                foreach (RankMark c in sendList)
                {
                    gmsg.m_lstRoundRank.Add(c);
                }

                // Any nonzero critCount flags all-burst and adds the crit bonus on top of the
                // summed note scores.
                if (critCount != 0)
                {
                    gmsg.m_bAllBurst = true;

                    // Multiplies before dividing so the percentage keeps precision; e.g. note
                    // score 100, critCount 3 and ratio 150 give 100*3*150/100 = 450, and integer
                    // division drops any remainder.
                    ulong scorec = Config_t_system_config.Singleton.BubbleCritNoteScore
                                 * (ulong)(uint)critCount
                                 * Config_t_system_config.Singleton.BubbleCritRoundRatio
                                 / 100;
                    critScore = (int)scorec;
                    gmsg.m_nMark += critScore;
                }
                else
                    gmsg.m_bAllBurst = false;

                gmsg.m_strMD5Code = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.checkKey;
                CSingleton<ClientRoom>.Singleton.SendPVPRoundMark(gmsg);

                // Reuses the round number and the rank list just built, so robot scores are synced
                // from the same marks sent to the room.
                CSingleton<ClientCasualBattle>.Singleton.SendMsgPVPSyncRobotScore(gmsg.m_nRound, gmsg.m_lstRoundRank, robot, 0);
            }
            else
            {
                GameMsg_C2S_SyncRoundMark gmsg = new GameMsg_C2S_SyncRoundMark();
                gmsg.m_nRound = (ushort)Round;
                gmsg.m_nMark = RoundScore;
                // Same content as the PvP branch, but sent with the C2S message type through
                // SendMsgSyncRoundMark, with no robot sync.
                for (int i = 0; i < sendList.Count; i++)
                {
                    gmsg.m_lstRoundRank.Add(sendList[i]);
                }
                if (critCount != 0)
                {
                    gmsg.m_bAllBurst = true;

                    ulong scorec = Config_t_system_config.Singleton.BubbleCritNoteScore
                                 * (ulong)(uint)critCount
                                 * Config_t_system_config.Singleton.BubbleCritRoundRatio
                                 / 100;
                    critScore = (int)scorec;
                    gmsg.m_nMark += critScore;
                }
                else
                    gmsg.m_bAllBurst = false;


                gmsg.m_strMD5Code = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.checkKey;
                CSingleton<ClientRoom>.Singleton.SendMsgSyncRoundMark(gmsg);
            }
        }
    }
}
