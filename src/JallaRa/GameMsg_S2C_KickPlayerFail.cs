/*
 * Server reply that kicking a player failed; doDecode reads a single byte as the EKickPlayerRes
 * error, and CreateMsg builds a new instance.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_KickPlayerFail : GameMsgBase
	{
		public EKickPlayerRes		m_nError;

		public GameMsg_S2C_KickPlayerFail():base(GameMsgType.MSG_S2C_KickPlayerFail)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nError = (EKickPlayerRes)DataIn.GetByte();
			return true;
		}

		public static GameMsgBase CreateMsg() { return new GameMsg_S2C_KickPlayerFail(); }
	}
}
