namespace Dance.MusicTool
{
    /// <summary>
    /// How a dance-ball note is played.
    /// </summary>
    public enum eDanceNoteChannel
    {
        None = 0,
        Single,
        Long,
        Slide,
        DragSignle,
    }
}
