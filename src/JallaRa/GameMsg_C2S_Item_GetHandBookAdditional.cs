/*
 * Request for a handbook's additional reward; doEncode writes the single handbook ID as an
 * unsigned 32-bit value and nothing else.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
    public class GameMsg_C2S_Item_GetHandBookAdditional : GameMsgBase
    {
        #region  定义
        public GameMsg_C2S_Item_GetHandBookAdditional() : base(GameMsgType.MSG_C2S_Item_GetHandBookAdditional) { }
        public uint m_nHandBookID;

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nHandBookID);
            return true;
        }

        #endregion 定义
    }
}
