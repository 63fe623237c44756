/*
 * Drives one courtyard pet. The static Init attaches this component to the pet model found under
 * the stage. On each frame the pet does one of two things: it patrols four fixed waypoints through
 * a NavMeshAgent and a PetFSMStateMachine, or it walks toward a target position that the server
 * sent. Update decides which mode runs by checking whether the state machine's first player is the
 * local role. RefreshHomePetPos messages set the target, the animation and the FSM state, while
 * FuMo and WeiShi report the local player's interaction to the server. The component also
 * broadcasts when the local player enters or leaves feed range.
 */
using Common;
using UnityEngine;
using ClientData;
using JallaRa;
using JallaRa.Network;
using UnityEngine.AI;
using Room;
using System;
using Common.Messenger;
using Modules.UI;

namespace Modules.UI
{
    /// <summary>
    /// Added at runtime by Init, never placed in a scene by hand, so Initialize must run before
    /// Start reads the room, config and pet data.
    /// </summary>
    public class HomePet : MonoBehaviour
    {
        /// <summary>
        /// Waypoint index copied from the last server message for this pet; -1 until one arrives.
        /// </summary>
        int resIndex = -1;
        Animation m_anim;

        /// <summary>
        /// True when this client moves the pet itself, false when it follows targetPos from the
        /// server. Update recomputes it every frame, so values written by ChangePetPos, FuMo or
        /// WeiShi hold only until the next Update.
        /// </summary>
        private bool petControl_Self = true;

        /// <summary>
        /// Gate for server position messages. ChangeIdleState clears it, and Update sets it again
        /// after three seconds.
        /// </summary>
        bool isReceive = true;

        /// <summary>
        /// Lazily finds the sibling child named by the config's resource name under this object's
        /// parent. It caches the result in m_anim, the field ChangePetPos reads directly.
        /// </summary>
        public Animation Anim
        {
            get
            {
                if (!m_anim)
                    m_anim = this.transform.parent.Find(_petConfig.f_PetResources).GetComponent<Animation>();
                return m_anim;
            }
        }
        public static float WalkSpeed = 1;

        public static float RunSpeed = 1;

        /// <summary>
        /// Half-width of the box checked by InFeedDistance; each axis is tested separately.
        /// </summary>
        public static float FeedDistance = 2;
        /// <summary>
        /// A server target farther than this from the pet makes ChangePetPos teleport the pet
        /// instead of walking it.
        /// </summary>
        public static float InitDistance = 2;

        /// <summary>
        /// Patrol waypoints for self-controlled movement; GetNextPos keeps the index within 0–3.
        /// </summary>
        public static Vector3[] LocalPos = new Vector3[] { new Vector3(201.07f, 0, 8.93f), new Vector3(188.13f, 0, 8.53f), new Vector3(209.13f, 0, -9.04f), new Vector3(186.89f, 0, -4.981f) };


        /// <summary>
        /// Listeners are added here and removed in OnDestroy with the same keys and handlers.
        /// </summary>
        private void Awake()
        {
            Messenger<string, uint>.AddListener("str_OnChangePetNameRes", ChangeTopUI);
            Messenger<GameMsg_S2C_ChangeHomeShowState>.AddListener("RefreshHomePetPos", ChangePetPos);
            Messenger<UInt32>.AddListener("SetPetStateIdle", ChangeIdleState);
        }


        private void OnDestroy()
        {
            m_agentPet = null;
            if (topUI)
            {
                Common.AppInterface.GUIModule.BillboardUI.RecycleSpiritUI(topUI);
                topUI = null;
            }
            Messenger<string, uint>.RemoveListener("str_OnChangePetNameRes", ChangeTopUI);
            Messenger<GameMsg_S2C_ChangeHomeShowState>.RemoveListener("RefreshHomePetPos", ChangePetPos);
            Messenger<UInt32>.RemoveListener("SetPetStateIdle", ChangeIdleState);
            m_stateMachine = null;
        }

        private UnityEngine.Quaternion m_rotate;

        private CourtyardExternalRoom m_room;

        public CourtyardExternalRoom Room
        {
            get { return m_room; }
        }

        public PetFSMStateMachine m_stateMachine;

