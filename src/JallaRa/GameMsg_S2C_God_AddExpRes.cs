/*
 * Reply holding one uint result code read by doDecode; CreateMsg returns a fresh instance, so each
 * incoming message fills its own object.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_God_AddExpRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public GameMsg_S2C_God_AddExpRes() : base(GameMsgType.MSG_S2C_God_AddExpRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_God_AddExpRes();
        }
    }
}
