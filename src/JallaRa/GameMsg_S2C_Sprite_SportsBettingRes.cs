/*
 * Server-to-client reply to a sprite bet: doDecode reads a uint result code and a byte betting
 * multiple from 0 to 255, and CreateMsg returns a new empty instance typed as GameMsgBase.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

// 精灵竞猜的响应消息包
//[消息名称]MSG_S2C_Sprite_SportsBettingRes
//[说明]精灵竞猜的响应消息包
//[参数]
//==========================变量声明==========================
//$:uint:响应码
//$:byte:竞猜的倍数
//==========================变量声明==========================
//[备注]

namespace JallaRa
{
    public class GameMsg_S2C_Sprite_SportsBettingRes : GameMsgBase
    {
        public uint m_nRes;
        public byte m_nTimes;
        public GameMsg_S2C_Sprite_SportsBettingRes()
            : base(GameMsgType.MSG_S2c_Sprite_SportsBettingRes)
        {
        }
		/// 解析消息体
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRes = DataIn.GetUInt();
            m_nTimes = DataIn.GetByte();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Sprite_SportsBettingRes();
        }
    }
}
