/*
 * Moves the player to DestPosition in one of two modes chosen by PlayerCtrl.IsInFlight. In flight,
 * the player moves in a straight line with the NavMeshAgent disabled; otherwise the agent paths
 * there at fly_speed. Both modes turn the player toward the next point on the horizontal plane. On
 * arrival, both invoke finishMove and switch to the hover state. ResetTargetPos retargets a move
 * already in progress, and Exit stops the agent and drops finishMove.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

namespace Dance.Behavior
{
    public class FlyState : CharacterState
    {
        NavMeshAgent agent;
        public Vector3 DestPosition;
        public Action finishMove;
        Quaternion rotate;
        public float fly_speed = 2.0f;
        Vector3 nextPoints = Vector3.zero;
        public FlyState()
            : base(eCharState.Fly)
        {

        }

        public override void Enter()
        {
            base.Enter();
            // The fly clip comes from the motion state controller when motions are enabled;
            // otherwise it is "zoulu_fly".
            if (GameDefine.IsMotionOpen)
            {
                this.PlayerCtrl.PlayCommonAnim(this.PlayerCtrl.motionstateController.Motion_Fly);
            }
            else
            {
                this.PlayerCtrl.PlayCommonAnim("zoulu_fly");
            }
                
            if (PlayerCtrl.IsInFlight)
            {
                // In flight the agent is disabled and the reference dropped, so the agent-based
                // code paths below are skipped.
                agent = PlayerCtrl.gameObject.GetComponent<NavMeshAgent>();
                if (agent != null)
                {
                    agent.enabled = false;
                    agent = null;
                }
            }
            else
            {
                // Ground mode requires a NavMeshAgent on the player's GameObject.
                agent = PlayerCtrl.gameObject.GetComponent<NavMeshAgent>();
                agent.enabled = true;
                agent.speed = fly_speed;
                agent.SetDestination(DestPosition);
            }

            // "down_fly" is prepared ahead of time without a callback; FlightLandingState later
            // plays it through PlayOnceAnim.
            PlayerCtrl.PrepareAnim("down_fly", null);
        }

        public void ResetTargetPos(Vector3 pos, Action finishMove = null)
        {
            if (PlayerCtrl.IsInFlight)
            {
                this.DestPosition = pos;
                this.finishMove = finishMove;
            }
            else
            {
                // In ground mode a new target is accepted only while the agent is enabled;
                // otherwise the call is ignored.
                if (agent.enabled)
                {
                    this.DestPosition = pos;
                    agent.SetDestination(DestPosition);
                    this.finishMove = finishMove;
                }
            }
        }

        public override void Update()
        {
            // Update does not call base.Update.
            if (PlayerCtrl.IsInFlight)
            {
                if (Vector3.Distance(DestPosition, PlayerCtrl.transform.position) > 0.1f)
                {
                    PlayerCtrl.transform.position = Vector3.MoveTowards(PlayerCtrl.transform.position, DestPosition, fly_speed * Time.deltaTime);
                    Vector3 target = this.DestPosition;
                    // Flattening target.y limits the turn to yaw.
                    target.y = PlayerCtrl.transform.position.y;
                    if (target - PlayerCtrl.transform.position != Vector3.zero)
                    {
                        rotate = Quaternion.LookRotation(target - PlayerCtrl.transform.position, Vector3.up);
                        // Slerp from the target rotation to the current one at 0.7 keeps 70% of
                        // the current heading, so each frame closes 30% of the remaining angle.
                        PlayerCtrl.transform.rotation = Quaternion.Slerp(rotate, PlayerCtrl.transform.rotation, 0.7f);
                    }
                }
                else 
                {
                    // finishMove runs before ChangeState because Exit clears it.
                    if (this.finishMove != null)
                    {
                        this.finishMove();
                    }
                    var state = CharacterStateFactory.GetHoverState();
                    this.PlayerCtrl.stateController.ChangeState(state);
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
                                PlayerCtrl.transform.rotation = Quaternion.Slerp(rotate, PlayerCtrl.transform.rotation, 0.7f);
                            } 
                    }
                    // Arrival requires no current or pending path and less than 0.1 units
                    // remaining.
                    if (!agent.hasPath && !agent.pathPending)
                    {
                        if (agent.remainingDistance < 0.1f)
                        {
                            if (this.finishMove != null)
                            {
                                this.finishMove();
                            }
                            var state = CharacterStateFactory.GetHoverState();
                            this.PlayerCtrl.stateController.ChangeState(state);
                        }
                    }

                }
            }
        }

        public override void Exit()
        {
            base.Exit();
            // Checking enabled covers both flight mode, where agent is null, and an agent that is
            // already disabled.
            if(agent != null && agent.enabled)
            {
                agent.isStopped = true;
                agent.enabled = false;
            }
           
            finishMove = null;
        }
    }
}
