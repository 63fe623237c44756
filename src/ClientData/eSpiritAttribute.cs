namespace ClientData
{
    /// <summary>
    /// Explicit values 0 to 5; None means no attribute.
    /// </summary>
    public enum eSpiritAttribute
    {
        None = 0,  //无
        Forest= 1, //森林
        Water = 2, //水
        Devil = 3, //恶魔
        Phantom = 4, //幻影
        Air = 5, //空气
    }
}
