/*
 * Collects one round's note results in the dance-ball mode and sends them to the server as a
 * GameMsg_C2S_SyncRoundMark. CloseNote adds each note's score and queues a RankMark for it.
 * SendRoundResult then copies those marks, adds any crit bonus and sends the message with the
 * room's check key.
 */
using System.Collections.Generic;
using Dance.MusicTool;
using JallaRa;
using JallaRa.Network.Utility;

namespace Dance
{
    public class DanceBallRound
    {
        //本回合的所有音符
        public List<DanceBallDanceNote> NoteList = new List<DanceBallDanceNote>();

        //当前回合
        public int Round;

        private List<RankMark> sendList = new List<RankMark>();

        //结束的音符数量
        public int CloseNoteCount;

        //音符数量
        public int NoteCount
        {
            get { return NoteList.Count; }
        }

        //是否结束
        public bool IsEnd
        {
            // CloseNote does not increment CloseNoteCount, so the caller must do so for IsEnd to
            // become true.
            get { return CloseNoteCount == NoteList.Count; }
        }

        //本回合的分数
        public int RoundScore;
        public int critScore = 0;
        public int critNoteCount = 0;
        public bool IsSendMsg { get; private set; } //是否发消息

        public void CloseNote(DanceBallDanceNote note, int score, eNoteJudgeLevel rank,uint skillID, bool isMissCrit)
        {
            //累加本回合分数
            RoundScore += score;
            var mark = new RankMark();
            mark.m_nNodeType = (byte) note.Channel;
            mark.m_nRank = (byte) rank;
            // The rank is sent shifted up by one, so enum value 0 goes out as 1. Channel and skill
            // ID are truncated to a byte.
            mark.m_nRank = (byte) (mark.m_nRank + 1);
            mark.skillID = (byte) skillID;
            //添加回合记录 暴击音符且未漏掉暴击时记为连段
            if (note.Type == eNoteType.Critical && isMissCrit == false)
            {
                mark.m_bBurst = true;
            }
            else
            {
                mark.m_bBurst = false;
            }

            sendList.Add(mark);
        }

        public void SendRoundResult(int critCount)
        {
            IsSendMsg = true;
            var msg = new GameMsg_C2S_SyncRoundMark();
            msg.m_nRound = (ushort) Round;
            msg.m_nMark = RoundScore;
            for (int i = 0; i < sendList.Count; i++)
            {
                msg.m_lstRoundRank.Add(sendList[i]);
            }

            // Bonus = DanceBallCritNoteScore × critCount × DanceBallCritRoundRatio / 100 in
            // integer math. With 100 per note, 3 crits and ratio 50 that gives 300 × 50 / 100 =
            // 150, which is added to the sent mark while RoundScore itself stays unchanged.
            if (critCount != 0)
            {
                msg.m_bAllBurst = true;
                ulong criticalScore = Config_t_system_config.Singleton.DanceBallCritNoteScore * (ulong)(uint)critCount;
                
                critScore = (int) (criticalScore * Config_t_system_config.Singleton.DanceBallCritRoundRatio/ 100);
                msg.m_nMark += critScore;
            }
            else
            {
                msg.m_bAllBurst = false;
            }

            msg.m_strMD5Code = CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.checkKey;
            CSingleton<ClientData.ClientRoom>.Singleton.SendMsgSyncRoundMark(msg);
        }
    }
}
