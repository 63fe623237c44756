/*
 * Server reply that leaving the room failed; doDecode reads a single byte as the EQuitRoomRes
 * error, and CreateMsg builds a new instance.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_QuitRoomFail : GameMsgBase
	{
	 	public EQuitRoomRes	m_nError;

		public GameMsg_S2C_QuitRoomFail():base(GameMsgType.MSG_S2C_QuitRoomFail)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nError = (EQuitRoomRes)DataIn.GetByte();
			return true;
		}

		public static GameMsgBase CreateMsg() { return new GameMsg_S2C_QuitRoomFail(); }
	}
}
