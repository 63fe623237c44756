/*
 * Decodes a reply of a result code followed by an ActivityEgg block, which the message decodes
 * through the block's own doDecode. The block holds two maps keyed by unsigned int, one to a
 * single unsigned short and one to a list of unsigned shorts, and each section starts with an
 * unsigned short entry count.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class ActivityEgg
    {
        public Dictionary<uint, ushort> m_mapUse = new Dictionary<uint, ushort>();
        public Dictionary<uint, List<ushort>> m_mapRecord = new Dictionary<uint, List<ushort>>();

        public void doDecode(NetReadBuffer dataIn)
        {
            ushort size = dataIn.GetUShort();
            for (int i = 0; i < size; ++i)
            {
                uint key = dataIn.GetUInt();
                ushort val = dataIn.GetUShort();
                // Add throws on a repeated key, whereas the second map's indexer lets a later
                // entry replace an earlier one.
                m_mapUse.Add(key, val);
            }

            size = dataIn.GetUShort();
            for (int i = 0; i < size; ++i)
            {
                uint key = dataIn.GetUInt();
                List<ushort> valVect = new List<ushort>();
                ushort num = dataIn.GetUShort();
                for (int j = 0; j < num; ++j)
                {
                    valVect.Add(dataIn.GetUShort());
                }
                m_mapRecord[key] = valVect;
            }
        }
    }


    public class GameMsg_S2C_GetActivityEggRes : GameMsgBase
    {
        public uint m_nMsgCode;
        /// <summary>
        /// Created once per message, and doDecode only adds to its maps and never clears them.
        /// </summary>
        public ActivityEgg m_egg = new ActivityEgg();

        public static GameMsg_S2C_GetActivityEggRes CreateMsg()
        {
            GameMsg_S2C_GetActivityEggRes Msg = new GameMsg_S2C_GetActivityEggRes();
            return Msg;
        }

        public GameMsg_S2C_GetActivityEggRes() : base(GameMsgType.MSG_S2C_GetActivityEggRes) { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_egg.doDecode(DataIn);
            return true;
        }
    }
}
