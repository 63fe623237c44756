/*
 * Server reply to a dye update, decoded into itemsDiscolor. The body is a uint error code followed
 * by the same counted layout of item ID and ItemDiscolor that GameMsg_C2S_Item_UpdateDiscolor
 * writes.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 物品染色响应协议
    /// </summary>
    public class GameMsg_S2C_Item_UpdateDiscolorRes : GameMsgBase
    {
        public uint errorCode { get; set; }
        public Dictionary<long, ItemDiscolor> itemsDiscolor; //itemDBID,discolorScheme

        public GameMsg_S2C_Item_UpdateDiscolorRes() : base(GameMsgType.MSG_S2C_Item_UpdateDiscolorRes)
        {

        }

        public override bool doDecode(NetReadBuffer dataIn)
        {
            itemsDiscolor = new Dictionary<long, ItemDiscolor>();
            // The error code precedes the count, so reading the count first would shift every
            // later field. The entries are still read when the code is non-zero.
            errorCode = dataIn.GetUInt();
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
            return new GameMsg_S2C_Item_UpdateDiscolorRes();
        }
    }
}
