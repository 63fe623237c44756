/*
 * Represents one piece of furniture placed on a grid of map nodes. InitData reads the furniture
 * config for size, ground type, fixed position and navigation obstacle sizes, builds the cell
 * grid, collider and obstacle, and then loads the prefab asynchronously, reporting through a
 * callback. To place the model, UpdatePos snaps it to a map node for the current rotation and
 * checks whether the spot is free. SetDown then links its cells into the map and records that
 * spot, Remove unlinks them, and the Revert methods restore the recorded spot and rotation. Models
 * stacked on top are found through the cell links and saved or restored recursively. The _modeNode
 * grid and m_GL's grid size are shared by nearly every method, so SetGLMesh and InitData have to
 * run before any placement call.
 */
using System;
using System.Collections.Generic;
using Common;
using Room;
using UnityEngine;
using UnityEngine.AI;

namespace Node
{
    public class ModelInfo : MonoBehaviour
    {
        /// <summary>
        /// Map node id passed to InitData or SetNodeId; it only feeds the m_NodeId property and the
        /// game object name.
        /// </summary>
        [SerializeField]
        private ushort m_CurNodeId;
        /// <summary>
        /// Footprint in grid cells. InitData overwrites length, width and m_High from the config
        /// string "length,width,high", and every cell loop runs over m_Length by m_Width.
        /// </summary>
        [Header("Area      length * width * high")] public byte m_Length = 1;
        public byte m_Width = 1;
        /// <summary>
        /// Config id of the loaded furniture. Zero means nothing is loaded. InitData returns early
        /// when it is given the code already held.
        /// </summary>
        public uint m_ItemCode;
        /// <summary>
        /// Stays zero until the first SetDown, and while it is zero SetDown links the cells even if
        /// the placement check failed.
        /// </summary>
        public uint m_LastCode;
        public byte m_High;
        /// <summary>
        /// Rotation in quarter turns, kept in 0..3 by the modulo in InitData and SetRotate.
        /// </summary>
        [Space(30)] public byte m_Rot;
        public byte m_RoomIndex;
        /// <summary>
        /// Surface index. 0 takes the floor branches (rotation about Y, a vertical lift on select),
        /// and 1 to 4 take the wall branches of RootOffset, RefrehNodeOffset and
        /// OnOffsetTransRotation.
        /// </summary>
        public byte m_CurMapIndex;
        [SerializeField]
        private NavMeshObstacle navMeshObstacle;
        [SerializeField]
        private List<NavMeshObstacle> m_ListNavMeshObstacleEx;
        [SerializeField]
        private bool m_Land;
        public bool m_SuperPosition;
        public bool m_LandToWall;
        /// <summary>
        /// Ground type 3. The collider is zeroed and disabled, there is no nav obstacle, and the
        /// config's fixed position is ignored.
        /// </summary>
        public bool m_EmptyModel;
        /// <summary>
        /// Set when the config gives a position. m_Root's local position is then left alone, and
        /// UnLoad keeps m_ItemCode.
        /// </summary>
        public bool m_IsFixedPos;
        public bool m_IsChair;
        public bool m_IsAnimChair;
        public uint AnimId;
        public byte m_RoomId;
        public byte m_FixedPos;
        [SerializeField]
        public bool m_CanSitDown;
        [SerializeField]
        public float m_OffsetValue = 0.02f;
        /// <summary>
        /// The loaded prefab is parented under this transform, so OpenSelect's nudge moves the
        /// visible mesh.
        /// </summary>
        public Transform m_OffsetTrans;
        public Transform m_Root;
        /// <summary>
        /// True after SetDown links the cells, false after Remove finishes; it keeps SetDown from
        /// linking twice.
        /// </summary>
        public bool hasSitDown;
        /// <summary>
        /// Cell grid indexed [length, width]. Each cell points back to this model and holds the map
        /// node id it covers, which Remove sets to -1.
        /// </summary>
        private ModelNode[,] _modeNode;
        public BoxCollider m_BoxCollider;
        private Transform m_transform;
        private MapNode _curMapNode;
        /// <summary>
        /// Vector from the anchor map node's position to this transform's position, recomputed for
        /// the current size and rotation by RefrehNodeOffset.
        /// </summary>
        private Vector3 m_NodeOffset;
        private GameObject go;
        private Action<ModelInfo> m_loadFinishCallbak;

        /// <summary>
        /// Last confirmed rotation, anchor node id and cell ids, written by SetDown and
        /// OnConfirmSetDown and read by RevertLastSetDown.
        /// </summary>
        public byte _lastRotate;
        public int _lastNodeId;
        public List<int> _lastNodeIdList;
        public GLMeshRender m_GL;
        public ModelState modelState;
        /// <summary>
        /// Carpets and curtains. They insert into a map node's link instead of replacing it, can
        /// lie under other furniture, and are never nudged by OpenSelect.
        /// </summary>
        private bool m_IsCarpet;
        private bool m_IsWall;
        /// <summary>
        /// FurnitureType.Empty. A non-carpet model may stand on one only if the model is strictly
        /// lower than it.
        /// </summary>
        private bool m_IsCarpetDown;
        private ModelAssetItem m_ItemAsset;
        private NavMeshState m_NavMeshState;
        /// <summary>
        /// Raw obstacle size strings. One entry gives a single Box or Capsule obstacle, and several
        /// entries give one box obstacle each.
        /// </summary>
        private List<string> m_NavMeshSize;
        /// <summary>
        /// All BoxColliders in the loaded prefab. They are tagged as chairs and toggled opposite
        /// to, or together with, m_BoxCollider.
        /// </summary>
        private BoxCollider[] m_ChairBoxColl;
        /// <summary>
        /// Vertical nudge added after a successful placement: -0.001 for carpets and 0 otherwise.
        /// </summary>
        public Vector3 extOffset = Vector3.zero;

