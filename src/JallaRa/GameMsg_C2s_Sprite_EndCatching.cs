/*
 * Client-to-server message saying that catching has ended; it has no body, so doEncode returns
 * true without writing, and the message type from the base constructor is its only content.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

// 进行捕捉结束
//[消息名称]MSG_C2S_Sprite_EndCatching
//[说明]进行捕捉结束
//[参数]
//==========================变量声明==========================
//==========================变量声明==========================
//[备注]

namespace JallaRa
{
    public class GameMsg_C2S_Sprite_EndCatching : GameMsgBase
    {
        public GameMsg_C2S_Sprite_EndCatching()
            : base(GameMsgType.MSG_C2S_Sprite_EndCatching)
        {
        }
		/// 填写消息体
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }
}
