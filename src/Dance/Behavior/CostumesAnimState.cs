/*
 * Plays a one-shot costume clip named by OnceAnimName and switches back to the idle state once the
 * clip's length has passed since entry.
 */
using UnityEngine;

namespace Dance.Behavior
{
    public class CostumesAnimState  : CharacterState
    {
        private AnimationState animState;
        private float fadeLength;
        private float endTime;
        public string OnceAnimName = string.Empty;

        public CostumesAnimState()
            : base(eCharState.CostumesAnim)
        {

        }

        public override void Enter()
        {
            base.Enter();
            animState = this.PlayerCtrl.CharacterAim[OnceAnimName];
            if (animState != null)
            {
                // endTime is measured from entry. For example, entering at Time.time 10 with a 2 s
                // clip and fadeLength 0 gives 12, when Update switches to idle. If the clip is not
                // found, animState stays null and Update never leaves this state.
                endTime = Time.time + animState.length - fadeLength;
            }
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
