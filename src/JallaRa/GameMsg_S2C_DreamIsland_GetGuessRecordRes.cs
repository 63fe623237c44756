using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;
    
namespace JallaRa
{        
    /// <summary>
    /// Decodes the server's list of past guessing results. It reads an unsigned 32-bit result code
    /// and an unsigned 16-bit count, then that many DreamIslandGuessBetResult entries in stream
    /// order.
    /// </summary>
    public class GameMsg_S2C_DreamIsland_GetGuessRecordRes: GameMsgBase
    {
        public uint m_nMsgCode;
        public List<DreamIslandGuessBetResult> m_listBetResult;

        public GameMsg_S2C_DreamIsland_GetGuessRecordRes(): base(GameMsgType.MSG_S2C_DreamIsland_GetGuessRecordRes)
        {}

        public override bool doDecode(NetReadBuffer dataIn)
        {
            // On a null buffer it returns false and m_listBetResult stays null rather than empty.
            if (dataIn == null)
                return false;
            m_nMsgCode = dataIn.GetUInt();
            var nVecSize = dataIn.GetUShort();
            m_listBetResult = new List<DreamIslandGuessBetResult>();
            for (int i = 0; i < nVecSize; ++i)
            {
                DreamIslandGuessBetResult nTemp = new DreamIslandGuessBetResult();
                // Entries whose decode fails are skipped, so the list can hold fewer items than
                // the count read, for example 3 of 5.
                if (nTemp.DoDecode(dataIn))
                {
                    m_listBetResult.Add(nTemp);
                }
            }
            return true;
        }
        
        public static GameMsgBase CreateMsg() { return new GameMsg_S2C_DreamIsland_GetGuessRecordRes(); }
    }
}
