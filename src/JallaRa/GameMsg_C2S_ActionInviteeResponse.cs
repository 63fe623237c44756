/*
 * Client reply to an action invitation. doEncode writes the action ID and the inviter as uints,
 * then the accept flag and a refuse byte. This field order sets the byte layout.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_ActionInviteeResponse : GameMsgBase
	{
		public GameMsg_C2S_ActionInviteeResponse() 
			: base(GameMsgType.MSG_C2S_ActionInviteeResponse)
		{}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUInt(m_nActionID);
			DataOut.PutUInt(m_nInviter);
			DataOut.PutBool(m_bAccept);
			DataOut.PutByte(m_nRefuse);
			return true;
		}	

		public uint		m_nActionID;
		public uint		m_nInviter;
		public bool		m_bAccept;
		public byte 	m_nRefuse;
	}	
}
