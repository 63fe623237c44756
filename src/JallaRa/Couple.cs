/*
 * Defines the couple-quest refresh exchange: the request writes a quest ID and a max-quality flag,
 * and the reply reads back a single uint result code.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    // 客户端发送的刷新情缘任务
    public class GameMsg_C2S_RefreshCoupleQuest : GameMsgBase
    {
        public uint m_nQuestID; // 任务ID
        public bool m_bMaxQuality; // 是否直接刷满品质
        public GameMsg_C2S_RefreshCoupleQuest()
            : base(GameMsgType.MSG_C2S_RefreshCoupleQuest)
        {

        }

        /// <summary>
        /// The ID goes out before the flag, and the reader has to take them in this order because
        /// nothing marks where one value ends.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nQuestID);
            DataOut.PutBool(m_bMaxQuality);

            return true;
        }
    }

    public class GameMsg_S2C_RefreshCoupleQuestRes : GameMsgBase
    {
        public uint m_nMsgCode; // 消息码
        public GameMsg_S2C_RefreshCoupleQuestRes()
            : base(GameMsgType.MSG_S2C_RefreshCoupleQuestRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();

            return true;
        }

        static public GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RefreshCoupleQuestRes();
        }
    }
}
