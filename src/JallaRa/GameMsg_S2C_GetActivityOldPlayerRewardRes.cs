/*
 * Decodes a reply of a four-byte result code followed by a single day byte, read in that order by
 * doDecode into the fresh instance CreateMsg returns.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_S2C_GetActivityOldPlayerRewardRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public byte m_nDay;

        public static GameMsg_S2C_GetActivityOldPlayerRewardRes CreateMsg()
        {
            GameMsg_S2C_GetActivityOldPlayerRewardRes Msg = new GameMsg_S2C_GetActivityOldPlayerRewardRes();
            return Msg;
        }

        public GameMsg_S2C_GetActivityOldPlayerRewardRes() : base(GameMsgType.MSG_S2C_GetActivityOldPlayerRewardRes) { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            // This is the same one-byte width the day request writes.
            m_nDay = DataIn.GetByte();
            return true;
        }
    }
}
