/*
 * Server notice that a role quit. doDecode reads one uint into m_nRoleID, and CreateMsg makes the
 * instance.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_QuitHalfway : GameMsgBase
	{
		public GameMsg_S2C_QuitHalfway() 
			: base(GameMsgType.MSG_S2C_QuitHalfway)
		{}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nRoleID = DataIn.GetUInt();
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_QuitHalfway();
		}	

		public uint m_nRoleID;
	}	
}
