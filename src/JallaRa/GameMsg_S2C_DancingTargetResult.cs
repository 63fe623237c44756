/*
 * Server result message holding one flag, m_bOverTarget, which doDecode reads as a bool; CreateMsg
 * returns a new instance.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_DancingTargetResult : GameMsgBase
	{
		public GameMsg_S2C_DancingTargetResult() 
			: base(GameMsgType.MSG_S2C_DancingTargetResult)
		{}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_bOverTarget = DataIn.GetBool();
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_DancingTargetResult();
		}	

		public bool m_bOverTarget;
	}	
}
