/*
 * Server reply that changing room name or password failed; doDecode reads one byte as the
 * EChangeRoomInfoRes error, and CreateMsg returns a fresh instance.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_ChangeRoomInfoFail : GameMsgBase
	{
		public EChangeRoomInfoRes m_nError;

		public GameMsg_S2C_ChangeRoomInfoFail() : base(GameMsgType.MSG_S2C_ChangeRoomInfoFail)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nError = (EChangeRoomInfoRes)DataIn.GetByte();
			return true;
		}

		public static GameMsgBase CreateMsg() { return new GameMsg_S2C_ChangeRoomInfoFail(); }
	}
}
