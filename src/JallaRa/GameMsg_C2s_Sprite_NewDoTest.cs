/*
 * Client-to-server message for the new sprite test: doEncode writes two bytes, the test type and
 * then the area where the final judgement fell, and the server must read them in that order.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

// 进行精灵的新测试
//[消息名称]MSG_C2S_Sprite_NewDoTest
//[说明]进行精灵的新测试
//[参数]
//==========================变量声明==========================
//$:byte:测试类型
//$:byte:最后判定的区域
//==========================变量声明==========================
//[备注]

namespace JallaRa
{
    public class GameMsg_C2S_Sprite_NewDoTest : GameMsgBase
    {
        public byte m_nTestType;
        public byte m_nDecideArea;
        public GameMsg_C2S_Sprite_NewDoTest()
            : base(GameMsgType.MSG_C2S_Sprite_NewDoTest)
        {
        }
		/// 填写消息体
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nTestType);
            DataOut.PutByte(m_nDecideArea);
            return true;
        }
    }
}
