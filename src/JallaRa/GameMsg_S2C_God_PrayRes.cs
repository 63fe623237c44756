/*
 * Incoming reply that reads a result code followed by the one-byte pray ID.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;





namespace JallaRa
{

	public class GameMsg_S2C_God_PrayRes: GameMsgBase
	{
		public uint m_nMsgCode;
		public byte m_nPrayID;
		public GameMsg_S2C_God_PrayRes(): base(GameMsgType.MSG_S2C_GodPrayRes)	
		{
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			// The code is read first and the byte second, matching the sender's layout.
			m_nMsgCode= DataIn.GetUInt();
			m_nPrayID= DataIn.GetByte();
			return true;
		}
		public static GameMsgBase CreateMsg() 
		{
			return new GameMsg_S2C_God_PrayRes();
		}
	}
}
