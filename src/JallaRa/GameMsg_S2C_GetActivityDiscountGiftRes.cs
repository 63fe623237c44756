/*
 * Decodes a ushort activity id, a uint end time and a ushort-counted map from uint charge id to
 * uint count. The map is rebuilt on every decode.
 */
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_GetActivityDiscountGiftRes : GameMsgBase
    {
        public ushort m_nActivityID;
        public uint m_nEndTime;
        public Dictionary<uint, uint> m_mapChargeCount;

        public static GameMsg_S2C_GetActivityDiscountGiftRes CreateMsg()
        {
            return new GameMsg_S2C_GetActivityDiscountGiftRes();
        }

        public GameMsg_S2C_GetActivityDiscountGiftRes()
            : base(GameMsgType.MSG_S2C_GetActivityDiscountGiftRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nActivityID = DataIn.GetUShort();
            m_nEndTime = DataIn.GetUInt();

            ushort mapChargeCount = DataIn.GetUShort();
            m_mapChargeCount = new Dictionary<uint, uint>();

            for (int i = 0; i < mapChargeCount; i++)
            {
                // Key and value are read into locals in wire order, and each entry takes eight
                // bytes. For example, a count of 2 reads 16 bytes after the count, and a repeated
                // charge id keeps the later count.
                uint chargeID = DataIn.GetUInt();
                uint producCount = DataIn.GetUInt();
                m_mapChargeCount[chargeID] = producCount;
            }
            return true;
        }
    }
}
