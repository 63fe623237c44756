/*
 * Server-to-client reply to a destiny roll: doDecode reads a uint result code, a bool saying
 * whether the roll gave an angel, and a byte of picks left, in that order. CreateMsg returns a new
 * empty instance.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

// 天命选物随机响应
//[消息名称]MSG_S2C_Sprite_DestinyRandomRes
//[说明]天命选物随机响应
//[参数]
//==========================变量声明==========================
//$:uint:响应码
//$:bool:是否为天使
//$:byte:剩余选物次数
//==========================变量声明==========================
//[备注]

namespace JallaRa
{
    public class GameMsg_S2C_Sprite_DestinyRandomRes : GameMsgBase
    {
        public uint m_nRes;
        public bool m_bAngel;
        public byte m_nLeftCount;
        public GameMsg_S2C_Sprite_DestinyRandomRes()
            : base(GameMsgType.MSG_S2C_Sprite_DestinyRandomRes)
        {
        }
		/// 解析消息体
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRes = DataIn.GetUInt();
            m_bAngel = DataIn.GetBool();
            m_nLeftCount = DataIn.GetByte();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Sprite_DestinyRandomRes();
        }
    }
}
