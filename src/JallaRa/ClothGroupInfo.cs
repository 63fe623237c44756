/*
 * Reads one clothing group from a network buffer: a byte ID, a length-prefixed name, then a 16-bit
 * count of slot-to-value pairs that fill m_mapClothes.
 */
using System.Collections.Generic;
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
    public class ClothGroupInfo
    {
        public byte m_nGroupID;
        public string m_strGroupName = "";
        public Dictionary<byte, long> m_mapClothes = new Dictionary<byte, long>();

        public void DoDecode(NetReadBuffer DataIn)
        {
            m_nGroupID = DataIn.GetByte();
            m_strGroupName = DataIn.GetPerfixString();
            ushort nCount = DataIn.GetUShort();
            for (int i = 0; i < nCount; ++i)
            {
                // Arguments evaluate left to right, so the byte key is read before its 64-bit
                // value; a repeated key makes Add throw.
                m_mapClothes.Add(DataIn.GetByte(), DataIn.GetInt64());
            }
        }
    }
}
