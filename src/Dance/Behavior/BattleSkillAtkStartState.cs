/*
 * Plays the skill's start clip and calls finishOnceAct one time when it finishes. PrepareAnim
 * readies and crossfades the clip, scaled to animTime or to a positive animSpeed, and ChangeSpeed
 * retunes it once it exists. Update skips the clip's first frame before testing for the end. Exit
 * discards any action that has not fired.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Dance.Behavior
{
    public class BattleSkillAtkStartState : CharacterState
    {
        private AnimationState   animState;
        public string  animName ="";
        public Action finishOnceAct;

        private bool skipFirstFrame;
        public BattleSkillAtkStartState() : base(eCharState.BattleSkillAtkstart)
        {
            
        }
        
        public bool ChangeSpeed(float speed)
        {
            // Returns false until the PrepareAnim callback has set animState.
            if (animState == null) return false;
            animState.speed = speed;
            return true;
        }
        
        public override void Enter()
        {
            base.Enter();
            PlayerCtrl.PrepareAnim(animName, () =>
            {
                animState = this.PlayerCtrl.CharacterCrossAnim(animName);
                // e.g. a 1.2 s clip with animTime 0.6 plays at speed 2; a positive animSpeed
                // overrides that speed.
                animState.speed = animTime > 0 ? animState.length / animTime : 1;

                if (animSpeed > 0)
                {
                    animState.speed = animSpeed;
                }
                
                // The end test also accepts normalizedTime <= 0, so the first frame after the
                // crossfade is ignored.
                skipFirstFrame = true;
            });
        }

        public override void Update()
        {
            base.Update();

            if (this.animState != null)
            {
                if (skipFirstFrame)
                {
                    skipFirstFrame = false;
                    return;
                }
                
                // A normalized time of at least 1, or at most 0, counts as finished; the action is
                // then nulled so it runs only once.
                if (this.finishOnceAct != null && (animState.normalizedTime >= 1f||animState.normalizedTime <= 0f))
                {
                    if (finishOnceAct != null)
                    {
                        finishOnceAct();
                        finishOnceAct = null;
                    }
                }
            }
        }
        
        public override void Exit()
        {
            base.Exit();
            // Clears an action that has not fired so that a state left early never calls it.
            this.finishOnceAct = null;
        }
    }
}
