/*
 * Sends mall items to another role. The request writes the target role ID, then a ushort count and
 * each BuyItem through its shared encoder. The reply carries a single uint result code. Both
 * methods return false without touching the buffer when it is null.
 */
using System;
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;
using JallaRa;


namespace JallaRa
{
    public class GameMsg_C2S_Mall_Send : GameMsgBase
    {
        public uint m_nTargetRoleID;
        public List<BuyItem> m_listItems = new List<BuyItem>();

        public GameMsg_C2S_Mall_Send()
            :base((int)GameMsgType.MSG_C2S_Mall_Send)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            if(DataOut != null)
            {
                DataOut.PutUInt(m_nTargetRoleID);
                // The count precedes the items so the reader knows how many BuyItem records
                // follow.
                DataOut.PutUShort((ushort)m_listItems.Count);
                for(int i=0; i<m_listItems.Count; ++i)
                {
                    m_listItems[i].doEncode(DataOut);
                }
                return true;
            }
            return false;
        }
    }

    public class GameMsg_S2C_Mall_SendRes : GameMsgBase
    {
        public uint m_nMsgCode;

        public GameMsg_S2C_Mall_SendRes()
            :base((int)GameMsgType.MSG_S2C_Mall_SendRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if(DataIn != null)
            {
                m_nMsgCode = DataIn.GetUInt();
                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Mall_SendRes();
        }
    }
}
