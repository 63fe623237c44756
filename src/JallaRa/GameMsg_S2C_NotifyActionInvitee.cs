/*
 * Server notice of an incoming action invitation. doDecode reads the animation card ID and then
 * the inviter, both as uints, the same widths the invitee response writes.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_NotifyActionInvitee : GameMsgBase
	{
		public GameMsg_S2C_NotifyActionInvitee() 
			: base(GameMsgType.MSG_S2C_NotifyActionInvitee)
		{}
		
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nAniCardID = DataIn.GetUInt();
			m_nInviter = DataIn.GetUInt();
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_NotifyActionInvitee();
		}	

		public uint	 m_nAniCardID;
		public uint	 m_nInviter;
	}	
}
