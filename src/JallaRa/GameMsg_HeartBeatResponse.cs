/*
 * Heartbeat reply sent with an empty body; doEncode writes nothing and returns true.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
    public class GameMsg_HeartBeatResponse : GameMsgBase
    {
        #region 构造函数
        public GameMsg_HeartBeatResponse() : base(GameMsgType.MSG_ACCOUNT_HeartBeatResponse)
        {
        }
        #endregion

        #region 方法
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
        #endregion
    }
}
