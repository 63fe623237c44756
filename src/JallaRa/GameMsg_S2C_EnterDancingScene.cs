/*
 * Server scene-entry message whose body is a single bool, m_bVoteOpen, read by doDecode; CreateMsg
 * makes the instance.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_EnterDancingScene : GameMsgBase
	{
		public GameMsg_S2C_EnterDancingScene() 
			: base(GameMsgType.MSG_S2C_EnterDancingScene)
		{}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_bVoteOpen = DataIn.GetBool();
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_EnterDancingScene();
		}	

		public bool m_bVoteOpen;
	}	
}
