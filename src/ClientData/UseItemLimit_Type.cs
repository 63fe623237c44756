namespace ClientData
{
    /// <summary>
    /// Level requirement kinds for using an item; None means no level check applies.
    /// </summary>
    public enum UseItemLimit_Type
    {
        None = 0,           // 无等级要求
        PlayerLevel = 1,    // 玩家等级
        TeamLevel = 2,      // 战队等级
        StylishLevel = 3,   // 时尚等级
    }
}