        public PetFSMStateType stateType;

        private NavMeshAgent m_agentPet;

        private System.Action m_onReach;

        private bool m_inFeedDistance;

        private Transform m_transStage;

        private UI_Billboard_SpiritTopUI topUI;

        private Transform petTrans;

        public Item_t_home_pet _petConfig;
        private RoomPet m_petdata;
        public int index;


        /// <summary>
        /// Builds the cube path from num and looks for the pet resource under it; nothing happens
        /// if that child is absent.
        /// </summary>
        public static void Init(GameObject objStage, CourtyardExternalRoom room, uint petId, RoomPet petData, int num)
        {
            var petcfg = Config_t_home_pet.Singleton.GetConfig(petId);
            string resName = petcfg.f_PetResources;

            // posIndex is num + 3. For example, num 1 gives "InitPos/Cube (4)/".
            int posIndex = 4 + num -1;
            string str = string.Format("InitPos/Cube ({0})/",posIndex);

            var petRes = objStage.transform.Find(str + resName);
            if (petRes)
            {
                // From index 6 upward the pet is found under its own cube but positioned at the
                // cube two lower. For example, num 3 looks under Cube (6) and moves the pet to
                // Cube (4).
                if (posIndex >= 6)
                {
                    str = string.Format("InitPos/Cube ({0})/", posIndex-2);
                }
                petRes.transform.position = objStage.transform.Find(str).transform.position;
                petRes.gameObject.tag = TagName.HomePet;
                HomePet pet = petRes.gameObject.AddComponent<HomePet>();
                pet.Initialize(objStage.transform, room, Config_t_home_pet.Singleton.GetConfig(petId),petData, num, petRes);
            }
        }
        /// <summary>
        /// Stores the references the rest of the class uses and registers the pet in the room's
        /// HomePetList. The starting waypoint index is num.
        /// </summary>
        private void Initialize(Transform transStage,CourtyardExternalRoom room, Item_t_home_pet config, RoomPet petdata, int indexs, Transform pet)
        {
            m_transStage = transStage;
            m_room = room;
            _petConfig = config;
            m_petdata = petdata;
            index = indexs;
            petTrans = pet;
            m_room.HomePetList.Add(this);
        }

        /// <summary>
        /// Rebuilds the pet's top UI on a name-change event, using the room camera and this pet's
        /// entry in the current home's pet map.
        /// </summary>
        void ChangeTopUI(string arg1, uint arg2)
        {
            m_petdata.HideTopUI();
            m_petdata.ShowTopUI(m_room.CurrentCamera, CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_mapPet[_petConfig.f_PetID]);
        }

