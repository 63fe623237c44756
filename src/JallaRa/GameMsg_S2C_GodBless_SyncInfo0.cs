/*
 * Decodes the full blessing state. It reads the god's byte ID and a 16-bit level, then a 16-bit
 * count followed by that many role/position entries, each stored as a BlessPosData. The count
 * prefix alone decides how many entries are read from the buffer.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// One seat entry: a 32-bit role ID paired with a one-byte position index.
    /// </summary>
    public class BlessPosData
    {
        public uint roleId;
        public byte posIndex;
    }

    public class GameMsg_S2C_GodBless_SyncInfo : GameMsgBase
    {
        // 神明ID Enum_GodID
        public byte m_nBlessGodId;
        public ushort m_nBlessGodLv;
        public List<BlessPosData> blessPosDataList = new List<BlessPosData>();

        public GameMsg_S2C_GodBless_SyncInfo()
            : base(GameMsgType.MSG_S2C_GodBless_SyncInfo)
        {


        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_nBlessGodId = DataIn.GetByte();   // 神明ID Enum_GodID
                m_nBlessGodLv = DataIn.GetUShort();

                // 信仰列表
                var count = DataIn.GetUShort();
                // A count of 0 leaves the list empty, and a count of 2 reads uint, byte, uint,
                // byte. The list is created along with the object, so decoding the same instance a
                // second time appends to it rather than replacing it.
                for (int i = 0; i < count; ++i)
                {
                    var IEFromData = new BlessPosData();
                    IEFromData.roleId = DataIn.GetUInt();
                    IEFromData.posIndex = DataIn.GetByte();

                    blessPosDataList.Add(IEFromData);
                }


                return true;
            }
            return false;
        }


        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GodBless_SyncInfo();
        }

    }
}
