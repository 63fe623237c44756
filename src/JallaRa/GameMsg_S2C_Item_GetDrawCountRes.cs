/*
 * Draw-count reply that echoes the request's type byte and 32-bit ID, followed by the 32-bit
 * count, read strictly in that order.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
    public class GameMsg_S2C_Item_GetDrawCountRes : GameMsgBase
    {
        public byte m_nType;
        public uint m_nID;
        public uint m_nCount;

        #region 工厂方法
        public static GameMsg_S2C_Item_GetDrawCountRes CreateMsg()
        {
            return new GameMsg_S2C_Item_GetDrawCountRes();
        }
        #endregion 工厂方法

        #region 构造函数
        public GameMsg_S2C_Item_GetDrawCountRes()
                : base(GameMsgType.MSG_S2C_Item_GetDrawCountRes)
        {
        }
        #endregion 构造函数

        public override bool doDecode(NetReadBuffer dataIn)
        {
            m_nType = dataIn.GetByte();
            m_nID = dataIn.GetUInt();
            // The count comes last, after the two fields that identify which draw it belongs to.
            m_nCount = dataIn.GetUInt();
            return true;
        }
    }
}
