/*
 * Collects one round's scoring for a note track and reports it when the round ends. CloseNote runs
 * as each note finishes: it adds the note's score, updates the combo count and appends a RankMark
 * to a private list. SendRoundResult then copies that list and the round score into either a PvP
 * message or a server message, chosen by the battle mode. When the round ends on crits, it also
 * adds a crit bonus to the score it sends.
 */
using System;
using System.Collections.Generic;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;


/// <summary>
/// 当前谱子一轮游戏的判定、得分情况，得分记录、
/// </summary>
namespace Dance.MusicTool
{

    public class TrackRoundMark
    {
        //轮次信息
        //当前轮次
        public int RoundIndex;
        //本轮得分
        public int RoundScore;

        //连击计算(long note算多个);
        //当前连击数
        public int ComboCount;

        /// <summary>
        /// Holds one RankMark per CloseNote call, in call order; entries are only added here.
        /// </summary>
        private List<RankMark> sendList = new List<RankMark>();

        /// <summary>
        /// Set only when SendRoundResult gets isCritEnd, so otherwise it keeps its earlier value.
        /// </summary>
        public uint critScore = 0;

        /// <summary>
        /// 音符结束时的积分增加
        /// </summary>
        /// <param name="note"></param>
        public void CloseNote(TrackNote note,int score, int calCount, uint skillID,bool isMissCrit)
        {
            // The score is added before the judge level is checked, so missed notes still add
            // theirs.
            RoundScore += score;

           RankMark mark = new RankMark();

            // A Miss leaves ComboCount as it is; this method never resets it.
            if (note.judgeLevel == eNoteJudgeLevel.Miss)
            {
                //miss不显示时间
                mark.isShowTime = false;

            }
            else
            {
                if (note.IsLong())
                {
                    //long note 第一次连击计算位置 
                    if (note.isHitSecond)
                    {
                        // The count is assigned, not added to. For example, Duration 1000 with an
                        // interval of 250 gives 2 + 1000/250 = 6, using integer division.
                        ComboCount = 2 + note.Duration / TrackNote.LongCalculateInterval;
                        //长按计算2次
                        mark.isShowTime = true;
                    }
                    else
                    {
                        //第一次长按不计算长按ComboCount
                        ComboCount = 1 + note.LongNoteCenterCombo;
                        mark.isShowTime = false;
                    }
                }
                else
                {
                    ComboCount++;
                }
            }

            mark.m_nNodeType= (byte)note.Channel;
            mark.m_nRank= (byte)note.judgeLevel;

            // A judgeLevel with numeric value 0 is sent as 1.
            mark.m_nRank++; //后端写的节奏，所以这里多+1

            mark.skillID = (byte)skillID;
            mark.nodeLevel = (byte)calCount;

            // The burst flag is set only for Critical notes that isMissCrit does not mark.
            if (note.NoteType== eNoteType.Critical && isMissCrit==false)
            {
                mark.m_bBurst = true;
            }
            else
            {
                mark.m_bBurst = false;
            }
            sendList.Add(mark);
        }

        public void SendRoundResult(int critCount, bool isCritEnd, Dictionary<UInt32, PVPRobotScoreInfo> robotScore)
        {
            //发送数据
            if (ClientCasualBattle.Singleton.IsPvP())
            {
                //发送数据
                GameMsg_C2P_SyncRoundMark netMsg = new GameMsg_C2P_SyncRoundMark();
                netMsg.m_nRound = (ushort)RoundIndex;
                netMsg.m_nMark = RoundScore;
                for (int i = 0; i < sendList.Count; i++)
                {
                    netMsg.m_lstRoundRank.Add(sendList[i]);
                }

                if (isCritEnd)
                {
                    netMsg.m_bAllBurst = true;
                    // The bonus is the config crit score times critCount times the ratio, divided
                    // by 100, so the ratio works as a percentage. For example, 100 × 3 × 50 / 100
                    // = 150.
                    critScore = (uint)
                        (Config_t_system_config.Singleton.TrackCritNoteScore * critCount *
                         Config_t_system_config.Singleton.TrackCritRoundRatio) / 100;

                    // The bonus goes only into the message; RoundScore itself stays unchanged.
                    netMsg.m_nMark += (int)critScore;
                }
                else
                {
                    netMsg.m_bAllBurst = false;
                }
                netMsg.m_strMD5Code = ClientRoom.Singleton.CurrRoomInfo.checkKey;

                ClientRoom.Singleton.SendPVPRoundMark(netMsg);

                // In PvP, the robot scores go out with the same round number and rank list.
                ClientCasualBattle.Singleton.SendMsgPVPSyncRobotScore(netMsg.m_nRound, netMsg.m_lstRoundRank, robotScore);
            }
            else
            {
                //发送数据
                GameMsg_C2S_SyncRoundMark netMsg = new GameMsg_C2S_SyncRoundMark();
                netMsg.m_nRound = (ushort)RoundIndex;
                netMsg.m_nMark = RoundScore;
                for (int i = 0; i < sendList.Count; i++)
                {
                    netMsg.m_lstRoundRank.Add(sendList[i]);
                }

                if (isCritEnd)
                {
                    netMsg.m_bAllBurst = true;
                    critScore = (uint)
                        (Config_t_system_config.Singleton.TrackCritNoteScore * critCount *
                         Config_t_system_config.Singleton.TrackCritRoundRatio) / 100;

                    netMsg.m_nMark += (int)critScore;
                }
                else
                {
                    netMsg.m_bAllBurst = false;
                }
                // Both message paths carry the current room's checkKey.
                netMsg.m_strMD5Code = ClientRoom.Singleton.CurrRoomInfo.checkKey;
                ClientRoom.Singleton.SendMsgSyncRoundMark(netMsg);
            }
        }

    }
}
