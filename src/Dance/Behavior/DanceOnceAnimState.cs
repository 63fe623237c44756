/*
 * Plays the one-shot clip named by OnceAnimName and switches to the dance idle state once the
 * clip's length has passed since entry.
 */
using UnityEngine;

namespace Dance.Behavior
{
    public class DanceOnceAnimState : CharacterState
    {
        private AnimationState animState;
        public string OnceAnimName = string.Empty;
        private float fadeLength;
        private float endTime;

        public DanceOnceAnimState()
            : base(eCharState.DanceOnceAnim)
        {
        }

        public override void Enter()
        {
            base.Enter();
            animState = this.PlayerCtrl.CharacterAim[OnceAnimName];
            // If the clip is not found, animState is null and Update never leaves this state. With
            // fadeLength at 0, the switch comes exactly one clip length after entry.
            if (animState != null)
            {
                endTime = Time.time + animState.length - fadeLength;
            }
        }

        public override void Update()
        {
            base.Update();
            if (animState != null &&  Time.time >= endTime)
            {
                var state = CharacterStateFactory.GetDanceIdleState();
                this.PlayerCtrl.stateController.ChangeState(state);
            }
        }
    }
}
