/*
 * Decodes the server's catwalk ranking reply: a header with the player's own rank, page and score,
 * then a ushort count of rows, each a rank number followed by a CCatWalkRankRow. CreateMsg builds
 * an empty instance, and doDecode then fills it.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class CCatWalkRankRow : BasePlayerInfo
    {
        public uint m_nValue;
        public void doDecode(NetReadBuffer DataIn)
        {
            // The shared player fields are read first because m_nValue follows them in the stream.
            base.doDecode(DataIn);
            m_nValue = DataIn.GetUInt();
        }
    }
    public class GameMsg_S2C_CatWalk_RankRes : GameMsgBase
    {
        public ushort m_nMyRank;
        public ushort m_nPage;
        public uint m_nMyScore;
        public Dictionary<ushort, CCatWalkRankRow> m_mapRank = new Dictionary<ushort, CCatWalkRankRow>();

        public GameMsg_S2C_CatWalk_RankRes() : base(GameMsgType.MSG_S2C_CatWalk_RankRes) { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (null != DataIn)
            {
                m_nMyRank = DataIn.GetUShort();
                m_nPage = DataIn.GetUShort();
                m_nMyScore = DataIn.GetUInt();
                ushort nCount = DataIn.GetUShort();
                for (ushort i = 0; i < nCount; i++)
                {
                    CCatWalkRankRow node = new CCatWalkRankRow();
                    ushort nRank = DataIn.GetUShort();
                    node.doDecode(DataIn);
                    // A row with rank 0 is still fully decoded, which keeps the buffer position
                    // correct for the next row, but it is left out of the map. A nonzero rank that
                    // repeats within one message makes Add throw.
                    if (nRank != 0)
                    {
                        m_mapRank.Add(nRank, node);
                    }
                }
                return true;
            }
            return false;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_CatWalk_RankRes();
        }
    }


}
