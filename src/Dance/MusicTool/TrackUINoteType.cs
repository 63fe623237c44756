namespace Dance.MusicTool
{
    /// <summary>
    /// Kind of a track-mode note's UI object (its pool key).
    /// </summary>
    public enum TrackUINoteType
    {
        Single = 0,
        Long = 1,
        Slider = 2,
        Effect = 3,
    }
}
