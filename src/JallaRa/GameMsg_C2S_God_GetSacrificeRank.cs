/*
 * Outgoing request that asks for one page of entries, writing m_nPage and then m_nCount.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;




namespace JallaRa
{

	public class GameMsg_C2S_God_GetSacrificeRank : GameMsgBase
	{
		public ushort m_nPage;		public byte m_nCount;		public GameMsg_C2S_God_GetSacrificeRank(): base(GameMsgType.MSG_C2S_GodSacrificeRank)	
		{
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			// The page goes first as an unsigned short, and the count follows as a byte; this
			// order must match the reader.
			DataOut.PutUShort(m_nPage);
			DataOut.PutByte(m_nCount);
			return true;
		}
	}
}
