/*
 * Places a deer on a stage, wanders it with a NavMeshAgent inside its own rectangular area, and
 * drives its behavior through a DeerFSMStateMachine updated every frame. Init attaches the
 * component and records the stage, index and room. Start then picks a random spawn point, adds a
 * disabled agent, builds the state machine and shows a name label above the deer. States call
 * MoveTo, RandomMove and StopMove, and MoveTo's callback fires once when the agent gets within 0.1
 * of the destination. Each frame also broadcasts a message whenever the local player enters or
 * leaves the feed-distance box around the deer.
 */
using System;

using NewPlayer;

using UnityEngine;
using UnityEngine.AI;

using Dance.Behavior;
using Common.Messenger;

namespace Room
{
    public class Deer : MonoBehaviour
    {
        // 小鹿的行走速度和跑步速度
        public static float WalkSpeed = 1f;
        public static float RunSpeed = 3f;
        // 喂食距离.
        public static float FeedDistance = 2f;
        // modelTopUI离角色高度
        public static float TopUIOffset = 1.2f;
        // 小鹿的初始位置生成点
        public static Vector3[] LocalPos = new Vector3[] { new Vector3(-27f, 0.1f, -30f), new Vector3(1f, 0.14f, -27f), new Vector3(17.5f, -1.3f, 14.5f) };
        // 小鹿组的区域大小
        public static Vector3[] AreaSize = new Vector3[] { new Vector3(25f, 1f, 15f), new Vector3(16f, 1f, 23f), new Vector3(20f, 1f, 20f) };

        private Animation m_anim;
        /// <summary>
        /// Set by MoveTo and cleared after it runs once in OnReach; a later MoveTo overwrites a
        /// callback that has not fired yet.
        /// </summary>
        private Action m_onReach;
        protected DeerFSMStateMachine m_stateMachine;
        private NavMeshAgent m_agentDeer;
        private Quaternion m_rotate;
        private RoomJapan m_room;
        /// <summary>
        /// Holds the last in-range result, so the in and out messages are broadcast only when it
        /// changes, not every frame.
        /// </summary>
        private bool m_inFeedDistance;

        /// <summary>
        /// Indexes LocalPos and AreaSize, so it must stay below their length of three.
        /// </summary>
        private int m_deerIndex;
        private Transform m_transStage;
        private Modules.UI.UI_Billboard_ModelName m_modelTop;

        /// <summary>
        /// Finds the Animation on child "xiaolu" on first use and caches it; Unity's
        /// destroyed-object check makes a destroyed component test as missing, so the lookup then
        /// runs again.
        /// </summary>
        public Animation Anim
        {
            get
            {
                if (!m_anim)
                {
                    m_anim = transform.Find("xiaolu").GetComponent<Animation>();
                }
                return m_anim;
            }
        }

        // 获取小鹿所在的RoomJapan实例
        public RoomJapan Room { get { return m_room; } }

        // 初始化一只小鹿
        public static void Init(GameObject objStage, int deerIndex, RoomJapan room, Action<Transform> deerTrans)
        {
            // Index 0 maps to child "xiaolu1", 1 to "xiaolu2" and so on; an index at or above
            // DeerCount throws before any lookup.
            if (deerIndex >= RoomJapan.DeerCount)
                throw new ArgumentException("deerIndex >= RoomJapan.DeerCount    小鹿最多只有3头...");

            var trans = objStage.transform.Find("xiaolu" + (deerIndex + 1));
            var deer = trans.gameObject.AddComponent<Deer>();
            // Initialize runs right after AddComponent and before Unity calls Start, so Start can
            // already use the stage, index and room.
            deer.Initialize(objStage.transform, deerIndex, room);

            if (deerTrans != null)
            {
                deerTrans(trans);
            }
        }

        /// <summary>
        /// True only outside baby view and while the local player is idle, walking or running; any
        /// other player state blocks interaction.
        /// </summary>
        public bool CanInteract()
        {
            RoomPlayer localPlayer = m_room.LocalPlayer;
            eCharState state = localPlayer.player.stateController.CurrState.State;
            if (!localPlayer.roomPlayer.IsBabyView)
            {
                return state == eCharState.Idle || state == eCharState.Walk || state == eCharState.Run;
            }
            return false;
        }

        //布置好三头小鹿后需要赋予Deer类额外的关联的值，以便调用Room里的方法
        private void Initialize(Transform transStage, int deerIndex, RoomJapan room)
        {
            m_transStage = transStage;
            m_deerIndex = deerIndex;
            m_room = room;
        }

        void Start()
        {
            //随机赋予每头小鹿出生点
            transform.position = GetRandomPos();
            //让小鹿拥有路径过滤能力
            InitPathAgent();
            //初始化状态机
            m_stateMachine = new DeerFSMStateMachine(this);
            CreateTopUI();
        }

        //小鹿路径过滤组件
        private void InitPathAgent()
        {
            m_agentDeer = gameObject.AddComponent<NavMeshAgent>();
            // Automatic rotation is off because Update turns the deer toward the agent's steering
            // target itself.
            m_agentDeer.updateRotation = false;
            m_agentDeer.acceleration = 40;
            m_agentDeer.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;

            //最初组件先暂时隐藏
            m_agentDeer.enabled = false;
        }

