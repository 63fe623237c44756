/*
 * Outgoing request that carries one flag, m_bReady, which doEncode writes with PutBool.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_DanceParty_TeamReady : GameMsgBase
	{
		public bool m_bReady;
		public GameMsg_C2S_DanceParty_TeamReady() : base(GameMsgType.MSG_C2S_DanceParty_TeamReady)	
		{
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			// An unset field is sent as false.
			DataOut.PutBool(m_bReady);
			return true;
		}
	}
}
