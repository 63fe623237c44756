/*
 * Server-to-client message that syncs one sprite's skill after a breakthrough: doDecode reads the
 * sprite ID string through GetPerfixString, then the uint skill ID and the byte skill level.
 * CreateMsg returns a new empty instance.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

// 精灵突破同步
//[消息名称]MSG_S2C_SyncBreakSkill
//[说明]精灵突破同步
//[参数]
//==========================变量声明==========================
//$:string:精灵玩家ID
//$:uint:精灵技能ID
//$:byte:精灵技能等级
//==========================变量声明==========================
//[备注]

namespace JallaRa
{
    public class GameMsg_S2C_Sprite_SyncBreakSkill : GameMsgBase
    {
        public string m_strSpriteID;
        public uint m_nSkillID;
        public byte m_nSkillLevel;
        public GameMsg_S2C_Sprite_SyncBreakSkill()
            : base(GameMsgType.MSG_S2C_SyncBreakSkill)
        {
        }
		/// 解析消息体
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The string comes first here, unlike the skill replies, which start with a response
            // code.
            m_strSpriteID = DataIn.GetPerfixString();
            m_nSkillID = DataIn.GetUInt();
            m_nSkillLevel = DataIn.GetByte();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Sprite_SyncBreakSkill();
        }
    }
}
