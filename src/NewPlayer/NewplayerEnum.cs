/*
 * Declares the costume categories and the animation kinds that new-player costume changes pick
 * between.
 */
namespace NewPlayer
{
    public enum eCostumeType
    {
        Cloth = 0,      // 衣服
        Equip,          // 装备
        Vehicle         // 座驾
    }

    public enum eCostumesAnimType //每种类型换装对应不同的动作表情等
    {
        CostumeAnim_None = 0,
        CostumeAnim_Move,
        CostumeAnim_Idle,
        CostumeAnim_Enter,
        CostumeAnim_Rest,
        CostumeAnim_SpecialIdle,
    }
}
