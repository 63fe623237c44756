/*
 * Server progress notice for a role. doDecode reads the uint role ID, then the byte rate, the same
 * width the client progress report sends.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_PreparingProgress : GameMsgBase
	{
		public GameMsg_S2C_PreparingProgress() 
			: base(GameMsgType.MSG_S2C_PreparingProgress)
		{}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nRoleID = DataIn.GetUInt();
			m_nRate = DataIn.GetByte();
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_PreparingProgress();
		}	

		public uint m_nRoleID;
		public byte m_nRate;
	}	
}
