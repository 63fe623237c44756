/*
 * Change modes numbered 1 to 3, bounded by None 0 and Max 4.
 */
namespace ClientData
{
    public enum eChangeType
    {
        None = 0,
        CasualBattle = 1,
        IdolCompete = 2,
        Qualifying = 3,
        Max = 4
    }
}
