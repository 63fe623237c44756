using JallaRa.Network;
using JallaRa.Network.Utility;
    
namespace JallaRa
{        
    /// <summary>
    /// Client rank request: doEncode writes m_nDetailType, m_nType and m_nCount as single bytes and
    /// then m_nPage as an unsigned 16-bit value. That makes five bytes in all, in the order the
    /// server reads them.
    /// </summary>
    public class GameMsg_C2S_DreamIsland_Rank: GameMsgBase
    {
        public byte m_nDetailType;                //业绩排行，活跃排行，礼物排行
        public byte m_nType;                      //0表示天榜，1表示周榜，2表示月榜
        /// <summary>
        /// A byte, so a single request can ask for at most 255 rows.
        /// </summary>
        public byte m_nCount;                     //请求数量
        public ushort m_nPage;                    //页码，0表示最后一页，-1表示自己的名次

        public GameMsg_C2S_DreamIsland_Rank(): base(GameMsgType.MSG_C2S_DreamIsland_Rank)
        {}

        public override bool doEncode(NetWriteBuffer DataOut)
        {   
            DataOut.PutByte(m_nDetailType);
            DataOut.PutByte(m_nType);
            DataOut.PutByte(m_nCount);
            DataOut.PutUShort(m_nPage);
            return true;
        }                
    }
}
