namespace Dance.MusicTool
{
    /// <summary>
    /// Kind of a drum (taiko) note.
    /// </summary>
    public enum eTaikoNoteType
    {
        Single = 0,
        Long,
        Slider,
    }
}
