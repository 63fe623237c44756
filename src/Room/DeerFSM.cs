/*
 * Defines the deer's finite state machine: an abstract state with a per-entry timer and random
 * hold time, a machine that owns one instance of each of five states, and the concrete idle,
 * leisure, walk and two player-interaction states. Each frame the machine asks the current state
 * for its next state, switches if it differs, then updates whichever state is current. Idle leads
 * to leisure or walk, walk ends in leisure, leisure returns to idle, and the two interaction
 * states, entered through ChangeState from Deer, hand the deer back to walking when their clip
 * ends.
 */
using System.Collections.Generic;
using NewPlayer;
using System;

using UnityEngine;

using Common.Messenger;

namespace Room
{
    #region 基类
    public abstract class DeerFSMState
    {
        public DeerFSMState(DeerFSMStateMachine parent, Deer cat, DeerFSMStateType type)
        {
            m_parent = parent;
            Deer = cat;
            StateType = type;
        }

        protected Deer Deer { get; private set; }
        protected DeerFSMStateType StateType { get; private set; }
        protected float Timer { get { return m_timer; } }
        /// <summary>
        /// True once the time since the latest Enter reaches the hold time picked for that entry.
        /// </summary>
        protected bool ReachHoldTime { get { return m_timer >= m_holdTime; } }
        /// <summary>
        /// Read once per Enter, so each visit to a state gets a new value between 5 and 10 seconds.
        /// </summary>
        protected virtual float HoldTime { get { return UnityEngine.Random.Range(5f, 10f); } }
        protected DeerFSMStateMachine Parent { get { return m_parent; } }

        private float m_timer;
        private float m_holdTime;
        private DeerFSMStateMachine m_parent;

        public void Enter()
        {
            // Resetting here makes Timer and ReachHoldTime count from the latest entry, not from
            // construction.
            m_timer = 0;
            m_holdTime = HoldTime;
            OnEnter();
        }

        public void Update()
        {
            m_timer += Time.deltaTime;
            OnUpdate();
        }

        public void Exit()
        {
            OnExit();
        }

        protected abstract void OnEnter();
        protected abstract void OnExit();
        protected abstract void OnUpdate();
        public abstract DeerFSMStateType CheckTransition();
    }
    #endregion

    #region 状态机
    public class DeerFSMStateMachine
    {
        public RoomPlayer ObjPlayer { get { return m_deer.Room.LocalPlayer; } }
        public DeerFSMStateMachine(Deer deer)
        {
            m_deer = deer;

            // States are created once and reused, so per-visit fields such as the walk state's
            // reached flag must be reset in OnEnter.
            m_states = new Dictionary<DeerFSMStateType, DeerFSMState>(new DeerFSMStateCompare());
            m_states.Add(DeerFSMStateType.Idle, new DeerIdleState(this, deer));
            m_states.Add(DeerFSMStateType.Walk, new DeerWalkState(this, deer));
            m_states.Add(DeerFSMStateType.XiuXian, new DeerXiuXianState(this, deer));
            m_states.Add(DeerFSMStateType.FuMo, new DeerFuMoState(this, deer));
            m_states.Add(DeerFSMStateType.WeiShi, new DeerWeiShiState(this, deer));

            // The machine starts in Idle during construction, which Deer does in Start, so the
            // idle clip begins playing at once.
            EnterState(DeerFSMStateType.Idle);
        }

        void EnterState(DeerFSMStateType type)
        {
            m_states[type].Enter();
            m_currentState = type;
        }

        public void Update()
        {
            // The transition is evaluated before Update, so a newly entered state gets its first
            // Update and timer tick in the same frame.
            var next = m_states[m_currentState].CheckTransition();
            ChangeState(next);
            m_states[m_currentState].Update();
        }

        public void ChangeState(DeerFSMStateType next)
        {
            // Asking for the current state does nothing, so Enter is not rerun and timers are not
            // reset; this is why CheckTransition returns StateType to stay put.
            if (next != m_currentState)
            {
                m_states[m_currentState].Exit();
                EnterState(next);
            }
        }

        Dictionary<DeerFSMStateType, DeerFSMState> m_states;

        DeerFSMStateType m_currentState;

        Deer m_deer;

        /// <summary>
        /// Compares values directly and uses the enum's integer value as the hash.
        /// </summary>
        private class DeerFSMStateCompare : IEqualityComparer<DeerFSMStateType>
        {
            public bool Equals(DeerFSMStateType x, DeerFSMStateType y)
            {
                return x == y;
            }

            public int GetHashCode(DeerFSMStateType obj)
            {
                return (int)obj;
            }
        }
    }
    #endregion

    #region 具体相关状态
    //待机
    public class DeerIdleState : DeerFSMState
    {
        public static string AnimName = "daiji";
        public DeerIdleState(DeerFSMStateMachine parent, Deer deer) : base(parent, deer, DeerFSMStateType.Idle) { }

        public override DeerFSMStateType CheckTransition()
        {
            if (ReachHoldTime)
            {
                // After the hold time, about 30% of the time the deer plays its leisure clip,
                // otherwise it walks to a new random point.
                if (UnityEngine.Random.Range(0f, 1f) <= 0.3f)
                {
                    return DeerFSMStateType.XiuXian;
                }

                return DeerFSMStateType.Walk;
            }

            return StateType;
        }

