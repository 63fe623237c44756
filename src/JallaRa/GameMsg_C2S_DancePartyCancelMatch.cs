#region <文件信息>
/****************************************************
    文件：GameMsg_C2S_DancePartyCancelMatch.cs
    日期：2017/09/26
    功能：大神派对取消匹配请求
*****************************************************/
#endregion
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 退出大神派对匹配请求
    /// </summary>
    public class GameMsg_C2S_DancePartyCancelMatch : GameMsgBase
    {
        public GameMsg_C2S_DancePartyCancelMatch()
            : base(GameMsgType.MSG_C2S_DancePartyCancelMatch)
        {
        }

        /// <summary>
        /// Sends an empty body, so the cancel request differs from the apply request only by
        /// GameMsgType.MSG_C2S_DancePartyCancelMatch passed to the base constructor.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }

    }

}
