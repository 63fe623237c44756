/*
 * Logout request with an empty body; doEncode writes no bytes and returns true, so the message
 * type is the whole request.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
    public class GameMsg_C2S_Logout : GameMsgBase
    {
        #region 构造函数
        public GameMsg_C2S_Logout()
                : base(GameMsgType.MSG_ACCOUNT_C2S_PlayerLogout)
        {
        }
        #endregion 构造函数

        #region 方法

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }

        #endregion 方法
    }
}
