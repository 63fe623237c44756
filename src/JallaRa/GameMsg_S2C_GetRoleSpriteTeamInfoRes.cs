/*
 * Server-to-client reply with the local player's sprite data: a SpriteRole, then a ushort-counted
 * dictionary of SpriteTeam by byte key and one of SpriteSkill by string key, with each value
 * decoding itself straight after its key. doDecode makes new objects every time, so no state
 * carries over, and CreateMsg returns a new empty instance.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

// 获取玩家精灵和队伍信息响应
//[消息名称]MSG_S2C_GetRoleSpriteTeamInfoRes
//[说明]获取玩家精灵和队伍信息响应
//[参数]
//==========================变量声明==========================
//$:SpriteRole:精灵玩家对象
//$:Dictionary:精灵队伍对象：SpriteTeam
//$:Dictionary:精灵技能对象：SpriteSkill
//==========================变量声明==========================
//[备注]

namespace JallaRa
{
    public class GameMsg_S2C_GetRoleSpriteTeamInfoRes : GameMsgBase
    {
        public SpriteRole m_rInfo;
        public Dictionary<byte, SpriteTeam> m_mapTeams;
        public Dictionary<string, SpriteSkill> m_mapSpriteSkill;
        public GameMsg_S2C_GetRoleSpriteTeamInfoRes()
            : base(GameMsgType.MSG_S2C_GetRoleSpriteTeamInfoRes)
        {
        }
		/// 解析消息体
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The role is read first because it comes before the counts on the wire.
            m_rInfo = new SpriteRole();
            m_rInfo.doDecode(DataIn);
            m_mapTeams = new Dictionary<byte, SpriteTeam>();
            // The counter is read again for the skill section below; within each section a
            // duplicate key overwrites, so the last value read for that key is kept.
            ushort _mapTeamsCount = DataIn.GetUShort();
            for (int i = 0; i < _mapTeamsCount; ++i)
            {
                byte _mapTeamsKey = DataIn.GetByte();
                SpriteTeam _mapTeamsValue = new SpriteTeam();
                _mapTeamsValue.doDecode(DataIn);
                m_mapTeams[_mapTeamsKey] = _mapTeamsValue;
            }
            m_mapSpriteSkill = new Dictionary<string, SpriteSkill>();
            _mapTeamsCount = DataIn.GetUShort();
            for (int i = 0; i < _mapTeamsCount; ++i)
            {
                string _mapTeamsKey = DataIn.GetPerfixString();
                SpriteSkill _mapTeamsValue = new SpriteSkill();
                _mapTeamsValue.doDecode(DataIn);
                m_mapSpriteSkill[_mapTeamsKey] = _mapTeamsValue;
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetRoleSpriteTeamInfoRes();
        }
    }
}
