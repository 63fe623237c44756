/*
 * Incoming message that reads a flag and then a count-prefixed list of byte reward IDs.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
using System;


namespace JallaRa
{

	public class GameMsg_S2C_God_SyncBlessRewardID: GameMsgBase
	{
		public bool m_bFullRewarad;
		public System.Collections.Generic.List<byte> m_listRewardId = new System.Collections.Generic.List<byte>();
		public GameMsg_S2C_God_SyncBlessRewardID(): base(GameMsgType.MSG_S2C_God_SyncBlessRewardID)	
		{
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_bFullRewarad= DataIn.GetBool();
			
			// Clearing first makes each decode replace the list, unlike the pray-info reply, which
			// keeps appending.
			m_listRewardId.Clear();
			// The count is an unsigned short, and each entry is one byte; for example, a count of
			// 2 reads two bytes.
			UInt16 nListCountm_listRewardId = DataIn.GetUShort();
			for (long i = 0; i < nListCountm_listRewardId; ++i)
				m_listRewardId.Add(DataIn.GetByte());
			return true;
		}
		public static GameMsgBase CreateMsg() 
		{
			return new GameMsg_S2C_God_SyncBlessRewardID();
		}
	}
}
