using UnityEngine;
namespace Baby.Behavior
{
    /// <summary>
    /// 婴儿状态
    /// </summary>
    public enum eBabyState
    {
        /// <summary>
        /// Value 2 is unused; OnceAnim is 3 and the later members continue from it, so BabyFollow
        /// is 4 and DanceIntervalAnim is 13.
        /// </summary>
        None = 0,
        Idle,               //待机状态
        OnceAnim = 3,         //动作状态
        BabyFollow,         //婴儿摄影师的婴儿
        CardBegin, //跳一曲开始 动画 请手环向上
        CardEnd, //跳一曲开始 动画 请动手环..
        CardIdle, //跳一曲待机动画
        CardMove, //跳一曲走动
        DanceAnim, //跳曲子动画
        DanceIdle, //跳曲子待机
        DanceMiss, //跳曲子摔倒
        BabyView, //婴儿摄影【跟随】
        DanceIntervalAnim, //带说话动作的跳曲待机
    }
}
