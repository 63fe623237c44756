/*
 * Decodes one dance-area team from the network buffer. The team's own fields come first, followed
 * by a ushort count and that many player entries. Each entry is a role ID key followed by a
 * DancePartyDancePlayer record that reads itself. Both decoders read fields strictly in wire
 * order.
 */
using System.Collections.Generic;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 舞动派对角色数据
    /// </summary>
    public class DancePartyDancePlayer
    {
        public uint m_nRoleID;
        public bool m_bNpc; //是否NPC
        public bool m_bLeader; //是否队长

        /// <summary>
        /// doDecode never sets this field, so it keeps its default of false until something assigns
        /// it.
        /// </summary>
        public bool isLeftAnim;

        public void doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            m_bNpc = DataIn.GetBool();
            m_bLeader = DataIn.GetBool();
        }
    }

    public class DancePartyDanceTeam
    {
        public uint m_nMusicID; //选择歌曲ID
        public byte m_nLevel; //选择歌曲难度
        public byte m_nPos; //位置
        public uint m_nStartTime; //舞动变速时间--如果非游戏中
        public byte m_nOfflineSex;

        public Dictionary<uint, DancePartyDancePlayer> m_mapPlayer;

        public void doDecode(NetReadBuffer DataIn)
        {
            m_nMusicID = DataIn.GetUInt();
            m_nLevel = DataIn.GetByte();
            m_nPos = DataIn.GetByte();
            m_nStartTime = DataIn.GetUInt();
            m_nOfflineSex = DataIn.GetByte();
            ushort nCount = DataIn.GetUShort();
            m_mapPlayer = new Dictionary<uint, DancePartyDancePlayer>();
            for (ushort i = 0; i < nCount; i++)
            {
                // The key is read before the player record, and the record then reads its own role
                // ID, so each entry carries the ID twice. A repeated key makes Dictionary.Add
                // throw.
                uint nRoleID = DataIn.GetUInt();
                DancePartyDancePlayer item = new DancePartyDancePlayer();
                item.doDecode(DataIn);
                m_mapPlayer.Add(nRoleID, item);
            }
        }
    }
}
