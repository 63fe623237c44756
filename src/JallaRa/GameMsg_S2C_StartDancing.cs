/*
 * Server start signal with no body; doDecode reads nothing from DataIn and returns true.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_StartDancing : GameMsgBase
	{
		public GameMsg_S2C_StartDancing() 
			: base(GameMsgType.MSG_S2C_StartDancing)
		{}

		public override bool doDecode(NetReadBuffer DataIn)
		{

			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_StartDancing();
		}	
	}	
}
