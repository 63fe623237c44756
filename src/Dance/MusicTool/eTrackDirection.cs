namespace Dance.MusicTool
{
    /// <summary>
    /// Side of a track-mode note or of a pressed track button.
    /// </summary>
    public enum eTrackDirection
    {
        None = 0,
        Left,
        Right,
        Up,
        Down,
    }
}
