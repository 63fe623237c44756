/*
 * Decodes a reply made of a four-byte result code followed by one boolean flag; CreateMsg only
 * returns a new instance for doDecode to fill, and the read order has to match the order the
 * server writes.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_S2C_GetActivityDivineRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public bool m_bGot;

        public static GameMsg_S2C_GetActivityDivineRes CreateMsg()
        {
            GameMsg_S2C_GetActivityDivineRes Msg = new GameMsg_S2C_GetActivityDivineRes();
            return Msg;
        }

        public GameMsg_S2C_GetActivityDivineRes() : base(GameMsgType.MSG_S2C_GetActivityDivineRes) { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_bGot = DataIn.GetBool();
            return true;
        }
    }
}
