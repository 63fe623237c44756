/*
 * Plain data holders with public fields and no logic: a head-frame entry with its two config rows
 * and ownership fields, the currently dressed theme and backgrounds, a held gem count beside a
 * needed count, and one popularity-rank row.
 */
using UnityEngine;
using Common;
using JallaRa;
using Common.Messenger;
using JallaRa.Network.Utility;
using Modules.UI;

namespace ClientData
{
    /// <summary>
    /// 头像框数据类
    /// </summary>
    public class HeadFramData
    {
        public Item_t_Headframe m_HeadframeConfig;
        public Item_t_item m_ItemConfig;
        public uint m_Have;   
        public int m_type;
        public bool isDefault;
        public HeadFramData()
        { }
    }
    public class CurrDressedUp
    {
        public uint m_nTheme;
        public uint m_nBackground;
        public uint m_nBagBackground;//背包背景也用Background 0;
        public CurrDressedUp()
        { }
    }
    public class CurGemInfo
    {
        public uint hasGemCount;
        public uint needGemCount;
    }

    public class PopularityRankData
    {
        public OtherPlayerInfo _OtherPlayer;
        public uint _Ranking;
        public uint _PopularityValue;
        public uint _RoleID;
    }
}
