/*
 * Decodes a uint result code, then passes the rest of the buffer to the ActivityEgg created with
 * the message. The two getters expose that object's use map and record map.
 */
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_ItemWelfareInfoRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public ActivityEgg m_welfare = new ActivityEgg();


        /// <summary>
        /// Returns the very dictionary object held by m_welfare, so changes made through it are
        /// visible through the message as well.
        /// </summary>
        public Dictionary<uint, ushort> GetMapUse()
        {
            return m_welfare.m_mapUse;
        }
        public Dictionary<uint, List<ushort>> GetRecords()
        {
            return m_welfare.m_mapRecord;
        }


        public static GameMsg_S2C_ItemWelfareInfoRes CreateMsg()
        {
            return new GameMsg_S2C_ItemWelfareInfoRes();
        }

        public GameMsg_S2C_ItemWelfareInfoRes()
         : base(GameMsgType.MSG_S2C_ItemWelfareInfoRes)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_welfare.doDecode(DataIn);
            return true;
        }
    }
}
