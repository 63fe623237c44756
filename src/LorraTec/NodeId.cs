/*
 * Node identifiers; from Second onward, each value rises by 10000.
 */
namespace LorraTec
{
    #region NodeId
    public enum NodeId
    {
        None = 0,
        First = 1,
        Second = 10000,
        Third = 20000,
        Fourth = 30000,
        Five = 40000,
    }
    #endregion
}
