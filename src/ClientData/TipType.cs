/*
 * Tip categories as plain ints: None 0, MysticShop 1, LimitBuy 2.
 */
namespace ClientData
{
    public enum TipType
    {
        None = 0,           // 没有
        MysticShop = 1,     // 神秘商店
        LimitBuy = 2,       // 限时购买
    }
}