        public ushort m_NodeId
        {
            get { return m_CurNodeId; }
        }

        public MapNode _CurMapNode
        {
            get { return _curMapNode; }
        }

        /// <summary>
        /// Caches transform on first access so later reads skip the component lookup.
        /// </summary>
        public Transform _CacheTransform
        {
            get
            {
                if (m_transform == null)
                {
                    m_transform = transform;
                }

                return m_transform;
            }
        }

        /// <summary>
        /// Cell [0, 0] is the anchor cell. It exists only after FormatNodes has run.
        /// </summary>
        public ModelNode _node
        {
            get { return _modeNode[0, 0]; }
        }

        /// <summary>
        /// The anchor's map node id, or -1 once Remove has released the cells.
        /// </summary>
        public int _nodeId
        {
            get { return _node.GetNodeId(); }
        }

        public Vector3 _nodePos
        {
            get { return m_Root.position; }
        }

        public Vector3 NodeOffset
        {
            get { return m_NodeOffset; }
        }

        public void SetGLMesh(GLMeshRender gl)
        {
            m_GL = gl;
        }

        public bool IsWall
        {
            get { return m_IsWall; }
        }

        /// <summary>
        /// Renames the object as room_item_node_map_fixed; for example room 1, item 2003, node 450,
        /// floor, no fixed position gives "1_2003_450_0_0".
        /// </summary>
        public void SetNodeId(ushort nodeId)
        {
            m_CurNodeId = nodeId;
            gameObject.name = string.Format("{0}_{1}_{2}_{3}_{4}", m_RoomIndex, m_ItemCode, m_CurNodeId, m_CurMapIndex,
                m_FixedPos);
        }

        private void Start()
        {
        }

        [ContextMenu("ReInit")]
        private void Init()
        {
            FormatNodes();
            m_BoxCollider = GetComponentInChildren<BoxCollider>();
            m_BoxCollider.enabled = true;
            OnOffsetTransRotation();
            FormatBoxCollider();
        }

        /// <summary>
        /// 房间物体偏移
        /// </summary>
        private void OnOffsetTransRotation()
        {
            // Turns the surface index into a yaw in quarter turns; for example map index 2 gives
            // rot 3, which is 270 degrees. The yaw depends on the surface only, not on m_Rot.
            int rot = 0;
            switch (m_CurMapIndex)
            {
                case 0: //上
                    rot = 0;
                    break;
                case 1: //左
                    rot = 2;
                    break;
                case 2: //右
                    rot = 3;
                    break;
                case 3: //前
                    rot = 0;
                    break;
                case 4: //后
                    rot = 1;
                    break;
            }

            m_Root.eulerAngles = Vector3.up * 90 * rot;
            // Fixed-position models keep the local position authored on m_Root.
            if (!m_IsFixedPos)
            {
                m_Root.localPosition = RootOffset();
            }
        }

        /// <summary>
        /// Projects every cell to screen space and returns the cell nearest the mouse, which is
        /// null only for an empty footprint. It needs Camera.main and a built cell grid.
        /// </summary>
        public ModelNode GetClickNode()
        {
            ModelNode cloestNode = null;
            Vector3 mousePos = Input.mousePosition;
            float minDist = 999999;
            for (int x = 0; x < m_Length; x++)
            {
                for (int y = 0; y < m_Width; y++)
                {
                    Vector3 nodePos = Camera.main.WorldToScreenPoint(_modeNode[x, y]._Pos);
                    float disToNode = Vector2.Distance(mousePos, nodePos);
                    if (disToNode < minDist)
                    {
                        minDist = disToNode;
                        cloestNode = _modeNode[x, y];
                    }
                }
            }

            return cloestNode;
        }

