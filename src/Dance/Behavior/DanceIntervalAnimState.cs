/*
 * Alternates between the "daiji" idle clip and a one-shot clip named by OnceAnimName. Each idle
 * phase lasts IntervalTime seconds; then the one-shot plays once and idle resumes. currState and
 * timePoint carry the current phase and its deadline between frames. For example, entering at 5 s
 * with IntervalTime 10 and a 3 s clip gives the one-shot at 15, idle again at 18 and the next
 * one-shot at 28.
 */
using UnityEngine;

namespace Dance.Behavior
{
    public class DanceIntervalAnimState : CharacterState
    {
        private enum IntervalPhase
        {
            None,
            Idle,
            Once,
        }
        public string OnceAnimName = string.Empty;
        public float IntervalTime = 10;
        private float elapseTime;
        private float timePoint;
        private AnimationState animState;
        private float fadeLength;
        private IntervalPhase currState;

        public DanceIntervalAnimState()
            : base(eCharState.DanceIntervalAnim)
        {
        }

        public override void Enter()
        {
            base.Enter();
            ChangeIdleState();
        }

        public override void Update()
        {
            base.Update();
            if(currState == IntervalPhase.Idle)
            {
                if(Time.time >= timePoint)
                {
                    ChangeOnceState();
                }
            }
            else if(currState == IntervalPhase.Once)
            {
                // animState stays null until the prepare callback runs, so the Once phase waits
                // here. Until the callback resets it, timePoint still holds the idle deadline that
                // has already passed.
                if (animState != null && Time.time >= timePoint)
                {
                    ChangeIdleState();
                }
            }
        }

        void ChangeOnceState()
        {
            currState = IntervalPhase.Once;
            this.PlayerCtrl.PrepareAnim(OnceAnimName,()=> 
            {
                if (this.PlayerCtrl.CharacterAim.IsPlaying(OnceAnimName))
                {
                    this.PlayerCtrl.CharacterAim[OnceAnimName].time = 0;
                }
                animState = this.PlayerCtrl.CharacterCrossAnim(OnceAnimName);
                         
                if (animState != null)
                {
                    timePoint = Time.time + animState.length - fadeLength;
                } 
           });
        }

        void ChangeIdleState()
        {
            currState = IntervalPhase.Idle;
            animState = null;
            this.PlayerCtrl.CharacterCrossAnim("daiji", 0.1f);
         
            timePoint = Time.time + IntervalTime;
        }

        public override void Exit()
        {
            base.Exit();
            // Setting the phase to None makes Update do nothing until Enter runs again.
            currState = IntervalPhase.None;
            animState = null;
        }
    }
}
