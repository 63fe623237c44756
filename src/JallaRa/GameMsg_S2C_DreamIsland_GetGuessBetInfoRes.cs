/*
 * Decodes the server's view of the current guessing round. It reads a result code, an open flag
 * and three unsigned 32-bit totals, then two byte-keyed maps, each prefixed by a signed 16-bit
 * count, then a last-round block. Each map entry is a key byte followed by the value's own
 * encoding, which the value type decodes itself. Nothing in the stream marks where one part ends,
 * so the read order must match the server exactly.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;
    
namespace JallaRa
{        
    public class GameMsg_S2C_DreamIsland_GetGuessBetInfoRes: GameMsgBase
    {
        public uint m_nMsgCode;
        public bool m_bOpen;
        public uint m_nTuanziAllAmount;
        public uint m_nDrawAllAmount;
        public uint m_nSongZiAllAmount;
        public Dictionary<byte, DreamIslandGuessGambleInfo> m_mapBetNum;
        public Dictionary<byte, DreamIslandGuessBetRole> m_mapBotBetNum;
        public DreamIslandGuessBetLastRound m_lastRoundInfo;

        public GameMsg_S2C_DreamIsland_GetGuessBetInfoRes(): base(GameMsgType.MSG_S2C_DreamIsland_GetGuessBetInfoRes)
        {}

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn == null)
                return false;
            m_nMsgCode = DataIn.GetUInt();
            m_bOpen= DataIn.GetBool();
            m_nTuanziAllAmount = DataIn.GetUInt();
            m_nDrawAllAmount = DataIn.GetUInt();
            m_nSongZiAllAmount = DataIn.GetUInt();
            // Read as a signed short, so a negative count runs the loop zero times and the map
            // stays empty.
            short mShortSize = DataIn.GetShort();
            m_mapBetNum = new Dictionary<byte, DreamIslandGuessGambleInfo>();
            for (int i = 0; i < mShortSize; i++)
            {      
                byte n = DataIn.GetByte();
                DreamIslandGuessGambleInfo nTemp = new DreamIslandGuessGambleInfo();
                nTemp.DoDecode(DataIn);
                // The DoDecode result is not checked, so every entry is added. Add throws if the
                // same key byte arrives twice.
                m_mapBetNum.Add(n, nTemp);
            }
            
            m_mapBotBetNum = new Dictionary<byte, DreamIslandGuessBetRole>();
            mShortSize = DataIn.GetShort();
            for (int i = 0; i < mShortSize; i++)
            {      
                byte n = DataIn.GetByte();
                DreamIslandGuessBetRole nTemp = new DreamIslandGuessBetRole();
                // An entry whose DoDecode returns false is left out of the map, and the loop moves
                // on to the next key byte.
                if (nTemp.DoDecode(DataIn))
                {
                    m_mapBotBetNum.Add(n, nTemp);     
                }
            }

            DreamIslandGuessBetLastRound lastRoundInfo = new DreamIslandGuessBetLastRound();
            // m_lastRoundInfo is set only when this block decodes successfully; otherwise it stays
            // null, while the method still returns true.
            if (lastRoundInfo.DoDecode(DataIn))
            {
                m_lastRoundInfo = lastRoundInfo;
            }
       
            return true;
        }
        
        public static GameMsgBase CreateMsg() { return new GameMsg_S2C_DreamIsland_GetGuessBetInfoRes(); }
    }
}
