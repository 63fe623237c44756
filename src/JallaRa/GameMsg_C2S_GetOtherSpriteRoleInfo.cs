/*
 * Client-to-server request for another player's sprite and team data; its body is the one uint
 * role ID naming that player, written by doEncode, which then returns true.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

// 获取其他玩家精灵和队伍信息
//[消息名称]MSG_C2S_GetOtherSpriteRoleInfo
//[说明]获取其他玩家精灵和队伍信息
//[参数]
//==========================变量声明==========================
//$:uint:角色ID
//==========================变量声明==========================
//[备注]

namespace JallaRa
{
    public class GameMsg_C2S_GetOtherSpriteRoleInfo : GameMsgBase
    {
        public uint m_nRoleID;
        public GameMsg_C2S_GetOtherSpriteRoleInfo()
            : base(GameMsgType.MSG_C2S_GetOtherSpriteRoleInfo)
        {
        }
		/// 填写消息体
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoleID);
            return true;
        }
    }
}
