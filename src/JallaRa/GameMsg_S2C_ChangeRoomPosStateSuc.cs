/*
 * Server reply confirming a position's new open state; doDecode reads the position as a short,
 * then the open flag, replacing the defaults of -1 and true.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_ChangeRoomPosStateSuc : GameMsgBase
	{
		public short m_nPos = -1;
		public bool m_bOpen = true;

		public GameMsg_S2C_ChangeRoomPosStateSuc() : base(GameMsgType.MSG_S2C_ChangeRoomPosStateSuc)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nPos = DataIn.GetShort();
			m_bOpen = DataIn.GetBool();
			return true;
		}

		public static GameMsgBase CreateMsg() { return new GameMsg_S2C_ChangeRoomPosStateSuc(); }
	}
}
