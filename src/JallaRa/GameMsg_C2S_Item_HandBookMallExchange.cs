/*
 * Handbook mall exchange request: a 32-bit exchange ID followed by a 16-bit count, so a single
 * request cannot ask for more than 65535.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
    public class GameMsg_C2S_Item_HandBookMallExchange : GameMsgBase
    {
        #region  定义
        public GameMsg_C2S_Item_HandBookMallExchange() : base(GameMsgType.MSG_C2S_Item_HandBookMallExchange) { }
        public uint m_nExchangeId;
        public ushort m_nCount;

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nExchangeId);
            DataOut.PutUShort(m_nCount);
            return true;
        }

        #endregion 定义
    }
}
