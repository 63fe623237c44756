/*
 * Server reply that switching role type failed; doDecode reads one byte as the
 * EChangeRoomRoleTypeRes error, and CreateMsg returns a fresh instance for the decoder.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_ChangeRoomRoleTypeFail : GameMsgBase
	{
		public EChangeRoomRoleTypeRes m_nError;

		public GameMsg_S2C_ChangeRoomRoleTypeFail() : base(GameMsgType.MSG_S2C_ChangeRoomRoleTypeFail)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nError = (EChangeRoomRoleTypeRes)DataIn.GetByte();
			return true;
		}

		public static GameMsgBase CreateMsg() { return new GameMsg_S2C_ChangeRoomRoleTypeFail(); }
	}
}
