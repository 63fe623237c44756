/*
 * Decodes a uint result code, the uint baby ID, then the forget flag as a bool. This has the same
 * order as the confirm request's payload, with the result code added in front.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_BabyForgetConfirmRes : GameMsgBase
    {	
		public uint m_nMsgCode;
		public uint m_nBabyID;
		public bool m_bForget;
		public static GameMsg_S2C_BabyForgetConfirmRes CreateMsg()
		{
			return new GameMsg_S2C_BabyForgetConfirmRes();
		}
        public GameMsg_S2C_BabyForgetConfirmRes()
            : base(GameMsgType.MSG_S2C_BabyForgetConfirmRes)
        {
        }

		// 反序列化
        public override bool doDecode(NetReadBuffer DataIn)
        {
			m_nMsgCode = DataIn.GetUInt();
			m_nBabyID = DataIn.GetUInt();
			m_bForget = DataIn.GetBool();
				            return true;
        }
    }
}
