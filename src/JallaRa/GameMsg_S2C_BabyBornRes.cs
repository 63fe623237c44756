/*
 * Decodes a uint result code followed by one full BabyInfo record, so the bytes after the code
 * must follow the BabyInfo constructor's read order.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_BabyBornRes : GameMsgBase
    {
        public uint m_nMsgCode;
		public BabyInfo m_baby;
		public static GameMsg_S2C_BabyBornRes CreateMsg()
		{
			return new GameMsg_S2C_BabyBornRes();
		}

        public GameMsg_S2C_BabyBornRes()
        : base(GameMsgType.MSG_S2C_BabyBornRes)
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
