/*
 * Server reply to a collect change. doDecode reads one uint result code, and CreateMsg is the
 * factory that creates an empty instance.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_CollectMusic_ModifyRes : GameMsgBase
	{
		public GameMsg_S2C_CollectMusic_ModifyRes() 
			: base(GameMsgType.MSG_S2C_CollectMusic_ModifyRes)
		{}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_CollectMusic_ModifyRes();
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nMsgCode = DataIn.GetUInt();
			return true;
		}

		public uint m_nMsgCode;
	}	
}
