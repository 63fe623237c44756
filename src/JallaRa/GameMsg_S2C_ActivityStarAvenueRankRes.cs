/*
 * Decodes the caller's rank, the page number and a ushort-counted run of rank rows. Each row reads
 * its own rank, player fields and value from the shared buffer in sequence.
 */
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_ActivityStarAvenueRankRes : GameMsgBase
    {
        public ushort m_nMyRank;
        public ushort m_nPage;
        public List<CStarAvenueRankRow> m_mapRank;

        public GameMsg_S2C_ActivityStarAvenueRankRes()
            : base(GameMsgType.MSG_S2C_Activity_StarAvenueRankRes)
        {
            // The list is created here, so it is non-null even before decoding; doDecode adds its
            // rows to this same list.
            m_mapRank = new List<CStarAvenueRankRow>(); ;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMyRank = DataIn.GetUShort();
            m_nPage = DataIn.GetUShort();
            ushort num = DataIn.GetUShort();

            for (ushort i = 0; i < num; i++)
            {
                CStarAvenueRankRow row = new CStarAvenueRankRow();
                row.doDecode(DataIn);
                m_mapRank.Add(row);
            }

            return true;
        }

        public static GameMsg_S2C_ActivityStarAvenueRankRes CreateMsg()
        {
            return new GameMsg_S2C_ActivityStarAvenueRankRes();
        }
    }
}
