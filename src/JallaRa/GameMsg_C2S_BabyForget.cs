/*
 * Sends a forget request for one baby, encoding its uint ID followed by the bool flag taken from
 * the constructor argument.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_BabyForget : GameMsgBase
	{		
		public uint m_nBabyID;
		public bool m_bForget;
		public GameMsg_C2S_BabyForget(uint babyID, bool forget)
			: base(GameMsgType.MSG_C2S_BabyForget)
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
