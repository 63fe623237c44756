namespace Dance.MusicTool
{
    /// <summary>
    /// Language of a song in its music data.
    /// </summary>
    public enum eMusicLanguage
    {
        None = 0,
        Chinese = 1,
        Japanese = 2,
        English = 3,
        Korean = 4,
    }
}
