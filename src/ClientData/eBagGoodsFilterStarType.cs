/*
 * Each star count is one bit, Star1 = 1 up to Star10 = 512, so all ten OR-ed together give 1023
 * and Min 0 sets none.
 */
namespace ClientData
{
    public enum eBagGoodsFilterStarType
    {
        Min = 0,
        Star1 = 1 << 0,
        Star2 = 1 << 1,
        Star3 = 1 << 2,
        Star4 = 1 << 3,
        Star5 = 1 << 4,

        Star6 = 1 << 5,
        Star7 = 1 << 6,
        Star8 = 1 << 7,
        Star9 = 1 << 8,
        Star10 = 1 << 9,
    }
}
