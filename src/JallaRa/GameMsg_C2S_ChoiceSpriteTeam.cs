/*
 * Client-to-server message that picks which sprite team is in use; its body is the single team ID
 * byte, which doEncode writes before returning true.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

// 当前使用的队伍
//[消息名称]MSG_C2S_ChoiceSpriteTeam
//[说明]当前使用的队伍
//[参数]
//==========================变量声明==========================
//$:byte:队伍ID
//==========================变量声明==========================
//[备注]

namespace JallaRa
{
    public class GameMsg_C2S_ChoiceSpriteTeam : GameMsgBase
    {
        public byte m_nTeamID;
        public GameMsg_C2S_ChoiceSpriteTeam()
            : base(GameMsgType.MSG_C2S_ChoiceSpriteTeam)
        {
        }
		/// 填写消息体
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nTeamID);
            return true;
        }
    }
}
