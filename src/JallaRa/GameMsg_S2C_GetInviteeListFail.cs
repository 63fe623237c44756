/*
 * Server reply that fetching the invitee list failed; doDecode reads one byte as the
 * EGetInviteeListRes error, and CreateMsg returns a fresh instance.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_GetInviteeListFail : GameMsgBase
	{
		public EGetInviteeListRes m_nError;

		public GameMsg_S2C_GetInviteeListFail() : base(GameMsgType.MSG_S2C_GetInviteeListFail)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nError = (EGetInviteeListRes)DataIn.GetByte();
			return true;
		}

		public static GameMsgBase CreateMsg() { return new GameMsg_S2C_GetInviteeListFail(); }
	}
}
