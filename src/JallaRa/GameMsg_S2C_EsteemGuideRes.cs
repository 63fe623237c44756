/*
 * Decodes a uint result code and a one-byte star level. A null buffer returns false without
 * reading, leaving both fields at their previous values.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_S2C_EsteemGuideRes : GameMsgBase
    {	
		public uint m_nMsgCode;
		public byte m_nStarLevel;
        public GameMsg_S2C_EsteemGuideRes()
            : base(GameMsgType.MSG_S2C_EsteemGuideRes)
        {
        }

		// 反序列化
        public override bool doDecode(NetReadBuffer DataIn)
        {
			if(null !=  DataIn){
				m_nMsgCode = DataIn.GetUInt();
				m_nStarLevel = DataIn.GetByte();
				return true;
			}
			return false;
        }
		
		public static GameMsg_S2C_EsteemGuideRes CreateMsg()
		{
			return new GameMsg_S2C_EsteemGuideRes();
		}
    }
}
