/*
 * Makes the spirit trail its owner. Each Update recomputes a follow point half a unit to the
 * owner's right. While the spirit is more than followBeginDistance from the owner, every tenth
 * such Update points a NavMeshAgent at that point. While the agent is on, the spirit turns toward
 * its next steering corner. The move ends when the spirit is within followEndDistance of the point
 * or its distance repeats on five checks. Between moves the agent is off, idle plays and a random
 * action is started after a random 5 to 9 second wait. Owner and Spirit must be set by the
 * controller before Enter.
 */
using NewPlayer;
using UnityEngine;
using UnityEngine.AI;

namespace Dance.Behavior
{
    public class SpiritFollowState : SpiritState
    {

        public Transform FollowTrans; //跟随角色的位置
        public Transform SpiritTrans; //小精灵的位置
        /// <summary>
        /// Fallback agent speed used only when the owner has no agent; otherwise the spirit moves
        /// at 70% of the owner's agent speed.
        /// </summary>
        float walk_speed = 1.5f;
        float followBeginDistance = 1f;
        float followEndDistance = 0.1f;
        /// <summary>
        /// Number of far-away Updates between re-targets; at 60 fps that is about six per second.
        /// </summary>
        int refreshPointCount = 10;
        NavMeshAgent spiritAgent;
        NavMeshAgent characterAgent;
        int resetPointCount = 0;

        Vector3 nextPoints = Vector3.zero;
        Quaternion rotate;
        float lastDistance = 0;
        float distance = 0;

        Vector3 followPos = Vector3.zero; //精灵跟随的位置
        /// <summary>
        /// Counts Updates where the distance exactly equals the previous one. Five such Updates end
        /// the move, and the counter resets only when a move begins or ends.
        /// </summary>
        int stopCount = 0;

        private float elapseTime = 0;
        private float timePoint = 0;
        private bool isRangeAnim = false;

        public SpiritFollowState() : base(eSpiritState.SpiritFollow)
        {

        }

        public override void Enter()
        {
            base.Enter();
            FollowTrans = Owner.gameObject.transform;
            SpiritTrans = Spirit.SpiritObject.transform;
            Spirit.PlayIdleAnim();
            // A missing agent is added here, but it starts disabled and only OnBeginMove switches
            // it on.
            spiritAgent = SpiritTrans.GetComponent<NavMeshAgent>();
            if(spiritAgent == null)
            {
                spiritAgent = Spirit.SpiritObject.AddComponent<NavMeshAgent>();
            }
            characterAgent = FollowTrans.GetComponent<NavMeshAgent>();
            spiritAgent.speed = walk_speed;
            spiritAgent.updateRotation = false;
            spiritAgent.acceleration = 40;
            spiritAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
            spiritAgent.enabled = false;
            BeginRangeAnim();
        }

        public override void Update()
        {
            // Following needs both agents. Without the owner's agent no movement starts, though
            // the random-action timer still runs.
            if(spiritAgent != null && characterAgent != null)
            {
                GetFollowPos();
                if(Vector3.Distance(SpiritTrans.position, FollowTrans.position) > followBeginDistance)
                {
                    resetPointCount++;
                    if(resetPointCount >= refreshPointCount)
                    {
                        resetPointCount = 0;
                        OnBeginMove();
                    }
                }

                if(spiritAgent.enabled)
                {
                    // Rotation is skipped while the spirit sits exactly on its steering target,
                    // because LookRotation of a zero vector is not valid.
                    if(Vector3.Distance(spiritAgent.steeringTarget, SpiritTrans.position) != 0)
                    {
                        nextPoints = spiritAgent.steeringTarget;
                        // Flattening y makes the spirit turn only around the vertical axis.
                        nextPoints.y = SpiritTrans.position.y;

                        rotate = Quaternion.LookRotation(nextPoints - SpiritTrans.position, Vector3.up);
                        // Slerp from the target with 0.7 keeps 70% of the current rotation, so the
                        // turn eases in over several frames.
                        SpiritTrans.rotation = Quaternion.Slerp(rotate, SpiritTrans.rotation, 0.7f);
                    }

                    distance = Vector3.Distance(SpiritTrans.position, followPos);
                    if(lastDistance == distance)
                    {
                        stopCount++;
                    }
                    if(distance <= followEndDistance || stopCount >= 5)
                    {
                        OnMoveComplete();
                    }

                    lastDistance = distance;
                }
            }
            if(isRangeAnim)
            {
                // Unscaled time keeps the countdown running regardless of Time.timeScale.
                elapseTime += Time.unscaledDeltaTime;
                if(elapseTime >= timePoint)
                {
                    Spirit.PlayeRandomActionAnim();
                }
            }

        }

        private void GetFollowPos()
        {
            if(FollowTrans != null)
            {
                // Rotating forward by 90 degrees about y gives the owner's right side; for an
                // owner facing +z at the origin, the point is (0.5, 0, 0).
                followPos = FollowTrans.position + Quaternion.Euler(0, 90, 0) * FollowTrans.forward * 0.5f;
            }
        }

        public override void Exit()
        {
            base.Exit();
            spiritAgent.enabled = false;
        }

        /// <summary>
        /// The agent is enabled before SetDestination, and its speed is taken from the owner each
        /// time a move starts.
        /// </summary>
        private void OnBeginMove()
        {
            stopCount = 0;
            if(!spiritAgent.enabled)
            {
                Spirit.PlayMoveAnim();
                spiritAgent.enabled = true;
                if(characterAgent != null)
                {
                    spiritAgent.speed = characterAgent.speed * 0.7f;
                }
                else
                {
                    spiritAgent.speed = walk_speed;
                }

                spiritAgent.SetDestination(followPos);
            }
            else
            {
                spiritAgent.SetDestination(followPos);
            }
            // Random actions pause while the spirit is moving.
            isRangeAnim = false;
        }

        /// <summary>
        /// Stops and disables the agent, returns the spirit to idle and restarts the random-action
        /// countdown.
        /// </summary>
        private void OnMoveComplete()
        {
            stopCount = 0;
            if(spiritAgent.enabled)
            {
                spiritAgent.isStopped = true;
                spiritAgent.enabled = false;
            }
            Spirit.PlayIdleAnim();
            BeginRangeAnim();
        }

        private void BeginRangeAnim()
        {
            isRangeAnim = true;
            elapseTime = 0;
            // The integer overload of Random.Range excludes 10, so the wait is a whole number of
            // seconds from 5 to 9.
            timePoint = UnityEngine.Random.Range(5, 10);
        }

        public override void Dispose()
        {
            // References are cleared before base.Dispose returns this object to the pool.
            SpiritTrans = null;
            FollowTrans = null;
            base.Dispose();
        }
    }
}
