/*
 * Decodes a server reply whose only payload is a four-byte result code; CreateMsg returns an empty
 * instance and doDecode fills that single field.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_S2C_GetActivityDivineRewardRes : GameMsgBase
    {
        public uint m_nMsgCode;

        public static GameMsg_S2C_GetActivityDivineRewardRes CreateMsg()
        {
            GameMsg_S2C_GetActivityDivineRewardRes Msg = new GameMsg_S2C_GetActivityDivineRewardRes();
            return Msg;
        }

        public GameMsg_S2C_GetActivityDivineRewardRes() : base(GameMsgType.MSG_S2C_GetActivityDivineRewardRes) { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }
    }
}
