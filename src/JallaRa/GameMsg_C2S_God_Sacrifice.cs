/*
 * Outgoing request that writes the isQuick flag and then the stage ID.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;


namespace JallaRa
{
	public class GameMsg_C2S_God_Sacrifice : GameMsgBase
	{
		public bool isQuick;
		public ushort m_nStageID;
		public GameMsg_C2S_God_Sacrifice(): base(GameMsgType.MSG_C2S_God_Sacrifice)	
		{
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			// The flag comes before the stage ID; swapping these two lines would change the layout
			// the receiver reads.
			DataOut.PutBool(isQuick);
			DataOut.PutUShort(m_nStageID);
			return true;
		}
	}
}
