/*
 * Server notice that an action runs. doDecode builds a fresh ExecuteActionInfo that reads its own
 * bytes, the same body as the end-action notice.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_NotifyExecuteAction : GameMsgBase
	{
		public GameMsg_S2C_NotifyExecuteAction() 
			: base(GameMsgType.MSG_S2C_NotifyExecuteAction)
		{}
		
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_action = new ExecuteActionInfo();
			m_action.doDecode(DataIn);
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_NotifyExecuteAction();
		}	

		public ExecuteActionInfo m_action;
	}	
}
