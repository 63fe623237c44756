/*
 * Moves a riding character toward DestPosition and keeps the vehicle costume on the rider. Enter
 * picks the ride animation and speed, and then the movement mode. In flight, Update steps the
 * transform straight at the target. On the ground, a NavMeshAgent steers. Update also matches the
 * rider's clip time to the vehicle's once both exist, and LateUpdate copies the rider's pose onto
 * the costume. The IK overrides link a passenger and keep that link when the next state is another
 * ride state.
 */
using UnityEngine;
using UnityEngine.AI;

namespace Dance.Behavior
{
    public class RideMoveState : IKActionCharacterState
    {
        public NewPlayer.PlayerVehicle Vehicle;
        public Vector3 DestPosition;

        private NavMeshAgent agent;
        private float move_speed = 3;
        private string ride_anim = string.Empty;

        private Quaternion rotate;
        private AnimationState m_animState;
        private Vector3 nextPoints = Vector3.zero;
        private Transform vehicleTrans;

        private AnimationState mPlayerMoveState;
        private bool isPlayMove;

        public RideMoveState() : base(eCharState.RideMove) { }
        public override void Enter()
        {
            base.Enter();
            isPlayMove = false;
            ride_anim = getMoveAnim();
            // A configured speed of 0 falls back to 3 units per second.
            move_speed = Vehicle.EquipConfig.f_Speed == 0 ? 3 : Vehicle.EquipConfig.f_Speed;
            PlayerCtrl.PrepareAnim(ride_anim, () =>
            {
                // Guarded by IsEnter so a callback that arrives after Exit does not start the ride
                // animation.
                if(IsEnter)
                {
                    mPlayerMoveState = PlayerCtrl.CharacterCrossAnim(ride_anim, 0);
                }
            });
            // In flight the agent is disabled and dropped, so Update's flight branch moves the
            // transform and Exit finds no agent to disable.
            if(PlayerCtrl.IsInFlight)
            {
                agent = PlayerCtrl.gameObject.GetComponent<NavMeshAgent>();
                if (agent != null)
                {
                    agent.enabled = false;
                    agent = null;
                }
            }
            else
            {
                agent = PlayerCtrl.gameObject.GetComponent<NavMeshAgent>();
                agent.enabled = true;
                agent.speed = move_speed;
                agent.SetDestination(DestPosition);
            }
        }

        /// <summary>
        /// In flight only the stored target changes, because Update reads DestPosition each frame.
        /// On the ground a disabled agent makes this call do nothing.
        /// </summary>
        public void ResetTargetPos(Vector3 pos)
        {
            if(PlayerCtrl.IsInFlight == true)
            {
                DestPosition = pos;
            }
            else if (agent.enabled == true)
            {
                DestPosition = pos;
                agent.SetDestination(DestPosition);
            }
        }

        public override void Update()
        {
            base.Update();
            // Waits for mPlayerMoveState, which the PrepareAnim callback sets, and retries each
            // frame until the vehicle returns a move animation state.
            if (isPlayMove == false && mPlayerMoveState != null)
            {
                m_animState = Vehicle.PlayMoveAnim();
                if (m_animState != null)
                {
                    isPlayMove = true;
                    vehicleTrans = Vehicle.CostumeObj.transform;
                    // Starting the rider's clip at the vehicle clip's time keeps the two in step.
                    // vehicleTrans is captured only here, so LateUpdate pins the costume from then
                    // on.
                    mPlayerMoveState.time = m_animState.time;
                }

            }

            if (PlayerCtrl.IsInFlight == true)
            {
                // Steps straight at the target. At 3 units per second and a 0.02 s frame, that is
                // 0.06 units per frame, until within 0.1 of it.
                if (Vector3.Distance(DestPosition, PlayerCtrl.transform.position) > 0.1f)
                {
                    PlayerCtrl.transform.position = Vector3.MoveTowards(PlayerCtrl.transform.position, DestPosition, move_speed * Time.deltaTime);
                    Vector3 nextPoints = DestPosition;
                    nextPoints.y = PlayerCtrl.transform.position.y;
                    if (nextPoints - PlayerCtrl.transform.position != Vector3.zero)
                    {
                        rotate = Quaternion.LookRotation(nextPoints - PlayerCtrl.transform.position, Vector3.up);
                        // Slerp with t = 0.7 keeps 70% of the current rotation, so each frame
                        // turns 30% of the remaining angle. The flattened look point keeps the
                        // turn horizontal.
                        PlayerCtrl.transform.rotation = Quaternion.Slerp(rotate, PlayerCtrl.transform.rotation, .7f);
                    }
                }
                else
                {
                    Vehicle.Stop();
                }
            }
            else
            {
                if (agent != null && agent.enabled)
                {
                    if (Vector3.Distance(agent.steeringTarget, PlayerCtrl.transform.position) != 0)
                    {
                        nextPoints = agent.steeringTarget;
                        nextPoints.y = PlayerCtrl.transform.position.y;
                        if (nextPoints - PlayerCtrl.transform.position != Vector3.zero)
                        {
                            rotate = Quaternion.LookRotation(nextPoints - PlayerCtrl.transform.position, Vector3.up);
                            PlayerCtrl.transform.rotation = Quaternion.Slerp(rotate, PlayerCtrl.transform.rotation, .7f);
                        }
                    }
                    // Arrival needs no path, no pending path and under 0.1 units left, so a path
                    // still being computed is not taken as arrival.
                    bool isStop = agent.hasPath == false && agent.pathPending == false && agent.remainingDistance < 0.1f;
                    if (isStop == true)
                    {
                        Vehicle.Stop();
                    }
                }
            }
        }

