/*
 * Client-to-server message that sends a team ID with the team's sprite entries. doEncode writes
 * the byte ID and a ushort count, then has each SpriteTeamBase encode itself in list order.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

// 队伍位置变动
//[消息名称]MSG_C2S_EditSpriteTeam
//[说明]队伍位置变动
//[参数]
//==========================变量声明==========================
//$:byte:队伍ID
//$:List:队伍精灵：SpriteTeamBase
//==========================变量声明==========================
//[备注]

namespace JallaRa
{
    public class GameMsg_C2S_EditSpriteTeam : GameMsgBase
    {
        public byte m_nTeamID;
        public List<SpriteTeamBase> m_listInfo;
        public GameMsg_C2S_EditSpriteTeam()
            : base(GameMsgType.MSG_C2S_EditSpriteTeam)
        {
        }
		/// 填写消息体
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nTeamID);
            // m_listInfo must be set before encoding. A count above 65535 wraps in the cast, so
            // 65536 becomes 0; the loop uses the wrapped value, so the prefix still matches the
            // entries written.
            ushort _listInfoCount = (ushort)m_listInfo.Count;
            DataOut.PutUShort(_listInfoCount);
            for (int i = 0; i < _listInfoCount; ++i)
            {
                m_listInfo[i].doEncode(DataOut);
            }
            return true;
        }
    }
}
