/*
 * Server notice that a player entered the room; doDecode passes the whole payload to m_playerInfo,
 * whose own decoding sets the field layout.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_NotifyEnterPlayer : GameMsgBase
	{
		public RoomPlayerInfo m_playerInfo = new RoomPlayerInfo();

		public GameMsg_S2C_NotifyEnterPlayer():base(GameMsgType.MSG_S2C_NotifyEnterPlayer)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_playerInfo.doDecode(DataIn);
			return true;
		}

		public static GameMsgBase CreateMsg() { return new GameMsg_S2C_NotifyEnterPlayer(); }
	}
}
