/*
 * Client progress report. doEncode writes m_nRate as one byte, so its values run from 0 to 255.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_PreparingProgress : GameMsgBase
	{
		public GameMsg_C2S_PreparingProgress() 
			: base(GameMsgType.MSG_C2S_PreparingProgress)
		{}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutByte(m_nRate);
			return true;
		}	

		public byte m_nRate;
	}	
}
