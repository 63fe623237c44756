/*
 * Collects the judged notes of one hit wave and reports them to the server. CloseNote adds each
 * note's score to RoundScore and queues a RankMark. SendRoundResult copies that queue into a sync
 * message, adds a crit bonus when critCount is nonzero, attaches the room's check key and sends
 * the message through ClientRoom.
 */
using Dance.MusicTool;
using System.Collections.Generic;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;

namespace Dance
{
    /// <summary>
    /// 节点波次
    /// </summary>
    public class GALSAVANRound
    {
        public int NoteCount
        {
            get { return NoteList.Count; }
        }
        public List<GALSAVANNote> NoteList = new List<GALSAVANNote>();
        private List<RankMark> sendList = new List<RankMark>();
        public int RoundIndex;
        public int RoundScore;

        public bool IsSendMsg { get; private set; }

        /// <summary>
        /// 关闭指定的note
        /// </summary>
        /// <param name="note"></param>
        /// <param name="score"></param>
        /// <param name="rank"></param>
        /// <param name="skillID"></param>
        /// <param name="isMissCrit">如果暴击失败，认为本轮暴击没有完成，不能播放暴击动画表现，必须要服务器同步才可播放</param>
        public void CloseNote(GALSAVANNote note, int score, eNoteJudgeLevel rank, uint skillID, bool isMissCrit)
        {
            RoundScore += score;
            RankMark msg = new RankMark();
            msg.m_nNodeType = (byte)note.SendType;
            msg.m_nRank = (byte)rank;
            //判定等级转服务器表记的档次，0代表未完成档位，1代表miss档位，2代表完成档位，3代表great档位，4代表maxscore档位，5代表超时以及滑动指针完整音符，所以+1
            msg.m_nRank++;
            msg.skillID = (byte)skillID;
            // Burst is set only for a Critical note whose crit did not miss.
            if (note.NoteType == eNoteType.Critical && !isMissCrit)
                msg.m_bBurst = true;
            else
                msg.m_bBurst = false;
            sendList.Add(msg);
        }

        public int critScore;
        public int critNoteCount;

        /// <summary>
        /// 发送claculator拿到的score给后台
        /// </summary>
        /// <param name="critCount"></param>
        public void SendRoundResult(int critCount)
        {
            IsSendMsg = true;
            GameMsg_C2S_SyncRoundMark info = new GameMsg_C2S_SyncRoundMark();
            info.m_nRound = (ushort)RoundIndex;
            info.m_nMark = RoundScore;
            for (int i = 0; i < sendList.Count; i++)
            {
                info.m_lstRoundRank.Add(sendList[i]);
            }

            if (critCount != 0)
            {
                info.m_bAllBurst = true;
                // Bonus = crit note score × critCount × ratio / 100, in integer math; score 100, 3
                // crits and ratio 150 give 450. The bonus goes into the message only: RoundScore
                // stays unchanged, and critScore keeps its earlier value when critCount is 0.
                ulong critValue = (ulong)Config_t_system_config.Singleton.GALSAVANCritNoteScore * (uint)critCount * Config_t_system_config.Singleton.GALSAVANCritRoundRatio / 100;
                critScore = (int)critValue;
                info.m_nMark += critScore;
            }
            else
                info.m_bAllBurst = false;
            //增加 MD5
            info.m_strMD5Code = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.checkKey;
            CSingleton<ClientRoom>.Singleton.SendMsgSyncRoundMark(info);
        }
    }
}
