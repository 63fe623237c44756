/*
 * Client-to-server message that starts a witch challenge; it has no payload, so doEncode only
 * returns true and the message type passed to the base constructor identifies the request.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

// 进行挑战魔女
//[消息名称]MSG_C2S_Sprite_ChallengeWitch
//[说明]进行挑战魔女
//[参数]
//==========================变量声明==========================
//==========================变量声明==========================
//[备注]

namespace JallaRa
{
    public class GameMsg_C2S_Sprite_ChallengeWitch : GameMsgBase
    {
        public GameMsg_C2S_Sprite_ChallengeWitch()
            : base(GameMsgType.MSG_C2S_Sprite_ChallengeWitch)
        {
        }
		/// 填写消息体
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }
}
