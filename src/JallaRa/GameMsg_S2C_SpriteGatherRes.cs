/*
 * Server-to-client reply to a gather request; doDecode reads one uint response code into
 * m_nMsgCode, and CreateMsg returns a new empty instance as GameMsgBase, ready to be decoded into.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

// 进行蒐集动物响应
//[消息名称]MSG_S2C_SpriteGatherRes
//[说明]进行蒐集动物响应
//[参数]
//==========================变量声明==========================
//$:uint:响应码
//==========================变量声明==========================
//[备注]

namespace JallaRa
{
    public class GameMsg_S2C_SpriteGatherRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public GameMsg_S2C_SpriteGatherRes()
            : base(GameMsgType.MSG_S2C_SpriteGatherRes)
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
            return new GameMsg_S2C_SpriteGatherRes();
        }
    }
}