        protected override void OnEnter()
        {
            Deer.Anim.CrossFade(AnimName);
        }

        protected override void OnExit()
        {
        }

        protected override void OnUpdate()
        {
        }
    }

    //休闲
    public class DeerXiuXianState : DeerFSMState
    {
        public static string AnimName = "xiuxian";
        public DeerXiuXianState(DeerFSMStateMachine parent, Deer deer) : base(parent, deer, DeerFSMStateType.XiuXian) { }

        protected override void OnEnter()
        {
            Deer.Anim.CrossFade(AnimName);
        }

        protected override void OnExit()
        {
        }

        protected override void OnUpdate()
        {
        }

        public override DeerFSMStateType CheckTransition()
        {
            // Leaves as soon as the leisure clip stops playing, so the clip's length sets how long
            // this state lasts.
            if (!Deer.Anim.isPlaying)
                return DeerFSMStateType.Idle;
            return StateType;
        }
    }

    //走路
    public class DeerWalkState : DeerFSMState
    {
        public static string AnimName = "zoulu";
        private bool m_reached;

        public DeerWalkState(DeerFSMStateMachine parent, Deer cat) : base(parent, cat, DeerFSMStateType.Walk) { }

        protected override void OnEnter()
        {
            m_reached = false;
            // The callback only sets a flag; the switch to leisure happens on the next
            // CheckTransition, after Deer's Update has reported the reach.
            Deer.RandomMove(false, () =>
            {
                m_reached = true;
            });
            Deer.Anim.CrossFade(AnimName);
        }

        protected override void OnExit()
        {
            // Runs on every exit, whether the destination was reached or an interaction
            // interrupted the walk.
            Deer.StopMove();
        }

        protected override void OnUpdate()
        {
            
            // Restarts the walk clip if it has stopped, keeping the deer animated for the whole
            // walk.
            if (!Deer.Anim.isPlaying)
                Deer.Anim.CrossFade(AnimName);
        }

        public override DeerFSMStateType CheckTransition()
        {
            if (m_reached)
                return DeerFSMStateType.XiuXian;
            return StateType;
        }
    }
    #endregion

    #region 交互相关状态
    //交互态父类.
    public abstract class DeerInteractState : DeerFSMState
    {
        public DeerInteractState(DeerFSMStateMachine parent, Deer deer, DeerFSMStateType type) : base(parent, deer, type) { }
        protected abstract string DeerAnimName { get; }

        protected abstract string PlayerAnimName { get; }

        private bool m_riding;
        private bool m_flying;

        /// <summary>
        /// Resolved anew on each access through the room's local player.
        /// </summary>
        private Player Self { get { return Parent.ObjPlayer.player; } }

        //玩家离开原状态.
        private void OffOldState()
        {
            // Remembers riding and flying so OnOldState restores exactly the states dropped here.
            m_riding = Self.IsRideVehicle;
            m_flying = Self.IsFly;

            if (m_riding)
                Self.RideDownVehicle();
            if (m_flying)
                Self.Land();
        }

        //玩家恢复原状态.
        private void OnOldState()
        {
            if (m_riding)
                Self.RideOnVehicle();
            if (m_flying)
                Self.Fly();
        }

        protected override void OnEnter()
        {
            OffOldState();

            var selfTransform = Self.transform;

            // Snaps the deer to the player's position and facing so the deer and player clips play
            // aligned.
            Deer.transform.position = selfTransform.position;
            Deer.transform.rotation = selfTransform.rotation;  //最初的方向直接对脸上

            Deer.Anim.CrossFade(DeerAnimName);
            Self.PlayOnceAnim(PlayerAnimName);
        }

        protected override void OnUpdate()
        {
        }

        protected override void OnExit()
        {
            OnOldState();

            Messenger.Broadcast("JapanDeer_FinishedInteraction");

            // Rotating (1, 0, 0) by the player's rotation gives the player's right-hand direction,
            // so the player steps one unit sideways off the deer's spot.
            var pos = Self.transform.position + Self.transform.rotation * new Vector3(1, 0);
            Self.MoveTo(pos, false);
        }

        public override DeerFSMStateType CheckTransition()
        {
            // When the deer's clip ends the state hands off to Walk, whose entry picks a new
            // random point and leads the deer away.
            if (!Deer.Anim.isPlaying)
                return DeerFSMStateType.Walk;
            return StateType;
        }
    }

    //抚摸态
    public class DeerFuMoState : DeerInteractState
    {
        public DeerFuMoState(DeerFSMStateMachine parent, Deer deer) : base(parent, deer, DeerFSMStateType.FuMo) { }

        protected override string DeerAnimName { get { return "fumo"; } }


        protected override string PlayerAnimName
        {
            get { return "nailiangxiaolu_fumo"; }
        }
    }

    //喂食态
    public class DeerWeiShiState : DeerInteractState
    {
        public DeerWeiShiState(DeerFSMStateMachine parent, Deer deer) : base(parent, deer, DeerFSMStateType.WeiShi) { }

        protected override string DeerAnimName { get { return "weishi"; } }


        protected override string PlayerAnimName
        {
            get { return "nailiangxiaolu_weishi"; }
        }
    }
    #endregion
}
