namespace ClientData
{
    /// <summary>
    /// Explicit values 1 to 10; None (0) means no attribute. Appending keeps existing numbers
    /// stable.
    /// </summary>
    public enum eBagGoodsAttributeType
    {
        None = 0,
        Elegant = 1,        // 典雅
        Fashion = 2,        // 潮流
        Comfortable = 3,    // 惬意
        Simple = 4,         // 简约
        Exquisite = 5,      // 精致
        Graceful = 6,       // 优雅
        Captivating = 7,    // 迷人
        Classic = 8,        // 经典
        Collectible = 9,    // 收藏
        Gorgeous = 10,      // 华美
    }
}
