/*
 * Synthesis request naming a formula by its 32-bit ID and a 16-bit repeat count, written in that
 * order.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
    public class GameMsg_C2S_Item_Synthesize : GameMsgBase
    {
        #region  定义
        public GameMsg_C2S_Item_Synthesize() : base(GameMsgType.MSG_C2S_Item_Synthesize) { }
        public uint m_nFormulaID;
        public ushort m_nCount;

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nFormulaID);
            DataOut.PutUShort(m_nCount);
            return true;
        }

        #endregion 定义
    }
}
