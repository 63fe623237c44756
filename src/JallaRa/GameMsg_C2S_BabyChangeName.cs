/*
 * Sends a rename request: the baby ID as a uint, then the new name written with PutString. The
 * receiver must read the fields in that same order.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_C2S_BabyChangeName : GameMsgBase
    {		
		public uint m_nBabyID;
		public string m_strName;
        public GameMsg_C2S_BabyChangeName(uint babyID, string name)
            : base(GameMsgType.MSG_C2S_BabyChangeName)
        {
			m_nBabyID = babyID;
			m_strName = name;
        }

        // 序列化
        public override bool doEncode(NetWriteBuffer DataOut)
        {
			DataOut.PutUInt(m_nBabyID);
			DataOut.PutString(m_strName);
			return true;
        }
    }
}
