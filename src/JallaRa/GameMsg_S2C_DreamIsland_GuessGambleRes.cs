using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;
    
namespace JallaRa
{        
    /// <summary>
    /// Decodes the server reply to a bet. It reads the result code, the three bet fields the client
    /// sent, three unsigned 32-bit totals, and two byte-keyed maps of bet data. Each map is
    /// preceded by an unsigned 16-bit count. It uses the same entry types as GetGuessBetInfoRes but
    /// carries no last-round block.
    /// </summary>
    public class GameMsg_S2C_DreamIsland_GuessGambleRes: GameMsgBase
    {
        public uint m_nMsgCode;
        public byte m_nResult;
        public ushort m_nBetJetton;
        public uint m_nCount;
        public uint m_nTuanziAllAmount;
        public uint m_nSongZiAllAmount;
        public uint m_nDrawAllAmount;
        public Dictionary<byte, DreamIslandGuessGambleInfo> m_mapBetNum;
        public Dictionary<byte, DreamIslandGuessBetRole> m_mapBotBetNum;
        public GameMsg_S2C_DreamIsland_GuessGambleRes(): base(GameMsgType.MSG_S2C_DreamIsland_GuessGambleRes)
        {}

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn == null)
                return false;
            m_nMsgCode = DataIn.GetUInt();
            m_nResult = DataIn.GetByte();
            m_nBetJetton = DataIn.GetUShort();
            m_nCount = DataIn.GetUInt();
            m_nTuanziAllAmount = DataIn.GetUInt();
            // Read order is m_nTuanziAllAmount, m_nDrawAllAmount, m_nSongZiAllAmount, which
            // differs from the declaration order above. The stream order is what matters.
            m_nDrawAllAmount = DataIn.GetUInt();
            m_nSongZiAllAmount = DataIn.GetUInt();
            // Unsigned, so up to 65535 entries; a count of zero leaves the map empty but non-null.
            ushort mShortSize = DataIn.GetUShort();
            m_mapBetNum = new Dictionary<byte, DreamIslandGuessGambleInfo>();
            for (int i = 0; i < mShortSize; i++)
            {      
                byte n = DataIn.GetByte();
                DreamIslandGuessGambleInfo nTemp = new DreamIslandGuessGambleInfo();
                // Unlike the first map in GetGuessBetInfoRes, an entry is dropped when its
                // DoDecode fails, though its key byte has already been read. A repeated key still
                // makes Add throw.
                if (nTemp.DoDecode(DataIn))
                {
                    m_mapBetNum.Add(n, nTemp);                    
                }
            }

            mShortSize = DataIn.GetUShort();
            m_mapBotBetNum = new Dictionary<byte, DreamIslandGuessBetRole>();
            for (int i = 0; i < mShortSize; i++)
            {
                byte n = DataIn.GetByte();
                DreamIslandGuessBetRole nTemp = new DreamIslandGuessBetRole();
                if (nTemp.DoDecode(DataIn))
                {
                    m_mapBotBetNum.Add(n, nTemp);      
                }
            }

            // Returns true once both maps are read, whatever individual entries did.
            return true;
        }
        
        public static GameMsgBase CreateMsg() { return new GameMsg_S2C_DreamIsland_GuessGambleRes(); }
    }
}