        /// <summary>
        /// Only true when the local player is not in baby view and their character state is Idle,
        /// Walk or Run.
        /// </summary>
        public bool CanInteract()
        {
            RoomPlayer player = m_room.LocalPlayer;
            Dance.Behavior.eCharState state = player.player.stateController.CurrState.State;
            if (!player.roomPlayer.IsBabyView)
            {
                if (state == Dance.Behavior.eCharState.Idle || state == Dance.Behavior.eCharState.Walk || state == Dance.Behavior.eCharState.Run)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The agent must exist before the state machine is created, because the first ChangeState
        /// may start moves that use it. The initial state is the serialized stateType.
        /// </summary>
        void Start()
        {
            InitPathAgent();
            m_stateMachine = new PetFSMStateMachine(this);
            m_stateMachine.ChangeState(this.stateType);
        }

        private void InitPathAgent()
        {
            m_agentPet = gameObject.AddComponent<NavMeshAgent>();

            // A high acceleration makes the agent reach its set speed almost at once. Speed is
            // replaced by MoveTo on every move.
            m_agentPet.acceleration = 40f;
            m_agentPet.speed = 1f;
            // The agent only moves the pet; it does not turn it.
            m_agentPet.updateRotation = false;
            m_agentPet.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;

            // Starts disabled; MoveTo and StartMove enable it, and StopMove disables it.
            m_agentPet.enabled = false;
            gameObject.AddComponent<LookAt>();
        }

        /// <summary>
        /// Reacts only to this pet's ID. It forces Idle and halts the agent.
        /// </summary>
        private void ChangeIdleState(uint id)
        {
            if (_petConfig.f_PetID == id)
            {
                m_stateMachine.ChangeState(PetFSMStateType.Idle);
                StopMove();
                // Mutes ChangePetPos so a server update arriving right after cannot restart
                // movement. Update lifts this after three seconds.
                isReceive = false;
            }
        }

        /// <summary>
        /// Dropped while muted and before Start has built the state machine. nowState is taken from
        /// every message, including those for other pets.
        /// </summary>
        private void ChangePetPos(GameMsg_S2C_ChangeHomeShowState res)
        {
            if (!isReceive) return;
            if(m_stateMachine == null) return;
            nowState = (PetFSMStateType)res.m_nState;
            if (res.m_nShowTypeID == _petConfig.f_PetID)
            {
                if (!petTrans)
                    return;

                targetPos = new Vector3(res.m_fX, res.m_fY, res.m_fZ);
                KeepTime = res.m_nHoldTime;
                petControl_Self = false;
                InteractiveRoleID = res.m_nRoleID;
                resIndex = res.m_nIndex;

                // Snaps the pet when the target is far. For example, a pet at (0,0,0) with target
                // (3,0,0) is 3 away, which is more than 2, so it jumps; closer targets are walked
                // to by ChangePetPosByServer.
                if(Vector3.Distance(petTrans.position, targetPos) > InitDistance)
                {
                    petTrans.position = targetPos;
                }

                switch (nowState)
                {
                    case PetFSMStateType.Idle:
                        if (!m_anim.IsPlaying("idle"))
                        {
                            m_anim.CrossFade("idle");
                        }
                        StopMove();
                        m_stateMachine.ChangeState(PetFSMStateType.Idle);
                        break;
                    case PetFSMStateType.Walk:
                        if (!m_anim.IsPlaying("zoulu"))
                        {
                            Debug.Log("!!!IsPlaying");
                            m_anim.CrossFade("zoulu");
                        }
                        StartMove();
                        m_stateMachine.ChangeState(PetFSMStateType.Walk);
                        break;
                    // XiuXian only changes the animation and leaves the agent and FSM state as
                    // they are.
                    case PetFSMStateType.XiuXian:
                        if (!m_anim.IsPlaying("xiuxian02"))
                            m_anim.CrossFade("xiuxian02");
                        break;
                    // FuMo and WeiShi place the pet on the interacting player's transform, looked
                    // up by the role ID in the message.
                    case PetFSMStateType.FuMo:
                        if (!m_anim.IsPlaying("fumo"))
                        {
                            m_anim.CrossFade("fumo");
                        }
                        petTrans.position = Common.AppInterface.RoomModule.GetRoom().GetRoomPlayer(res.m_nRoleID).player.transform.position;
                        petTrans.rotation = Common.AppInterface.RoomModule.GetRoom().GetRoomPlayer(res.m_nRoleID).player.transform.rotation;
                        break;
                    case PetFSMStateType.WeiShi:
                        if (!m_anim.IsPlaying("weishi"))
                            m_anim.CrossFade("weishi");
                        petTrans.position = Common.AppInterface.RoomModule.GetRoom().GetRoomPlayer(res.m_nRoleID).player.transform.position;
                        petTrans.rotation = Common.AppInterface.RoomModule.GetRoom().GetRoomPlayer(res.m_nRoleID).player.transform.rotation;
                        break;
                    // KeepStop looks the same as Idle locally: idle animation, Idle state, agent
                    // stopped.
                    case PetFSMStateType.KeepStop:
                        if (!m_anim.IsPlaying("idle"))
                        {
                            m_anim.CrossFade("idle");
                        }
                        m_stateMachine.ChangeState(PetFSMStateType.Idle);
                        StopMove();

                        break;
                    default:
                        m_anim.CrossFade("idle");
                        break;
                }
            }
        }

        private uint animCount;
        private float leftTime;

        private byte nowStste;

        private Vector3 targetPos;

        private RoomPlayerData playerZero;

        public PetFSMStateType nowState;

        public float KeepTime;

        public uint InteractiveRoleID;
        private float timer = 0;
        /// <summary>
        /// Order per frame: release the mute timer, pick the controlling side, move the pet by that
        /// side's rules, then update the feed-range flag.
        /// </summary>
        private void Update()
        {
            if(!isReceive)
            {
                // The timer counts only while muted and resets to 0 when the mute ends.
                timer += Time.deltaTime;
                if(timer > 3)
                {
                    isReceive = true;
                    timer = 0;
                }
            }
            // The pet is self-controlled only when the first player reported by the state machine
            // is the local role; with no such player it follows the server.
            playerZero = m_stateMachine.CheckTheFirstPlayer();
            if(playerZero != null && playerZero.roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                petControl_Self = true;
            }
            else
            {
                petControl_Self = false;
            }


            if (!petControl_Self)
            {
                if (Vector3.Distance(this.transform.position, targetPos) > 0.1f)
                {
                    // Keeps re-targeting the agent until the pet is within 0.1 of the server
                    // target.
                    ChangePetPosByServer(targetPos);
                }
            }

            {
                if (petControl_Self)
                {
                    SelfUpdatePetPos();
                    m_stateMachine.Update();
                }
            }

            // Broadcasts only on transitions, so listeners get one In event per entry, carrying
            // the pet ID, and one Out event per exit.
            if (InFeedDistance())
            {
                if (!m_inFeedDistance)
                {
                    m_inFeedDistance = true;
                    Messenger<UInt32>.Broadcast("HomePetInFeedDistance", _petConfig.f_PetID);
                }
            }
            else if (m_inFeedDistance)
            {
                m_inFeedDistance = false;
                Messenger.Broadcast("HomePetOutFeedDistance");
            }
        }


        /// <summary>
        /// Does nothing while the agent is disabled.
        /// </summary>
        public void SelfUpdatePetPos()
        {
            if (m_agentPet.enabled)
            {
                // A remaining distance of exactly 0 is treated as idle: the pet advances to the
                // next waypoint.
                if (m_agentPet.remainingDistance == 0)
                {
                    index += 1;
                    Vector3 nextpos = GetNextPos();
                    m_agentPet.SetDestination(nextpos);
                }
                // The arrival radius grows with the pet's type ID: 0.1 + (typeID − 1). Type 1
                // gives 0.1, and type 3 gives 2.1.
                if (m_agentPet.remainingDistance != 0 && m_agentPet.remainingDistance < 0.1f + (m_petdata.PetData.m_nTypeID -1))
                {
                    OnReach();
                }
            }


        }

        /// <summary>
        /// Server-following counterpart of SelfUpdatePetPos. It sets the destination each frame and
        /// uses the same arrival radius, but never picks waypoints itself.
        /// </summary>
        private void ChangePetPosByServer(Vector3 pos)
        {
            if (m_agentPet.enabled)
            {
                if (Vector3.Distance(this.transform.position, pos) > 0.0f)
                {
                    m_agentPet.SetDestination(pos);
                }
                if (m_agentPet.remainingDistance != 0 &&  m_agentPet.remainingDistance < 0.1f+ (m_petdata.PetData.m_nTypeID - 1))
                {
                    OnReach();
                }
            }
        }


        /// <summary>
        /// Box test, not a sphere. An offset of (1.5, 0, 1.9) is in range, but (2, 0, 0) is not,
        /// because each axis must be under 2.
        /// </summary>
        private bool InFeedDistance()
        {
            if (m_room.LocalPlayer != null && m_room.LocalPlayer.agent)
            {
                Vector3 selfPos = this.transform.position;
                Vector3 targetPos = m_room.LocalPlayer.agent.transform.position;
                Vector3 dis = selfPos - targetPos;
                return Math.Abs(dis.x) < FeedDistance && Math.Abs(dis.y) < FeedDistance && Math.Abs(dis.z) < FeedDistance;
            }

            return false;
        }

        /// <summary>
        /// 移动到目标地点
        /// </summary>
        /// <param name="run">暂时没用</param>
        /// <param name="pos">目标点</param>
        /// <param name="onReach">触发回调</param>
        public void MoveTo(bool run, Vector3 pos, System.Action onReach)
        {
            m_agentPet.enabled = true;
            // Speed rises with the waypoint index. Through RandomMove the index is 0–3, giving
            // speeds of 0.6 to 0.675.
            m_agentPet.speed = 0.6f + 0.025f * index;
            m_agentPet.SetDestination(pos);
            this.m_onReach = onReach;
        }

        public void RandomMove(bool run, System.Action onReach)
        {
            Vector3 nextPos = GetNextPos();
            MoveTo(run, nextPos, onReach);
        }

        public void StopMove()
        {
            if (m_agentPet.enabled)
            {
                m_agentPet.enabled = false;
            }
        }

        public void StartMove()
        {
            if (!m_agentPet.enabled)
            {
                m_agentPet.enabled = true;
            }
        }
        



        /// <summary>
        /// Runs the pending callback at most once, then moves on to the next waypoint. The field is
        /// cleared after the callback has run.
        /// </summary>
        private void OnReach()
        {

            if (this.m_onReach != null)
            {
                m_onReach();
                index++;
                this.m_onReach = null;
            }
        }


        /// <summary>
        /// Wraps indexes above 3 and below 0 back to 0. For example, an index of 4 returns
        /// LocalPos[0]. The corrected value is written back to index.
        /// </summary>
        private Vector3 GetNextPos()
        {
            if (index > 3)
            {
                index = 0;
            }
            if (index <= -1)
            {
                index = 0;
            }
            return LocalPos[index];
        }
        public RoomPlayer ObjPlayer
        {
            get { return this.Room.LocalPlayer; }
        }

        /// <summary>
        /// The animation card request is sent only when the local player's CanPetJiaoHu is true;
        /// the card ID depends on sex (Girl uses the female touch ID). The state change and server
        /// report happen either way.
        /// </summary>
        public void FuMo()
        {
            petControl_Self = true;
            RoomBase room = Common.AppInterface.RoomModule.GetRoom();
            uint cardId = 0;
            if (room.LocalPlayer.player.CanPetJiaoHu)
            {
                if (room.LocalPlayer.player.PlayerSex == Sex_Type.Girl)
                    cardId = this._petConfig.f_IDTouchFemale;
                else
                    cardId = this._petConfig.f_IDTouchMale;

                CSingleton<ClientRoom>.Singleton.ReqPlayerUseAniCard(cardId);
            }
            this.m_stateMachine.ChangeState(PetFSMStateType.FuMo);
            // Reports the new state with this pet's waypoint index, position and the quaternion's
            // x, y and z components, tagged with the current home and the local role ID.
            CSingleton<ClientCourtyard>.Singleton.ChangeHomeShowState(this._petConfig.f_PetID, (byte)EventIndex.ChangeState,(byte)PetFSMStateType.FuMo, this.index, this.transform.position.x, this.transform.position.y, this.transform.position.z, this.transform.rotation.x, this.transform.rotation.y, this.transform.rotation.z, CSingleton<ClientCourtyard>.Singleton.CurHomeID, CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID, 3);
        }

        /// <summary>
        /// Same flow as FuMo, using the feed card IDs and the WeiShi state.
        /// </summary>
        public void WeiShi()
        {
            petControl_Self = true;
            RoomBase room = Common.AppInterface.RoomModule.GetRoom();
            uint cardId = 0;
            if (room.LocalPlayer.player.CanPetJiaoHu)
            {
                if (room.LocalPlayer.player.PlayerSex == Sex_Type.Girl)
                    cardId = this._petConfig.f_IDFeedFemale;
                else
                    cardId = this._petConfig.f_IDFeedMale;

                CSingleton<ClientRoom>.Singleton.ReqPlayerUseAniCard(cardId);
            }
            this.m_stateMachine.ChangeState(PetFSMStateType.WeiShi);
            CSingleton<ClientCourtyard>.Singleton.ChangeHomeShowState(this._petConfig.f_PetID, (byte)EventIndex.ChangeState,(byte)PetFSMStateType.WeiShi, this.index, this.transform.position.x, this.transform.position.y, this.transform.position.z, this.transform.rotation.x, this.transform.rotation.y, this.transform.rotation.z, CSingleton<ClientCourtyard>.Singleton.CurHomeID, CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID, 3);
        }
    }
}
