/*
 * Item decomposition request: a 16-bit entry count, then a 64-bit item ID and a byte for each
 * entry, then the code string.
 */
using System.Collections.Generic;
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
    public class GameMsg_C2S_Item_Decompose : GameMsgBase
    {
        #region  定义
        public GameMsg_C2S_Item_Decompose() : base(GameMsgType.MSG_C2S_Item_Decompose) { }
   

        public Dictionary<long, byte> m_mapItems = new Dictionary<long, byte>();
        public string m_strCode;

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // When the map is null, no count is written, so the code string begins the body.
            if (m_mapItems != null)
            {
                ushort nCount = (ushort)m_mapItems.Count;
                DataOut.PutUShort(nCount);

                foreach (var item in m_mapItems)
                {
                    DataOut.PutInt64(item.Key);
                    DataOut.PutByte(item.Value);
                }
            }

            // The code string always comes last, whether or not item entries were written.
            DataOut.PutString(m_strCode);
            return true;
        }

        #endregion 定义
    }
}
