namespace ClientData
{
    /// <summary>
    /// 许愿池类型
    /// </summary>
    public enum eWishingWellType : byte
    {
        /// <summary>
        /// Byte-backed with values 0 and 1.
        /// </summary>
        Angel = 0, //天使许愿池
        Sprite = 1, //精灵许愿池
    }
}