        /// <summary>
        /// 初始化家具信息
        /// </summary>
        /// <param name="itemCode"></param>
        /// <param name="nodeId"></param>
        /// <param name="roomIndex"></param>
        /// <param name="mapIndex"></param>
        /// <param name="callbak"></param>
        public void InitData(uint itemCode, ushort nodeId = 0, byte roomIndex = 0, byte mapIndex = 0, byte rotate = 0,
            Action<ModelInfo> callbak = null)
        {
            if (m_ItemCode == itemCode)
            {
                if (callbak != null)
                {
                    callbak(this);
                }

                return;
            }

            // Must run before the fields are overwritten, because UnLoad decides what to reset
            // from the old item's code and fixed-position flag.
            UnLoad();
            m_CurNodeId = nodeId;
            m_ItemCode = itemCode;
            m_RoomIndex = roomIndex;
            m_CurMapIndex = mapIndex;
            var _info = Config_t_home_furniture.Singleton.GetFurnitureInfo(m_ItemCode);
            if (_info == null)
            {
                return;
            }

            // Reduces the rotation to 0..3; for example 5 becomes 1.
            m_Rot = (byte) (rotate % 4);
            switch (_info.f_FurnitureOnGround)
            {
                case 0: //可落地
                    m_Land = true;
                    break;
                case 1: //必须悬空   吊顶
                    break;
                case 2: //入墙
                    m_LandToWall = true;
                    break;
                case 3: //空模型
                    m_EmptyModel = true;
                    break;
            }

            FurnitureType _type = (FurnitureType) _info.f_FurnitureType;
            // Carpet and curtain types share the carpet path through linking, placement checks and
            // collider height.
            m_IsCarpet = _type == FurnitureType.Carpet || _type == FurnitureType.Curtain;
            m_IsCarpetDown = _type == FurnitureType.Empty;
            CourtyardInternalRoom roommain =
                (CourtyardInternalRoom) AppInterface.RoomModule.GetRoom();
            m_IsWall = roommain.IsWall(itemCode);
            // The size string is "length,width,high"; for example "2,3,1" gives a 2 by 3 cell
            // footprint one cell high.
            string[] area = _info.f_FurnitureSize.Split(',');
            if (!string.IsNullOrEmpty(_info.f_FurnitureSize) && area.Length != 0)
            {
                m_Length = byte.Parse(area[0]);
                m_Width = byte.Parse(area[1]);
                m_High = byte.Parse(area[2]);
            }

            // The position string is "roomId,fixedPos". _lastNodeId becomes 50000 plus the
            // position, so 3 gives 50003.
            string[] fixPos = _info.f_FurniturePosition.Split(',');
            if (!string.IsNullOrEmpty(_info.f_FurniturePosition) && fixPos.Length != 0 && _info.f_FurnitureOnGround != 3)
            {
                m_IsFixedPos = true;
                m_RoomId = byte.Parse(fixPos[0]);
                m_FixedPos = byte.Parse(fixPos[1]);
                _lastNodeId = 50000 + m_FixedPos;
            }

            // The obstacle setup is chosen from the config. Carpets, walls, fixed and empty models
            // get none. With no box size the footprint string is used as a Box. Several '|'
            // entries are each stored and drawn as boxes. A single entry is a Box when it has more
            // than two comma fields and a Capsule otherwise.
            m_NavMeshSize = new List<string>();
            if (m_IsCarpet || m_IsWall || m_IsFixedPos || m_EmptyModel)
            {
                m_NavMeshState = NavMeshState.None;
            }
            else
            {
                if (string.IsNullOrEmpty(_info.f_FurnitureBoxSize))
                {
                    if (area.Length != 0)
                    {
                        m_NavMeshState = NavMeshState.Box;
                        if (!string.IsNullOrEmpty(_info.f_FurnitureSize))
                        {
                            m_NavMeshSize.Add(_info.f_FurnitureSize);
                        }
                    }
                }
                else
                {
                    string[] _bound = _info.f_FurnitureBoxSize.Split('|');
                    if (_bound.Length > 1)
                    {
                        // With several entries m_NavMeshState is left unchanged, because
                        // FormatBoxCollider takes its multi-entry branch on the count alone.
                        for (int i = 0, max = _bound.Length; i < max; i++)
                        {
                            m_NavMeshSize.Add(_bound[i]);
                        }
                    }
                    else
                    {
                        if (_info.f_FurnitureBoxSize.Split(',').Length > 2)
                        {
                            m_NavMeshState = NavMeshState.Box;
                        }
                        else
                        {
                            m_NavMeshState = NavMeshState.Capsule;
                        }
                        m_NavMeshSize.Add(_info.f_FurnitureBoxSize);
                    }
                }
            }

            // Init sets up cells and colliders before the asset load starts. The callback is
            // stored so that LoadFinish, or LoadAsset for an empty resource name, can fire it.
            Init();
            m_loadFinishCallbak = callbak;
            LoadAsset(_info.f_Resource);
        }

        /// <summary>
        /// 是否选中，偏移Y轴，墙面与地贴
        /// </summary>
        /// <param name="open"></param>
        public void OpenSelect(bool open)
        {
            if (m_OffsetTrans != null)
            {
                if (CheckCarpet())
                {
                    return;
                }

                if (m_CurMapIndex == 0)
                {
                    if (m_OffsetTrans.localPosition == Vector3.zero && open)
                    {
                        m_OffsetTrans.localPosition += Vector3.up * m_OffsetValue;
                    }
                    else if (m_OffsetTrans.localPosition != Vector3.zero && !open)
                    {
                        m_OffsetTrans.localPosition += Vector3.down * m_OffsetValue;
                    }
                }
                else if (m_CurMapIndex > 0)
                {
                    m_OffsetTrans.localPosition += Vector3.forward * (open ? m_OffsetValue : -m_OffsetValue);
                }
            }
        }

        /// <summary>
        /// Turns the main collider on or off and the chair colliders the other way, so either the
        /// whole piece or its seats take clicks.
        /// </summary>
        public void EnableBoxCollider(bool enable)
        {
            m_BoxCollider.enabled = enable;
            ShowChairBoxColl(!enable);
        }

        /// <summary>
        /// Gives the main collider and the chair colliders the same state.
        /// </summary>
        public void EnableAllBoxColl(bool enable)
        {
            m_BoxCollider.enabled = enable;
            ShowChairBoxColl(enable);
        }

        private void ShowChairBoxColl(bool show)
        {
            if (m_ChairBoxColl != null)
            {
                for (int i = 0, max = m_ChairBoxColl.Length; i < max; i++)
                {
                    // Chair colliders can only be on for prefabs that matched a scene interaction
                    // config in LoadFinish.
                    m_ChairBoxColl[i].enabled = show && m_IsChair;
                }
            }
        }

        /// <summary>
        /// 设置家具的旋转，设置偏移
        /// </summary>
        /// <param name="rotate"></param>
        public void SetRotate(byte rotate, bool update = true)
        {
            if (m_CurMapIndex == 0)
            {
                m_Rot = (byte) (rotate % 4);
                m_Root.eulerAngles = Vector3.up * 90 * m_Rot;
                m_Root.localPosition = RootOffset();
                FormatBoxCollider();
            }
            else
            {
                OnOffsetTransRotation();
            }

            if (update)
            {
                UpdatePos(m_Root.position);
            }
        }

