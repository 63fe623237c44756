/*
 * Request to raise an item's star rate, carrying only the 64-bit item ID that Item.m_nID and the
 * reply's m_nItemID also use.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
    public class GameMsg_C2S_Item_UpGradeClothRate : GameMsgBase
    {
        public long m_nItemID;

        #region 构造函数

        public GameMsg_C2S_Item_UpGradeClothRate()
                : base(GameMsgType.MSG_C2S_Item_UpGradeClothRate)
        {
        }

        #endregion 构造函数

        #region 方法

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt64(m_nItemID);
            return true;
        }

        #endregion 方法
    }
}
