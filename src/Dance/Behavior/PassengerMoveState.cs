/*
 * Carries a passenger on a moving vehicle. It plays the passenger move or idle clip starting at
 * the vehicle's move-clip time, turns off the NavMeshAgent, and copies OwnerTrans's position and
 * rotation onto the character each LateUpdate. Exit does a final copy and then drops Vehicle and
 * OwnerTrans, so both must be assigned again before the next Enter.
 */
using ClientData;
using NewPlayer;
using UnityEngine;
using UnityEngine.AI;

namespace Dance.Behavior
{
    public class PassengerMoveState : CharacterState
    {
        public PlayerVehicle Vehicle;

        public Transform OwnerTrans;

        public Vector3 DestPosition = Vector3.zero;

        private string move_anim;

        public PassengerMoveState() : base(eCharState.PassengerMove)
        {

        }

        public override void Enter()
        {
            base.Enter();

            move_anim = getMoveAnim();

            PlayerCtrl.PrepareAnim(move_anim, () =>
            {
                if (IsEnter)
                {
                    // The IsEnter check matters: after Exit, Vehicle is null, so a late callback
                    // must not reach it.
                    PlayerCtrl.CharacterCrossAnim(move_anim).time = Vehicle.GetMoveAnimState().time;
                }
            });

            NavMeshAgent agent = PlayerCtrl.gameObject.GetComponent<NavMeshAgent>();

            if (agent != null)
            {
                // Disabled so the agent does not steer the character while its transform is copied
                // from OwnerTrans.
                agent.enabled = false;
            }           

        }

        public override void LateUpdate()
        {
            if (PlayerCtrl.transform != null && OwnerTrans != null)
            {
                PlayerCtrl.transform.SetPositionAndRotation(OwnerTrans.position, OwnerTrans.rotation);              
            }
        }

      


        private string getMoveAnim()
        {
            string _pose = string.Empty;
            // A vehicle with f_CanAction 1 uses the walking clip; any other value reuses the idle
            // clip.
            if (Vehicle.EquipConfig.f_CanAction == 1)
            {
                _pose = "ride_" + Vehicle.ItemID.ToString() + "_zoulu_02";
            }
            else
            {
                _pose = "ride_" + Vehicle.ItemID.ToString() + "_daiji_02";
            }

            return _pose;
        }

        public override void  Exit()
        {
            base.Exit();

            //退出moveState的时候，将位置设置为Vehicle的位置，避免被Animator的位移覆盖水平位移
            if (PlayerCtrl.transform != null && OwnerTrans != null)
            {
                PlayerCtrl.transform.SetPositionAndRotation(OwnerTrans.position, OwnerTrans.rotation);
            }
            OwnerTrans = null;

            Vehicle = null;
        }
    }
}
