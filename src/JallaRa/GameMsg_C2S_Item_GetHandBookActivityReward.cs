/*
 * Request to claim a handbook activity reward; the body holds just the activity ID, encoded as an
 * unsigned 32-bit value.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
    public class GameMsg_C2S_Item_GetHandBookActivityReward : GameMsgBase
    {
        #region  定义
        public GameMsg_C2S_Item_GetHandBookActivityReward() : base(GameMsgType.MSG_C2S_Item_GetHandBookActivityReward) { }
        public uint m_nHandBookActivityId;

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nHandBookActivityId);
            return true;
        }

        #endregion 定义
    }
}
