/*
 * Server-to-client reply holding another player's sprite data, read in four sections: a
 * SpriteRole, then three ushort-counted dictionaries holding teams by byte key, skills by string
 * key and sprites by string key. Each value object decodes itself from the shared buffer right
 * after its key, so each section's reads must finish before the next one starts. doDecode builds
 * new dictionaries every time, and CreateMsg returns a new empty instance.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

// 获取其他玩家精灵和队伍信息响应
//[消息名称]MSG_S2C_GetOtherSpriteRoleInfoRes
//[说明]获取其他玩家精灵和队伍信息响应
//[参数]
//==========================变量声明==========================
//$:SpriteRole:精灵玩家对象
//$:Dictionary:精灵队伍对象：SpriteTeam
//$:Dictionary:精灵技能对象：SpriteSkill
//$:Dictionary:精灵对象：SpriteBase
//==========================变量声明==========================
//[备注]

namespace JallaRa
{
    public class GameMsg_S2C_GetOtherSpriteRoleInfoRes : GameMsgBase
    {
        public SpriteRole m_rInfo;
        public Dictionary<byte, SpriteTeam> m_mapTeams;
        public Dictionary<string, SpriteSkill> m_mapSpriteSkill;
        public Dictionary<string, SpriteBase> m_mapSpriteBase;
        public GameMsg_S2C_GetOtherSpriteRoleInfoRes()
            : base(GameMsgType.MSG_S2C_GetOtherSpriteRoleInfoRes)
        {
        }
		/// 解析消息体
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_rInfo = new SpriteRole();
            m_rInfo.doDecode(DataIn);
            m_mapTeams = new Dictionary<byte, SpriteTeam>();
            // The same counter is reused for all three dictionary sections; each GetUShort
            // overwrites it with that section's entry count.
            ushort _mapTeamsCount = DataIn.GetUShort();
            for (int i = 0; i < _mapTeamsCount; ++i)
            {
                byte _mapTeamsKey = DataIn.GetByte();
                SpriteTeam _mapTeamsValue = new SpriteTeam();
                _mapTeamsValue.doDecode(DataIn);
                m_mapTeams[_mapTeamsKey] = _mapTeamsValue;
            }
            m_mapSpriteSkill = new Dictionary<string, SpriteSkill>();
            // Skill and sprite keys are strings read by GetPerfixString. A repeated key
            // overwrites, so keys a, b, a give two entries, and a holds the value read second.
            _mapTeamsCount = DataIn.GetUShort();
            for (int i = 0; i < _mapTeamsCount; ++i)
            {
                string _mapTeamsKey = DataIn.GetPerfixString();
                SpriteSkill _mapTeamsValue = new SpriteSkill();
                _mapTeamsValue.doDecode(DataIn);
                m_mapSpriteSkill[_mapTeamsKey] = _mapTeamsValue;
            }
            m_mapSpriteBase = new Dictionary<string, SpriteBase>();
            _mapTeamsCount = DataIn.GetUShort();
            for (int i = 0; i < _mapTeamsCount; ++i)
            {
                string _mapTeamsKey = DataIn.GetPerfixString();
                SpriteBase _mapTeamsValue = new SpriteBase();
                _mapTeamsValue.doDecode(DataIn);
                m_mapSpriteBase[_mapTeamsKey] = _mapTeamsValue;
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetOtherSpriteRoleInfoRes();
        }
    }
}
