/*
 * Outgoing request that carries one stage ID, which doEncode writes as an unsigned short.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;


namespace JallaRa
{
	public class GameMsg_C2S_God_GetStageInfo : GameMsgBase
	{
		public ushort m_nStageID;		public GameMsg_C2S_God_GetStageInfo(): base(GameMsgType.MSG_C2S_God_GetStageInfo)	
		{
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			// An unset m_nStageID is sent as 0.
			DataOut.PutUShort(m_nStageID);
			return true;
		}
	}
}
