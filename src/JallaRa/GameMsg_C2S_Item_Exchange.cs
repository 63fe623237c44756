/*
 * Item exchange request that writes a 16-bit count and then lets each RewardItemElem encode itself
 * in list order.
 */
using System.Collections.Generic;
using JallaRa.Network.Utility;
using JallaRa.Network;
using UnityEngine;

namespace JallaRa
{
    public class GameMsg_C2S_Item_Exchange : GameMsgBase
    {
        #region 构造函数

        public GameMsg_C2S_Item_Exchange()
                : base(GameMsgType.MSG_C2S_Item_ExChange)
        {
        }

        #endregion 构造函数

        #region 定义

        public List<RewardItemElem> ListItem = new List<RewardItemElem>();

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The loop runs up to this cast value, so the count and the entries written always
            // agree; for example, 65537 items give a count of 1 and only the first item is
            // written.
            ushort nItemcount = (ushort)ListItem.Count;
            DataOut.PutUShort(nItemcount);
            for (int i = 0; i < nItemcount; ++i)
            {
                ListItem[i].doEncode(DataOut);
            }
            return true;
        }

        #endregion 定义
    }
}
