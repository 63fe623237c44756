#region <文件信息>
/****************************************************
    文件：GameMsg_C2S_DancePartyApplyMatch.cs
    日期：2017/09/26
    功能：大神派对匹配请求
*****************************************************/
#endregion
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 进入大神派对匹配请求
    /// </summary>
    public class GameMsg_C2S_DancePartyApplyMatch : GameMsgBase
    {
        public GameMsg_C2S_DancePartyApplyMatch()
            : base(GameMsgType.MSG_C2S_DancePartyApplyMatch)
        { 
        }

        /// <summary>
        /// Writes no body; the request is identified only by the message type given to the base
        /// constructor, and returning true with nothing written still counts as a successful
        /// encode.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

}
