/*
 * Decodes a server item-sync message. It reads the m_bEnd flag first, then a ushort count of Item
 * records, each decoded with Item.DoDecode and appended to m_listItems. The list is created with
 * the object, so decoding the same instance again adds to it instead of replacing it.
 */
using JallaRa.Network;
using System;
using System.Collections.Generic;
using JallaRa.Network.Utility;


namespace JallaRa
{
    public class GameMsg_S2C_Item_Sync : GameMsgBase
    {
        public static GameMsg_S2C_Item_Sync CreateMsg()
        {
            return new GameMsg_S2C_Item_Sync();
        }

        public List<Item> m_listItems = new List<Item>();
        public bool m_bEnd;

        public GameMsg_S2C_Item_Sync():base(GameMsgType.MSG_S2C_Item_Sync)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_bEnd = DataIn.GetBool();

            UInt16 cnt = DataIn.GetUShort();
            for (int i = 0; i < cnt; i++)
            {
                Item item = new Item();
                item.DoDecode(DataIn);
                m_listItems.Add(item);
            }
            return true;
        }
    }
}
