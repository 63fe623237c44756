/*
 * Decodes a uint result code and the baby ID, then the new name read with GetUTF8String. Each
 * decode overwrites all three fields in that order.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_BabyChangeNameRes : GameMsgBase
    {	
		public uint m_nMsgCode;
		public uint m_nBabyID;
		public string m_strName;
		public static GameMsg_S2C_BabyChangeNameRes CreateMsg()
		{
			return new GameMsg_S2C_BabyChangeNameRes();
		}
        public GameMsg_S2C_BabyChangeNameRes()
            : base(GameMsgType.MSG_S2C_BabyChangeNameRes)
        {
        }

		// 反序列化
        public override bool doDecode(NetReadBuffer DataIn)
        {
			m_nMsgCode = DataIn.GetUInt();
			m_nBabyID = DataIn.GetUInt();
			m_strName = DataIn.GetUTF8String();
				            return true;
        }
    }
}
