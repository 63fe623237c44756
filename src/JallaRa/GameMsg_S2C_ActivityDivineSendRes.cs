/*
 * Decodes a server reply whose whole payload is one unsigned int result code. CreateMsg only
 * returns a fresh instance, and doDecode then fills it from the buffer.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_S2C_ActivityDivineSendRes : GameMsgBase
    {
        public uint m_nMsgCode;

        public static GameMsg_S2C_ActivityDivineSendRes CreateMsg()
        {
            GameMsg_S2C_ActivityDivineSendRes Msg = new GameMsg_S2C_ActivityDivineSendRes();
            return Msg;
        }

        public GameMsg_S2C_ActivityDivineSendRes() : base(GameMsgType.MSG_S2C_ActivityDivineSendRes) { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }
    }
}
