/*
 * Defines the mail record layout and the sync message that carries a list of mails with an end
 * flag. CMailInfo.DoDecode reads an Int64 ID, sender fields, three strings via GetPerfixString, a
 * state byte, two uint times and a ushort-counted reward list. GameMsg_S2C_Mail_Sync reads the end
 * flag and a ushort count, then decodes that many CMailInfo records one after another from the
 * same buffer.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;
using JallaRa;


namespace JallaRa
{
    public class CMailInfo
    {
        public long m_nID;
        public uint m_nSenderID;
        public ushort m_nSenderLevel;
        public byte m_nSenderVIPLevel;
        public byte m_nSenderSex;
        public string m_strSenderName;
        public string m_strTitle;
        public string m_strContent;
        public byte m_nState;
        public uint m_nSendTime;
        public uint m_nExpiredTime;
        /// <summary>
        /// Starts empty; DoDecode appends one element per reward it reads.
        /// </summary>
        public List<RewardItemElem> m_listItems = new List<RewardItemElem>();

        /// <summary>
        /// Reads every field in strict wire order and always returns true; each reward element
        /// decodes itself from the buffer right after the count.
        /// </summary>
        public bool DoDecode(NetReadBuffer DataIn)
        {
            m_nID = DataIn.GetInt64();
            m_nSenderID = DataIn.GetUInt();
            m_nSenderLevel = DataIn.GetUShort();
            m_nSenderVIPLevel = DataIn.GetByte();
            m_nSenderSex = DataIn.GetByte();
            m_strSenderName = DataIn.GetPerfixString();
            m_strTitle = DataIn.GetPerfixString();
            m_strContent = DataIn.GetPerfixString();
            m_nState = DataIn.GetByte();
            m_nSendTime = DataIn.GetUInt();
            m_nExpiredTime = DataIn.GetUInt();
            ushort itemNum = DataIn.GetUShort();
            for(int i=0; i<itemNum; ++i)
            {
                RewardItemElem elem = new RewardItemElem();
                elem.doDecode(DataIn);
                m_listItems.Add(elem);
            }
            return true;
        }
    }

    public class GameMsg_S2C_Mail_Sync : GameMsgBase
    {
        public bool m_IsEnd;
        /// <summary>
        /// Starts empty with the instance; doDecode appends each decoded mail.
        /// </summary>
        public List<CMailInfo> list = new List<CMailInfo>();

        public GameMsg_S2C_Mail_Sync()
            :base((int)GameMsgType.MSG_S2C_Mail_Sync)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The end flag precedes the count, so it must be read first.
            m_IsEnd		= DataIn.GetBool();
            ushort infoNum = DataIn.GetUShort();
            for(int i=0; i<infoNum; ++i)
            {
                CMailInfo info = new CMailInfo();
                info.DoDecode(DataIn);
                list.Add(info);
            }

            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Mail_Sync();
        }
    }
}
