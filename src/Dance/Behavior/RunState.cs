/*
 * Runs the character to DestPosition on the NavMesh and, on arrival, calls finishMove and switches
 * to idle. Enter enables the agent and chooses the animation and speed. A costume move animation
 * uses its own move speed. Otherwise the run clip, possibly replaced by the motion controller's,
 * uses the player's default run speed. CheckCurrentUseAnim re-runs Enter when the animation choice
 * changes, and Exit stops and disables the agent.
 */
using UnityEngine;
using UnityEngine.AI;

namespace Dance.Behavior
{
    using ClientData;
    using NewPlayer;
    using System;
    using JallaRa.Network.Utility;

    public class RunState : CharacterState
    {
        public Vector3 DestPosition;
        public Action finishMove; // 移动到位回调

        private NavMeshAgent agent;
        private float run_speed = 3;
        private string animName;

        private Quaternion rotate;
        private Vector3 nextPoints = Vector3.zero;

        public RunState() : base(eCharState.Run)
        {
        }
        public override void Enter()
        {
            base.Enter();
            agent = PlayerCtrl.gameObject.GetComponent<NavMeshAgent>();
            agent.enabled = true;
            if (PlayerCtrl.IsUsingCostumesAnim(eCostumesAnimType.CostumeAnim_Move))
            {
                animName = PlayerCtrl.GetUsingCostumesAnimName(eCostumesAnimType.CostumeAnim_Move, "zoulu");
                PlayerCtrl.PrepareAnim(animName, () =>
                {
                    if (IsEnter)
                    {
                        PlayerCtrl.CharacterCrossAnim(animName, 0);
                    }
                });
                // Costume move animations drive the agent at the animation's own move speed.
                agent.speed = PlayerCtrl.CurrentAnimMoveSpeed;
            }
            else
            {
                animName = "paobu";
                if (GameDefine.IsMotionOpen)
                {
                    checkRunMotion(ref animName);
                    // If the clip is not loaded yet, it is prepared and crossed in once loaded,
                    // provided the state is still entered. The cross-fade below runs either way.
                    if (null == PlayerCtrl.CharacterAim.GetClip(animName))
                    {
                        PlayerCtrl.PrepareAnim(animName, () =>
                        {
                            if (IsEnter)
                            {
                                PlayerCtrl.CharacterCrossAnim(animName, 0);
                            }
                        });
                    }
                }
                PlayerCtrl.CharacterCrossAnim(animName, 0);
                // A default run speed of 0 falls back to 3.
                if (CSingleton<ClientPlayer>.Singleton.DefaultRunSpeed == 0)
                {
                    agent.speed = run_speed;
                }
                else
                {
                    agent.speed = CSingleton<ClientPlayer>.Singleton.DefaultRunSpeed;
                }
            }
            agent.SetDestination(DestPosition);
            if (PlayerCtrl.IsSpiritAvatar)
            {
                PlayerCtrl.CurrSpirit.PlayMoveAnim();
            }
        }

        private void checkRunMotion(ref string animName)
        {
            animName = PlayerCtrl.motionstateController.Motion_Run;
        }

        public void ResetTargetPos(Vector3 pos, Action finishMove = null)
        {
            // The callback is replaced on each call, so calling without one drops an earlier
            // callback. While the agent is disabled, the target stays unchanged.
            this.finishMove = finishMove;
            if (agent.enabled == true)
            {
                DestPosition = pos;
                agent.SetDestination(DestPosition);
            }
        }

        public override void Update()
        {
            if (agent != null && agent.enabled)
            {
                if (Vector3.Distance(agent.steeringTarget, PlayerCtrl.transform.position) != 0)
                {
                    nextPoints = agent.steeringTarget;
                    nextPoints.y = PlayerCtrl.transform.position.y;
                    // The look point sits at the character's height, keeping the turn horizontal.
                    // Slerp with t = 0.7 turns 30% of the remaining angle per frame.
                    rotate = Quaternion.LookRotation(nextPoints - PlayerCtrl.transform.position, Vector3.up);

                    PlayerCtrl.transform.rotation = Quaternion.Slerp(rotate, PlayerCtrl.transform.rotation, .7f);
                }

                bool isStop = agent.hasPath == false && agent.pathPending == false && agent.remainingDistance < 0.1f;
                if (isStop == true)
                {

                    // finishMove must run before the state change, since Exit clears it.
                    if (finishMove != null)
                        finishMove();
                    IdleState nextState = CharacterStateFactory.GetIdleState();
                    PlayerCtrl.stateController.ChangeState(nextState);
                }


            }
        }

        public override void Exit()
        {
            base.Exit();
            if (agent.enabled)
            {
                // Stopped while still enabled, then disabled and dropped.
                agent.isStopped = true;
                agent.enabled = false;
                agent = null;
            }
            finishMove = null;
            if (PlayerCtrl.IsSpiritAvatar)
            {
                PlayerCtrl.CurrSpirit.PlayIdleAnim();
            }
            
        }

        public void CheckCurrentUseAnim()
        {
            if (IsEnter)
            {
                string checkName = string.Empty;
                if (PlayerCtrl.IsUsingCostumesAnim(eCostumesAnimType.CostumeAnim_Move))
                {
                    checkName = PlayerCtrl.GetUsingCostumesAnimName(eCostumesAnimType.CostumeAnim_Move, "zoulu");
                }
                else
                {
                    checkName = "paobu";
                }
                // A mismatch re-runs Enter, which restarts the animation and re-sends DestPosition
                // to the agent.
                if (checkName.Equals(animName) == false)
                {
                    Enter();
                }
            }
        }
    }
}
