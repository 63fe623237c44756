/*
 * Plays the "xiuxian_02" clip once after a miss. When the clip's length has elapsed, it asks
 * AnimController to resume the dance animation.
 */
using UnityEngine;
using Dance.DanceAnim;

namespace Dance.Behavior
{
    public class DanceMissState : CharacterState
    {
        public Dance.DanceAnim.DanceAnimController AnimController;

        private float startTime;
        private float animLength;
        private bool missEnd;
        public DanceMissState()
            : base(eCharState.DanceMiss)
        {

        }

        public override void Enter()
        {
            base.Enter();
            PlayerCtrl.CharacterCrossAnim("xiuxian_02");
            startTime = Time.time;
            animLength = PlayerCtrl.CharacterAim["xiuxian_02"].length;
            missEnd = false;
        }

        public override void Update()
        {
            base.Update();
            if(!missEnd && Time.time - startTime >= animLength)
            {
                // missEnd keeps ReturnToDanceAnim from firing again on later frames while this
                // state is still the one being updated.
                missEnd = true;
                AnimController.ReturnToDanceAnim();
            }
        }
    }
}
