/*
 * Client request to follow another role. doEncode writes the uint ID, then m_strPwd, which
 * defaults to an empty string.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_TraceRoomRole : GameMsgBase
	{
		public GameMsg_C2S_TraceRoomRole() 
			: base(GameMsgType.MSG_C2S_TraceRoomRole)
		{}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUInt(m_nOtherID);
			DataOut.PutString(m_strPwd);
			return true;
		}	

		public uint m_nOtherID;
		public string m_strPwd = "";
	}	
}
