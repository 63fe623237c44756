namespace ClientData
{
    /// <summary>
    /// 获得技能种类
    /// </summary>
    public enum eSpiritTakeSkillType : byte
    {
        /// <summary>
        /// Byte-backed; the first two values match eSpiritGainSkillType.
        /// </summary>
        Gold = 0,            //金币获得
        Exp = 1,             //经验获得
        PowerPoint = 2,      //力量点奖励
        Gift = 3,            //礼物奖励
    }
}
