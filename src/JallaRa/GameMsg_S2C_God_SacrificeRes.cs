/*
 * Incoming reply that reads a result code followed by two byte counters, m_nCount and m_nBuyCount.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;





namespace JallaRa
{

	public class GameMsg_S2C_God_SacrificeRes: GameMsgBase
	{
		public uint m_nMsgCode;
		public byte m_nCount;
		public byte m_nBuyCount;
		public GameMsg_S2C_God_SacrificeRes(): base(GameMsgType.MSG_S2C_God_SacrificeRes)	
		{
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			// This is the same three-field layout as the buy-count reply, read in the same order
			// without a null check.
			m_nMsgCode= DataIn.GetUInt();
			m_nCount= DataIn.GetByte();
			m_nBuyCount= DataIn.GetByte();
			return true;
		}
		public static GameMsgBase CreateMsg() 
		{
			return new GameMsg_S2C_God_SacrificeRes();
		}
	}
}
