/*
 * Server-to-client reply to a breakthrough request: doDecode reads a uint response code, the byte
 * type and the sprite ID string, then creates a SpriteRole that decodes its own fields from the
 * rest of the buffer. CreateMsg returns a new empty instance.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

// 精灵突破响应
//[消息名称]MSG_S2C_BreakRoleRes
//[说明]精灵突破响应
//[参数]
//==========================变量声明==========================
//$:uint:响应码
//$:byte:类型
//$:string:精灵玩家ID
//$:SpriteRole:精灵玩家对象
//==========================变量声明==========================
//[备注]

namespace JallaRa
{
    public class GameMsg_S2C_BreakRoleRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public byte m_nType;
        public string m_strSpriteID;
        public SpriteRole m_rInfo;
        public GameMsg_S2C_BreakRoleRes()
            : base(GameMsgType.MSG_S2C_BreakRoleRes)
        {
        }
		/// 解析消息体
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nType = DataIn.GetByte();
            m_strSpriteID = DataIn.GetPerfixString();
            // A new SpriteRole is made on every decode, so no earlier role data carries over.
            m_rInfo = new SpriteRole();
            m_rInfo.doDecode(DataIn);

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_BreakRoleRes();
        }
    }
}
