namespace Dance
{
    /// <summary>
    /// Skill of a challenge-witch round. The first three match the arrow rows (row i gives value i);
    /// None is shown with no skill sprite.
    /// </summary>
    public enum eChallengeWitchAttType
    {
        Attack = 0,
        Defense = 1,
        Remedy = 2,
        None = 3,
    }
}
