/*
 * Server-to-client update of the player's sprite data: doDecode creates and decodes a SpriteRole,
 * then a SpriteGrowUp growth-item object, each reading its own fields from the shared buffer in
 * turn. CreateMsg returns a new empty instance.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

// 精灵信息更新
//[消息名称]MSG_S2C_UpdateSpriteRoleInfo
//[说明]精灵信息更新
//[参数]
//==========================变量声明==========================
//$:SpriteRole:精灵玩家对象
//$:SpriteGrowUp:精灵培养道具对象
//==========================变量声明==========================
//[备注]

namespace JallaRa
{
    public class GameMsg_S2C_UpdateSpriteRoleInfo : GameMsgBase
    {
        public SpriteRole m_rInfo;
        public SpriteGrowUp m_rGrowUp;
        public GameMsg_S2C_UpdateSpriteRoleInfo()
            : base(GameMsgType.MSG_S2C_UpdateSpriteRoleInfo)
        {
        }
		/// 解析消息体
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_rInfo = new SpriteRole();
            m_rInfo.doDecode(DataIn);
            // Read second, because its bytes follow the role's bytes on the wire.
            m_rGrowUp = new SpriteGrowUp();
            m_rGrowUp.doDecode(DataIn);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_UpdateSpriteRoleInfo();
        }
    }
}
