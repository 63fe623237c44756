/*
 * Runs a pet's state machine the same way as the deer's, with one added duty: the client whose
 * player counts as first in the room reports the pet's state, position and rotation to the server
 * through ClientCourtyard. While the pet's nowState is KeepStop the machine does not run; KeepTime
 * counts down, and once it reaches -2 the first player reports a resumed state. Otherwise each
 * frame runs the usual check, change and update cycle and, about every 0.06 seconds, sends the
 * state.
 */
using System.Collections.Generic;
using NewPlayer;
using Modules.UI;
using JallaRa.Network.Utility;
using ClientData;
using UnityEngine;
using Common.Messenger;

namespace Room
{
    #region 基类
    public abstract class PetFSMState
    {
        public PetFSMState(PetFSMStateMachine parent, HomePet pet, PetFSMStateType type)
        {
            m_parent = parent;
            Pet = pet;
            StateType = type;
        }

        protected HomePet Pet { get; private set; }
        protected PetFSMStateType StateType { get; private set; }
        protected float Timer { get { return m_timer; } }
        protected bool ReachHoldTime { get { return m_timer >= m_holdTime; } }
        /// <summary>
        /// Fixed at five seconds, unlike the deer's random hold, unless a state overrides it.
        /// </summary>
        protected virtual float HoldTime { get { return 5f; } }
        protected PetFSMStateMachine Parent { get { return m_parent; } }

        private float m_timer;
        private float m_holdTime;
        private PetFSMStateMachine m_parent;

        public void Enter()
        {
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
        public abstract PetFSMStateType CheckTransition();
    }
    #endregion

    #region 状态机
    public class PetFSMStateMachine
    {
        public RoomPlayer ObjPlayer { get { return m_pet.Room.LocalPlayer; } }
        /// <summary>
        /// When false, the periodic send is skipped and the send timer keeps growing, so a send
        /// happens on the first frame it is true again.
        /// </summary>
        public bool canSendToGame = true;
        public PetFSMStateMachine(HomePet pet)
        {
            m_pet = pet;

            m_states = new Dictionary<PetFSMStateType, PetFSMState>(new PetFSMStateCompare());
            m_states.Add(PetFSMStateType.Idle, new PetIdleState(this, pet));
            m_states.Add(PetFSMStateType.Walk, new PetWalkState(this, pet));
            m_states.Add(PetFSMStateType.XiuXian, new PetXiuXianState(this, pet));
            m_states.Add(PetFSMStateType.FuMo, new PetFuMoState(this, pet));
            m_states.Add(PetFSMStateType.WeiShi, new PetWeiShiState(this, pet));

            EnterState(PetFSMStateType.Idle);
        }

        void EnterState(PetFSMStateType type)
        {
            m_states[type].Enter();
            m_currentState = type;
        }

        private void SendPetReSet()
        {
            var firstPlayer = CheckTheFirstPlayer();
            // Only the first player's client sends; on other clients nowState stays at KeepStop.
            if (firstPlayer != null && firstPlayer.roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                if (m_pet.nowState == PetFSMStateType.KeepStop)
                {
                    // The current state's transition is only evaluated, not applied, so the
                    // machine's own current state does not change here.
                    var next = m_states[m_currentState].CheckTransition();

                    CSingleton<ClientCourtyard>.Singleton.ChangeHomeShowState(m_pet._petConfig.f_PetID, (byte)EventIndex.ChangeState, (byte)next, m_pet.index, m_pet.transform.position.x,
                    m_pet.transform.position.y, m_pet.transform.position.z, m_pet.transform.rotation.eulerAngles.x, m_pet.transform.rotation.eulerAngles.y, m_pet.transform.rotation.eulerAngles.z, CSingleton<ClientCourtyard>.Singleton.CurHomeID, CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID);

                    // Leaving KeepStop here lets the next Update run the normal cycle.
                    m_pet.nowState = next;
                }
            }
        }

        private void SendPetStateToServer(PetFSMStateType next)
        {
            var firstPlayer = CheckTheFirstPlayer();
            if (firstPlayer != null && firstPlayer.roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                CSingleton<ClientCourtyard>.Singleton.ChangeHomeShowState(m_pet._petConfig.f_PetID, (byte)EventIndex.ChangeState, (byte)next, m_pet.index, m_pet.transform.position.x,
                 m_pet.transform.position.y, m_pet.transform.position.z, m_pet.transform.rotation.eulerAngles.x, m_pet.transform.rotation.eulerAngles.y, m_pet.transform.rotation.eulerAngles.z, CSingleton<ClientCourtyard>.Singleton.CurHomeID, CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID);
           
                m_pet.nowState = next;
            }
        }

        public RoomPlayerData CheckTheFirstPlayer()
        {
            var curroomPlayerInfo = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.AllPlayer;
            var roomSceneDir = CSingleton<ClientCourtyard>.Singleton.CourtyardScenePlayer;
            // && binds tighter than ||, so a player matches if the scene map lists it with value
            // 0, or if the map lacks it and it is the local role; Find returns the first match in
            // room order, or null.
            return curroomPlayerInfo.Find(x => roomSceneDir.ContainsKey(x.roleId) && roomSceneDir[x.roleId] == 0 || !roomSceneDir.ContainsKey(x.roleId) && x.roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID);

        }
        float time = 0;
        public void Update()
        {
            if (m_pet.nowState == PetFSMStateType.KeepStop)
            {
                // KeepTime stops decreasing at -2, so the reset below is retried every frame until
                // a send succeeds.
                if (m_pet.KeepTime > -2)
                {
                    m_pet.KeepTime -= Time.deltaTime;
                }
                if (m_pet.KeepTime <= -2)
                {
                    SendPetReSet();
                }
            }
            else
            {
                var next = m_states[m_currentState].CheckTransition();
                ChangeState(next);
                m_states[m_currentState].Update();

                time += Time.deltaTime;
                // With 0.016 s frames the threshold is crossed on the fourth frame, so a send goes
                // out about every 0.064 seconds.
                if (time > 0.06f)
                {
                    if (canSendToGame)
                    {
                        // After ChangeState, next equals the current state whether or not it
                        // changed, and the send also stamps it into nowState.
                        SendPetStateToServer(next);
                        time = 0;
                    }
                }
            }
        }

        public void ChangeState(PetFSMStateType next)
        {
            if (next != m_currentState)
            {
                m_states[m_currentState].Exit();
                EnterState(next);
            }
        }

        Dictionary<PetFSMStateType, PetFSMState> m_states;

        PetFSMStateType m_currentState;

        HomePet m_pet;

        private class PetFSMStateCompare : IEqualityComparer<PetFSMStateType>
        {
            public bool Equals(PetFSMStateType x, PetFSMStateType y)
            {
                return x == y;
            }

            public int GetHashCode(PetFSMStateType obj)
            {
                return (int)obj;
            }
        }
    }
    #endregion

    #region 具体相关状态
    //抚摸态
    public class PetFuMoState : PetInteractState
    {
        public PetFuMoState(PetFSMStateMachine parent, HomePet pet) : base(parent, pet, PetFSMStateType.FuMo) { }

        protected override string PetAnimName { get { return "fumo"; } }


        protected override string PlayerAnimName
        {
            // The player clip name is the pet's configured resource name followed by "_fumo".
            get { return  Pet._petConfig.f_PetResources + "_fumo"; }
        }
    }
    #endregion
}
