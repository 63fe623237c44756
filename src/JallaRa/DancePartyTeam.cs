/*
 * Decodes a practice-room team as a ushort member count followed by that many entries. Each entry
 * is a uint position key and a DancePartyTeamPlayer. A member record nests a BasePlayerInfo, then
 * a model byte, then a counted map from clothing ID to ItemDiscolor dye scheme, and finally the
 * state and leader fields, all read in that order.
 */
using System.Collections.Generic;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 舞动派对练习室队伍信息
    /// </summary>
    public class DancePartyTeam
    {
        public Dictionary<uint, DancePartyTeamPlayer> m_mapPlayer;

        public bool doDecode(NetReadBuffer DataIn)
        {
            m_mapPlayer = new Dictionary<uint, DancePartyTeamPlayer>();
            ushort nCount = DataIn.GetUShort();
            for (int i = 0; i < nCount; i++)
            {
                // Members are keyed by position, not by role ID, so a repeated position makes
                // Dictionary.Add throw.
                uint nPostion = DataIn.GetUInt();
                DancePartyTeamPlayer item = new DancePartyTeamPlayer();
                item.doDecode(DataIn);
                m_mapPlayer.Add(nPostion, item);
            }

            return true;
        }
    }

    /// <summary>
    /// 舞动派对练习室队伍角色信息
    /// </summary>
    public class DancePartyTeamPlayer
    {
        public BasePlayerInfo m_playerInfo;
        public byte m_nModelID; //模型ID
        public Dictionary<uint, ItemDiscolor> m_mapClothes; //分染染色方案
        public byte m_nState; //状态
        public bool m_bLeader; //是否队长

        public void doDecode(NetReadBuffer DataIn)
        {
            m_playerInfo = new BasePlayerInfo();
            m_playerInfo.doDecode(DataIn);
            m_nModelID = DataIn.GetByte();
            m_mapClothes = new Dictionary<uint, ItemDiscolor>();
            ushort nCount = DataIn.GetUShort();
            for (int i = 0; i < nCount; i++)
            {
                uint nClothesID = DataIn.GetUInt(); //时装ID
                ItemDiscolor itemDiscolor = new ItemDiscolor();
                itemDiscolor.doDecode(DataIn);
                m_mapClothes.Add(nClothesID, itemDiscolor);
            }
            // State and leader come after the variable-length clothes list, so that whole list
            // must be consumed first.
            m_nState = DataIn.GetByte();
            m_bLeader = DataIn.GetBool();
        }
    }
}
