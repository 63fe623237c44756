/*
 * Decodes a reply of a four-byte result code and a one-byte ID, read in that order; CreateMsg
 * returns a new, empty instance for doDecode to fill, and the ID has the same width the request
 * uses.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_S2C_GetActivityWishBottleRewardRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public byte m_id;

        public static GameMsg_S2C_GetActivityWishBottleRewardRes CreateMsg()
        {
            GameMsg_S2C_GetActivityWishBottleRewardRes Msg = new GameMsg_S2C_GetActivityWishBottleRewardRes();
            return Msg;
        }

        public GameMsg_S2C_GetActivityWishBottleRewardRes() : base(GameMsgType.MSG_S2C_GetActivityWishBottleRewardRes) { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_id = DataIn.GetByte();
            return true;
        }
    }
}
