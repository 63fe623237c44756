/*
 * Plays the clip named by animName after PlayerCtrl.PrepareAnim readies it. The clip is timed to
 * last animTime, or set to a positive animSpeed. ChangeSpeed alters the running clip's speed and
 * reports false until that clip exists.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Dance.Behavior
{
    public class BattleFaildState : CharacterState
    {
        private AnimationState animState;
        public string animName ="";
        public BattleFaildState() : base(eCharState.BattleFaild)
        {

        }
        
        public bool ChangeSpeed(float speed)
        {
            // animState exists only after the PrepareAnim callback has run, so earlier calls
            // change nothing.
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
                // e.g. a 1.5 s clip with animTime 3 runs at speed 0.5; an animTime of 0 or less
                // keeps speed 1.
                animState.speed = animTime > 0 ? animState.length / animTime : 1;

                if (animSpeed > 0)
                {
                    animState.speed = animSpeed;
                }
            });
        }

        public override void Update()
        {
            base.Update();
        }
    }
}
