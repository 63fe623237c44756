/*
 * Plays the clip named by animName once it is prepared, unless the state has already been left. It
 * returns to the idle state when the clip's length has passed since the clip started.
 */
using UnityEngine;

namespace Dance.Behavior
{
    public class FumoPetAnimState : CharacterState
    {
        AnimationState animState;
        float fadeLength;
        float endTime;
        public string animName = "";

        public FumoPetAnimState()
            : base(eCharState.FumoPet)
        {
        }

        public override void Enter()
        {
            base.Enter();
            PlayerCtrl.PrepareAnim(animName, () =>
            {

                if (IsEnter)
                {
                        animState = this.PlayerCtrl.CharacterCrossAnim(animName);
                        // endTime counts from when the clip starts rather than from entry, since
                        // preparation may finish later.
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
