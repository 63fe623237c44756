/*
 * Server-group query with no payload; only the message type passed to the base constructor
 * identifies it.
 */
using JallaRa.Network;

namespace JallaRa
{
    /// <summary>
    /// 查询游戏服务器组
    /// </summary>
    public class GameMsg_Account_C2S_GetGameServersInfo : GameMsgBase
    {
        #region 构造函数
        public GameMsg_Account_C2S_GetGameServersInfo()
                : base(GameMsgType.MSG_Account_C2S_GetGameServersInfo)
        {

        }
        #endregion
    }
}
