namespace ClientData
{
    public enum eSpiritTotalSkillStyle
    {
        /// <summary>
        /// Explicit values 0 to 3.
        /// </summary>
        Battle = 0, //战斗类
        Carry = 1, //搬运类
        PossitiveEffect = 2, //正向效果
        FullSkill = 3, //全能类
    }
}