        /// <summary>
        /// Shifts the root half a cell on each axis whose size is odd, so the mesh centre lands on
        /// a cell centre. For example, with a grid of 1, length 3 and width 2 give x 0.5 and y 0,
        /// and rotations 1 and 3 swap them to (0, y, 0.5). On walls the second size maps to a
        /// downward offset.
        /// </summary>
        private Vector3 RootOffset()
        {
            Vector3 rootOffset = Vector3.zero;
            float x = m_Length % 2 == 0 ? 0 : m_GL.m_GridSize * 0.5f;
            float y = m_Width % 2 == 0 ? 0 : m_GL.m_GridSize * 0.5f;
            switch (m_CurMapIndex)
            {
                case 0:
                    switch (m_Rot)
                    {
                        case 0:
                            // Keeps the root's current local height; only the horizontal offset is
                            // replaced.
                            rootOffset = new Vector3(x, m_Root.localPosition.y, y);
                            break;
                        case 1:
                            rootOffset = new Vector3(y, m_Root.localPosition.y, x);
                            break;
                        case 2:
                            rootOffset = new Vector3(x, m_Root.localPosition.y, y);
                            break;
                        case 3:
                            rootOffset = new Vector3(y, m_Root.localPosition.y, x);
                            break;
                    }

                    break;
                case 1:
                    rootOffset = new Vector3(x, -y, 0);
                    break;
                case 2:
                    rootOffset = new Vector3(0, -y, x);
                    break;
                case 3:
                    rootOffset = new Vector3(x, -y, 0);
                    break;
                case 4:
                    rootOffset = new Vector3(0, -y, x);
                    break;
            }

            return rootOffset;
        }

        /// <summary>
        /// Walks the models stacked on this one and, recursively, those above them, restoring each
        /// one's saved transform and rotation. Node links are not touched.
        /// </summary>
        public void RevertRotateNextModels()
        {
            List<ModelInfo> next = GetNextFloorModels();
            for (int i = 0; i < next.Count; i++)
            {
                var model = next[i];
                model._CacheTransform.eulerAngles = model._LastRotateAngles;
                model._CacheTransform.localPosition = model._LastRotatePosition;
                model.m_Rot = model._lastRotate;
                model.m_Root.localEulerAngles = new Vector3(0, model._lastRotate * 90, 0);
                model.RevertRotateNextModels();
            }
        }

        public void OnRevertLastPos()
        {
            //继续渲染上层的Node方块
            if (!m_IsCarpet)
            {
                RevertRotateNextModels();
            }
        }

        /// <summary>
        /// Saves the current transform, rotation and cell ids of every model stacked above,
        /// recursively, as their new revert point. Carpets do not pass this on.
        /// </summary>
        public void OnConfirmSetDown()
        {
            if (!m_IsCarpet)
            {
                List<ModelInfo> next = GetNextFloorModels();
                for (int i = 0; i < next.Count; i++)
                {
                    var model = next[i];
                    model._LastRotateAngles = model._CacheTransform.eulerAngles;
                    model._LastRotatePosition = model._CacheTransform.localPosition;
                    model._lastRotate = model.m_Rot;
                    model._lastNodeId = model._nodeId;
                    model._lastNodeIdList = model.GetNodeIdsList();

                    model.OnConfirmSetDown();
                }
            }
        }

        /// <summary>
        /// Records the anchor and rotation as the revert point without touching the transform
        /// snapshot or the cell id list.
        /// </summary>
        public void UpdateLastPosInfo()
        {
            _lastNodeId = _nodeId;
            _lastRotate = m_Rot;
        }

        /// <summary>
        /// 使用服务器第一次角度和位置摆放
        /// </summary>
        public void RevertFirstSetDown(ushort nodeId, byte rot)
        {
            // Force-removes the current links so carpets are not handed back to a lower model,
            // then places the model at the server's node and rotation.
            UpdatePos(rot, nodeId, false, true);
        }

        /// <summary>
        /// 使用用户设置的方式保留上一次其中状态摆放
        /// </summary>
        public void RevertLastSetDown(bool forceMove = false)
        {
            // Re-places the model at the last confirmed node and rotation, then restores the
            // transforms of the models stacked above it.
            UpdatePos(_lastRotate, _lastNodeId, false, forceMove);
            OnRevertLastPos();
        }

        /// <summary>
        /// Collects, without duplicates, the models linked directly above this model's cells. The
        /// loop names are swapped, but the indices still follow [length, width].
        /// </summary>
        public List<ModelInfo> GetNextFloorModels()
        {
            List<ModelInfo> lstModel = new List<ModelInfo>();
            for (int y = 0; y < m_Length; y++)
            {
                for (int x = 0; x < m_Width; x++)
                {
                    var _next = _modeNode[y, x].GetNextModel();
                    if (_next != null)
                    {
                        if (!lstModel.Contains(_next))
                        {
                            lstModel.Add(_next);
                        }
                    }
                }
            }

            return lstModel;
        }

