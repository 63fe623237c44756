namespace Dance.MusicTool
{
    /// <summary>
    /// Kind of a line in the map data.
    /// </summary>
    public enum eLineType
    {
        Normal = 0,
        Long = 1,
    }
}
