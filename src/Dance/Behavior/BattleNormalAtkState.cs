/*
 * Plays an attack clip from its start and fires attackOnceAct one time when playback passes
 * attackRatio of the clip. Enter prepares and crossfades the clip, and Update watches its
 * normalized time. Exit drops the pending action, so an attack cut short never triggers it.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Dance.Behavior
{
    public class BattleNormalAtkState : CharacterState
    {
        private AnimationState   animState;
        public string  animName ="";
        public Action attackOnceAct;
        /// <summary>
        /// Fraction of the clip, from 0 to 1, at which the hit action fires; e.g. 0.4 on a 1 s clip
        /// at speed 1 fires after 0.4 s.
        /// </summary>
        public float attackRatio;
        public BattleNormalAtkState() : base(eCharState.BattleNormalAtk)
        {
            
        }
        
        public bool ChangeSpeed(float speed)
        {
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
                animState.speed = animTime > 0 ? animState.length / animTime : 1;
                // Restarts from frame 0 so the ratio check counts from the beginning even if this
                // clip was already playing.
                animState.normalizedTime = 0;

                if (animSpeed > 0)
                {
                    // animSpeed multiplies the timed speed here instead of replacing it; e.g. a
                    // timed speed of 0.5 with animSpeed 2 gives 1.0.
                    animState.speed *= animSpeed;
                }
            });
        }

        public override void Update()
        {
            base.Update();

            if (this.animState != null && this.attackOnceAct != null && animState.normalizedTime >= attackRatio)
            {
                // The action is cleared right after its call so it fires only once per attack.
                this.attackOnceAct();
                this.attackOnceAct = null;
            }
        }
        public override void Exit()
        {
            base.Exit();
            this.attackOnceAct = null;
        }
    }
}
