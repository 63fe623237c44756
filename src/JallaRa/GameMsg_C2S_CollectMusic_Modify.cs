/*
 * Client message that marks or unmarks a music ID as collected. The constructor sets both fields,
 * and doEncode writes the uint ID and then the flag.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_CollectMusic_Modify : GameMsgBase
	{
		public GameMsg_C2S_CollectMusic_Modify(uint m_nMusicId, bool m_bCollect) 
			: base(GameMsgType.MSG_C2C_CollectMusic_Modify)
		{
			this.m_nMusicId = m_nMusicId;
			this.m_bCollect = m_bCollect;
		}
      
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUInt(m_nMusicId);
			DataOut.PutBool(m_bCollect);
			return true;
		}

		public uint m_nMusicId;
		public bool m_bCollect;
	}	
}
