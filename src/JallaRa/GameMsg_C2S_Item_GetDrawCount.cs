/*
 * Draw-count query that writes a type byte and then a 32-bit ID; GameMsg_S2C_Item_GetDrawCountRes
 * decodes the same two fields ahead of its count.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
    public class GameMsg_C2S_Item_GetDrawCount : GameMsgBase
    {
        public byte m_nType;
        public uint m_nID;

        #region 构造函数

        public GameMsg_C2S_Item_GetDrawCount()
                : base(GameMsgType.MSG_C2S_Item_GetDrawCount)
        {
        }

        #endregion 构造函数

        #region 方法

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nType);
            DataOut.PutUInt(m_nID);
            return true;
        }

        #endregion 方法
    }
}
