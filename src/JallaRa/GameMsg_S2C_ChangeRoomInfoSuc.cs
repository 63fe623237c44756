/*
 * Server reply confirming new room info: doDecode reads the name and password with
 * GetPerfixString, then a boolean into m_bHasPwd, overwriting the empty-string and false defaults.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_ChangeRoomInfoSuc : GameMsgBase
	{
		public string m_strRoomName = "";
		public string m_strRoomPwd = "";

		public bool m_bHasPwd = false;

		public GameMsg_S2C_ChangeRoomInfoSuc() : base(GameMsgType.MSG_S2C_ChangeRoomInfoSuc)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_strRoomName = DataIn.GetPerfixString();
			m_strRoomPwd = DataIn.GetPerfixString();
			m_bHasPwd = DataIn.GetBool();
			return true;
		}

		public static GameMsgBase CreateMsg() { return new GameMsg_S2C_ChangeRoomInfoSuc(); }
	}
}
