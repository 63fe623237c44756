/*
 * Pet idle state: entering cross-fades the idle clip, and CheckTransition stays Idle until the
 * base class reports ReachHoldTime, then switches to Walk. Exit and update do nothing.
 */
using Modules.UI;

namespace Room
{
    public class PetIdleState : PetFSMState
    {
        public static string AnimName = "idle";
        private HomePet _pet;

        public PetIdleState(PetFSMStateMachine parent, HomePet pet) : base(parent, pet, PetFSMStateType.Idle)
        {
            _pet = pet;
        }

        public override PetFSMStateType CheckTransition()
        {
            if (ReachHoldTime)
            {
                return PetFSMStateType.Walk;
            }
            return StateType;
        }

        protected override void OnEnter()
        {
            Pet.Anim.CrossFade(AnimName);
        }

        protected override void OnExit()
        {
            
        }

        protected override void OnUpdate()
        {
        }
    }
}
