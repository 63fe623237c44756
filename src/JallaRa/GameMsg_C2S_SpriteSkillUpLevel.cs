/*
 * Client-to-server request to raise a sprite skill's level; the body is the uint skill ID followed
 * by the sprite ID string, and this field order is the wire layout the server parses.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

// 精灵技能升级
//[消息名称]MSG_C2S_SpriteSkillUpLevel
//[说明]精灵技能升级
//[参数]
//==========================变量声明==========================
//$:uint:精灵技能ID
//$:string:精灵玩家ID
//==========================变量声明==========================
//[备注]

namespace JallaRa
{
    public class GameMsg_C2S_SpriteSkillUpLevel : GameMsgBase
    {
        public uint m_nSkillID;
        public string m_strSpriteID;
        public GameMsg_C2S_SpriteSkillUpLevel()
            : base(GameMsgType.MSG_C2S_SpriteSkillUpLevel)
        {
        }
		/// 填写消息体
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nSkillID);
            DataOut.PutString(m_strSpriteID);
            return true;
        }
    }
}
