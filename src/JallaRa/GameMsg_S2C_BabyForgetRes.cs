/*
 * Decodes a result code, the baby ID and a forget time, all as uints, in that order. The forget
 * time is a separate value from BabyInfo's own m_nForgetTime field.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_BabyForgetRes : GameMsgBase
    {	
		public uint m_nMsgCode;
		public uint m_nBabyID;
		public uint m_nForgetTime;
		public static GameMsg_S2C_BabyForgetRes CreateMsg()
		{
			return new GameMsg_S2C_BabyForgetRes();
		}
        public GameMsg_S2C_BabyForgetRes()
            : base(GameMsgType.MSG_S2C_BabyForgetRes)
        {
        }

		// 反序列化
        public override bool doDecode(NetReadBuffer DataIn)
        {
			m_nMsgCode = DataIn.GetUInt();
			m_nBabyID = DataIn.GetUInt();
			m_nForgetTime = DataIn.GetUInt();
				            return true;
        }
    }
}
