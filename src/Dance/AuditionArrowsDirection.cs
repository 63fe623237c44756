namespace Dance
{
    /// <summary>
    /// Direction of one audition arrow; arrows are drawn at random from 1..4.
    /// </summary>
    public enum AuditionArrowsDirection : byte
    {
        None = 0,
        Up = 1,
        Down = 2,
        Left = 3,
        Right = 4,
    }
}
