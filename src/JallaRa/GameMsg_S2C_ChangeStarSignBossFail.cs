/*
 * Server failure reply for a boss change. doDecode reads one uint code into m_nMsgCode, and
 * CreateMsg builds a new instance to decode into.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_ChangeStarSignBossFail : GameMsgBase
	{
		public GameMsg_S2C_ChangeStarSignBossFail() 
			: base(GameMsgType.MSG_S2C_ChangeStarSignBossFail)
		{}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nMsgCode = DataIn.GetUInt();
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_ChangeStarSignBossFail();
		}	

		public uint m_nMsgCode;
	}	
}
