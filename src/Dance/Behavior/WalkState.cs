/*
 * Moves a player character to DestPosition with its NavMeshAgent, choosing a walk animation and a
 * speed on Enter. Update turns the character toward the agent's next steering point. Once the path
 * is finished, Update calls finishMove and switches to the idle state. Exit stops and disables the
 * agent and clears the callback. CheckCurrentUseAnim re-enters the state when the animation it
 * would choose differs from the one in use.
 */
using System;
using ClientData;
using UnityEngine;
using JallaRa.Network.Utility;
using UnityEngine.AI;

namespace Dance.Behavior
{
    public class WalkState : CharacterState
    {
        public Vector3 DestPosition;
        /// <summary>
        /// Invoked on arrival. Exit clears it, and each ResetTargetPos call replaces it.
        /// </summary>
        public Action finishMove;
        private NavMeshAgent agent;
        private Quaternion rotate;
        private string animName;
        private Vector3 nextPoints = Vector3.zero;

        /// <summary>
        /// Fallback agent speed, used when the player's default walk speed is zero.
        /// </summary>
        float walk_speed = 1.5f;

        public WalkState()
            : base(eCharState.Walk)
        {
        }

        public override void Enter()
        {
            base.Enter();

            agent =
                PlayerCtrl.gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>();

            // The agent is enabled here and disabled in Exit, so it steers only while this state
            // is active.
            agent.enabled = true;

            // Without a show action, the motion walk or the default clip is used with the default
            // speed. With a show action, a costume move animation brings its own speed; otherwise
            // a missing clip is loaded first.
            if (!PlayerCtrl.IsShowAction)
            {
                if (GameDefine.IsMotionOpen)
                {
                    checkWalkMotion(ref animName);
                }
                else
                {
                    animName = "zoulu";
                }

                PlayerCtrl.CharacterCrossAnim(animName, 0.0f);

                if (CSingleton <ClientPlayer>.Singleton.DefaultWalkSpeed == 0)
                {
                    agent.speed = walk_speed;
                }
                else
                {
                    agent.speed = CSingleton<ClientPlayer>.Singleton.DefaultWalkSpeed;
                }
            }
            else
            {
                if (PlayerCtrl.IsUsingCostumesAnim(NewPlayer.eCostumesAnimType.CostumeAnim_Move))
                {
                    animName = PlayerCtrl.GetUsingCostumesAnimName(NewPlayer.eCostumesAnimType.CostumeAnim_Move);
                    // The clip may load later. IsEnter stops a crossfade from starting after the
                    // state has already been left.
                    PlayerCtrl.PrepareAnim(animName, delegate {
                        if (IsEnter)
                        {
                            PlayerCtrl.CharacterCrossAnim(animName, 0.0f);
                        }
                    });

                    // The agent speed follows the costume animation's move speed.
                    agent.speed = PlayerCtrl.CurrentAnimMoveSpeed;
                }
                else
                {
                    if (GameDefine.IsMotionOpen)
                    {
                        checkWalkMotion(ref animName);
                        if (!PlayerCtrl.CharacterAim.GetClip(animName))
                        {
                            PlayerCtrl.PrepareAnim(animName, delegate {
                                if (IsEnter)
                                {
                                    PlayerCtrl.CharacterCrossAnim(animName, 0.0f);
                                }
                            });
                        }
                        else
                        {
                            PlayerCtrl.CharacterCrossAnim(animName, 0.0f);
                        }
                    }
                    else
                    {
                        // Tries one clip name and then the other. If neither exists, animName
                        // keeps its previous value.
                        if (PlayerCtrl.CharacterAim.GetClip("zoulu"))
                        {
                            animName = "zoulu";
                        }
                        else if (PlayerCtrl.CharacterAim.GetClip("paobu"))
                        {
                            animName = "paobu";
                        }
                        PlayerCtrl.CharacterCrossAnim(animName, 0.0f);
                    }
                    if (CSingleton<ClientPlayer>.Singleton.DefaultWalkSpeed == 0)
                    {
                        agent.speed = walk_speed;
                    }
                    else
                    {
                        agent.speed = CSingleton<ClientPlayer>.Singleton.DefaultWalkSpeed;
                    }
                }
            }

            agent.SetDestination(DestPosition);

            if (PlayerCtrl.IsSpiritAvatar)
            {
                PlayerCtrl.CurrSpirit.PlayMoveAnim();
            }
        }

        private void checkWalkMotion(ref string animName)
        {
            //设置跳舞状态下，走路动作
            animName = PlayerCtrl.motionstateController.Motion_Walk;
        }

        /// <summary>
        /// The callback is replaced even when the agent is disabled, but the destination changes
        /// only while the agent is enabled.
        /// </summary>
        public void ResetTargetPos(Vector3 pos, Action finishMove = null)
        {
            this.finishMove = finishMove;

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
                // Skipped when the steering point equals the position, because LookRotation has no
                // direction for a zero vector.
                if (Vector3.Distance(agent.steeringTarget, PlayerCtrl.transform.position) != 0)
                {
                    nextPoints = agent.steeringTarget;
                    // Flattening the target to the character's height keeps the turn around the
                    // vertical axis.
                    nextPoints.y = PlayerCtrl.transform.position.y;
                    rotate = Quaternion.LookRotation(nextPoints - PlayerCtrl.transform.position, Vector3.up);
                    // Slerp with t = 0.7 runs from the target toward the current rotation, so each
                    // frame covers 30% of the remaining turn and the character eases round over
                    // several frames.
                    PlayerCtrl.transform.rotation = Quaternion.Slerp(rotate, PlayerCtrl.transform.rotation, 0.7f);
                }

                // Arrival needs no path, no pending path and less than 0.1 units left. finishMove
                // runs before the switch to idle.
                if (!agent.hasPath && !agent.pathPending && agent.remainingDistance < 0.1f)
                {
                    if (finishMove != null)
                        finishMove();

                    IdleState state = CharacterStateFactory.GetIdleState();

                    PlayerCtrl.stateController.ChangeState(state);
                }
            }
        }

        public override void Exit()
        {
            base.Exit();

            // Only an enabled agent is stopped and released. Dropping the reference makes the null
            // check in Update skip steering.
            if (agent.enabled)
            {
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
                string tempAnim = string.Empty;
                if (PlayerCtrl.IsUsingCostumesAnim(NewPlayer.eCostumesAnimType.CostumeAnim_Move))
                {
                    tempAnim = PlayerCtrl.GetUsingCostumesAnimName(NewPlayer.eCostumesAnimType.CostumeAnim_Move);
                }
                else if (PlayerCtrl.CharacterAim.GetClip("zoulu"))
                {
                    tempAnim = "zoulu";
                }
                else if (PlayerCtrl.CharacterAim.GetClip("paobu"))
                {
                    tempAnim = "paobu";
                }

                // Only a changed animation triggers a full re-entry, which also sets the speed and
                // destination again.
                if (!tempAnim.Equals(animName))
                {
                    Enter();
                }
            }
        }
    }
}
