/*
 * Decodes a server-sent list of reward items with no leading result code: a 16-bit count, then
 * that many RewardItemElem entries appended to ListItem.
 */
using System.Collections.Generic;
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
    public class GameMsg_S2C_Item_AutoExChangeItemRes : GameMsgBase
    {
        /// <summary>
        /// readonly fixes only the list reference; decoding appends to the list, so repeated
        /// decodes into one instance accumulate items.
        /// </summary>
        public readonly List<RewardItemElem> ListItem = new List<RewardItemElem>();

        #region 工厂方法
        public static GameMsg_S2C_Item_AutoExChangeItemRes CreateMsg()
        {
            return new GameMsg_S2C_Item_AutoExChangeItemRes();
        }
        #endregion 工厂方法

        #region 构造函数
        public GameMsg_S2C_Item_AutoExChangeItemRes()
            : base(GameMsgType.MSG_S2C_Item_AutoExChangeItemRes)
        {
        }
        #endregion 构造函数

        public override bool doDecode(NetReadBuffer dataIn)
        {
            // A count of zero leaves ListItem empty and ends the decode.
            ushort nItemCount = dataIn.GetUShort();
            for (int i = 0; i < nItemCount; ++i)
            {
                var item = new RewardItemElem();
                item.doDecode(dataIn);
                ListItem.Add(item);
            }
            return true;
        }
    }
}
