/*
 * Star-rate upgrade reply: a result code, the 64-bit item ID it refers to, then a success flag,
 * read in that order.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
    public class GameMsg_S2C_Item_UpGradeClothRateRes : GameMsgBase
    {
        public uint m_nMsgCode; // 消息编号
        public long m_nItemID;
        public bool m_bSuccess;

        #region 工厂方法
        public static GameMsg_S2C_Item_UpGradeClothRateRes CreateMsg()
        {
            return new GameMsg_S2C_Item_UpGradeClothRateRes();
        }
        #endregion 工厂方法

        #region 构造函数
        public GameMsg_S2C_Item_UpGradeClothRateRes()
                : base(GameMsgType.MSG_S2C_Item_UpGradeClothRateRes)
        {
        }
        #endregion 构造函数

        public override bool doDecode(NetReadBuffer dataIn)
        {
            m_nMsgCode = dataIn.GetUInt();
            // The item ID lets a receiver match this reply to the item sent in
            // GameMsg_C2S_Item_UpGradeClothRate.
            m_nItemID = dataIn.GetInt64();
            m_bSuccess = dataIn.GetBool();
            return true;
        }
    }
}
