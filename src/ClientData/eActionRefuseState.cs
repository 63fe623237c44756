/*
 * Refusal states whose explicit codes run consecutively from 5050001 for PartyFlying to 5050008
 * for SceneFlighting, with none = 0 lying outside that range.
 */
namespace ClientData
{
    public enum eActionRefuseState
    {
        none = 0,

        PartyFlying = 5050001,    // 宴会组队飞行中

        Fishing = 5050002,            // 钓鱼中

        Planting = 5050003,          // 种植中

        CourtyardPreviewing = 5050004, // 庭院预览(模板)中

        CourtyardEditor = 5050005,         // 庭院编辑中

        PartySlide = 5050006,       // 宴会组队滑滑梯中

        HawaiiSkydiving = 5050007, // 夏威夷跳伞中

        SceneFlighting = 5050008,   // 场景飞行中
    }
}
