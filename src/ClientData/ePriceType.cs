/*
 * Price durations numbered implicitly: SevenDay 0, ThirtyDay 1, Permanent 2.
 */
namespace ClientData
{
    public enum ePriceType
    {
        ePriceType_SevenDay = 0,  ///7天体验
        ePriceType_ThirtyDay  ,   ///30天体验
        ePriceType_Permanent,     ///永久体验
    }
}
