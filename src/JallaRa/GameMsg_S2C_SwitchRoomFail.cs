/*
 * Server reply that switching rooms failed; doDecode reads a uint into m_nMsgCode, and CreateMsg
 * returns a fresh instance.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_SwitchRoomFail : GameMsgBase
	{
		public uint m_nMsgCode;

		public GameMsg_S2C_SwitchRoomFail() : base(GameMsgType.MSG_S2C_SwitchRoomFail)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nMsgCode = DataIn.GetUInt();
			return true;
		}

		public static GameMsgBase CreateMsg() { return new GameMsg_S2C_SwitchRoomFail(); }
	}
}
