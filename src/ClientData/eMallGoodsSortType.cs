namespace ClientData
{
    /// <summary>
    /// Explicit values 0 to 9. Add new sorts at the end so saved or sent values keep their meaning.
    /// </summary>
    public enum eMallGoodsSortType
    {
        DefaultSort = 0,    // 默认排序
        DiscountFirst = 1,  // 折扣排序
        GemFirst = 2,       // 钻石优先
        PtFirst = 3,        // PT优先
        GoldFirst = 4,        // 金币优先
        PriceHighToLow = 5, // 价格降序
        PriceLowToHigh = 6, // 价格升序
        ItemIsNew = 7, // 物品是否最新
        CoinType = 8, // 货币类型
        Populer = 9, // 流行度
    }
}
