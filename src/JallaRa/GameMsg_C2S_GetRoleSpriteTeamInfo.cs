/*
 * Client-to-server request for the local player's sprite and team data; it has no fields, so
 * doEncode writes nothing and the message type set in the base constructor is all that identifies
 * it.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

// 获取玩家精灵和队伍信息
//[消息名称]MSG_C2S_GetRoleSpriteTeamInfo
//[说明]获取玩家精灵和队伍信息
//[参数]
//==========================变量声明==========================
//==========================变量声明==========================
//[备注]

namespace JallaRa
{
    public class GameMsg_C2S_GetRoleSpriteTeamInfo : GameMsgBase
    {
        public GameMsg_C2S_GetRoleSpriteTeamInfo()
            : base(GameMsgType.MSG_C2S_GetRoleSpriteTeamInfo)
        {
        }
		/// 填写消息体
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }
}
