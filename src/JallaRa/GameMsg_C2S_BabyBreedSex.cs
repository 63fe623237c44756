/*
 * Sends a breed sex request: the baby ID and the item ID as uints, then a one-byte count limited
 * to 0–255, written in exactly that order.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_BabyBreedSex : GameMsgBase
	{		
		public uint m_nBabyID;
		public uint m_nItemID;
		public byte m_nNum;

		public GameMsg_C2S_BabyBreedSex(uint babyId, uint itemId, byte num)
			: base(GameMsgType.MSG_C2S_BabyBreedSex)
		{
			m_nBabyID = babyId;
			m_nItemID = itemId;
			m_nNum = num;
		}

		// 序列化
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUInt(m_nBabyID);
			DataOut.PutUInt(m_nItemID);
			DataOut.PutByte(m_nNum);
			return true;
		}
	}
}
