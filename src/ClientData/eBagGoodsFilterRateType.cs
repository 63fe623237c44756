/*
 * Each rarity grade is one bit, SS 1 up to D 32, and Min 0 sets none.
 */
namespace ClientData
{
    public enum eBagGoodsFilterRateType
    {
        Min = 0,
        SS = 1 << 0,
        S = 1 << 1,
        A = 1 << 2,
        B = 1 << 3,
        C = 1 << 4,
        D = 1 << 5,
    }
}