        public override void LateUpdate()
        {
            // Runs after Update so the costume takes the rider's final pose for the frame.
            if (vehicleTrans != null)
            {
                vehicleTrans.SetPositionAndRotation(PlayerCtrl.transform.position, PlayerCtrl.transform.rotation);

            }
        }

        public override void Exit()
        {
            base.Exit();
            m_animState = null;
            mPlayerMoveState = null;

            if (agent && agent.enabled)
            {
                agent.enabled = false;
                agent = null;
            }
            if (vehicleTrans != null)
            {
                // A last sync leaves the costume where the rider stands. Vehicle is then cleared
                // and must be set again before the next Enter.
                vehicleTrans.SetPositionAndRotation(PlayerCtrl.transform.position, PlayerCtrl.transform.rotation);
                vehicleTrans = null;
                Vehicle = null;

            }
        }

        /// <summary>
        /// For item 12, an action-capable ride gives "ride_12_zoulu_01". It becomes "..._single"
        /// when the ride position is 1, there is no passenger and the id is in the single-ride
        /// list. Otherwise ride position 1 gives "_daiji_01" with a passenger, or
        /// "_daiji_b"/"_daiji_g" by the rider's sex. Any other position gives "_daiji_01".
        /// </summary>
        private string getMoveAnim()
        {
            string strMoveAnim = string.Empty;

            if (Vehicle.EquipConfig.f_CanAction == 1) //can act anim
            {
                strMoveAnim = "ride_" + Vehicle.ItemID.ToString() + "_zoulu_01";
                if (Vehicle.EquipConfig.f_RidePosition == 1 && Vehicle.HasPassenger == false && Config_t_common.Singleton.GetRideSingle().Contains(Vehicle.ItemID))
                {
                    strMoveAnim = "ride_" + Vehicle.ItemID.ToString() + "_zoulu_01_single";
                }
            }
            else
            {
                if (Vehicle.EquipConfig.f_RidePosition == 1) // serial anim

                {
                    if (Vehicle.HasPassenger)
                    {
                        strMoveAnim = "ride_" + Vehicle.ItemID.ToString() + "_daiji_01";
                    }
                    else
                    {
                        if (PlayerCtrl.PlayerSex == ClientData.Sex_Type.Boy)
                        {
                            strMoveAnim = "ride_" + Vehicle.ItemID.ToString() + "_daiji_b";

                        }
                        else
                        {
                            strMoveAnim = "ride_" + Vehicle.ItemID.ToString() + "_daiji_g";

                        }
                    }
                }
                else //move map and itself
                {
                    strMoveAnim = "ride_" + Vehicle.ItemID.ToString() + "_daiji_01";
                }
            }
            return strMoveAnim;
        }

        protected override string IKPathcName
        {
            get
            {
                return "Ride_" + Vehicle.ItemID.ToString();
            }
        }
        protected override float NomalizedTime
        {
            get
            {
                if (m_animState == null)
                {
                    return 0;
                }

                return m_animState.normalizedTime;
            }
        }
        protected override void EnterIK(IKActionPatch patch)
        {
            if (patch != null && Vehicle.EquipConfig.f_RidePosition != 0)
            {
                if (Vehicle.HasPassenger)
                {
                    patch.Begin(true, PlayerCtrl.gameObject, Vehicle.passenger.gameObject);
                }
            }
        }
        protected override bool NeedIk
        {
            get
            {
                return Vehicle.EquipConfig.f_RidePosition != 0 && Vehicle.HasPassenger == true;
            }
        }
        /// <summary>
        /// IK ends unless it is still needed and the next state is RideIdle or RideMove, so the
        /// passenger link carries across ride-state switches.
        /// </summary>
        protected override void EndIK()
        {
            CharacterState nextState = PlayerCtrl.stateController.NextState;
            if (NeedIk == false || nextState == null || (nextState.State != eCharState.RideIdle && nextState.State != eCharState.RideMove))
            {
                base.EndIK();
            }
        }
    }
}
