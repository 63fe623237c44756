/*
 * Server-to-client reply to a skill learn request: doDecode reads a uint response code, the uint
 * skill ID and a byte skill level, in that order, and CreateMsg returns a new empty instance.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

// 精灵学习响应
//[消息名称]MSG_S2C_LearnSpriteSkillRes
//[说明]精灵学习响应
//[参数]
//==========================变量声明==========================
//$:uint:响应码
//$:uint:精灵技能ID
//$:byte:精灵技能等级
//==========================变量声明==========================
//[备注]

namespace JallaRa
{
    public class GameMsg_S2C_LearnSpriteSkillRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nSkillID;
        public byte m_nSkillLevel;
        public GameMsg_S2C_LearnSpriteSkillRes()
            : base(GameMsgType.MSG_S2C_LearnSpriteSkillRes)
        {
        }
		/// 解析消息体
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nSkillID = DataIn.GetUInt();
            // The level is one byte, so it ranges from 0 to 255.
            m_nSkillLevel = DataIn.GetByte();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_LearnSpriteSkillRes();
        }
    }
}
