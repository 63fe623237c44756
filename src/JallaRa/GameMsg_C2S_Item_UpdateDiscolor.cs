/*
 * Client request to save dye schemes for several items. The body is a ushort entry count, then for
 * each entry an Int64 item database ID followed by that item's ItemDiscolor encoding.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 物品染色请求协议
    /// </summary>
    public class GameMsg_C2S_Item_UpdateDiscolor : GameMsgBase
    {
        //itemDBID,discolorScheme
        private Dictionary<long, ItemDiscolor> m_mapItemDiscolor;

        /// <summary>
        /// Stores the caller's dictionary reference rather than a copy, so any edits made before
        /// doEncode runs are sent.
        /// </summary>
        public GameMsg_C2S_Item_UpdateDiscolor(Dictionary<long, ItemDiscolor> dic) : base(GameMsgType.MSG_C2S_Item_UpdateDiscolor)
        {
            m_mapItemDiscolor = dic;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort((ushort)m_mapItemDiscolor.Count);
            foreach (long itemDBID in m_mapItemDiscolor.Keys)
            {
                DataOut.PutInt64(itemDBID);
                m_mapItemDiscolor[itemDBID].doEncode(DataOut);
            }

            return true;
        }
    }
}
