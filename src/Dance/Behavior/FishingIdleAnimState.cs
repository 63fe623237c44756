/*
 * Loops the fishing idle clip by replacing itself. When animName has played to 0.4 s before its
 * end, Update asks the factory for a fresh fishing-idle state with the same clip and passes on the
 * rod's Animation. Entering that new state crossfades the rod to "idle" again.
 */
using UnityEngine;

namespace Dance.Behavior
{
    public class FishingIdleAnimState : CharacterState
    {
        AnimationState animState;
        float fadeLength = 0.4f;
        float endTime;
        public Animation m_FishingRodAnim;
        public string animName = "diaoyu_daiji";
        public FishingIdleAnimState()
            : base(eCharState.FishingIdle)
        {
        }

        public override void Enter()
        {
            base.Enter();
            PlayerCtrl.PrepareAnim(animName, () =>
            {

                if (IsEnter)
                {
                    m_FishingRodAnim.CrossFade("idle");
                    animState = this.PlayerCtrl.CharacterCrossAnim(animName);
                    endTime = Time.time + animState.length - fadeLength;
                }
            });
        }

        public override void Update()
        {
            base.Update();
            if (animState != null && Time.time >= endTime)
            {
                var state = CharacterStateFactory.GetFishingIdle(animName);
                // The rod reference has to be copied, because the new state's Enter calls
                // CrossFade on it.
                state.m_FishingRodAnim = m_FishingRodAnim;
                this.PlayerCtrl.stateController.ChangeState(state);
            }
        }
    }
}
