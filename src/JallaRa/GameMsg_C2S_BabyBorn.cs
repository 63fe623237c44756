/*
 * Sends a baby born request whose whole payload is the baby's ID, written as a single uint.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_BabyBorn : GameMsgBase
	{		
		public uint m_nBabyID;

		public GameMsg_C2S_BabyBorn(uint babyId)
			: base(GameMsgType.MSG_C2S_BabyBorn)
		{
			m_nBabyID = babyId;
		}

		// 序列化
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUInt(m_nBabyID);
			return true;
		}
	}
}
