namespace ClientData
{
    /// <summary>
    /// Starts at 1, so a default (zero) value matches no level.
    /// </summary>
    public enum eSpiritStarLevel
    {
        Level1 = 1, //1级
        Level2 = 2, //2级
        Level3 = 3, //3级
    }
}
