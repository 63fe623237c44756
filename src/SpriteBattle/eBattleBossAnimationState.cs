namespace SpriteBattle
{
    //Boss 状态
    public enum eBattleBossAnimationState
    {
        /// <summary>
        /// The values are explicit, so reordering members does not change them.
        /// </summary>
        idle = 0,
        simpleAtk = 1,//A技能
        skillAtk = 2,//B技能
        freeze = 3,
        die = 4,
    }
}
