/*
 * Plays AnimName once and then leaves. If the state before this one was idle, it returns to idle;
 * otherwise it resumes following the owner.
 */
using Common;
using NewPlayer;
using UnityEngine;
using UnityEngine.AI;

namespace Dance.Behavior
{
    public class SpiritOnceAnimState : SpiritState
    {
        public string AnimName = "";
        float fadeLength = 0.02f;

        AnimationState animState;

        public SpiritOnceAnimState() : base(eSpiritState.SpiritOnceAnim)
        {
        }

        public override void Enter()
        {
            base.Enter();
            SpiritAnim.CrossFade(AnimName);
            // Update checks for the clip's end only when this lookup finds a clip.
            animState = SpiritAnim[AnimName];
        }

        public override void Update()
        {
            base.Update();
            if(animState != null)
            {
                // The clip counts as finished once it is within fadeLength of its end, for example
                // past 0.98 s for a 1 s clip, or once it has stopped with time at 0.
                if(animState.time > animState.length - fadeLength || (animState.time == 0 && !SpiritAnim.IsPlaying(AnimName)))
                {
                    if(Spirit.spiritStateCtrl.LastState.State == eSpiritState.SpiritIdle)
                    {
                        var idleState = SpiritStateFactory.GetIdleState();
                        Spirit.spiritStateCtrl.ChangeState(idleState);
                    }
                    else
                    {
                        Spirit.FollowCharacter();
                    }

                }

            }
        }

        public override void Exit()
        {
            base.Exit();
        }


    }
}
