/*
 * Client request to move to another room; doEncode writes the target m_nRoomID as one uint.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_SwitchRoom : GameMsgBase
	{
		public uint m_nRoomID;

		public GameMsg_C2S_SwitchRoom() : base(GameMsgType.MSG_C2S_SwitchRoom)
		{
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUInt(m_nRoomID);
			return true;
		}
	}
}
