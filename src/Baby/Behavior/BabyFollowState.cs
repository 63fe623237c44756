/*
 * Makes the baby walk after its owner on the NavMesh to a point half a unit to the owner's left.
 * Update recomputes that point each frame and counts frames spent farther than followBeginDistance
 * from the owner; every refreshPointCount such frames it issues a move order. While moving, the
 * baby turns toward the agent's steering target itself, and movement ends within followEndDistance
 * of the point or after five frames of unchanged distance, disabling the agent and playing idle.
 * At the Child stage, standing still arms a 5 to 19 s timer for a random small action.
 */
using UnityEngine;
using UnityEngine.AI;
using NewPlayer;

namespace Baby.Behavior
{
    public class BabyFollowState : BabyState
    {
        public Player Owner;

        #region private
        private Transform followTrans;
        private Transform babyTrans;
        private NavMeshAgent babyAgent;
        private NavMeshAgent characterAgent;
        /// <summary>
        /// Counts Update calls with the baby beyond followBeginDistance of the owner; only a move
        /// order resets it.
        /// </summary>
        private int resetPointCount = 0;
        private float followBeginDistance = 1.0f;
        private float followEndDistance = 0.1f;
        private int refreshPointCount = 10;
        private Vector3 nextPoints = Vector3.zero;
        private Quaternion rotate;
        private bool isMove;
        private float lastDistance;
        private float distance;
        /// <summary>
        /// Frames on which the distance to followPos equalled the previous frame's; reset on each
        /// move order and on arrival.
        /// </summary>
        private int stopCount;
        private float elapseTime;
        private float timePoint;
        private bool isRangeAnim;//是否开始了频繁动作区间
        private Vector3 followPos = Vector3.zero;
        #endregion

        public BabyFollowState() : base(eBabyState.BabyFollow)
        {
            
        }
        public override void Enter()
        {
            base.Enter();

            followTrans = Owner.transform;
            babyTrans = BabyMode.transform;
            BabyMode.PlayIdleAnim();

            // Reuses the baby's agent or adds one. Rotation is left to Update, and the agent
            // starts disabled so the baby stands until the first move order.
            babyAgent = babyTrans.GetComponent<NavMeshAgent>();
            if (babyAgent == null) 
            {
                babyAgent = BabyMode.gameObject.AddComponent<NavMeshAgent>();
            }
            characterAgent = followTrans.GetComponent<NavMeshAgent>();
            babyAgent.updateRotation = false;
            babyAgent.acceleration = 40;
            babyAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
            babyAgent.enabled = false;
            BeginRangeAnim();
        }
        public override void Update() 
        {
            // Nothing moves if the owner has no NavMeshAgent, though random actions below still
            // run.
            if (babyAgent != null && characterAgent != null) 
            {
                GetFollowPos();
                // The distance is measured to the owner, not to followPos; with refreshPointCount
                // 10, a baby 1.5 units away re-issues its destination every tenth such frame.
                if (Vector3.Distance(babyTrans.position, followTrans.position) > followBeginDistance) 
                {
                    resetPointCount++;
                    if (resetPointCount >= refreshPointCount) 
                    {
                        resetPointCount = 0;
                        OnBeginMove();
                    }
                }
                if (babyAgent.enabled) 
                {
                    // Slerp at 0.7 keeps 70% of the current rotation, turning 30% of the way
                    // toward the steering target each frame.
                    if (Vector3.Distance(babyAgent.steeringTarget, babyTrans.position) != 0)
                    {
                        nextPoints = babyAgent.steeringTarget;
                        nextPoints.y = babyTrans.position.y;
                        rotate = Quaternion.LookRotation(nextPoints - babyTrans.position, Vector3.up);
                        babyTrans.rotation = Quaternion.Slerp(rotate, babyTrans.rotation, 0.7f);
                    }
                    distance = Vector3.Distance(babyTrans.position, followPos);
                    // Exact float equality counts frames on which the agent made no progress, so a
                    // blocked baby stops after five.
                    if (lastDistance == distance) 
                    {
                        stopCount++;
                    }
                    if (distance <= followEndDistance || stopCount >= 5) 
                    {
                        OnMoveComplete();
                    }
                    lastDistance = distance;
                }
            }
            if (isRangeAnim) 
            {
                // Unscaled time keeps the action timer running regardless of Time.timeScale.
                elapseTime += Time.unscaledDeltaTime;
                if (elapseTime >= timePoint) 
                {
                    BabyMode.PlayRandomPettyAction();
                }
            }
        }
        private void GetFollowPos() 
        {
            if (followTrans != null) 
            {
                // Rotating forward by -90 degrees about Y points to the owner's left; the 0.5
                // factor sets the offset distance.
                followPos = followTrans.position + Quaternion.Euler(0, -90, 0) * followTrans.forward * 0.5f;
            }
        }
        public override void Exit() 
        {
            babyTrans = null;
            followTrans = null;
            isRangeAnim = false;
            babyAgent.enabled = false;
            isMove = false;
            base.Exit();
        }

        private void OnBeginMove()
        {
            //边角情况:宝宝走到目的地附近，但要离目的地<beginFollowDistance时,再次判断移动指令时就会开始移动，但由于agent.enable一直保持原状,此时只可能是执行了SetPath,但没有执行GotoNextPoint，
            //agent.remainingDistance == 0，使的显示上宝宝在发光的位置附近瞬移了
            stopCount = 0;
            // The first order enables the agent, plays the move clip and sets the speed, capped at
            // the owner's agent speed. Later orders while moving only update the destination.
            if (!babyAgent.enabled)
            {
                BabyMode.PlayMoveAnim();
                babyAgent.enabled = true;
                babyAgent.speed = BabyMode.GetMoveSpeed;
                if (characterAgent != null && babyAgent.speed > characterAgent.speed)
                {
                    babyAgent.speed = characterAgent.speed;
                }
                babyAgent.SetDestination(followPos);
            }
            else
            {
                babyAgent.SetDestination(followPos);
            }
            isMove = true;
            // Random small actions pause while moving; OnMoveComplete re-arms them.
            isRangeAnim = false;
        }

        public void ChangeFollowType() 
        {
            // Re-applies the move or idle clip and the capped agent speed from the current isMove
            // and GetMoveSpeed. It needs Enter to have run so babyAgent is set, and at the Baby
            // stage it returns without changes.
            if(BabyMode.BabyStage == JallaRa.BabyInfo.Stage.Baby)
            {
                //宝宝阶段的宝宝不受影响
                return;
            }

            if (!isMove)
            {
                BabyMode.PlayIdleAnim();
            }
            else
            {
                BabyMode.PlayMoveAnim();
            }
            babyAgent.speed = BabyMode.GetMoveSpeed;
            if (characterAgent != null && babyAgent.speed > characterAgent.speed)
            {
                babyAgent.speed = characterAgent.speed;
            }
        }

        private void OnMoveComplete()
        {
            stopCount = 0;
            if (babyAgent.enabled)
            {
                // The agent is stopped and then disabled, so it keeps no path into the next move
                // order.
                babyAgent.isStopped = true;
                babyAgent.enabled = false;
            }
            isMove = false;
            BabyMode.PlayIdleAnim();
            BeginRangeAnim();
        }

        private void BeginRangeAnim() 
        {
            // Only the Child stage gets random actions; the timer is a whole number from 5 to 19
            // seconds.
            if (BabyMode.BabyStage == JallaRa.BabyInfo.Stage.Child) 
            {
                isRangeAnim = true;
                elapseTime = 0;
                timePoint = Random.Range(5, 20);
            }
        }
    }
}
