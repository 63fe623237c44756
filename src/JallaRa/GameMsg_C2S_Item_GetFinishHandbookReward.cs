/*
 * Request to claim a finished handbook's reward; its body is only the handbook ID, written as an
 * unsigned 32-bit value.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
    public class GameMsg_C2S_Item_GetFinishHandbookReward : GameMsgBase
    {
        #region  定义
        public GameMsg_C2S_Item_GetFinishHandbookReward() : base(GameMsgType.MSG_C2S_Item_GetFinishHandbookReward) { }
        public uint m_nHandbookID;

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nHandbookID);
            return true;
        }

        #endregion 定义
    }
}
