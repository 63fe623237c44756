/*
 * Decodes a reply with a four-byte result code followed by a two-byte exchange ID; CreateMsg
 * returns an empty instance, which doDecode fills in that order.
 */
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_S2C_GetActivityMusicExchangeRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public ushort m_nExchangeID;

        public static GameMsg_S2C_GetActivityMusicExchangeRes CreateMsg()
        {
            GameMsg_S2C_GetActivityMusicExchangeRes Msg = new GameMsg_S2C_GetActivityMusicExchangeRes();
            return Msg;
        }

        public GameMsg_S2C_GetActivityMusicExchangeRes() : base(GameMsgType.MSG_S2C_GetActivityMusicExchangeRes) { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            // This is an unsigned short, the same width the exchange request writes.
            m_nExchangeID = DataIn.GetUShort();
            return true;
        }
    }
}
