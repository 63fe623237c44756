/*
 * Request carrying a mail title, a mail body and a list of uint title IDs, which doEncode
 * serializes in exactly that order and then reports success.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_C2S_DanceGroup_SendMail : GameMsgBase
    {
        public string m_strMailTitle = "";
        public string m_strMailContent = "";
        public List<uint> m_listTitleID = new List<uint>();
        public GameMsg_C2S_DanceGroup_SendMail() : base(GameMsgType.MSG_C2S_DanceGroup_SendMail)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strMailTitle);
            DataOut.PutString(m_strMailContent);
            // The list length goes out as a ushort ahead of the IDs so the receiver knows how many
            // uints follow; an empty list sends just a zero count.
            DataOut.PutUShort((ushort)m_listTitleID.Count);
            for (int i = 0, len = m_listTitleID.Count; i < len; i++)
            {
                DataOut.PutUInt(m_listTitleID[i]);
            }
            return true;
        }
    }
}
