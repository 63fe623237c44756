/*
 * Server wedding-start failure reply. doDecode reads one uint into m_nError, and CreateMsg returns
 * a new instance.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_StartWeddingFail : GameMsgBase
	{
		public GameMsg_S2C_StartWeddingFail() 
			: base(GameMsgType.MSG_S2C_StartWeddingFail)
		{}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nError = DataIn.GetUInt();
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_StartWeddingFail();
		}	

		public uint m_nError;
	}	
}
