/*
 * Plays the single animation named in animName and returns the character to idle when it ends. The
 * clip is prepared first and may load later, and the end time is set only once the crossfade
 * starts. Until then Update does nothing, because animState is still unset.
 */
using UnityEngine;

namespace Dance.Behavior
{
	public class WeishiPetAnimState : CharacterState
	{
        public string animName = "";
        private AnimationState animState;
        private float fadeLength;
        private float endTime;

        public WeishiPetAnimState() : base(eCharState.WeishiPet)
        {
        }

        public override void Enter()
        {
            base.Enter();
            PlayerCtrl.PrepareAnim(animName, delegate {
                if (IsEnter)
                {
                    animState = PlayerCtrl.CharacterCrossAnim(animName, 0.0f);
                    // The end time is the clip length from now, minus fadeLength.
                    endTime = Time.time + animState.length - fadeLength;
                }
			});
        }

        public override void Update()
        {
            base.Update();
            if (animState != null)
            {
                if (Time.time >= endTime)
                {
                    IdleState state = CharacterStateFactory.GetIdleState();
                    PlayerCtrl.stateController.ChangeState(state);
                }
            }
        }
    }
}
