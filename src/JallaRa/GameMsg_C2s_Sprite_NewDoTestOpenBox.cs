/*
 * Client-to-server request to open the box from the new sprite test; its body is the single
 * test-type byte written by doEncode, which then returns true.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

// 进行新精灵测试的开箱
//[消息名称]MSG_C2S_Sprite_NewDoTestOpenBox
//[说明]进行新精灵测试的开箱
//[参数]
//==========================变量声明==========================
//$:byte:测试类型
//==========================变量声明==========================
//[备注]

namespace JallaRa
{
    public class GameMsg_C2S_Sprite_NewDoTestOpenBox : GameMsgBase
    {
        public byte m_nTestType;
        public GameMsg_C2S_Sprite_NewDoTestOpenBox()
            : base(GameMsgType.MSG_C2S_Sprite_NewDoTestOpenBox)
        {
        }
		/// 填写消息体
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nTestType);
            return true;
        }
    }
}
