/*
 * Requests a list of DanceGroupListInfo entries and reads the reply. The request has an empty
 * body. The reply is an unsigned-short count followed by that many entries, and CreateMsg returns
 * a fresh reply object for decoding.
 */
using System.Collections.Generic;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_C2S_DanceGroup_GetSelfApplyList : GameMsgBase
    {
        public GameMsg_C2S_DanceGroup_GetSelfApplyList()
         : base(GameMsgType.MSG_C2S_DanceGroup_GetSelfApplyList)
        {

        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    public class GameMsg_S2C_DanceGroup_GetSelfApplyListRes : GameMsgBase
    {
        public GameMsg_S2C_DanceGroup_GetSelfApplyListRes()
         : base(GameMsgType.MSG_S2C_DanceGroup_GetSelfApplyListRes)
        {

        }

        public List<DanceGroupListInfo> m_listInfo = new List<DanceGroupListInfo>();

        /// <summary>
        /// Entries are appended to m_listInfo, which starts empty in each new object, so a count of
        /// zero leaves the list empty.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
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
            return new GameMsg_S2C_DanceGroup_GetSelfApplyListRes();
        }

    }
}
