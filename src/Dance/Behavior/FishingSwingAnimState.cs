/*
 * Plays the cast. After animName is prepared, the rod crossfades to "shuaigan" together with the
 * character clip. When the clip's length has passed, Update switches to fishing idle with
 * "diaoyu_daiji".
 */
using UnityEngine;

namespace Dance.Behavior
{
    public class FishingSwingAnimState : CharacterState
    {
        AnimationState animState;
        float fadeLength;
        float endTime;
        public Animation m_FishingRodAnim;
        public string animName = "";

        public FishingSwingAnimState() :
            base(eCharState.FishingSwing)
        {
        }

        public override void Enter()
        {
            base.Enter();
            PlayerCtrl.PrepareAnim(animName, () =>
            {

                if (IsEnter)
                {
                    m_FishingRodAnim.CrossFade("shuaigan");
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
                var state = CharacterStateFactory.GetFishingIdle("diaoyu_daiji");
                // The new state needs the rod Animation, because its Enter crossfades it.
                state.m_FishingRodAnim = m_FishingRodAnim;
                this.PlayerCtrl.stateController.ChangeState(state);
            }
        }
    }
}
