/*
 * Server success reply for a boss change. It decodes a single-byte boss ID, the same width the
 * client request writes.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_ChangeStarSignBossSuc : GameMsgBase
	{
		public GameMsg_S2C_ChangeStarSignBossSuc() 
			: base(GameMsgType.MSG_S2C_ChangeStarSignBossSuc)
		{}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nBossID = DataIn.GetByte();
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_ChangeStarSignBossSuc();
		}	

		public byte m_nBossID;
	}	
}
