/*
 * Spirit skill kinds with explicit consecutive values from None 0 to Base 9, so the set has no
 * gaps.
 */
namespace ClientData
{
    public enum eSpiritSkillType
    {
        None = 0,
        Zoarium = 1, //组合技能
        SpiritMount = 2, //精灵坐骑技能
        Illusion = 3, //幻化技能
        /// <summary>
        /// 工作队伍替换形象技能
        /// </summary>
        Avatar = 4,
        Defend = 5,
        six = 6,
        Vitality = 7,
        Assist = 8,
        Base = 9,
    }
}
