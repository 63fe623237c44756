/*
 * Pet state that plays one of two clips and returns to Walk once that clip is no longer playing.
 */
using Modules.UI;
using UnityEngine;

namespace Room
{
    public class PetXiuXianState : PetFSMState
    {
        public static string AnimName = "xiuxian01";
        private HomePet _pet;

        public PetXiuXianState(PetFSMStateMachine parent, HomePet pet) : base(parent, pet, PetFSMStateType.XiuXian)
        {
            _pet = pet;
        }

        protected override void OnEnter()
        {
            // Random.Range with integers excludes 9, giving 0 to 8. Values 5 to 8 pick xiuxian02,
            // a 4 in 9 chance. The choice is stored in the static AnimName, so all instances share
            // it.
            if (Random.Range(0, 9) > 4)
            {
                AnimName = "xiuxian02";
            }
            else
            {
                AnimName = "xiuxian01";
            }
            Pet.Anim.CrossFade(AnimName);
        }

        protected override void OnExit()
        {
        }

        protected override void OnUpdate()
        {
        }

        public override PetFSMStateType CheckTransition()
        {
            if (!Pet.Anim.IsPlaying(AnimName))
            {
                return PetFSMStateType.Walk;
            }
            return StateType;
        }
    }
}
