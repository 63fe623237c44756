/*
 * Server reply that a dance settings change failed; doDecode reads one byte as the
 * EChangeDanceInfoRes error, and CreateMsg returns a fresh instance for the receiving side.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_ChangeDanceInfoFail : GameMsgBase
	{
		public EChangeDanceInfoRes m_nError;

		public GameMsg_S2C_ChangeDanceInfoFail() : base(GameMsgType.MSG_S2C_ChangeDanceInfoFail)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nError = (EChangeDanceInfoRes)DataIn.GetByte();
			return true;
		}

		public static GameMsgBase CreateMsg() { return new GameMsg_S2C_ChangeDanceInfoFail(); }
	}
}
