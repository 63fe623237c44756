/*
 * Server reply to an invitation response. doDecode reads one byte and casts it to
 * EActionInviteeResponseRes. CreateMsg supplies a new empty instance to decode into.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_ActionInviteeResponseRes : GameMsgBase
	{
		public GameMsg_S2C_ActionInviteeResponseRes() 
			: base(GameMsgType.MSG_S2C_ActionInviteeResponseRes)
		{}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nRes = (EActionInviteeResponseRes)DataIn.GetByte();
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_ActionInviteeResponseRes();
		}	

		public EActionInviteeResponseRes m_nRes;
	}	

	
}
