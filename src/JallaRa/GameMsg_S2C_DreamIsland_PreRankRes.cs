using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;
    
namespace JallaRa
{        
    /// <summary>
    /// Decodes the server's previous-period summary. It reads an unsigned 32-bit reward count, then
    /// two byte-keyed maps of FireWorkLastLuckyInfo, each preceded by an unsigned 16-bit entry
    /// count. The buffer is read without a null check, so callers must pass a non-null one.
    /// </summary>
    public class GameMsg_S2C_DreamIsland_PreRankRes: GameMsgBase
    {
        
        public uint m_nPreRewardCount;                              //烟花收益
        public Dictionary<byte, FireWorkLastLuckyInfo> m_mapLastLuckyStar;      //上一期幸运之星
        public Dictionary<byte, FireWorkLastLuckyInfo> m_mapLastRank;                   //上一期业绩之星

        public GameMsg_S2C_DreamIsland_PreRankRes(): base(GameMsgType.MSG_S2C_DreamIsland_PreRankRes)
        {}

        public override bool doDecode(NetReadBuffer DataIn)
        {           
            m_nPreRewardCount = DataIn.GetUInt();
            // A count of zero leaves m_mapLastLuckyStar empty but non-null.
            ushort mShortSize = DataIn.GetUShort();
            m_mapLastLuckyStar = new Dictionary<byte, FireWorkLastLuckyInfo>();
            for (byte i = 0; i < mShortSize; i++)
            {
                byte n = DataIn.GetByte();
                FireWorkLastLuckyInfo nTemp = new FireWorkLastLuckyInfo();
                nTemp.DoDecode(DataIn);
                nTemp.doDecode(DataIn);
                // A repeated key byte makes Add throw, so the server must send distinct keys
                // within each map.
                m_mapLastLuckyStar.Add(n, nTemp);
            }

            // The second map is read straight after the first, using its own count, and is built
            // the same way.
            mShortSize = DataIn.GetUShort();
            m_mapLastRank = new Dictionary<byte, FireWorkLastLuckyInfo>();
            for (byte i = 0; i < mShortSize; i++)
            {
                byte n = DataIn.GetByte();
                FireWorkLastLuckyInfo nTemp = new FireWorkLastLuckyInfo();
                nTemp.DoDecode(DataIn);
                nTemp.doDecode(DataIn);
                m_mapLastRank.Add(n, nTemp);
            }

            return true;
        }
        
        public static GameMsgBase CreateMsg() { return new GameMsg_S2C_DreamIsland_PreRankRes(); }
    }
}
