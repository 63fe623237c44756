/*
 * Requests cat walk info with an empty payload, so the message type alone identifies the request.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_C2S_CatWalk_Info : GameMsgBase
    {
        public GameMsg_C2S_CatWalk_Info()
            : base(GameMsgType.MSG_C2S_CatWalk_Info)
        {
        }

        // 序列化
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }
}
