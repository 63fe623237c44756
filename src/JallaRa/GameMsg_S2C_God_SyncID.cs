/*
 * Incoming message carrying one byte, which doDecode stores as m_nNewGodId.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_God_SyncID: GameMsgBase
	{
		public byte m_nNewGodId;
		public GameMsg_S2C_God_SyncID(): base(GameMsgType.MSG_S2C_God_SyncID)	
		{
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			// This is the only read, with no null check on DataIn.
			m_nNewGodId= DataIn.GetByte();
			return true;
		}
		public static GameMsgBase CreateMsg() 
		{
			return new GameMsg_S2C_God_SyncID();
		}
	}
}
