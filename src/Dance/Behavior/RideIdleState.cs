/*
 * Runs a rider's idle on a vehicle. It picks a rider idle clip from the vehicle config and
 * passenger state, starts the vehicle's idle once the rider clip has loaded, and keeps the rider
 * clip's time equal to the vehicle's every frame. It also gives the IK base class a patch name, a
 * progress value from the vehicle clip, and whether IK is needed, which is only when
 * f_RidePosition is non-zero and the vehicle has a passenger.
 */
using ClientData;
using NewPlayer;
using UnityEngine;

namespace Dance.Behavior
{
    public class RideIdleState : IKActionCharacterState
    {
        public PlayerVehicle Vehicle;

        private AnimationState m_animState;

        private AnimationState mPlayerIdleState;

        private bool isPlayIdle = false;

        private string idle_anim = string.Empty;

        protected override string IKPathcName
        {
            // For ItemID 5 the patch name is "Ride_5", with a capital R unlike the clip names.
            get { return "Ride_" + Vehicle.ItemID.ToString(); }
        }

        protected override float NomalizedTime
        {
            get
            {
                if (m_animState != null)
                {
                    return m_animState.normalizedTime;
                }
                // Reports 0 until Update has obtained the vehicle idle clip.
                return 0f;
            }
        }


        public RideIdleState() : base(eCharState.RideIdle)
        {

        }


        public override void Enter()
        {
            base.Enter();
            idle_anim = getIdleAnim();

            PlayerCtrl.PrepareAnim(idle_anim, () =>
            {
                if (IsEnter)
                {
                    mPlayerIdleState = PlayerCtrl.CharacterCrossAnim(idle_anim);
                }
            });

        }

        public override void Update()
        {
            base.Update();

            if (!isPlayIdle && mPlayerIdleState != null)
            {
                // Called every frame until it returns a state, and only after the rider clip
                // exists, so both clips start together.
                m_animState = Vehicle.PlayIdleAnim();
                if (m_animState != null)
                {

                    isPlayIdle = true;

                    mPlayerIdleState.time = m_animState.time;
                }
            }
            else if (mPlayerIdleState != null && m_animState != null && mPlayerIdleState.time != m_animState.time)
            {
                mPlayerIdleState.time = m_animState.time;

            }

        }



        private string getIdleAnim()
        {

            string _pose = string.Empty;

            // Ride position 0 or a carried passenger gives "_daiji_01". Otherwise a boy gets
            // "_daiji_b" and any other sex gets "_daiji_g", e.g. "ride_5_daiji_g".
            if (Vehicle.EquipConfig.f_RidePosition == 0)
            {

                _pose = "ride_" + Vehicle.ItemID.ToString() + "_daiji_01";

            }
            else
            {
                if (Vehicle.HasPassenger)
                {
                    _pose = "ride_" + Vehicle.ItemID.ToString() + "_daiji_01";
                }
                else
                {
                    if (PlayerCtrl.PlayerSex == ClientData.Sex_Type.Boy)
                    {
                        _pose = "ride_" + Vehicle.ItemID.ToString() + "_daiji_b";
                    }
                    else
                    {
                        _pose = "ride_" + Vehicle.ItemID.ToString() + "_daiji_g";
                    }
                }
            }

            return _pose;
        }

        public override void Exit()
        {
            base.Exit();

            m_animState = null;

            mPlayerIdleState = null;

            // Clearing the flag makes Update start and align the vehicle idle again after the next
            // Enter.
            isPlayIdle = false;
        }


        protected override void EnterIK(IKActionPatch patch)
        {
            if (patch != null)
            {
                if (Vehicle.EquipConfig.f_RidePosition != 0 && Vehicle.HasPassenger)
                {
                    patch.Begin(true, PlayerCtrl.gameObject, Vehicle.passenger.gameObject);
                }
            }
        }

        protected override bool NeedIk
        {
            get
            {
                if (Vehicle.EquipConfig.f_RidePosition != 0 && Vehicle.HasPassenger)
                {
                    return true;
                }
                return false;
            }
        }

        protected override void EndIK()
        {
            CharacterState nextState = PlayerCtrl.stateController.NextState;
            // Skips ending IK when IK is still needed and the next state is another ride state, so
            // the passenger link carries over; leaving riding ends it.
            if (NeedIk && (nextState != null && (nextState.State == eCharState.RideIdle || nextState.State == eCharState.RideMove)))
            {
                return;
            }
            base.EndIK();
        }
    }
}
