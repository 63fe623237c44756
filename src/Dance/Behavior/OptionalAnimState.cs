/*
 * Plays OnceAnimName to its end and returns to idle, but leaves half a second early while a
 * special-idle costume animation is equipped.
 */
using ClientData;
using NewPlayer;
using UnityEngine;

namespace Dance.Behavior
{
    public class OptionalAnimState : CharacterState
    { 
        private AnimationState animState = null; 

        private float fadeLength = 0f;

        private float endTime;

        public string OnceAnimName = string.Empty;

        public OptionalAnimState() : base(eCharState.OptionalAnim)
        {
             
        }
        public override void Enter()
        {
            base.Enter();
            animState =  PlayerCtrl.CharacterAim[OnceAnimName];
            if( animState != null )
            {
                endTime = Time.time + animState.length - fadeLength;
            }
        }
        public override void Update()
        {
            base.Update();

            // There is no exit at all if the clip was not found.
            if (animState != null)
            {
                // Checked each frame, so equipping or removing the special idle mid-clip moves the
                // exit point.
                if (PlayerCtrl.IsUsingCostumesAnim(eCostumesAnimType.CostumeAnim_SpecialIdle))
                {
                    // A 3 s clip entered at 10 gives an endTime of 13; here idle starts at 12.5.
                    if (Time.time >= endTime - 0.5f)
                    {
                        IdleState state = CharacterStateFactory.GetIdleState();
                        PlayerCtrl.stateController.ChangeState(state);
                    }
                }
                else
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
}
