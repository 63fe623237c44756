/*
 * Settlement grades: None 0, S 1 down to D 5, then Max 6.
 */
namespace ClientData
{
    public enum eSettlementLevel
    {
        None = 0,
        S,
        A,
        B,
        C,
        D,
        Max
    }
}
