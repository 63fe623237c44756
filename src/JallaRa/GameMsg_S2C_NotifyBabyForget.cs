/*
 * Decodes a baby ID as a uint, followed by the baby's name as a UTF-8 string. No result code comes
 * first. CreateMsg returns a fresh instance for each incoming message.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_NotifyBabyForget : GameMsgBase
    {		
		public uint m_nBabyID;
		public string m_strName;

		public static GameMsg_S2C_NotifyBabyForget CreateMsg(){
			return new GameMsg_S2C_NotifyBabyForget();
		}

        public GameMsg_S2C_NotifyBabyForget()
        : base(GameMsgType.MSG_S2C_NotifyBabyForget)
        {
        }

        // 反序列化
        public override bool doDecode(NetReadBuffer DataIn)
        {
			m_nBabyID = DataIn.GetUInt();
			m_strName = DataIn.GetUTF8String();
            return true;
        }
    }
}
