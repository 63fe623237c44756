namespace ClientData
{
    /// <summary>
    /// Explicit values 0 to 4.
    /// </summary>
    public enum eSpiritSkillStyle
    {
        None = 0, //无
        Heal = 1, //治疗 治疗方向
        Damage = 2, //伤害 攻击方向
        Support = 3, //辅助 辅助
        Combine = 4, //合并 综合
    }

}
