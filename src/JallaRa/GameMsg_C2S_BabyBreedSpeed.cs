/*
 * Sends a breeding speed-up request for one baby, whose ID is the entire payload, written as a
 * single uint.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_C2S_BabyBreedSpeed : GameMsgBase
    {		
		public uint m_nBabyID;

        public GameMsg_C2S_BabyBreedSpeed(uint babyId)
			: base(GameMsgType.MSG_C2S_BabyBreedSpeed)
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
