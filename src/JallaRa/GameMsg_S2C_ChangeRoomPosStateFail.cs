/*
 * Server reply that opening or closing a position failed; doDecode reads one byte as the
 * EChangeRoomPosStateRes error, and CreateMsg returns a fresh instance for decoding.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_ChangeRoomPosStateFail : GameMsgBase
	{
		public EChangeRoomPosStateRes m_nError;

		public GameMsg_S2C_ChangeRoomPosStateFail() : base(GameMsgType.MSG_S2C_ChangeRoomPosStateFail)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nError = (EChangeRoomPosStateRes)DataIn.GetByte();
			return true;
		}

		public static GameMsgBase CreateMsg() { return new GameMsg_S2C_ChangeRoomPosStateFail(); }
	}
}
