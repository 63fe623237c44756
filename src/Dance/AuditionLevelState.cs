namespace Dance
{
    /// <summary>
    /// Difficulty level of an audition arrow group (its arrow count); Wait is a pause with no arrows.
    /// </summary>
    public enum AuditionLevelState : byte
    {
        Wait = 0,
        Level1,
        Level2,
        Level3,
        Level4,
        Level5,
        Level6,
        Level7,
        Level8,
        Level9,
        Level10,
        Level11,
    }
}
