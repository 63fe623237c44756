/*
 * Decodes a uint result code, then a complete BabyInfo record whose layout is fixed by the
 * BabyInfo constructor. A new record is built on every decode.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_BabyBreedRes : GameMsgBase
    {
		public uint m_nMsgCode;
		public BabyInfo m_baby;
		public static GameMsg_S2C_BabyBreedRes CreateMsg()
		{
			return new GameMsg_S2C_BabyBreedRes();
		}
        public GameMsg_S2C_BabyBreedRes()
        : base(GameMsgType.MSG_S2C_BabyBreedRes)
        {
        }

        // 反序列化
        public override bool doDecode(NetReadBuffer DataIn)
        {
			m_nMsgCode = DataIn.GetUInt();
			m_baby = new BabyInfo(DataIn);
            return true;
        }
    }
}
