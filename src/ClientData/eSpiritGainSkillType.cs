namespace ClientData
{
	
    /// <summary>
    /// 获得技能种类
    /// </summary>
    public enum eSpiritGainSkillType : byte
    {
        /// <summary>
        /// Byte-backed with values 0 and 1.
        /// </summary>
        Gold = 0,         //金币获得
        Exp = 1,          //经验获得
    }
}
