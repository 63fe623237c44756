#region <文件信息>
/****************************************************
    文件：GameMsg_C2S_ExitLobby.cs
    日期：2017/9/14
    功能：退出大厅请求
*****************************************************/
#endregion

using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 退出大厅请求
    /// </summary>
    public class GameMsg_C2S_ExitLobby : GameMsgBase
    {

        //括容接口

        public GameMsg_C2S_ExitLobby()
            :base(GameMsgType.MSG_C2S_ExitLobby)
        {

        }
        /// <summary>
        /// Encodes no fields; the request carries no data, so the message type given to the base
        /// constructor alone identifies it.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
        
    };
}
