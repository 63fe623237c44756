namespace ClientData
{
    /// <summary>
    /// Explicit values 0 to 2.
    /// </summary>
    public enum eLotteryTileType
    {
        Star = 0, // 星
        Moon = 1, // 月
        Sun = 2   // 日
    }
}
