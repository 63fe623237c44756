/*
 * Client-to-server request for a destiny pick roll; it has no fields, so doEncode writes no body
 * and returns true, and the base-class message type is its whole content.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

// 进行天命选物随机
//[消息名称]MSG_C2S_Sprite_DestinyRandom
//[说明]进行天命选物随机
//[参数]
//==========================变量声明==========================
//==========================变量声明==========================
//[备注]

namespace JallaRa
{
    public class GameMsg_C2S_Sprite_DestinyRandom : GameMsgBase
    {
        public GameMsg_C2S_Sprite_DestinyRandom()
            : base(GameMsgType.MSG_C2S_Sprite_DestinyRandom)
        {
        }
		/// 填写消息体
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }
}
