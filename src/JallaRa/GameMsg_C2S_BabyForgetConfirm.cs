/*
 * Uses the same wire layout as the forget request, a uint baby ID then a bool flag, but is sent
 * under the forget confirm message type.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_BabyForgetConfirm : GameMsgBase
	{		
		public uint m_nBabyID;
		public bool m_bForget;
		public GameMsg_C2S_BabyForgetConfirm(uint babyID, bool forget)
			: base(GameMsgType.MSG_C2S_BabyForgetConfirm)
		{
			m_nBabyID = babyID;
			m_bForget = forget;
		}
		
		// 序列化
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUInt(m_nBabyID);
			DataOut.PutBool(m_bForget);
			return true;
		}
	}
}
