/*
 * Pages through dance group summaries. The request writes a page number as an unsigned short and
 * an item count as a byte. The reply reads a page, a byte apply count, an unsigned-int total and
 * then an unsigned-short-counted list of DanceGroupListInfo.
 */
using System.Collections.Generic;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_C2S_DanceGroup_GetList : GameMsgBase
    {
        public GameMsg_C2S_DanceGroup_GetList()
         : base(GameMsgType.MSG_C2S_DanceGroup_GetList)
        {

        }

        public ushort m_nPage;

        /// <summary>
        /// A byte, so one request can ask for at most 255 entries.
        /// </summary>
        public byte m_nCount;

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nPage);
            DataOut.PutByte(m_nCount);
            return true;
        }
    }

    public class GameMsg_S2C_DanceGroup_GetListRes : GameMsgBase
    {
        public GameMsg_S2C_DanceGroup_GetListRes()
         : base(GameMsgType.MSG_S2C_DanceGroup_GetListRes)
        {

        }

        public ushort m_nPage;

        public byte m_nApplyCount;

        public uint m_nTotalCount;

        public List<DanceGroupListInfo> m_listInfo = new List<DanceGroupListInfo>();

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nPage = DataIn.GetUShort();
            m_nApplyCount = DataIn.GetByte();
            m_nTotalCount = DataIn.GetUInt();

            // The list length is read separately from m_nTotalCount, and only this length decides
            // how many entries are decoded here.
            var length = DataIn.GetUShort();
            for (var i = 0; i < length; i++)
            {
                var info = new DanceGroupListInfo();
                info.doDecode(DataIn);
                m_listInfo.Add(info);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroup_GetListRes();
        }

    }
}
