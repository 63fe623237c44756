/*
 * Growth-line info request with an empty body; doEncode writes nothing and reports success, so the
 * message type alone carries the request.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
    public class GameMsg_C2S_GetGrowthLineInfo : GameMsgBase
    {
        #region 构造函数

        public GameMsg_C2S_GetGrowthLineInfo()
                : base(GameMsgType.MSG_C2S_GetGrowthLineInfo)
        {
        }

        #endregion 构造函数

        #region 定义

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }

        #endregion 定义
    }
}
