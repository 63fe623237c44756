/*
 * Decodes a result code and a baby ID as uints, then the male rate as a single byte, so the rate
 * ranges from 0 to 255. The read order is fixed.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_BabyBreedSexRes : GameMsgBase
    {		
		public uint m_nMsgCode;
		public uint m_nBabyID;
		public byte m_nMaleRate;
		public static GameMsg_S2C_BabyBreedSexRes CreateMsg()
		{
			return new GameMsg_S2C_BabyBreedSexRes();
		}

        public GameMsg_S2C_BabyBreedSexRes()
        : base(GameMsgType.MSG_S2C_BabyBreedSexRes)
        {
        }

        // 反序列化
        public override bool doDecode(NetReadBuffer DataIn)
        {
			m_nMsgCode = DataIn.GetUInt();
			m_nBabyID = DataIn.GetUInt();
			m_nMaleRate= DataIn.GetByte();
            return true;
        }
    }
}
