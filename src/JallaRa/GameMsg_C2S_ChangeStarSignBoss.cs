/*
 * Client request that carries only a boss ID, which doEncode writes as a single byte.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_ChangeStarSignBoss : GameMsgBase
	{
		public GameMsg_C2S_ChangeStarSignBoss() 
			: base(GameMsgType.MSG_C2S_ChangeStarSignBoss)
		{}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutByte(m_nBossID);
			return true;
		}	

		public byte m_nBossID;
	}	
}
