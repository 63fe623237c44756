using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;
    
namespace JallaRa
{        
    /// <summary>
    /// Decodes one page of a ranking. It reads the detail type, the caller's own rank and value,
    /// the page number, the total count and a fire-work reward value. It then reads an unsigned
    /// 16-bit count of CRankRowInfo rows into m_listRowInfo in order.
    /// </summary>
    public class GameMsg_S2C_DreamIsland_RankRes: GameMsgBase
    {
        public byte m_nDetailType;                //业绩排行，活跃排行，礼物排行
        public ushort m_nMyRank;                  //我的排名
        public uint m_nMyValue;                   //我的业绩值
        public ushort m_nPage;
        public ushort m_nTotalCount;              //总数量
        public uint m_nFireWorkReward;            //烟花的收益
        public List<CRankRowInfo> m_listRowInfo;       //请求的数据
        public GameMsg_S2C_DreamIsland_RankRes(): base(GameMsgType.MSG_S2C_DreamIsland_RankRes)
        {}

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // A null buffer returns false and m_listRowInfo stays null.
            if (DataIn == null)
                return false;
            m_nDetailType = DataIn.GetByte();
            m_nMyRank = DataIn.GetUShort();
            m_nMyValue = DataIn.GetUInt();
            m_nPage = DataIn.GetUShort();
            m_nTotalCount = DataIn.GetUShort();
            m_nFireWorkReward = DataIn.GetUInt();
            // The row count comes from the stream, not from m_nTotalCount, so one page can hold
            // fewer rows than the total, for example 20 of 120.
            ushort nVecSize = DataIn.GetUShort();
            m_listRowInfo = new List<CRankRowInfo>();
            for (ushort i = 0; i < nVecSize; ++i)
            {
                CRankRowInfo pCRankRowInfo = new CRankRowInfo();
                // Each row decodes its own bytes. Its return value is not checked, so every row is
                // appended.
                pCRankRowInfo.doDecode(DataIn);
                m_listRowInfo.Add(pCRankRowInfo);
            }
            return true;
        }
        
        public static GameMsgBase CreateMsg() { return new GameMsg_S2C_DreamIsland_RankRes(); }
    }
}
