/*
 * Decodes the server reply to LinkFinish. It reads a result code, then the m_bSuccess and
 * m_nCostTime fields the request carried. It ends with three unsigned 32-bit values for total
 * count, success count and rank.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
    
namespace JallaRa
{        
    public class GameMsg_S2C_DreamIsland_LinkFinishRes: GameMsgBase
    {
        public uint m_nMsgCode;
        public bool m_bSuccess;
        public uint m_nCostTime;
        public uint m_nTotalNum;
        public uint m_nSuccessNum;
        public uint m_nRank;

        public GameMsg_S2C_DreamIsland_LinkFinishRes(): base(GameMsgType.MSG_S2C_DreamIsland_LinkFinishRes)
        {}

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // A null buffer fails before any field is read, so every field keeps its default.
            if (DataIn == null)
                return false;
            m_nMsgCode = DataIn.GetUInt();
            m_bSuccess = DataIn.GetBool();
            m_nCostTime = DataIn.GetUInt();
            m_nTotalNum = DataIn.GetUInt();
            m_nSuccessNum = DataIn.GetUInt();
            m_nRank = DataIn.GetUInt();
            return true;
        }
        
        public static GameMsgBase CreateMsg() { return new GameMsg_S2C_DreamIsland_LinkFinishRes(); }
    }
}
