/*
 * Server-to-client result of a sprite test: doDecode reads a uint result code, a byte of tests
 * left, a ushort perfect count, a signed int score and a ushort best combo. CreateMsg returns a
 * new empty instance.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

// 进行精灵的测试响应
//[消息名称]MSG_S2C_Sprite_DoTestRes
//[说明]进行精灵的测试响应
//[参数]
//==========================变量声明==========================
//$:uint:响应码
//$:byte:剩余测试次数
//$:ushort:完美
//$:int:积分
//$:ushort:最高连击数
//==========================变量声明==========================
//[备注]

namespace JallaRa
{
    public class GameMsg_S2C_Sprite_DoTestRes : GameMsgBase
    {
        public uint m_nRes;
        public byte m_nLeftCount;
        public ushort m_nPerfect;
        public int m_nScore;
        public ushort m_nCombo;
        public GameMsg_S2C_Sprite_DoTestRes()
            : base(GameMsgType.MSG_S2C_Sprite_DoTestRes)
        {
        }
		/// 解析消息体
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRes = DataIn.GetUInt();
            m_nLeftCount = DataIn.GetByte();
            m_nPerfect = DataIn.GetUShort();
            // The score is the only signed field here, so it is read with GetInt, not GetUInt.
            m_nScore = DataIn.GetInt();
            m_nCombo = DataIn.GetUShort();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Sprite_DoTestRes();
        }
    }
}
