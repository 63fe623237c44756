/*
 * Ends a fishing round. Once m_animName is prepared and the state is still entered, the rod plays
 * "shengli" when isSuc is set and "shibai" otherwise, alongside the character clip. Update returns
 * to the idle state 0.4 s before the character clip ends.
 */
using UnityEngine;

namespace Dance.Behavior
{
    public class FishingCompleteAnimState : CharacterState  
    {
        AnimationState animState;
        float fadeLength = 0.4f;
        float endTime;
        public Animation m_FishingRodAnim;
        public bool isSuc;
        public string m_animName = "";
        public FishingCompleteAnimState()
            : base(eCharState.FishingComplete)
        {
        }

        public override void Enter()
        {
            base.Enter();
            PlayerCtrl.PrepareAnim(m_animName, () =>
            {

                // IsEnter skips playback if the state was left before preparation finished.
                if (IsEnter)
                {
                    if (isSuc)
                    {
                        m_FishingRodAnim.CrossFade("shengli");
                    }
                    else
                    {
                        m_FishingRodAnim.CrossFade("shibai");
                    }
                    animState = this.PlayerCtrl.CharacterCrossAnim(m_animName);
                    endTime = Time.time + animState.length - fadeLength;
                }
            });
        }

        public override void Update()
        {
            base.Update();
            if (animState != null && Time.time >= endTime)
            {
                var state = CharacterStateFactory.GetIdleState();
                this.PlayerCtrl.stateController.ChangeState(state);
            }
        }
    }
}
