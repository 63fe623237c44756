namespace Dance
{
    /// <summary>
    /// Load state of a dance-ball song's dance animations.
    /// </summary>
    public enum eDanceBallAnimLoadEnum
    {
        isLoading = 0,
        LoadComplete = 1,
    }
}
