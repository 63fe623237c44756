/*
 * Server notice that an action ended. doDecode builds a new ExecuteActionInfo and lets it read its
 * own fields from DataIn.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_NotifyEndAction : GameMsgBase
	{
		public GameMsg_S2C_NotifyEndAction() 
			: base(GameMsgType.MSG_S2C_NotifyEndAction)
		{}
		
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_action = new ExecuteActionInfo();
			m_action.doDecode(DataIn);
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_NotifyEndAction();
		}	

		public ExecuteActionInfo m_action;
	}	
}
