namespace Dance
{
    /// <summary>
    /// The local player's result so far in a dance: None until judged; AP (all perfect) and AC (all combo) while kept up; Finish or Bad once broken. NULL is the same as None.
    /// </summary>
    public enum eDanceResult
    {
        None = 0,
        AP = 1,
        AC = 2,
        SSS = 3,
        Finish = 4,
        Bad = 5,
        NULL = None,
    }
}
