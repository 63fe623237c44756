/*
 * Incoming reply that reads a result code and then two byte counters, m_nCount and m_nBuyCount.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_God_BuySacrificeCountRes: GameMsgBase
	{
		public uint m_nMsgCode;
		public byte m_nCount;
		public byte m_nBuyCount;
		public GameMsg_S2C_God_BuySacrificeCountRes(): base(GameMsgType.MSG_S2C_God_BuySacrificeCountRes)	
		{
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			// There is no null check here, so a null DataIn throws instead of returning false.
			m_nMsgCode= DataIn.GetUInt();
			// Both counters are single bytes, which limits each to the range 0 to 255.
			m_nCount= DataIn.GetByte();
			m_nBuyCount= DataIn.GetByte();
			return true;
		}
		public static GameMsgBase CreateMsg() 
		{
			return new GameMsg_S2C_God_BuySacrificeCountRes();
		}
	}
}
