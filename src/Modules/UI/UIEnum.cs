/*
 * Declares the value sets the UI code uses to choose bless effects, chat panel directions, reward
 * previews, war panel tabs, mini games, guide audio, NPC icons, pearls and pray nodes; it holds no
 * logic or shared state.
 */
namespace Modules.UI
{
    //采集光效
    public enum eBlessEffectType
    {
        /// <summary>
        /// None is 0 and Max is 8, one past BlessingBag at 7, so Max can bound a loop over the real
        /// effects.
        /// </summary>
        None,
        BlessEffect_Gold,   //金币
        BlessEffect_Exp,           //经验
        BlessEffect_Base,          //舞团展示场景
        BlessEffect_GodTree,       //采集圣树
        BlessEffect_HotSpring,     //清泉
        BlessEffect_DanceGroupIcon,//队徽
        BlessEffect_BlessingBag,   //祝福袋
        Max
    }

    //聊天_拓展面板方向
    public enum eChatExtendPanel
    {
        None,
        Left,
        Right,
        Up,
        Bottom,
    }
    //通用奖励面板
    public enum eCommonRewardPreview
    {
        None,
        DanceGroup,//舞团
    }

    //对战面板
    public enum eDanceCompanyWarTag
    {
        main,
        reward,
        task,
        rank,
    }
    //梦幻岛游戏
    public enum eDreamIslandGames
    {
        /// <summary>
        /// The explicit values 101 and 102 keep these ids fixed even if members are reordered.
        /// </summary>
        LinkGame = 101,//连连看
        BitGame = 102,//拼镶嵌
    }
    //邀请/进行中的游戏
    public enum eGamesType
    {
        /// <summary>
        /// Each game has an inviting value followed by its playing value: 0 and 1 for Conheart, 2
        /// and 3 for Shark.
        /// </summary>
        ConheartInviting,
        ConheartPlaying,
        SharkInviting,
        SharkPlaying,
    }
    //老玩家引导泡泡音频
    public enum eGuideBubbleAudio
    {
        none,
        /// <summary>
        /// guideaudio_7 has the value 1, so a member's value does not match the number in its name.
        /// </summary>
        guideaudio_7,
        guideaudio_8,
        guideaudio_9,
        guideaudio_10,
    }

    public enum eNPCTopIconState
    {
        none,
        Exclamationmark,
        Questionmark,
    }
    //珍珠类型
    public enum ePearlType
    {
        None,
        Black,//黑珍珠（初音）
        White,//白珍珠（九轴）
        Yellow,//黄珍珠（虚拟）
    }
    //心愿祈福节点类型
    public enum ePrayNodeType
    {
        OnlyWords,
        WithSprit,
    }
    //心愿祈愿奖励类型
    public enum ePrayRewardType
    {
        None,
        Flower,//鲜花
        Question,//谜题
        Ordinary,//刷奖励
    }
}
