/*
 * Client-to-server message that starts a sprite test; its body is empty, so doEncode returns true
 * without writing, and the message type alone carries the request.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

// 进行精灵的测试
//[消息名称]MSG_C2S_Sprite_DoTest
//[说明]进行精灵的测试
//[参数]
//==========================变量声明==========================
//==========================变量声明==========================
//[备注]

namespace JallaRa
{
    public class GameMsg_C2S_Sprite_DoTest : GameMsgBase
    {
        public GameMsg_C2S_Sprite_DoTest()
            : base(GameMsgType.MSG_C2S_Sprite_DoTest)
        {
        }
		/// 填写消息体
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }
}
