/*
 * Plays the clip named by animName once PlayerCtrl.PrepareAnim has readied it. Playback is scaled
 * so the clip lasts animTime, or runs at animSpeed instead. ChangeSpeed adjusts the running clip
 * and has no effect until it has started.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Dance.Behavior
{
    public class BattleFaildIdleState : CharacterState
    {
        private AnimationState animState;
        public string animName ="";
        public BattleFaildIdleState() : base(eCharState.BattleFaildIdle)
        {

        }

        public bool ChangeSpeed(float speed)
        {
            // Returns false before the PrepareAnim callback has set animState.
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
                // A speed of length / animTime stretches the clip to animTime; e.g. a 2 s clip
                // with animTime 4 plays at 0.5. A positive animSpeed then replaces that value.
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
