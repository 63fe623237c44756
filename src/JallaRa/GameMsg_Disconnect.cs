/*
 * System disconnect message carrying nothing beyond its message type.
 */
using JallaRa.Network;

namespace JallaRa
{
    public class GameMsg_Disconnect : GameMsgBase
    {
        public GameMsg_Disconnect() : base(GameMsgType.MSG_SYSTEM_Disconnect)
        {
        }
    }
}
