/*
 * Server reply that quick room entry failed; doDecode reads one byte as the EQuickEnterRoomRes
 * error, and CreateMsg returns a fresh instance.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_QuickEnterRoomFail : GameMsgBase
	{
		public EQuickEnterRoomRes	m_nError;

		public GameMsg_S2C_QuickEnterRoomFail():base(GameMsgType.MSG_S2C_QuickEnterRoomFail)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nError = (EQuickEnterRoomRes)DataIn.GetByte();
			return true;
		}

		public static GameMsgBase CreateMsg() { return new GameMsg_S2C_QuickEnterRoomFail(); }
	}
}
