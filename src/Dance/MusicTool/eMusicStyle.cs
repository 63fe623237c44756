namespace Dance.MusicTool
{
    /// <summary>
    /// Style of a song in its music data.
    /// </summary>
    public enum eMusicStyle
    {
        None = 0,
        Pop = 1,
        Rock = 2,
        Dance = 3,
        Ballad = 4,
    }
}
