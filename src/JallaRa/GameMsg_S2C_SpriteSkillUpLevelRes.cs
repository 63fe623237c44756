/*
 * Server-to-client reply to a skill level-up: doDecode reads the uint response code, the uint
 * skill ID and the byte skill level, and CreateMsg returns a new empty instance as GameMsgBase.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

// 精灵技能升级响应
//[消息名称]MSG_S2C_SpriteSkillUpLevelRes
//[说明]精灵技能升级响应
//[参数]
//==========================变量声明==========================
//$:uint:响应码
//$:uint:精灵技能ID
//$:byte:精灵技能等级
//==========================变量声明==========================
//[备注]

namespace JallaRa
{
    public class GameMsg_S2C_SpriteSkillUpLevelRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nSkillID;
        public byte m_nSkillLevel;
        public GameMsg_S2C_SpriteSkillUpLevelRes()
            : base(GameMsgType.MSG_S2C_SpriteSkillUpLevelRes)
        {
        }
		/// 解析消息体
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nSkillID = DataIn.GetUInt();
            // The byte level is read last; reading the fields out of order would shift every value
            // after it.
            m_nSkillLevel = DataIn.GetByte();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SpriteSkillUpLevelRes();
        }
    }
}
