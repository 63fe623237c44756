/*
 * Client-to-server message that turns the sprite star skill on or off; m_nUsingStarSkill is sent
 * as a raw byte, and doEncode does no range check, so any value from 0 to 255 is sent.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

// 使用精灵星级技能
//[消息名称]MSG_C2S_Sprite_UseStarSkill
//[说明]使用精灵星级技能
//[参数]
//==========================变量声明==========================
//$:byte:当前是否使用
//==========================变量声明==========================
//[备注]

namespace JallaRa
{
    public class GameMsg_C2S_Sprite_UseStarSkill : GameMsgBase
    {
        public byte m_nUsingStarSkill;
        public GameMsg_C2S_Sprite_UseStarSkill()
            : base(GameMsgType.MSG_C2S_Sprite_UseStarSkill)
        {
        }
		/// 填写消息体
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nUsingStarSkill);
            return true;
        }
    }
}
