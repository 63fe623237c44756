/*
 * Decodes a server reply whose only payload is a four-byte result code; CreateMsg returns an empty
 * instance, and doDecode fills that one field.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_S2C_GetActivityWishCallRes : GameMsgBase
    {
        public uint m_nMsgCode;

        public static GameMsg_S2C_GetActivityWishCallRes CreateMsg()
        {
            GameMsg_S2C_GetActivityWishCallRes Msg = new GameMsg_S2C_GetActivityWishCallRes();
            return Msg;
        }

        public GameMsg_S2C_GetActivityWishCallRes() : base(GameMsgType.MSG_S2C_GetActivityWishCallRes) { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }
    }
}