        /// <summary>
        /// Computes the vector from the anchor node to the model position using integer halves of
        /// the footprint. For example, with a grid of 1, length 3 and width 2 give (0, 0, 0) at
        /// rotation 0. At rotation 2 they give (-(1) - 1, 0, -(1) - 0) = (-2, 0, -1), because the
        /// odd length adds one extra cell.
        /// </summary>
        private void RefrehNodeOffset()
        {
            float x = m_Length % 2 == 1 ? m_GL.m_GridSize : 0;
            float y = m_Width % 2 == 1 ? m_GL.m_GridSize : 0;
            switch (m_CurMapIndex)
            {
                case 0:
                    switch (m_Rot)
                    {
                        case 0:
                            m_NodeOffset = new Vector3((m_Length / 2 - 1) * m_GL.m_GridSize, 0,
                                (m_Width / 2 - 1) * m_GL.m_GridSize);
                            break;
                        case 1:
                            m_NodeOffset = new Vector3((m_Width / 2 - 1) * m_GL.m_GridSize, 0,
                                -(m_Length / 2) * m_GL.m_GridSize - x);
                            break;
                        case 2:
                            m_NodeOffset = new Vector3(-(m_Length / 2) * m_GL.m_GridSize - x, 0,
                                -(m_Width / 2) * m_GL.m_GridSize - y);
                            break;
                        case 3:
                            m_NodeOffset = new Vector3(-(m_Width / 2) * m_GL.m_GridSize - y, 0,
                                (m_Length / 2 - 1) * m_GL.m_GridSize);
                            break;
                    }

                    break;
                case 1:
                    m_NodeOffset = new Vector3((m_Length / 2 - 1) * m_GL.m_GridSize,
                        (m_Width / 2 - 1) * m_GL.m_GridSize + y, 0);
                    break;
                case 2:
                    m_NodeOffset = new Vector3(0, -(m_Width / 2 - 1) * m_GL.m_GridSize,
                        (m_Length / 2 - 1) * m_GL.m_GridSize);
                    break;
                case 3:
                    m_NodeOffset = new Vector3(-(m_Length / 2 - 1) * m_GL.m_GridSize - x,
                        (m_Width / 2 - 1) * m_GL.m_GridSize + y, 0);
                    break;
                case 4:
                    m_NodeOffset = new Vector3(0, -(m_Width / 2 - 1) * m_GL.m_GridSize,
                        -(m_Length / 2 - 1) * m_GL.m_GridSize - x);
                    break;
            }
        }

        /// <summary>
        /// Moves the model, reassigns its cells to the node ids around _curMapNode, and stores the
        /// placement check in m_CanSitDown. The vertical extOffset and the GL height are applied
        /// only when the spot is valid.
        /// </summary>
        private void SetTransformPos(Vector3 pos)
        {
            _CacheTransform.position = pos;
            Vector3 dt = _CacheTransform.position - m_OffsetTrans.position;
            UpdateModelNodesInMap(_curMapNode);
            m_CanSitDown = CheckIsFormatMapNode();
            if (m_CanSitDown)
            {
                if (!CheckCarpet())
                {
                    MapNode next = MapData.GetInstance().GetMapNode(m_RoomIndex, _curMapNode.GetNodeId());
                    extOffset.y = 0;
                }
                else
                {
                    extOffset.y = -0.001f;
                }

                _CacheTransform.position += extOffset;
                m_GL.SetHigh(extOffset.y);
            }
            else
            {
                extOffset.y = 0;
            }
        }

        /// <summary>
        /// Removes the offset to find the anchor node under the given point, then snaps the model
        /// to that node's position plus the offset.
        /// </summary>
        public void UpdatePos(Vector3 pos)
        {
            RefrehNodeOffset();
            _curMapNode = MapData.GetInstance().GetMapNodeByMouseWorldPos(m_RoomIndex, pos - m_NodeOffset, this);
            SetTransformPos(_curMapNode._Pos + m_NodeOffset);
        }

        /// <summary>
        /// 更新某个角度且指定Node放下
        /// </summary>
        public void UpdatePos(byte rotateStatus, int nodeId, bool updateLastFloor = true, bool forceRemove = false)
        {
            SetRotate(rotateStatus, false);
            Remove(forceRemove);
            RefrehNodeOffset();
            MapNode _nodeInfo = MapData.GetInstance().GetMapNode(m_RoomIndex, nodeId);
            if (_nodeInfo == null)
            {
                return;
            }

            UpdatePos(_nodeInfo._Pos + m_NodeOffset);

            SetDown(updateLastFloor);
            gameObject.name = string.Format("{0}_{1}_{2}_{3}_{4}", m_RoomIndex, m_ItemCode, _lastNodeId, m_CurMapIndex, m_FixedPos);
        }

        /// <summary>
        /// 取消Node占用
        /// </summary>
        public void Remove(bool foreceRemove = false)
        {
            for (int i = 0; i < m_Length; i++)
            {
                for (int l = 0; l < m_Width; l++)
                {
                    if (_modeNode == null || _modeNode[i, l] == null || _modeNode[i, l].GetNodeId() == -1)
                    {
                        return;
                    }

                    MapNode mapNode = MapData.GetInstance().GetMapNode(m_RoomIndex, _modeNode[i, l].GetNodeId());
                    if (mapNode == null)
                    {
                        return;
                    }

                    if (!foreceRemove && CheckCarpet())
                    {
                        mapNode.RemoveLinkAndPickUpBack(_modeNode[i, l]);
                    }
                    else
                    {
                        _modeNode[i, l].RemovePreLink();
                    }

                    _modeNode[i, l].SetNodeId(-1);
                }
            }

            hasSitDown = false;
        }

        /// <summary>
        /// Returns true only when every cell has a predecessor and all predecessors belong to the
        /// same model, which is the model the first cell sits on. If any cell has none, or two
        /// models are mixed, the result is false.
        /// </summary>
        public bool CheckFixLocateModel()
        {
            ModelInfo check = this;
            for (int x = 0; x < m_Length; x++)
            {
                for (int y = 0; y < m_Width; y++)
                {
                    var pre = _modeNode[x, y].GetPre();
                    if (check == this)
                    {
                        check = pre != null ? pre._model : null;
                    }

                    if (pre == null && check != null)
                    {
                        return false;
                    }

                    if (pre != null && check != pre._model)
                    {
                        return false;
                    }
                }
            }

            return check != null;
        }

