namespace Dance
{
    /// <summary>
    /// Button pressed in the audition modes: the four arrows (same values as
    /// AuditionArrowsDirection, which they are cast to) and the beat key.
    /// </summary>
    public enum AuditionBeatType : byte
    {
        None = 0,
        Up = 1,
        Down = 2,
        Left = 3,
        Right = 4,
        Beat = 5,
        UP = Up,
    }
}
