/*
 * Moves the asker to DestPosition while the card's move clip plays, then switches to the asker
 * idle state on arrival. It moves either by direct flight or by NavMeshAgent pathing. Enter picks
 * the mode from PlayerCtrl.IsInFlight, ResetTargetPos retargets during the move, and Update steers
 * and checks for arrival each frame. Exit stops the agent and moves any partner or baby into their
 * own idle card states.
 */
using UnityEngine;
using UnityEngine.AI;
using JallaRa.Network.Utility;
using ClientData;
namespace Dance.Behavior
{
    public class AskerCardAnimMoveState : CharacterCardAnimState
    {
        /// <summary>
        /// Agent found on the character; it is disabled in flight so that the direct transform
        /// moves are not fought by the agent.
        /// </summary>
        private NavMeshAgent agent;
        private Quaternion rotate;
        /// <summary>
        /// World target, set before the state is entered, because Enter reads it for the agent's
        /// first destination.
        /// </summary>
        public Vector3 DestPosition = Vector3.zero;
        /// <summary>
        /// Fallback walk speed; in flight it is replaced by PlayerCtrl.FlySpeed when an agent
        /// exists.
        /// </summary>
        private float speed = 1.5f;
        private Vector3 nextPoints = Vector3.zero;

        public AskerCardAnimMoveState() : base(eCharState.AskerCardAnimMove)
        {
        }

        public override void Enter()
        {
            base.Enter();
            if (PlayerCtrl.IsInFlight)
            {
                agent = PlayerCtrl.gameObject.GetComponent<NavMeshAgent>();
                if (agent != null)
                {
                    agent.enabled = false;
                    speed = PlayerCtrl.FlySpeed;
                }
            }
            else
            {
                agent = PlayerCtrl.gameObject.GetComponent<NavMeshAgent>();
                agent.enabled = true;
                // A DefaultWalkSpeed of zero falls back to this state's own 1.5.
                if (CSingleton<ClientPlayer>.Singleton.DefaultWalkSpeed == 0f)
                {
                    agent.speed = speed;
                }
                else
                {
                    agent.speed = CSingleton<ClientPlayer>.Singleton.DefaultWalkSpeed;
                }

                // SetDestination needs the agent placed on a NavMesh; otherwise no path is
                // requested.
                if (agent.enabled && agent.isOnNavMesh)
                {
                    agent.SetDestination(DestPosition);
                }
            }
        }

        public void ResetTargetPos(Vector3 pos)
        {
            // In flight only the target changes, and Update reads it on the next frame. On foot
            // the new target is ignored unless the agent can path.
            if (PlayerCtrl.IsInFlight)
            {
                DestPosition = pos;
            }
            else
            {
                if (agent != null && agent.enabled && agent.isOnNavMesh)
                {
                    DestPosition = pos;
                    agent.SetDestination(DestPosition);
                }
            }
        }

        public override void Update()
        {
            base.Update();
            if (PlayerCtrl.IsInFlight)
            {
                if (Vector3.Distance(DestPosition, PlayerCtrl.transform.position) > 0.1f)
                {
                    PlayerCtrl.transform.position =
                        Vector3.MoveTowards(PlayerCtrl.transform.position, DestPosition, speed * Time.deltaTime);

                    // The target is flattened to the character's height so that turning stays
                    // around the vertical axis.
                    Vector3 tempPos = DestPosition;
                    tempPos.y = PlayerCtrl.transform.position.y;
                    // Skips LookRotation when the character is directly above or below the target,
                    // where the direction would be zero.
                    if ((tempPos - PlayerCtrl.transform.position) != Vector3.zero)
                    {
                        this.rotate = Quaternion.LookRotation(tempPos - PlayerCtrl.transform.position, Vector3.up);
                        // A Slerp weight of 0.7 keeps 70% of the current rotation, so each frame
                        // turns 30% of the remaining angle toward the target.
                        PlayerCtrl.transform.rotation = Quaternion.Slerp(this.rotate, PlayerCtrl.transform.rotation, 0.7f);
                    }
                }
                else
                {
                    var newState = CharacterStateFactory.GetAskerCardAnimIdleState(Card);
                    PlayerCtrl.stateController.ChangeState(newState);
                }
            }
            else
            {
                if (agent != null && agent.enabled)
                {
                    if (Vector3.Distance(agent.steeringTarget, PlayerCtrl.transform.position) != 0)
                    {
                        // Faces the agent's next path corner rather than the final target, so the
                        // turns follow the path.
                        nextPoints = agent.steeringTarget;
                        nextPoints.y = PlayerCtrl.transform.position.y;
                        this.rotate = Quaternion.LookRotation(nextPoints - PlayerCtrl.transform.position, Vector3.up);
                        PlayerCtrl.transform.rotation = Quaternion.Slerp(this.rotate, PlayerCtrl.transform.rotation, 0.7f);
                    }

                    // The move counts as arrived when the agent has no path, none pending, and
                    // under 0.1 units remain.
                    if (!agent.hasPath && !agent.pathPending && agent.remainingDistance < 0.1f)
                    {
                        var newState = CharacterStateFactory.GetAskerCardAnimIdleState(Card);
                        PlayerCtrl.stateController.ChangeState(newState);
                    }
                }
            }
        }

        public override void Exit()
        {
            base.Exit();
            // Stops and disables the agent so later states can move the transform directly.
            if (agent != null && agent.enabled)
            {
                agent.isStopped = true;
                agent.enabled = false;
            }

            // The partner and baby switch into their idle card states whenever this state is left.
            if (PlayerCtrl.PlayingCardPartner != null)
            {
                var newState = CharacterStateFactory.GetReceiveCardAnimIdleState(Card);
                PlayerCtrl.PlayingCardPartner.stateController.ChangeState(newState);
            }

            if (PlayerCtrl.PlayingCardBaby != null)
            {
                var newState = Baby.Behavior.BabyStateFactory.GetBabyCardIdleState(Card);
                PlayerCtrl.PlayingCardBaby.StateController.ChangeState(newState);
            }
        }

        protected override string AnimName => Card.AnimName_AskerMove;
    }
}
