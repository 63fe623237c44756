/*
 * Server failure reply for a position change. doDecode reads a single uint error code into
 * m_nError, and CreateMsg returns a fresh instance.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_ChangeRoomRolePosLevelFail : GameMsgBase
	{
		public GameMsg_S2C_ChangeRoomRolePosLevelFail() 
			: base(GameMsgType.MSG_S2C_ChangeRoomRolePosLevelFail)
		{}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nError = DataIn.GetUInt();
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_ChangeRoomRolePosLevelFail();
		}	

		public uint m_nError;
	}	
}
