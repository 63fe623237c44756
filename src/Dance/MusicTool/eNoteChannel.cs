namespace Dance.MusicTool
{
    /// <summary>
    /// How a bubble or GALSAVAN note is played.
    /// </summary>
    public enum eNoteChannel
    {
        Single = 0,
        Double,
        Long,
        Slide,
    }
}
