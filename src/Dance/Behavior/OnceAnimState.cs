/*
 * Lets the clip named OnceAnimName play through once and then returns to idle, timing the end from
 * Time.time at entry.
 */
using ClientData;
using UnityEngine;

namespace Dance.Behavior
{
    public class OnceAnimState : CharacterState
    { 
        private AnimationState animState = null; 

        private float fadeLength = 0f;

        private float endTime;

        public string OnceAnimName = string.Empty;


        public OnceAnimState() : base(eCharState.OnceAnim)
        {
             

        }
        public override void Enter()
        {
            base.Enter();
            animState =  PlayerCtrl.CharacterAim[OnceAnimName];
            if(animState != null)
            {
                // A 2 s clip entered at Time.time 10 ends at 12. A clip not found in CharacterAim
                // leaves animState null, and the state never ends by itself.
                endTime = Time.time + animState.length - fadeLength;
            }
        }
        public override void Update()
        {
            base.Update();
            if ( animState != null && Time.time >= endTime)
            {
                IdleState state = CharacterStateFactory.GetIdleState();
                PlayerCtrl.stateController.ChangeState(state);
            }
        }




    }
}
