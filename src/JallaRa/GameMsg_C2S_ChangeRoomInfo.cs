/*
 * Client request to change room name and password; doEncode writes the name then the password, and
 * both default to empty strings rather than null.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_ChangeRoomInfo : GameMsgBase
	{
		public string m_strRoomName = "";
		public string m_strRoomPwd = "";

		public GameMsg_C2S_ChangeRoomInfo():base(GameMsgType.MSG_C2S_ChangeRoomInfo)
		{
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutString(m_strRoomName);
			DataOut.PutString(m_strRoomPwd);
			return true;
		}
	}
}
