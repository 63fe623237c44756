/*
 * Decodes only the deleted baby's uint ID. Unlike most replies here, no result code precedes it.
 * CreateMsg returns a fresh instance for each incoming message.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_BabyDeleteRes : GameMsgBase
    {
		public uint m_nBabyID;
		public static GameMsg_S2C_BabyDeleteRes CreateMsg()
		{
			return new GameMsg_S2C_BabyDeleteRes();
		}

        public GameMsg_S2C_BabyDeleteRes()
        : base(GameMsgType.MSG_S2C_BabyDeleteRes)
        {
        }

        // 反序列化
        public override bool doDecode(NetReadBuffer DataIn)
        {
			m_nBabyID = DataIn.GetUInt();
            return true;
        }
    }
}
