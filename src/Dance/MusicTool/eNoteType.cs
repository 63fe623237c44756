namespace Dance.MusicTool
{
    /// <summary>
    /// Kind of a note or of a round in the map data.
    /// </summary>
    public enum eNoteType
    {
        Normal = 0,
        Critical,
        Showtime,
        Rest,
    }
}
