/*
 * Client-to-server message marking the end of a sprite gather; it has no body, so doEncode writes
 * nothing and returns true, and only the message type from the base constructor sets it apart.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

// 精灵采集结束
//[消息名称]MSG_C2S_EndGather
//[说明]精灵采集结束
//[参数]
//==========================变量声明==========================
//==========================变量声明==========================
//[备注]

namespace JallaRa
{
    public class GameMsg_C2S_EndGather : GameMsgBase
    {
        public GameMsg_C2S_EndGather()
            : base(GameMsgType.MSG_C2S_EndGather)
        {
        }
		/// 填写消息体
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }
}
