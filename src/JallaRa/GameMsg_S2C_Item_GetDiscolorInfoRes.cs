/*
 * Server reply with dye schemes for the player's items. The body is a ushort count, then for each
 * item an Int64 database ID and an ItemDiscolor that reads its own counted slot entries.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 请求装备染色响应
    /// </summary>
    public class GameMsg_S2C_Item_GetDiscolorInfoRes : GameMsgBase
    {
        public Dictionary<long, ItemDiscolor> itemsDiscolor;

        public GameMsg_S2C_Item_GetDiscolorInfoRes() : base(GameMsgType.MSG_S2C_Item_GetDiscolorInfoRes)
        {

        }

        public override bool doDecode(NetReadBuffer dataIn)
        {
            // The map is rebuilt on each decode and every ItemDiscolor is new, so items never
            // share slot maps. A repeated item ID makes Dictionary.Add throw.
            itemsDiscolor = new Dictionary<long, ItemDiscolor>();
            ushort nCount = dataIn.GetUShort();
            for (int i = 0; i < nCount; i++)
            {
                long itemDBID = dataIn.GetInt64();
                ItemDiscolor colors = new ItemDiscolor();
                colors.doDecode(dataIn);
                itemsDiscolor.Add(itemDBID, colors);
            }

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Item_GetDiscolorInfoRes();
        }
    }
}
