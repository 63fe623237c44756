#region <文件信息>
/****************************************************
    文件：GameMsg_C2S_GetRoomList.cs
    日期：2017/9/14
    功能：房间列表请求
*****************************************************/
#endregion

using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 房间列表请求
    /// </summary>
    public class GameMsg_C2S_GetRoomList :GameMsgBase
    {
        public ushort			m_nPage;
		public bool				m_bAll;
		public int				m_nExtend;

        //括容接口
        public GameMsg_C2S_GetRoomList() : base(GameMsgType.MSG_C2S_GetRoomList)
        {

        }
        /// <summary>
        /// Writes the three fields in declaration order as ushort, bool and int. Nothing else goes
        /// into the body, so all three are sent even when left at their defaults of 0, false and 0.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nPage);
            DataOut.PutBool(m_bAll);
			DataOut.PutInt(m_nExtend);
            return true;
        }

    }
}
