/*
 * Server reply that changing the room host failed; doDecode reads one byte as the
 * EChangeRoomHostRes error code, and CreateMsg builds a new instance.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_ChangeRoomHostFail : GameMsgBase
	{
		public EChangeRoomHostRes m_nError;

		public GameMsg_S2C_ChangeRoomHostFail() : base(GameMsgType.MSG_S2C_ChangeRoomHostFail)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nError = (EChangeRoomHostRes)DataIn.GetByte();
			return true;
		}

		public static GameMsgBase CreateMsg() { return new GameMsg_S2C_ChangeRoomHostFail(); }
	}
}
