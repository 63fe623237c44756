/*
 * Dance idle state: Enter switches the baby straight to its idle clip with a zero-length crossfade
 * and adds no per-frame work.
 */
using Baby.Behavior;

namespace Baby.Behavior
{
    /// <summary>
    /// 宝宝
    /// 跳舞状态：跳舞的idle动作
    /// </summary>
    public class BabyDanceIdleState : BabyState
    {
        public BabyDanceIdleState() : base(eBabyState.DanceIdle)
        {
        }

        public override void Enter()
        {
            base.Enter();
            BabyMode.AnimCrossFade(BabyMode.IdleAnimName, 0f);
        }
    }
}
