/*
 * Builds the client request for a batch star avenue reward. It writes two level lists, normal
 * first and luxury second, each as a ushort count followed by one byte per level.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_C2S_Activity_StarAvenueBatchReward : GameMsgBase
    {	
		public List<byte> m_setNormalLevel;
		public List<byte> m_setLuxuryLevel;
		
        public GameMsg_C2S_Activity_StarAvenueBatchReward()
            : base(GameMsgType.MSG_C2S_Activity_StarAvenueBatchReward)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
			// The loop runs on the ushort-cast count rather than on Count, so the written prefix
			// and the bytes that follow always agree. Both lists must be assigned before encoding.
			ushort count = (ushort)m_setNormalLevel.Count;
			DataOut.PutUShort(count);
			for(int i=0, iMax=count; i<iMax; i++){
				DataOut.PutByte(m_setNormalLevel[i]);
			}
			
			count = (ushort)m_setLuxuryLevel.Count;
			DataOut.PutUShort(count);
			for(int i=0, iMax=count; i<iMax; i++){
				DataOut.PutByte(m_setLuxuryLevel[i]);
			}
			
			return true;
        }
    }
}
