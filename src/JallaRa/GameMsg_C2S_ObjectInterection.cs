/*
 * Client request reporting an object interaction; doEncode writes the interaction type as a byte,
 * then index as a uint, then playerIndex as a byte.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_ObjectInterection : GameMsgBase
	{
	    public EInteractionType		m_nType;
		public uint					index;
		public byte playerIndex;
		public GameMsg_C2S_ObjectInterection():base(GameMsgType.MSG_C2S_ObjectInterection)
		{
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutByte((byte)m_nType);
			DataOut.PutUInt(index);
			DataOut.PutByte(playerIndex);
			return true;
		}
	}

}
