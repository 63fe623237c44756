/*
 * Reply decoded as a uint result code, a bool, then a ushort-counted list of role IDs; CreateMsg
 * supplies the empty instance that doDecode fills.
 */
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_DanceGroup_BatchReplyApplyRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public bool m_bAllow;
        public List<uint> m_listRemoveRole = new List<uint>();
        public GameMsg_S2C_DanceGroup_BatchReplyApplyRes() : base(GameMsgType.MSG_S2C_DanceGroup_BatchReplyApplyRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
			m_nMsgCode = DataIn.GetUInt();
			m_bAllow = DataIn.GetBool();
            // The count is read once into len before the loop starts; each ID is appended, so
            // decoding the same instance twice would extend the earlier list instead of replacing
            // it.
            for (int i = 0, len = DataIn.GetUShort(); i < len; i++)
            {
                m_listRemoveRole.Add(DataIn.GetUInt());
            }
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroup_BatchReplyApplyRes();
        }
    }
}
