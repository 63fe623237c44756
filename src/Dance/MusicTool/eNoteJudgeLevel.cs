namespace Dance.MusicTool
{
    /// <summary>
    /// Grade of one hit, worst to best. The values are ordered: code compares them as ints,
    /// indexes tables by them and reads them from the server (Miss 0 ... Perfect 4).
    /// </summary>
    public enum eNoteJudgeLevel
    {
        Miss = 0,
        Bad = 1,
        Cool = 2,
        Great = 3,
        Perfect = 4,
    }
}
