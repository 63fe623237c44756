/*
 * Fetches the list of available compensations. The request has no payload, and the reply decodes a
 * uint result code, a ushort count and that many CompensationInfo records. Each record is built by
 * its constructor straight from the shared read buffer, so records are consumed one after another
 * from the current stream position. The field order inside CompensationInfo must match the server
 * layout exactly, since a mismatch shifts every later read.
 */
using UnityEngine;
using System.Collections.Generic;
using JallaRa.Network;

namespace JallaRa
{
    //请求信息
    public class GameMsg_C2S_GetActivityCompensationInfo : GameMsgBase
    {
        public GameMsg_C2S_GetActivityCompensationInfo()
            : base(GameMsgType.MSG_C2S_GetActivityCompensationInfo)
        {
        }
    }

    public class CompensationInfo
    {
        public byte m_nID;
        public List<RewardItemElem> m_listItems;
        public string m_strText;
        public string m_strName;
        public string m_strPic;
        public string m_strStartTime;
        /// <summary>
        /// Reads, in order, the id byte, a ushort item count with that many RewardItemElem entries,
        /// and then four UTF-8 strings for text, name, picture and start time.
        /// </summary>
        public CompensationInfo(Network.Utility.NetReadBuffer DataIn)
        {
            m_nID = DataIn.GetByte();
            ushort nItemCount = DataIn.GetUShort();
            m_listItems = new List<RewardItemElem>();
            for (int i=0;i< nItemCount;i++)
            {
                RewardItemElem sItem = new RewardItemElem();
                sItem.doDecode(DataIn);
                m_listItems.Add(sItem);
            }
            m_strText = DataIn.GetUTF8String();
            m_strName = DataIn.GetUTF8String();
            m_strPic = DataIn.GetUTF8String();
            m_strStartTime = DataIn.GetUTF8String();
        }
    }

    //返回信息
    public class GameMsg_S2C_GetActivityCompensationInfoRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public List<CompensationInfo> m_listInfo;

        public static GameMsg_S2C_GetActivityCompensationInfoRes CreateMsg()
        {
            return new GameMsg_S2C_GetActivityCompensationInfoRes();
        }

        public GameMsg_S2C_GetActivityCompensationInfoRes() : base (GameMsgType.MSG_S2C_GetActivityCompensationInfoRes)
        {
        }


        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            // A count of zero leaves m_listInfo empty but non-null.
            ushort nCompenstaionCount = DataIn.GetUShort();
            m_listInfo = new List<CompensationInfo>();
            for (int i = 0; i < nCompenstaionCount; i++)
            {
                m_listInfo.Add(new CompensationInfo(DataIn));
            }
            return true;
        }
    }

}//end namespace
