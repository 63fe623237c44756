/*
 * Decodes a single full BabyInfo record, with no result code first, and replaces m_baby with a
 * newly built record on every decode.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_UpdateBabyRes : GameMsgBase
    {
		public BabyInfo m_baby;
		public static GameMsg_S2C_UpdateBabyRes CreateMsg()
		{
			return new GameMsg_S2C_UpdateBabyRes();
		}

        public GameMsg_S2C_UpdateBabyRes()
        : base(GameMsgType.MSG_S2C_UpdateBabyRes)
        {
        }

        // 反序列化
        public override bool doDecode(NetReadBuffer DataIn)
        {
			m_baby = new BabyInfo(DataIn);
            return true;
        }
    }
}
