namespace Dance
{
    /// <summary>
    /// Skill of the star-boss (星星团长) that a node suffers (config f_SkillEffect); None is no skill.
    /// </summary>
    public enum eBossSkillType
    {
        None = 0,
        KuShou = 1,
        XuRuo = 2,
        RuoShi = 3,
        KuangRe = 4,
        KuangBao = 5,
        Frenzy = 6,
        CuangBengField = 7,
    }
}
