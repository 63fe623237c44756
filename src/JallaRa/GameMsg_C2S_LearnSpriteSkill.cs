/*
 * Client-to-server message asking for a sprite to learn a skill: doEncode writes the uint group ID
 * and then the sprite ID string, and the receiving side must read them in that same order.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

// 精灵学习
//[消息名称]MSG_C2S_LearnSpriteSkill
//[说明]精灵学习
//[参数]
//==========================变量声明==========================
//$:uint:分组获得的ID
//$:string:精灵玩家ID
//==========================变量声明==========================
//[备注]

namespace JallaRa
{
    public class GameMsg_C2S_LearnSpriteSkill : GameMsgBase
    {
        public uint m_nGroupID;
        public string m_strSpriteID;
        public GameMsg_C2S_LearnSpriteSkill()
            : base(GameMsgType.MSG_C2S_LearnSpriteSkill)
        {
        }
		/// 填写消息体
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nGroupID);
            DataOut.PutString(m_strSpriteID);
            return true;
        }
    }
}
