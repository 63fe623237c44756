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
            // The flag is only set when the animation already exists. The next Enter then returns
            // without loading the clip and clears the flag.
            skipFirstFrame = true;
            return true;
        }
        
        public override void Enter()
        {
            base.Enter();
            
            if (skipFirstFrame)
            {
                skipFirstFrame = false;
                return;
            }
            
            PlayerCtrl.PrepareAnim(animName, () =>
            {
                animState = this.PlayerCtrl.CharacterCrossAnim(animName);
                animState.speed = animTime > 0 ? animState.length / animTime : 1;
                if (animSpeed > 0)
                {
                    animState.speed = animSpeed;
                }

                // Starts from the first frame. The finish check below treats 0 as done and has no
                // first-frame skip.
                animState.normalizedTime = 0;
            });
        }

        public override void Update()
        {
            base.Update();

            // Done means reaching 1 or sitting at 0 or below. animFinish is cleared so it runs
            // only once.
            if (this.animState != null && this.animFinish != null && (animState.normalizedTime >= 1f || animState.normalizedTime <= 0f))
            {
                this.animFinish();
                this.animFinish = null;
            }
        }
    }
}
