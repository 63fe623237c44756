/*
 * Client effect-level update; doEncode sends m_nEffectLv as a single byte and nothing else.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_UpdateEffect : GameMsgBase
	{
		public GameMsg_C2S_UpdateEffect() 
			: base(GameMsgType.MSG_C2S_UpdateEffect)
		{}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutByte(m_nEffectLv);
			return true;
		}	

		public byte m_nEffectLv;
	}	
}
