/*
 * Builds a request made of its message type alone; doEncode adds nothing to the buffer and always
 * reports success.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_C2S_GetActivityMusicInfo : GameMsgBase
    {
        public GameMsg_C2S_GetActivityMusicInfo() : base(GameMsgType.MSG_C2S_GetActivityMusicInfo) { }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }
}
