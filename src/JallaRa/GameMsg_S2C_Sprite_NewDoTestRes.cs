/*
 * Server-to-client reply to the new sprite test: doDecode reads a uint response code, the byte
 * test type, then a byte of tests left, and CreateMsg returns a new empty instance.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

// 进行精灵的新测试响应
//[消息名称]MSG_S2C_Sprite_NewDoTestRes
//[说明]进行精灵的新测试响应
//[参数]
//==========================变量声明==========================
//$:uint:响应码
//$:byte:测试类型
//$:byte:剩余测试次数
//==========================变量声明==========================
//[备注]

namespace JallaRa
{
    public class GameMsg_S2C_Sprite_NewDoTestRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public byte m_nTestType;
        public byte m_nLeftCount;
        public GameMsg_S2C_Sprite_NewDoTestRes()
            : base(GameMsgType.MSG_S2C_Sprite_NewDoTestRes)
        {
        }
		/// 解析消息体
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            // The test type comes before the remaining count; both are single bytes, so swapping
            // the two reads would mix them up without any error.
            m_nTestType = DataIn.GetByte();
            m_nLeftCount = DataIn.GetByte();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Sprite_NewDoTestRes();
        }
    }
}
