/*
 * Spirit exchange kinds with explicit values: None 0, Total 1, Week 2.
 */
namespace ClientData
{
    public enum sSpiritExchangeType
    {
        SpriteExchangeType_None = 0,
        SpriteExchangeType_Total = 1,
        SpriteExchangeType_Week = 2,
    }
}
