/*
 * Server result of an invite request; doDecode reads one byte as EInvitePlayerRes, and CreateMsg
 * returns a fresh instance for each incoming message.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_InvitePlayerRes : GameMsgBase
	{
		public EInvitePlayerRes m_nRes;

		public GameMsg_S2C_InvitePlayerRes() : base(GameMsgType.MSG_S2C_InvitePlayerRes)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nRes = (EInvitePlayerRes)DataIn.GetByte();
			return true;
		}

		public static GameMsgBase CreateMsg() { return new GameMsg_S2C_InvitePlayerRes(); }
	}
}
