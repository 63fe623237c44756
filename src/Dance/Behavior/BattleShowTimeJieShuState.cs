/*
 * Plays the clip named by animName from frame 0 and invokes animFinish once the clip ends. Speed
 * comes from animTime or a positive animSpeed. Update ignores the first frame after the reset,
 * because a normalized time of 0 also passes the end test.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Dance.Behavior
{
    public class BattleShowTimeJieShuState : CharacterState
    {
        private AnimationState   animState;
        public string  animName ="";
        public Action animFinish;
        private bool skipFirstFrame;
        
        public BattleShowTimeJieShuState() : base(eCharState.BattleShowTimeJieShu)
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
                if (animSpeed > 0)
                {
                    animState.speed = animSpeed;
                }

                // Restarting at 0 would satisfy the "<= 0" end check at once, hence
                // skipFirstFrame.
                animState.normalizedTime = 0;
                skipFirstFrame = true;
            });
        }

        public override void Update()
        {
            base.Update();
            if (skipFirstFrame)
            {
                skipFirstFrame = false;
                return;
            }

            // Ends on a normalized time of 1 or more, or 0 or less; animFinish is cleared after
            // its call so it fires once.
            if (this.animState != null && this.animFinish != null && (animState.normalizedTime >= 1f || animState.normalizedTime <= 0f))
            {
                this.animFinish();
                this.animFinish = null;
            }
        }
    }
}
