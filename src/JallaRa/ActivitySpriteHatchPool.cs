/*
 * Decodes two count-prefixed collections in sequence: a map from uint keys to ushort values, then
 * a list of record bytes. Both are recreated on each decode.
 */
using System.Collections.Generic;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class ActivitySpriteHatchPool
    {
        public Dictionary<uint, ushort> m_mapSpriteHatch;
        public List<byte> m_setRecord;

        public bool doDecode(NetReadBuffer DataIn)
        {
            ushort num = DataIn.GetUShort();
            m_mapSpriteHatch = new Dictionary<uint, ushort>();

            for (int i=0;i< num;i++)
            {
                // C# evaluates the index before the right side, so the uint key is read ahead of
                // its ushort value; a repeated key keeps the later value.
                m_mapSpriteHatch[DataIn.GetUInt()] = DataIn.GetUShort();
            }

            num = DataIn.GetUShort();

            m_setRecord = new List<byte>();

            for(int i=0;i< num;i++)
            {
                m_setRecord.Add(DataIn.GetByte());
            }

            return true;

        }
    }
}
