namespace ClientData
{
    /// <summary>
    /// The places of the dream island's last-period lucky-star list (the keys of
    /// GameMsg_S2C_DreamIsland_PreRankRes.m_mapLastLuckyStar, counted from 1 like the rank list).
    /// </summary>
    public enum DreamIsLand_Rank_Type : byte
    {
        DreamIsLand_Rank_Type_LuckPointFirst = 1,
    }
}
