/*
 * Server-to-client reply to a team edit, with the same layout as the team-selection reply: a uint
 * response code, a ushort entry count, then a byte key and a self-decoding SpriteTeam for each
 * entry. CreateMsg returns a new empty instance as GameMsgBase.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

// 队伍位置变动响应
//[消息名称]MSG_S2C_EditSpriteTeamRes
//[说明]队伍位置变动响应
//[参数]
//==========================变量声明==========================
//$:uint:响应码
//$:Dictionary:精灵队伍对象：SpriteTeam
//==========================变量声明==========================
//[备注]

namespace JallaRa
{
    public class GameMsg_S2C_EditSpriteTeamRes : GameMsgBase
    {
        public uint m_nMsgCode;
        /// <summary>
        /// Built once with the object; doDecode adds to it without clearing, so reusing an instance
        /// keeps earlier teams, and a repeated key replaces its earlier team.
        /// </summary>
        public Dictionary<byte, SpriteTeam> m_mapTeams = new Dictionary<byte, SpriteTeam>();
        public GameMsg_S2C_EditSpriteTeamRes()
            : base(GameMsgType.MSG_S2C_EditSpriteTeamRes)
        {
        }
		/// 解析消息体
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            ushort _mapTeamsCount = DataIn.GetUShort();
            for (int i = 0; i < _mapTeamsCount; ++i)
            {
                byte _mapTeamsKey = DataIn.GetByte();
                SpriteTeam _mapTeamsValue = new SpriteTeam();
                _mapTeamsValue.doDecode(DataIn);
                m_mapTeams[_mapTeamsKey] = _mapTeamsValue;
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_EditSpriteTeamRes();
        }
    }
}
