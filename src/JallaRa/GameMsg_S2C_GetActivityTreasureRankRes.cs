/*
 * Decodes one page of a ranking: the caller's own rank, the page number, and an unsigned short
 * count of rows. There is no result code, so the first field read is the rank.
 */
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_GetActivityTreasureRankRes : GameMsgBase
    {
        public ushort m_nMyRank;
        public ushort m_nPage;
        public List<CTreasureRankRow> m_listRank;

        public static GameMsg_S2C_GetActivityTreasureRankRes CreateMsg()
        {
            GameMsg_S2C_GetActivityTreasureRankRes Msg = new GameMsg_S2C_GetActivityTreasureRankRes();
            return Msg;
        }

        public GameMsg_S2C_GetActivityTreasureRankRes() : base(GameMsgType.MSG_S2C_GetActivityTreasureRankRes) { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMyRank = DataIn.GetUShort();
            m_nPage = DataIn.GetUShort();
            ushort size = DataIn.GetUShort();

            m_listRank = new List<CTreasureRankRow>();
            for (int i = 0; i < size; ++i)
            {
                // Each row's rank comes before the row on the wire; the row constructor then reads
                // its own fields, and the rank is stored on the row afterwards.
                ushort rank = DataIn.GetUShort();
                CTreasureRankRow row = new CTreasureRankRow(DataIn);
                row.m_nRank = rank;
                m_listRank.Add(row);
            }
            return true;
        }
    }
}
