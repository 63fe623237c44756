/*
 * Bag sort orders: DefaultSort 0, then Rate 1 and Star 2.
 */
namespace ClientData
{
    public enum eBagGoodsSortType
    {
        DefaultSort = 0,
        Rate = 1,   // 稀有度排序
        Star = 2,   // 星星排序
    }
}
