/*
 * Server reply to a follow request. doDecode reads a uint code, then the m_bNeedPwd flag, which
 * pairs with the password field the request sends.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_TraceRoomRoleRes : GameMsgBase
	{
		public GameMsg_S2C_TraceRoomRoleRes() 
			: base(GameMsgType.MSG_S2C_TraceRoomRoleRes)
		{}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nMsgCode = DataIn.GetUInt();
			m_bNeedPwd = DataIn.GetBool();
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_TraceRoomRoleRes();
		}	

		public uint m_nMsgCode;
		public bool m_bNeedPwd;
	}	
}
