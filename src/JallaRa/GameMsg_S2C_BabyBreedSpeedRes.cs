/*
 * Decodes three consecutive uints: result code, baby ID and time. The order must match the
 * sender's exactly, because all three share the same width and type.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_BabyBreedSpeedRes : GameMsgBase
    {
        public uint m_nMsgCode;
		public uint m_nBabyID;
		public uint m_nTime;
		public static GameMsg_S2C_BabyBreedSpeedRes CreateMsg()
		{
			return new GameMsg_S2C_BabyBreedSpeedRes();
		}

        public GameMsg_S2C_BabyBreedSpeedRes()
        : base(GameMsgType.MSG_S2C_BabyBreedSpeedRes)
        {
        }

        // 反序列化
        public override bool doDecode(NetReadBuffer DataIn)
        {
			m_nMsgCode = DataIn.GetUInt();
			m_nBabyID = DataIn.GetUInt();
			m_nTime = DataIn.GetUInt();
            return true;
        }
    }
}
