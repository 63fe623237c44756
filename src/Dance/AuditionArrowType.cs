namespace Dance
{
    /// <summary>
    /// Kind of an audition arrow group; used as an index 0..2 when hits are counted.
    /// </summary>
    public enum AuditionArrowType : byte
    {
        single = 0,
        doubleKey = 1,
        reverse = 2,
    }
}
