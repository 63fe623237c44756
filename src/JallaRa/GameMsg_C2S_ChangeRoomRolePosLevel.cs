/*
 * Client request to move a room position up or down. doEncode writes m_nPos as a short, followed
 * by the m_bUp flag.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_ChangeRoomRolePosLevel : GameMsgBase
	{
		public GameMsg_C2S_ChangeRoomRolePosLevel() 
			: base(GameMsgType.MSG_C2S_ChangeRoomRolePosLevel)
		{}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutShort(m_nPos);
			DataOut.PutBool(m_bUp);
			return true;
		}	

		public short m_nPos;
		public bool	 m_bUp;
	}	
}
