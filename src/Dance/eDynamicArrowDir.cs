namespace Dance
{
    /// <summary>
    /// The four diagonal arrows of the dynamic mode, 1..4 (UI button i is value i+1; even buttons
    /// are the left ones). Up and Right name the first and last playable values, the range random
    /// arrows are drawn from.
    /// </summary>
    public enum eDynamicArrowDir : byte
    {
        None = 0,
        LeftUp = 1,
        RightUp = 2,
        LeftDown = 3,
        RightDown = 4,
        Up = LeftUp,
        Right = RightDown,
    }
}
