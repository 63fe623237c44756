namespace Dance.MusicTool
{
    /// <summary>
    /// Piece of a dance-ball single long note: its start, its middle or its end.
    /// </summary>
    public enum eDanceBallLongSingleNoteType
    {
        Start = 0,
        Middle = 1,
        End = 2,
    }
}
