/*
 * Moves a character along a NavMesh path while playing the swimming clip, turning it toward each
 * path corner and switching to the idle state on arrival. Enter fetches and enables the agent and
 * sets speed and destination. Update steers and checks for arrival. Exit stops and disables the
 * agent again.
 */
using UnityEngine;
using UnityEngine.AI;

namespace Dance.Behavior
{
    public class HotSpringMoveState : CharacterState
    {
        public Vector3 DestPosition = Vector3.zero;
        /// <summary>
        /// agent
        /// </summary>
        private NavMeshAgent agent = null;
        private float speed = 3;
        private Quaternion rotate = new Quaternion();
        private Vector3 nextPoints = Vector3.zero;
        public HotSpringMoveState() : base(eCharState.HotSpringMove)
        {
        }
        public override void Enter()
        {
            base.Enter();
            agent = PlayerCtrl.gameObject.GetComponent<NavMeshAgent>();
            agent.enabled = true;
            PlayerCtrl.PrepareAnim("wq_youyong", () =>
            {
                if (IsEnter)
                {
                    PlayerCtrl.CharacterCrossAnim("wq_youyong", 0);
                }
            });
            agent.speed = speed;
            agent.SetDestination(DestPosition);
        }

        public void ResetTargetPos(Vector3 pos)
        {
            // Retargets only while the agent is enabled, which Enter switches on and Exit switches
            // off.
            if (agent.enabled)
            {
                DestPosition = pos;
                agent.SetDestination(DestPosition);
            }
        }

        public override void Update()
        {
            if (agent != null && agent.enabled)
            {
                // Skips turning when the character is exactly on the steering target, where the
                // look direction would be a zero vector.
                if (Vector3.Distance(agent.steeringTarget, PlayerCtrl.transform.position) != 0)
                {
                    nextPoints = agent.steeringTarget;
                    // Flattening the target to the character's height keeps the turn about the
                    // vertical axis only.
                    nextPoints.y = PlayerCtrl.transform.position.y;
                    rotate = Quaternion.LookRotation(nextPoints - PlayerCtrl.transform.position, Vector3.up);
                    // With t = 0.7 measured from the target toward the current rotation, each
                    // frame closes 30% of the remaining angle, e.g. 90° off becomes 63°.
                    PlayerCtrl.transform.rotation = Quaternion.Slerp(rotate, PlayerCtrl.transform.rotation, 0.7f);
                }

                // Arrival needs no path, no pending path and under 0.1 units left.
                if (!agent.hasPath && !agent.pathPending && agent.remainingDistance < 0.1f)
                {
                    //Agent到达
                    IdleState state = CharacterStateFactory.GetIdleState();
                    PlayerCtrl.stateController.ChangeState(state);
                }
            }
        }
        public override void Exit()
        {
            base.Exit();

            if (agent.enabled)
            {
                agent.isStopped = true;
                agent.enabled = false;
                agent = null;
            }
        }
    }

}
