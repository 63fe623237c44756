/*
 * Base for pet interaction states. Entering takes the player off any vehicle or out of flight,
 * snaps the pet to the player's position and rotation, and starts the paired pet and player clips
 * that subclasses name. The state holds until the pet clip stops, then moves to Walk, and exiting
 * restores riding or flying.
 */
using Modules.UI;
using NewPlayer;
using UnityEngine;

namespace Room
{
    public abstract class PetInteractState : PetFSMState
    {
        private bool m_riding, m_flying;
        private HomePet _pet;
        private PetFSMStateType _type;
        protected abstract string PetAnimName { get; }
        protected abstract string PlayerAnimName { get; }

        private Player Self => Parent.ObjPlayer.player;

        public PetInteractState(PetFSMStateMachine parent, HomePet pet, PetFSMStateType type) : base(parent, pet, type)
        {
            _pet = pet;
            _type = type;
        }

        private void OffOldState()
        {
            // The flags are saved before changing state so OnOldState can restore exactly what was
            // active.
            m_riding = Self.IsRideVehicle;
            m_flying = Self.IsFly;
            if (m_riding)
            {
                Self.RideDownVehicle();
            }
            if (m_flying)
            {
                Self.Land();
            }
        }

        private void OnOldState()
        {
            if (m_riding)
            {
                Self.RideOnVehicle();
            }

            if (m_flying)
            {
                Self.Fly();
            }

        }

        protected override void OnEnter()
        {
            OffOldState();

            Pet.transform.position = Self.transform.position;
            Pet.transform.rotation = Self.transform.rotation;
            Pet.Anim.CrossFade(PetAnimName);
            Self.PlayPetInteractAnim(PlayerAnimName, _type);
        }

        protected override void OnUpdate()
        {
        }

        protected override void OnExit()
        {
            OnOldState();
        }

        public override PetFSMStateType CheckTransition()
        {
            // Any stop of the pet clip, including the interaction clip ending, ends the
            // interaction.
            if (!Pet.Anim.isPlaying)
            {
                return PetFSMStateType.Walk;
            }
            return StateType;
        }
    }
}