        private void CreateTopUI()
        {
            // The label follows this transform at TopUIOffset height and is handed back to the
            // billboard module in OnDestroy.
            m_modelTop = Common.AppInterface.GUIModule.BillboardUI.GetModelTopUI(transform, m_room.CurrentCamera, TopUIOffset);

            var name = Localization.Get("奈良鹿");
            m_modelTop.Show(name);
        }

        void OnDestroy()
        {
            if (m_modelTop)
            {
                Common.AppInterface.GUIModule.BillboardUI.RecycleModelUI(m_modelTop);
                m_modelTop = null;
            }
        }

        void Update()
        {
            // The state machine runs first, so a state change made this frame, which can call
            // MoveTo or StopMove, is already reflected in the agent checks below.
            m_stateMachine.Update();

            //移动逻辑
            if (m_agentDeer.enabled)
            {
                if (Vector3.Distance(m_agentDeer.steeringTarget, transform.position) != 0)
                {
                    m_rotate = Quaternion.LookRotation(m_agentDeer.steeringTarget - transform.position, Vector3.up);
                    // With t = 0.7 measured from the target toward the current rotation, each
                    // frame closes about 30% of the remaining angle, giving a smoothed turn.
                    transform.rotation = Quaternion.Slerp(m_rotate, transform.rotation, 0.7f);
                }

                // Zero is excluded, so a reach is reported only when the remaining distance is
                // positive and under 0.1; OnReach clears the callback so it fires once.
                if (m_agentDeer.remainingDistance != 0 && m_agentDeer.remainingDistance < 0.1f)
                {
                    OnReach();
                }
            }

            if (InFeedDistance())
            {
                if (!m_inFeedDistance)
                {
                    m_inFeedDistance = true;
                    Messenger.Broadcast("JapanDeerInFeedDistance");
                }
            }
            else
            {
                if (m_inFeedDistance)
                {
                    m_inFeedDistance = false;
                    Messenger.Broadcast("JapanDeerOutFeedDistance");
                }
            }
        }

        bool InFeedDistance()
        {
            if (m_room.LocalPlayer != null &&
                m_room.LocalPlayer.agent != null)
            {
                var posDeer = transform.position;
                var posPlayer = m_room.LocalPlayer.agent.transform.position;

                var dis = (posDeer - posPlayer);
                // Each axis is tested separately, a box rather than a sphere: an offset of (1.5,
                // 0, 1.9) counts as in range although its true length is about 2.42.
                return Math.Abs(dis.x) < FeedDistance && Math.Abs(dis.y) < FeedDistance && Math.Abs(dis.z) < FeedDistance;
            }
            return false;
        }

        // 小鹿按路径到达目标点方法
        public void MoveTo(bool run, Vector3 pos, Action onReach)
        {
            m_agentDeer.enabled = true;
            // Speed is RunSpeed 3 or WalkSpeed 1; the agent is enabled first so the destination is
            // set on an active agent.
            m_agentDeer.speed = run ? RunSpeed : WalkSpeed;
            m_agentDeer.SetDestination(pos);
            m_onReach = onReach;
        }

        //小鹿随机走动
        public void RandomMove(bool run, Action onReach)
        {
            var pos = GetRandomPos();
            MoveTo(run, pos, onReach);
        }

        //小鹿转身
        bool RotateDelta(Vector3 direction)
        {
            direction.y = 0;
            if (direction == Vector3.zero)
            {
                return true;
            }
            var targetRot = Quaternion.LookRotation(direction);
            float angle = Quaternion.Angle(targetRot, transform.rotation);
            // Turns at up to 720 degrees per second: with a 90 degree gap and a 0.02 s frame,
            // delta is 14.4 / 90 = 0.16; once the gap fits in one frame delta clamps to 1 and the
            // method reports the turn as done. A flat zero direction counts as already facing.
            float delta = Mathf.Clamp01((360f * 2f) * Time.deltaTime / angle);
            transform.rotation = Quaternion.Lerp(transform.rotation, targetRot, delta);
            return (delta == 1);
        }

        //小鹿停止走动
        public void StopMove()
        {
            if (m_agentDeer.enabled)
            {
                // Stops and then disables the agent, so Update's movement block no longer runs and
                // a pending reach callback stays unfired until the next MoveTo replaces it.
                m_agentDeer.isStopped = true;
                m_agentDeer.enabled = false;
            }
        }

        void OnReach()
        {
            if (m_onReach != null)
            {
                m_onReach();
                m_onReach = null;
            }
        }

        Vector3 GetRandomPos()
        {
            var x = AreaSize[m_deerIndex].x;
            var z = AreaSize[m_deerIndex].z;
            // Each offset is centered on the area: for deer 0 with AreaSize (25, 1, 15), x falls
            // between -12.5 and 12.5 and z between -7.5 and 7.5, and y is 0 before the stage
            // position and LocalPos are added.
            float xx = UnityEngine.Random.Range(0, x) - x / 2;
            float zz = UnityEngine.Random.Range(0, z) - z / 2;
            var pos = new Vector3(xx, 0, zz);
            return m_transStage.position + LocalPos[m_deerIndex] + pos;
        }

        //交互态->进入抚摸态
        public void FuMo()
        {
            // Forces the interaction state from outside the machine's own transitions; the current
            // state's Exit runs first, so an active walk is stopped.
            m_stateMachine.ChangeState(DeerFSMStateType.FuMo);
        }

        //交互态->进入喂食态.
        public void WeiShi()
        {
            m_stateMachine.ChangeState(DeerFSMStateType.WeiShi);
        }
    }
}
