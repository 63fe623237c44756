/*
 * Server notice delivered to an invited player; doDecode lets m_info, a RoomInviterInfo, read the
 * entire payload, and CreateMsg builds instances.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_NotifyInvitee : GameMsgBase
	{
		public RoomInviterInfo m_info = new RoomInviterInfo();

		public GameMsg_S2C_NotifyInvitee() : base(GameMsgType.MSG_S2C_NotifyInvitee)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_info.doDecode(DataIn);
			return true;
		}

		public static GameMsgBase CreateMsg() { return new GameMsg_S2C_NotifyInvitee(); }
	}
}
