/*
 * Alternates the baby between idle and one named clip during a dance. After IntervalTime seconds
 * of idle it plays OnceAnimName once, then returns to idle and restarts the wait. currState and
 * timePoint carry the phase and its deadline between Update calls; Enter starts in idle, and Exit
 * sets None so Update no longer acts.
 */
using UnityEngine;
using Common;

namespace Baby.Behavior
{
    /// <summary>
    /// 宝宝跳舞非固定间隔动画的状态
    /// </summary>
    public class BabyDanceIntervalAnimState : BabyState
    {
        /// <summary>
        /// 动画名称
        /// </summary>
        public string OnceAnimName = string.Empty;
        /// <summary>
        /// 播放间隔
        /// </summary>
        public float IntervalTime = 10f;

        private float elapseTime;
        /// <summary>
        /// Time.time deadline for the current phase: the end of the idle wait, or the once clip's
        /// length minus fadeLength.
        /// </summary>
        private float timePoint;
        private AnimationState animState;

        private float fadeLength;

        private IntervalPhase currState = IntervalPhase.None;
        public BabyDanceIntervalAnimState() : base(eBabyState.DanceIntervalAnim)
        {
        }

        public override void Enter() 
        {
            base.Enter();
            ChangeIdleState();
        }

        public override void Update() 
        {
            base.Update();
            if(currState == IntervalPhase.Idle)
            {
                if(Time.time >= timePoint)
                {
                    ChangeOnceState();
                }
            }
            else if(currState == IntervalPhase.Once)
            {
                // The once phase cannot time out until the prepare callback has set animState.
                if(animState != null && Time.time >= timePoint)
                {
                    ChangeIdleState();
                }
            }
        }

        private void ChangeOnceState()
        {
            currState = IntervalPhase.Once;
            BabyMode.PrepareAnim(OnceAnimName, () => {
                if(BabyMode.BabyAnim.IsPlaying(OnceAnimName))
                {
                    //在scale不等于1时，如果用cross方法,动画会宝宝第一帧会出现一点瞬间变大
                    BabyMode.BabyAnim[OnceAnimName].time = 0;
                }
                animState = BabyMode.AnimCrossFade(OnceAnimName, 0);
                if(animState != null)
                {
                    // Example: a 2 s clip started at Time.time 10 returns to idle at 12 minus
                    // fadeLength.
                    timePoint = Time.time + animState.length - fadeLength;
                }
            });
        }

        private void ChangeIdleState()
        {
            currState = IntervalPhase.Idle;
            animState = null;
            // Each return to idle restarts the full IntervalTime wait from now.
            BabyMode.AnimCrossFade(BabyMode.GetBabyIdleAnimName(), 0.1f);
            timePoint = Time.time + IntervalTime;
        }

        public override void Exit()
        {
            base.Exit();
            currState = IntervalPhase.None;
            animState = null;
        }

        private enum IntervalPhase
        {
            None,
            Idle,
            Once
        }
    }
}
