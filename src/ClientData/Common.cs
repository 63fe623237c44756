/*
 * Enums for a sprite team mode's room setting, room state, player state and skill target, plus
 * gene ids and a second-level gene type.
 */
namespace ClientData
{
    public enum ESpriteTeamSetting
    {
        ESpriteTeamSetting_None = 0,
        ESpriteTeamSetting_Create = 1,
        ESpriteTeamSetting_Setting = 2,
        /// <summary>
        /// ESpriteTeamSetting_Max = 3 is one past Setting, so real settings are 0 to 2, and Max can
        /// bound a loop or size an array.
        /// </summary>
        ESpriteTeamSetting_Max = 3,
    }

    public enum ESpriteTeamState
    {
        ESpriteTeamState_Init = 0,
        ESpriteTeamState_ToStart = 1, // 房间处于即将开始的阶段
        ESpriteTeamState_Gameing = 2, // 房间处于游戏进行阶段
        ESpriteTeamState_Reconnection = 3, // 房间处于断线重连阶段
        ESpriteTeamState_Reward = 4, // 房间处于奖励处理阶段
        ESpriteTeamState_Max = 5,
    }
    

    public enum ESpritePlayerState
    {
        ESpritePlayerState_Init = 0, // 玩家状态初始
        ESpritePlayerState_Ready = 1, //玩家准备
        ESpritePlayerState_Preparing = 2, //进入房间前(短暂)
        ESpritePlayerState_WaitStart = 3, // 准备开始，播放倒计时动画
        ESpritePlayerState_Gaming = 4, // 进入引导阶段
        ESpritePlayerState_Die = 5, // 玩家死亡
        ESpritePlayerState_Drop = 6, // 玩家离开
        ESpritePlayerState_End = 7, // 结算完成
        /// <summary>
        /// ESpriteTeamPlayerState_Max equals the number of real player states, which run 0 to 7
        /// with no gaps.
        /// </summary>
        ESpritePlayerState_Max = 8,
    }

    public enum ESpriteSkillActObject
    {
        ESpriteSkillActObject_Sprite = 0, // 技能作用于精灵消消乐界面
        ESpriteSkillActObject_Role = 1, //技能作用于角色
    }

    public enum EGeneID
	{
        /// <summary>
        /// None is 0, so a zeroed or default EGeneID names no gene; real gene ids start at 1.
        /// </summary>
        None = 0,
        CoupleAction = 1, //情侣动作
        DanceGroupBuildItem = 2, //舞团建造
        Title = 3, //称号
        AddBeautify = 4, //魅力值
        SpiritId = 5, //精灵ID
    }

    public enum EGene_2rdType
	{
        /// <summary>
        /// None is -1 so that 0 stays a real type; a zeroed or default value reads as
        /// DanceGroup_City, not None.
        /// </summary>
        None = -1,
        DanceGroup_City = 0, //舞团打卡检测全景
        DanceGroup_GodTree = 1, //舞团神树
        DanceGroup_HotSpiring = 2, //舞团温泉
    }
}
