/*
 * Client-to-server request to open an underworld reward box; it has no fields, so doEncode writes
 * nothing and returns true, and only the message type sets it apart.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

// 进行冥界奖励开箱
//[消息名称]MSG_C2S_Sprite_DestinyOpenBox
//[说明]进行冥界奖励开箱
//[参数]
//==========================变量声明==========================
//==========================变量声明==========================
//[备注]

namespace JallaRa
{
    public class GameMsg_C2S_Sprite_DestinyOpenBox : GameMsgBase
    {
        public GameMsg_C2S_Sprite_DestinyOpenBox()
            : base(GameMsgType.MSG_C2S_Sprite_DestinyOpenBox)
        {
        }
		/// 填写消息体
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }
}
