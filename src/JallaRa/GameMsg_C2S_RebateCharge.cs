/*
 * Requests cumulative charge info and decodes the reply into a map from a uint id to a ushort
 * remaining count. The request class overrides decode to read nothing. The reply reads a uint
 * code, a ushort entry count, and then six-byte pairs of a uint id and a ushort count.
 */
using UnityEngine;
using System.Collections.Generic;
using JallaRa.Network;

namespace JallaRa
{
    //请求国庆累充信息
    public class GameMsg_C2S_NationRebateCharge : GameMsgBase
    {
        public static GameMsg_C2S_NationRebateCharge CreateMsg()
        {
            return new GameMsg_C2S_NationRebateCharge();
        }

        public GameMsg_C2S_NationRebateCharge() : base(GameMsgType.MSG_C2S_NationRebateCharge)
        {
        }

        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            return true;
        }

    }

    //返回国庆累充信息
    public class GameMsg_S2C_NationRebateChargeRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public Dictionary<uint, ushort> m_nMsgResidueDegree;

        public static GameMsg_S2C_NationRebateChargeRes CreateMsg()
        {
            return new GameMsg_S2C_NationRebateChargeRes();
        }

        public GameMsg_S2C_NationRebateChargeRes() : base(GameMsgType.MSG_S2C_NationRebateChargeRes)
        {
        }

        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            // A null buffer makes decode return false with every field left unset, including a
            // null map.
            if (DataIn != null)
            {
                m_nMsgCode = DataIn.GetUInt();
                m_nMsgResidueDegree = new Dictionary<uint, ushort>();
                ushort itemCount = DataIn.GetUShort();

                for (int i = 0; i < itemCount; ++i)
                {
                    uint itemID = DataIn.GetUInt(); //祝福ID
                    ushort num = DataIn.GetUShort();//剩余次数
                    // Dictionary.Add throws on a repeated id, so the server must send each id at
                    // most once.
                    m_nMsgResidueDegree.Add(itemID, num);
                }

                return true;
            }

            return false;
        }
    }
}
