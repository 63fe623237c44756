namespace ClientData
{
    /// <summary>
    /// Starts at 1, so a default (zero) value matches no state.
    /// </summary>
    public enum eSpiritState
    {
        Rest = 1,       //休息中
        Leading = 2,    //首发
        Unowned = 3,    //未拥有
    }
}