        /// <summary>
        /// Links the cells only on the first call (m_LastCode zero) or when the spot is valid and
        /// not yet linked. Carpets insert into the map node's link and others replace it. With
        /// confirm set, the transform, anchor, rotation and cell ids become the revert point. The
        /// return value is m_CanSitDown even when nothing was linked.
        /// </summary>
        public bool SetDown(bool updateLastFloot = true, bool confirm = true)
        {
            if ((m_CanSitDown && !hasSitDown) || m_LastCode == 0)
            {
                m_LastCode = m_ItemCode;
                if (CheckCarpet())
                {
                    for (int x = 0; x < m_Length; x++)
                    {
                        for (int y = 0; y < m_Width; y++)
                        {
                            int nodeId = _modeNode[x, y].GetNodeId();
                            MapNode _node = MapData.GetInstance().GetMapNode(m_RoomIndex, nodeId);
                            _node.InsertLink(_modeNode[x, y]);
                        }
                    }
                }
                else
                {
                    List<ModelInfo> lst = new List<ModelInfo>();
                    for (int x = 0; x < m_Length; x++)
                    {
                        for (int y = 0; y < m_Width; y++)
                        {
                            int nodeId = _modeNode[x, y].GetNodeId();
                            MapNode _node = MapData.GetInstance().GetMapNode(m_RoomIndex, nodeId);
                            _node.SetLink(_modeNode[x, y]);
                        }
                    }
                }

                hasSitDown = true;
                if (confirm)
                {
                    _LastRotateAngles = _CacheTransform.eulerAngles;
                    _LastRotatePosition = _CacheTransform.localPosition;
                    _lastNodeId = _nodeId;
                    _lastRotate = m_Rot;
                    _lastNodeIdList = GetNodeIdsList();
                }
            }

            return m_CanSitDown;
        }

        /// <summary>
        /// Collects the distinct models linked above this model's cells. Once this model itself is
        /// in the list, no more are added.
        /// </summary>
        public List<ModelInfo> GetNodeInfos()
        {
            List<ModelInfo> lst = new List<ModelInfo>();
            for (int x = 0; x < m_Length; x++)
            {
                for (int y = 0; y < m_Width; y++)
                {
                    var modelInfo = _modeNode[x, y].GetNextModel();
                    if (modelInfo != null)
                    {
                        if (!lst.Contains(modelInfo) && !lst.Contains(this))
                        {
                            lst.Add(modelInfo);
                        }
                    }
                }
            }

            return lst;
        }

        /// <summary>
        /// 更新节点顺序
        /// </summary>
        /// <param name="mapNode"></param>
        private void UpdateModelNodesInMap(MapNode mapNode)
        {
            int nodeId = mapNode.GetNodeId();
            int width = 200;
            switch (m_Rot)
            {
                case 0:
                    for (int x = 0; x < m_Length; x++)
                    {
                        for (int y = 0; y < m_Width; y++)
                        {
                            int _nodeId = nodeId + x + width * y;
                            _modeNode[x, y].SetNodeId(_nodeId);
                            _modeNode[x, y].SetPos(MapData.GetInstance().GetMapNode(m_RoomIndex, _nodeId)._Pos);
                        }
                    }

                    break;
                case 1:
                    for (int x = 0; x < m_Length; x++)
                    {
                        for (int y = 0; y < m_Width; y++)
                        {
                            int _nodeId = nodeId + y - width * x;
                            _modeNode[x, y].SetNodeId(_nodeId);
                            _modeNode[x, y].SetPos(MapData.GetInstance().GetMapNode(m_RoomIndex, _nodeId)._Pos);
                        }
                    }

                    break;
                case 2:
                    for (int x = 0; x < m_Length; x++)
                    {
                        for (int y = 0; y < m_Width; y++)
                        {
                            int _nodeId = nodeId - x - width * y;
                            _modeNode[x, y].SetNodeId(_nodeId);
                            _modeNode[x, y].SetPos(MapData.GetInstance().GetMapNode(m_RoomIndex, _nodeId)._Pos);
                        }
                    }

                    break;
                case 3:
                    for (int x = 0; x < m_Length; x++)
                    {
                        for (int y = 0; y < m_Width; y++)
                        {
                            int _nodeId = nodeId - y + width * x;
                            _modeNode[x, y].SetNodeId(_nodeId);
                            _modeNode[x, y].SetPos(MapData.GetInstance().GetMapNode(m_RoomIndex, _nodeId)._Pos);
                        }
                    }

                    break;
            }
        }


        public bool CheckCarpet()
        {
            return m_IsCarpet;
        }

        public bool CheckCarpetDown()
        {
            return m_IsCarpetDown;
        }

