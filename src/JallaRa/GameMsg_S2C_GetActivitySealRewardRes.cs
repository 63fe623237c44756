/*
 * Decodes a reply of two unsigned ints, a result code and then a seal count; doDecode reads them
 * in that order into the instance CreateMsg returns.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_S2C_GetActivitySealRewardRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nSealCount;

        public static GameMsg_S2C_GetActivitySealRewardRes CreateMsg()
        {
            GameMsg_S2C_GetActivitySealRewardRes Msg = new GameMsg_S2C_GetActivitySealRewardRes();
            return Msg;
        }

        public GameMsg_S2C_GetActivitySealRewardRes() : base(GameMsgType.MSG_S2C_GetActivitySealRewardRes) { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nSealCount = DataIn.GetUInt();
            return true;
        }
    }
}
