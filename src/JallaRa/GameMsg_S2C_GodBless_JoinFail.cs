/*
 * Server join-failure reply. doDecode reads one uint code into m_nMsgCode, and CreateMsg returns
 * an empty instance.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_GodBless_JoinFail : GameMsgBase
	{
		public GameMsg_S2C_GodBless_JoinFail() 
			: base(GameMsgType.MSG_S2C_GodBless_JoinFail)
		{}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nMsgCode = DataIn.GetUInt();
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_GodBless_JoinFail();
		}	

		public uint m_nMsgCode;
	}	
}
