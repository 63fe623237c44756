/*
 * Server reply that changing a role state failed; doDecode reads a single byte as the
 * EChangeRoomRoleStateRes error, and CreateMsg returns a fresh instance for decoding.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_ChangeRoomRoleStateFail : GameMsgBase
	{
		public EChangeRoomRoleStateRes m_nError;

		public GameMsg_S2C_ChangeRoomRoleStateFail() : base(GameMsgType.MSG_S2C_ChangeRoomRoleStateFail)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nError = (EChangeRoomRoleStateRes)DataIn.GetByte();
			return true;
		}

		public static GameMsgBase CreateMsg() { return new GameMsg_S2C_ChangeRoomRoleStateFail(); }
	}
}
