/*
 * Decodes the exchange reply: the result code first, then the same count-prefixed RewardItemElem
 * layout that GameMsg_C2S_Item_Exchange writes.
 */
using System.Collections.Generic;
using JallaRa.Network.Utility;
using JallaRa.Network;
using UnityEngine;

namespace JallaRa
{
    public class GameMsg_S2C_Item_ExchangeRes : GameMsgBase
    {
        public uint m_nMsgCode; // 消息编号
        public readonly List<RewardItemElem> ListItem = new List<RewardItemElem>();

        #region 工厂方法
        public static GameMsg_S2C_Item_ExchangeRes CreateMsg()
        {
            return new GameMsg_S2C_Item_ExchangeRes();
        }
        #endregion 工厂方法

        #region 构造函数
        public GameMsg_S2C_Item_ExchangeRes()
                : base(GameMsgType.MSG_S2C_Item_ExChangeRes)
        {
        }
        #endregion 构造函数

        public override bool doDecode(NetReadBuffer dataIn)
        {
            m_nMsgCode = dataIn.GetUInt();
            // The count is read as unsigned 16 bits, so the loop runs from 0 to 65535 times; zero
            // leaves ListItem empty.
            ushort nItemCount = dataIn.GetUShort();
            for (int i = 0; i < nItemCount; ++i)
            {
                var item = new RewardItemElem();
                item.doDecode(dataIn);
                // Items keep wire order, and earlier contents of the readonly list are not
                // removed.
                ListItem.Add(item);
            }
            return true;
        }
    }
}
