/*
 * Server leaderboard page. A fixed header holds type, own rank, own value, page and total count,
 * followed by a ushort row count and that many CRankRowInfo rows decoded in sequence. Rank, page
 * and total are ushorts, so none can exceed 65535.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 舞动派对:排行榜返回
    /// </summary>
    public class GameMsg_S2C_DanceParty_RankRes : GameMsgBase
    {
        public uint m_nType;
        public ushort m_nMyRank;
        public uint m_nMyValue;
        public ushort m_nPage;
        public ushort m_nTotalCount;
        public List<CRankRowInfo> m_listRowInfo;

        public GameMsg_S2C_DanceParty_RankRes() : base(GameMsgType.MSG_S2C_DanceParty_RankRes)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (null != DataIn)
            {
                m_nType = DataIn.GetUInt();
                m_nMyRank = DataIn.GetUShort();
                m_nMyValue = DataIn.GetUInt();
                m_nPage = DataIn.GetUShort();
                m_nTotalCount = DataIn.GetUShort();
                m_listRowInfo = new List<CRankRowInfo>();
                // The row count is separate from m_nTotalCount. The header might report 120 total
                // entries while this page carries 20 rows, and only the row count drives the loop.
                ushort leng = DataIn.GetUShort();
                for (int i = 0; i < leng; i++)
                {
                    CRankRowInfo info = new CRankRowInfo();
                    info.doDecode(DataIn);
                    m_listRowInfo.Add(info);
                }
                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceParty_RankRes();
        }
    }
}
