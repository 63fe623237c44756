/*
 * Server-to-client reply to a team selection: doDecode reads a uint response code and a ushort
 * count, then for each entry a byte team key and a SpriteTeam that decodes itself. CreateMsg
 * returns a new empty instance as GameMsgBase.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

// 当前使用的队伍响应
//[消息名称]MSG_S2C_ChoiceSpriteTeamRes
//[说明]当前使用的队伍响应
//[参数]
//==========================变量声明==========================
//$:uint:响应码
//$:Dictionary:精灵队伍对象：SpriteTeam
//==========================变量声明==========================
//[备注]

namespace JallaRa
{
    public class GameMsg_S2C_ChoiceSpriteTeamRes : GameMsgBase
    {
        public uint m_nMsgCode;
        /// <summary>
        /// Created together with the object and never cleared in doDecode, so decoding twice into
        /// one instance keeps the teams from the first decode.
        /// </summary>
        public Dictionary<byte, SpriteTeam> m_mapTeams = new Dictionary<byte, SpriteTeam>();
        public GameMsg_S2C_ChoiceSpriteTeamRes()
            : base(GameMsgType.MSG_S2C_ChoiceSpriteTeamRes)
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
                // A repeated team key overwrites instead of throwing: keys 1, 2, 1 leave two
                // entries, with the second team 1 replacing the first.
                m_mapTeams[_mapTeamsKey] = _mapTeamsValue;
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ChoiceSpriteTeamRes();
        }
    }
}
