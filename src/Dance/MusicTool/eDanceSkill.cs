namespace Dance.MusicTool
{
    /// <summary>
    /// Dance-company skills that change a dance's scoring (keys of the role's skill list).
    /// </summary>
    public enum eDanceSkill
    {
        ScoreUp = 1,
        perfect = 2,
        Miss = 3,
        ActivityScoreUp = 4,
    }
}
