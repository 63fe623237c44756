namespace Dance.MusicTool
{
    /// <summary>
    /// Drum side of a taiko note; notes pick one at random from 0..1.
    /// </summary>
    public enum eTaikoDirection
    {
        Left = 0,
        Right = 1,
    }
}
