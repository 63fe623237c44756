/*
 * Server reply confirming the player left a room: doDecode reads three single bytes, the room type
 * kept raw and then quit type and destination as enums, followed by m_nKicker as a uint.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_QuitRoomSuc : GameMsgBase
	{
		public byte m_nRoomType;
		public ERoomQuitType	m_nQuitType;
		public ERoomQuitTo		m_nQuitTo;
		public uint m_nKicker;

		public GameMsg_S2C_QuitRoomSuc():base(GameMsgType.MSG_S2C_QuitRoomSuc)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nRoomType	= DataIn.GetByte();
			m_nQuitType	= (ERoomQuitType)DataIn.GetByte();
			m_nQuitTo	= (ERoomQuitTo)DataIn.GetByte();
			m_nKicker = DataIn.GetUInt();
			return true;
		}

		public static GameMsgBase CreateMsg() { return new GameMsg_S2C_QuitRoomSuc(); }
	}
}
