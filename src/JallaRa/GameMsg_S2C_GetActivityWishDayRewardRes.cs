/*
 * Decodes a reply of a four-byte result code and a one-byte ID, read in that order; CreateMsg
 * returns a new, empty instance for doDecode to fill, and the ID has the same width the request
 * uses.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_S2C_GetActivityWishDayRewardRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public byte m_id;

        public static GameMsg_S2C_GetActivityWishDayRewardRes CreateMsg()
        {
            GameMsg_S2C_GetActivityWishDayRewardRes Msg = new GameMsg_S2C_GetActivityWishDayRewardRes();
            return Msg;
        }

        public GameMsg_S2C_GetActivityWishDayRewardRes() : base(GameMsgType.MSG_S2C_GetActivityWishDayRewardRes) { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_id = DataIn.GetByte();
            return true;
        }
    }
}
