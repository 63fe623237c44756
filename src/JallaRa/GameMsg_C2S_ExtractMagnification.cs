/*
 * Request carrying one byte index; the caller sets m_nIndex and doEncode writes only that byte.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
	public class GameMsg_C2S_ExtractMagnification : GameMsgBase
	{
		public byte m_nIndex;
		public GameMsg_C2S_ExtractMagnification() : base(GameMsgType.MSG_C2S_ExtractMagnification) {}

		public override bool doEncode(NetWriteBuffer DataOut) {
			DataOut.PutByte(m_nIndex);
			return true;
		}
	}
}
