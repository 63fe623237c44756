/*
 * Server success reply for a position change. doDecode reads the old position and then the new
 * one, each as a short, the same width the request writes.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_ChangeRoomRolePosLevelSuc : GameMsgBase
	{
		public GameMsg_S2C_ChangeRoomRolePosLevelSuc() 
			: base(GameMsgType.MSG_S2C_ChangeRoomRolePosLevelSuc)
		{}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nOldPos = DataIn.GetShort();
			m_nNewPos = DataIn.GetShort();
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_ChangeRoomRolePosLevelSuc();
		}	

		public short m_nOldPos;
		public short m_nNewPos;
	}	
}
