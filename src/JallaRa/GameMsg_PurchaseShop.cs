/*
 * Describes a shop exchange in three steps. The server sends the available items as a map from
 * uint id to ushort value, the client requests one purchase by uint id, and the server answers
 * with a one-byte error code.
 */
using UnityEngine;
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_PurchaseShopInfo : GameMsgBase
    {
        public Dictionary<uint, ushort> mapItem = new Dictionary<uint, ushort>();
        public GameMsg_S2C_PurchaseShopInfo() : base(GameMsgType.MSG_S2C_PurchaseShopInfo)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            ushort nCommodityKindCount = DataIn.GetUShort();
            for (int i = 0; i < nCommodityKindCount; ++i)
            { 
                // C# evaluates arguments left to right, so the uint key is read before its ushort
                // value. The map is never cleared, so entries from an earlier decode on the same
                // instance remain, and a key that is already present makes Dictionary.Add throw.
                mapItem.Add(DataIn.GetUInt(), DataIn.GetUShort());
            }
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_PurchaseShopInfo();
        }
    }

    /// <summary>
    /// 客户端请求购买商品
    /// </summary>
    public class GameMsg_C2S_PurchaseShopItem: GameMsgBase
    {
        public uint nPurchaseID;
        public GameMsg_C2S_PurchaseShopItem()
            : base(GameMsgType.MSG_C2S_PurchaseShopItem)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(nPurchaseID);
            return true;
        }
    }

    public class GameMsg_S2C_PurchaseShopItem : GameMsgBase
    {
        public byte errorCode;
        public GameMsg_S2C_PurchaseShopItem()
            : base(GameMsgType.MSG_S2C_PurchaseShopItem)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The result is a single byte here, unlike the uint codes used by the other replies.
            errorCode = DataIn.GetByte();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_PurchaseShopItem();
        }
    }


}
