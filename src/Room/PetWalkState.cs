/*
 * Pet walk state: entering plays the walk clip and starts a random move whose completion callback
 * sets m_reached, after which CheckTransition moves to XiuXian. Update restarts the walk clip if
 * it stops before arrival, and exiting halts movement.
 */
using Modules.UI;

namespace Room
{
    public class PetWalkState : PetFSMState
    {
        public static string AnimName = "zoulu";
        private HomePet _pet;
        /// <summary>
        /// 走到目标点
        /// </summary>
        private bool m_reached;

        public PetWalkState(PetFSMStateMachine parent, HomePet pet) : base(parent, pet, PetFSMStateType.Walk)
        {
            _pet = pet;
        }

        protected override void OnEnter()
        {
            Pet.Anim.CrossFade(AnimName);
            // Reset on every entry so an earlier arrival cannot end this walk at once.
            m_reached = false;
            Pet.RandomMove(false, () => { m_reached = true; });
        }

        protected override void OnExit()
        {
            Pet.StopMove();
        }

        protected override void OnUpdate()
        {
            if (!Pet.Anim.isPlaying)
            {
                Pet.Anim.CrossFade(AnimName);
            }
        }

        public override PetFSMStateType CheckTransition()
        {
            if (m_reached)
            {
                return PetFSMStateType.XiuXian;
            }
            return StateType;
        }
    }
}
