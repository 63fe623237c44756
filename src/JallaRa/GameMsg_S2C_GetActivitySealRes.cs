/*
 * Decodes a reply of a four-byte result code followed by a one-byte type, the same width the seal
 * request sends; CreateMsg only returns a new instance to decode into.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_S2C_GetActivitySealRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public byte m_nType;

        public static GameMsg_S2C_GetActivitySealRes CreateMsg()
        {
            GameMsg_S2C_GetActivitySealRes Msg = new GameMsg_S2C_GetActivitySealRes();
            return Msg;
        }

        public GameMsg_S2C_GetActivitySealRes() : base(GameMsgType.MSG_S2C_GetActivitySealRes) { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nType = DataIn.GetByte();
            return true;
        }
    }
}