        /// <summary>
        /// A carpet fails if any cell already holds another carpet. A non-carpet fails on a cell
        /// whose top node has type None, or that holds any other non-carpet model. It also fails on
        /// a carpet-down model at least as tall as itself. Carpets under it are allowed.
        /// </summary>
        private bool CheckIsFormatMapNode()
        {
            ModelInfo last = this;
            for (int x = 0; x < m_Length; x++)
            {
                for (int y = 0; y < m_Width; y++)
                {
                    int nodeId = _modeNode[x, y].GetNodeId();
                    MapNode _node = MapData.GetInstance().GetMapNode(m_RoomIndex, nodeId);
                    if (CheckCarpet())
                    {
                        ModelInfo _info = _node.GetNextModel();
                        if (_info != null && _info.CheckCarpet())
                        {
                            return false;
                        }
                    }
                    else
                    {
                        MapNode next = (MapNode)_node.GetNextstNode();
                        if (next._nodeType == NodeBase.NodeType.None)
                        {
                            return false;
                        }

                        ModelInfo _c = _node.GetNextstModel();
                        if (_c != null)
                        {
                            if (_c.CheckCarpetDown())
                            {
                                if (m_High >= _c.m_High)
                                {
                                    return false;
                                }
                            }
                            else if (!_c.CheckCarpet())
                            {
                                if (last == this)
                                {
                                    last = _c;
                                }

                                if (_c != null)
                                {
                                    if (m_Land)
                                    {
                                        return false;
                                    }

                                    return false;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Rebuilds the cell grid at the current size. It must run again whenever the size changes,
        /// before any method indexes _modeNode.
        /// </summary>
        public void FormatNodes()
        {
            _modeNode = new ModelNode[m_Length, m_Width];
            for (int x = 0; x < m_Length; x++)
            {
                for (int y = 0; y < m_Width; y++)
                {
                    _modeNode[x, y] = new ModelNode();
                    _modeNode[x, y]._model = this;
                }
            }
        }

        /// <summary>
        /// Sizes the click collider and nav obstacles. Empty models get a zero, disabled box. Floor
        /// models get footprint by height, where a height of zero becomes 1 and carpets are one
        /// cell high, centred so the box sits on the floor unless the root is raised. Wall models
        /// get a flat footprint box one cell deep.
        /// </summary>
        private void FormatBoxCollider()
        {
            if (m_BoxCollider == null)
            {
                m_BoxCollider = GetComponentInChildren<BoxCollider>();
            }

            if (m_EmptyModel)
            {
                m_BoxCollider.size = Vector3.zero;
                m_BoxCollider.center = Vector3.zero;
                m_BoxCollider.enabled = false;
            }
            else
            {
                if (m_CurMapIndex == 0)
                {
                    float height = m_High == 0 ? 1 : m_High * m_GL.m_GridSize;
                    if (CheckCarpet())
                    {
                        height = m_GL.m_GridSize;
                    }

                    m_BoxCollider.size = new Vector3(m_Length * m_GL.m_GridSize, height, m_Width * m_GL.m_GridSize);
                    // If the root is at height 0 the box is lifted half its height, so with a grid
                    // of 0.5 and a height of 4 cells the size is 2 and the centre is 1. Otherwise
                    // it is shifted down by the root's height.
                    m_BoxCollider.center = new Vector3(0, _nodePos.y == 0 ? m_BoxCollider.size.y * 0.5f : _nodePos.y * -1,
                        0);
                    if (m_NavMeshSize.Count > 1)
                    {
                        for (int i = 0, max = m_NavMeshSize.Count; i < max; i++)
                        {
                            // Each entry is "w,h;x,y,z", or one "x,y,z" per rotation separated by
                            // '!', with offsets in thousandths. For example, "2,1;0,0,500" with a
                            // grid of 0.5 at rotation 0 gives a 1 by 0.5 box centred at (0, height
                            // / 2, 0.5). A y of 0 means half the height.
                            string[] _navs = m_NavMeshSize[i].Split(';');
                            var navWH = _navs[0].Split(',');
                            var navs = _navs[1].Split('!');
                            var navRot = navs.Length > 1 ? navs[m_Rot].Split(',') : _navs[1].Split(',');

                            int w = int.Parse(navWH[0]);
                            int h = int.Parse(navWH[1]);
                            // Odd rotations swap the box's width and length to follow the turned
                            // footprint.
                            float width = (m_Rot == 0 || m_Rot == 2) ? w * m_GL.m_GridSize : h * m_GL.m_GridSize;
                            float length = (m_Rot == 0 || m_Rot == 2) ? h * m_GL.m_GridSize : w * m_GL.m_GridSize;
                            float height1 = m_High == 0 ? 1 : m_High * m_GL.m_GridSize;
                            float posY = int.Parse(navRot[1]);
                            posY = posY * 0.001f;
                            Vector3 offset = new Vector3(int.Parse(navRot[0]) * .001f, posY == 0 ? height1 * 0.5f : posY,
                                int.Parse(navRot[2]) * .001f);
                            if (i == 0)
                            {
                                navMeshObstacle.enabled = true;
                                navMeshObstacle.size = new Vector3(width, height1, length);
                                navMeshObstacle.center = offset;
                            }
                            else
                            {
                                m_ListNavMeshObstacleEx[i - 1].enabled = true;
                                m_ListNavMeshObstacleEx[i - 1].size = new Vector3(width, height1, length);
                                m_ListNavMeshObstacleEx[i - 1].center = offset;
                            }
                        }
                    }
                    else
                    {
                        // A single entry uses the shape chosen in InitData, centred on the model.
                        navMeshObstacle.enabled = m_NavMeshState != NavMeshState.None;
                        RefreshNavMeshObstacle(navMeshObstacle, m_NavMeshState);
                        navMeshObstacle.center = Vector3.zero;
                    }
                }
                else if (m_IsFixedPos)
                {
                    m_BoxCollider.size = new Vector3(m_Length * m_GL.m_GridSize, m_GL.m_GridSize * m_Width, m_GL.m_GridSize);
                    m_BoxCollider.center = Vector3.zero;
                }
                else
                {
                    m_BoxCollider.size = new Vector3(m_Length * m_GL.m_GridSize, m_GL.m_GridSize * m_Width, m_GL.m_GridSize);
                    m_BoxCollider.center = Vector3.zero;
                }
            }
        }

        /// <summary>
        /// Box entries read "w,l" from the first entry, swap them on odd rotations, and stand two
        /// cells high. A Capsule's radius is the entry times the grid size, so "3" with a grid of
        /// 0.5 gives 1.5. With None the shape is left as it was.
        /// </summary>
        private void RefreshNavMeshObstacle(NavMeshObstacle obstacle, NavMeshState state)
        {
            switch (state)
            {
                case NavMeshState.Box:
                    obstacle.shape = NavMeshObstacleShape.Box;
                    string[] _nav = m_NavMeshSize[0].Split(',');
                    int w = int.Parse(_nav[0]);
                    int l = int.Parse(_nav[1]);
                    float width = (m_Rot == 0 || m_Rot == 2) ? w * m_GL.m_GridSize : l * m_GL.m_GridSize;
                    float length = (m_Rot == 0 || m_Rot == 2) ? l * m_GL.m_GridSize : w * m_GL.m_GridSize;
                    obstacle.size = new Vector3(width, m_GL.m_GridSize * 2, length);
                    break;
                case NavMeshState.Capsule:
                    obstacle.shape = NavMeshObstacleShape.Capsule;
                    obstacle.radius = int.Parse(m_NavMeshSize[0]) * m_GL.m_GridSize;
                    break;
            }
        }

        /// <summary>
        /// Starts the load only if no asset is held, so a second call with an asset present does
        /// nothing and fires no callback. An empty name fires the callback at once and clears it.
        /// </summary>
        public void LoadAsset(string assetName)
        {
            if (!string.IsNullOrEmpty(assetName))
            {
                if (m_ItemAsset == null)
                {
                    m_ItemAsset = new ModelAssetItem(ModelAssetHelp.SubFolder_Furniture, assetName);
                    m_ItemAsset.Load(LoadFinish);
                }
            }
            else
            {
                if (m_loadFinishCallbak != null)
                {
                    m_loadFinishCallbak(this);
                }

                m_loadFinishCallbak = null;
            }
        }

        /// <summary>
        /// Places the prefab under m_OffsetTrans, moves its local position onto m_Root together
        /// with the odd-size offset, and looks up the chair interaction. The callback fires even
        /// when the prefab is missing.
        /// </summary>
        private void LoadFinish()
        {
            if (m_ItemAsset.Prefab != null)
            {
                go = Instantiate(m_ItemAsset.Prefab) as GameObject;
                go.transform.SetParent(m_OffsetTrans, false);
                Vector3 localPos = Vector3.zero;
                if (m_LandToWall)
                {
                    localPos = new Vector3(0, 0f, -0.25f);
                }
                else
                {
                    localPos = Vector3.zero;
                }

                m_Root.localPosition = go.transform.localPosition + RootOffset();
                go.transform.localPosition = Vector3.zero;
                uint chairCode = 0;
                m_ChairBoxColl = go.GetComponentsInChildren<BoxCollider>();
                if (!m_IsFixedPos &&
                    m_ChairBoxColl != null &&
                    m_ChairBoxColl.Length > 0)
                {
                    // Every prefab collider is tagged as a chair, and its name is parsed as the
                    // interaction id. The last collider's name wins, and fixed-position models
                    // keep id 0.
                    for (int i = 0, max = m_ChairBoxColl.Length; i < max; i++)
                    {
                        m_ChairBoxColl[i].transform.tag = TagName.ChairName;
                        chairCode = uint.Parse(m_ChairBoxColl[i].name);
                    }
                }

                // The chair config is looked up by the current room scene id and that id. A match
                // makes the model a chair, and f_Animate 1 marks it as animated.
                Item_t_scene_interaction media =
                    Config_t_scene_interaction.Singleton.GetConfig(
                        (uint)ClientData.ClientRoom.Singleton.CurrRoomInfo.roomSceneId, chairCode);
                m_IsChair = media != null;
                if (m_IsChair)
                {
                    m_IsAnimChair = media.f_Animate == 1;
                    AnimId = chairCode;
                }

                gameObject.name = string.Format("{0}_{1}_{2}_{3}_{4}", m_RoomIndex, m_ItemCode, _lastNodeId, m_CurMapIndex,
                    m_FixedPos);
            }
            else
            {
                Debug.LogError(" no furniture  itemcode :" + m_ItemCode);
            }

            if (m_loadFinishCallbak != null)
            {
                m_loadFinishCallbak(this);
            }
        }

        /// <summary>
        /// Destroys the asset and its instance and resets m_Root. Fixed-position models keep
        /// m_ItemCode, so a later InitData with the same code takes the early-return path.
        /// </summary>
        public void UnLoad()
        {
            if (m_ItemAsset != null)
            {
                m_ItemAsset.Destroy();
                m_ItemAsset = null;
            }

            if (m_ItemCode != 0)
            {
                DestroyImmediate(go);
                m_Root.eulerAngles = Vector3.zero;
                if (m_Root != null)
                {
                    m_Root.SetParent(transform);
                    m_Root.localPosition = Vector3.zero;
                }

                if (!m_IsFixedPos)
                {
                    m_ItemCode = 0;
                }
            }
        }

        private void OnDestroy()
        {
            // Cells are released before the asset is destroyed, so the map no longer links to this
            // model.
            Remove();
            UnLoad();
        }

        /// <summary>
        /// Lists cell node ids in x-then-y order; a 2 by 2 model at rotation 0 on node 1005 gives
        /// 1005, 1205, 1006, 1206.
        /// </summary>
        private List<int> GetNodeIdsList()
        {
            List<int> lstIntNode = new List<int>();
            for (int x = 0; x < m_Length; x++)
            {
                for (int y = 0; y < m_Width; y++)
                {
                    int nodeId = _modeNode[x, y].GetNodeId();
                    lstIntNode.Add(nodeId);
                }
            }

            return lstIntNode;
        }

        /// <summary>
        /// Transform snapshots taken at the last confirmed placement, restored by
        /// RevertRotateNextModels.
        /// </summary>
        public Vector3 _LastRotatePosition = Vector3.zero;

        public Vector3 _LastRotateAngles = Vector3.zero;
    }
}
