#region <文件信息>
/****************************************************
    文件：GameMsg_C2S_EnterLobby.cs
    日期：2017/9/14
    功能：进入大厅请求
*****************************************************/
#endregion

using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 进入大厅请求
    /// </summary>
    public class GameMsg_C2S_EnterLobby :GameMsgBase
    {
        /// <summary>
        /// This value alone forms the request body.
        /// </summary>
        public ERoomType m_nRoomType;//ERoomType

        //括容接口

        public GameMsg_C2S_EnterLobby()
            :base(GameMsgType.MSG_C2S_EnterLobby)
        {

        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The enum is narrowed to one byte on the wire, so only its low eight bits are sent.
            DataOut.PutByte((byte)m_nRoomType);
            return true;
        }
        
    };
}
