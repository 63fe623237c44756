namespace Dance.MusicTool
{
    /// <summary>
    /// Kind of a track-mode note: tapped on one or both sides, held on one or both sides, or slid.
    /// </summary>
    public enum eTrackChannelType
    {
        Single = 0,
        Both,
        LongSingle,
        LongBoth,
        Slider,
    }
}
