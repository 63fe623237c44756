/*
 * Server-to-client reply to a sprite lock request; its body is only a uint response code, read by
 * doDecode, and CreateMsg returns a new empty instance typed as GameMsgBase.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

// 精灵收藏响应
//[消息名称]MSG_S2C_LockSpriteRes
//[说明]精灵收藏响应
//[参数]
//==========================变量声明==========================
//$:uint:响应码
//==========================变量声明==========================
//[备注]

namespace JallaRa
{
    public class GameMsg_S2C_LockSpriteRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public GameMsg_S2C_LockSpriteRes()
            : base(GameMsgType.MSG_S2C_LockSpriteRes)
        {
        }
		/// 解析消息体
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_LockSpriteRes();
        }
    }
}
