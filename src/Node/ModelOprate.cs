/*
 * Turns single-finger gestures into selection and dragging of furniture models while decoration
 * editing is on. Awake subscribes to messenger events for selection, editor mode and
 * drag-creation, and OnDestroy removes them. The touch handlers and drag-creation record the
 * grabbed node and a grab offset. OnSingleMove turns the pointer into a world point at that node's
 * depth and hands it to UpdatePos. UpdatePos may move the model to another wall or rotate it at a
 * map edge before placing it. After each move, the linked ModelSetDownColor is told to redraw its
 * placement guides.
 */
using UnityEngine;

using Room;

namespace Node
{
    public class ModelOprate : FingetTouchBehaviour
    {
        /// <summary>
        /// Set through SetSetDownColor. SelectMode and UpdatePos call it without a null check, so
        /// it must be assigned before they run; the drag paths do check for null.
        /// </summary>
        private ModelSetDownColor m_Color;

        private Vector3 m_Vec3TargetScreenSpace;

        private Vector3 m_Vec3TargetWorldSpace;

        private Vector3 m_Vec3MouseScreenSpace;

        private CourtyardInternalRoom m_Room;

        private ModelInfo m_CurModel;

        /// <summary>
        /// The model's node position minus the grabbed node's position. Adding it to the pointer's
        /// world point keeps the grabbed part under the finger. It is recomputed whenever a wall
        /// change or rotation moves the model's node.
        /// </summary>
        private Vector3 m_Offset;

        /// <summary>
        /// The node of the current model that was touched, taken from GetClickNode. It is cleared
        /// when a touch begins off any object tagged Model, which then makes OnSingleMove stop
        /// early.
        /// </summary>
        private ModelNode m_CurNode;

        /// <summary>
        /// x轴放置大小 y轴放置大小
        /// </summary>
        private Vector2Int m_Size
        {
            // Read fresh from MapData on every access for the model's room and current map: the
            // length goes in x and the width in y.
            get
            {
                return new Vector2Int(MapData.GetInstance().GetLength(m_CurModel.m_RoomIndex, m_CurModel.m_CurMapIndex), MapData.GetInstance().GetWidth(m_CurModel.m_RoomIndex, m_CurModel.m_CurMapIndex));
            }
        }

        /// <summary>
        /// A gesture whose deltaPosition lies within plus or minus this value on both axes is
        /// treated as jitter and does not move the model.
        /// </summary>
        private float m_DragOffset = 0.1f;
        
        public void SetSetDownColor(ModelSetDownColor color)
        {
            m_Color = color;
        }

        void Awake()
        {
            // The cast throws unless the room module returns a CourtyardInternalRoom.
            m_Room = (CourtyardInternalRoom)Common.AppInterface.RoomModule.GetRoom();
            Common.Messenger.Messenger<ModelInfo,ModelInfo>.AddListener("str_OnFurnitureSelectModel",SelectMode);

            Common.Messenger.Messenger<DecorationState>.AddListener("DecorationEditor", ChangeEditorMode);
            Common.Messenger.Messenger<ModelInfo, Vector3>.AddListener("str_OnFurnitureItemDragCreate",OnFurnitureItemDragCreate);
        }

        void OnDestroy()
        {
            Common.Messenger.Messenger<ModelInfo, ModelInfo>.RemoveListener("str_OnFurnitureSelectModel", SelectMode);

            Common.Messenger.Messenger<DecorationState>.RemoveListener("DecorationEditor", ChangeEditorMode);
            Common.Messenger.Messenger<ModelInfo, Vector3>.RemoveListener("str_OnFurnitureItemDragCreate",OnFurnitureItemDragCreate);
        }

        void Start()
        {
        }

        /// <summary>
        /// Repeats the grab setup of a touch start, then places the model at the given world point
        /// directly, without the screen-depth conversion used while dragging.
        /// </summary>
        void OnFurnitureItemDragCreate(ModelInfo model, Vector3 vec)
        {
            m_CurModel = model;

            m_CurNode = m_CurModel.GetClickNode();
            m_Offset = m_CurModel._nodePos - m_CurNode._Pos;

            m_Vec3TargetWorldSpace = vec;
            UpdatePos();

            if (m_Color != null)
            {
                m_Color.UpdateShow();
            }
        }

        /// <summary>
        /// Does nothing when nothing is selected and the new model is null, or when the new model
        /// has a fixed position. Otherwise the new model becomes current, and it may be null to
        /// clear the selection. The guide outline then hides or rebuilds to match.
        /// </summary>
        void SelectMode(ModelInfo oldModel,ModelInfo newModel)
        {
            if (m_CurModel == null && newModel == null)
            {
                return;
            }
            if (newModel!=null && newModel.m_IsFixedPos)
            {
                return;
            }

            m_CurModel = newModel;
            m_Color.SelectMode(m_CurModel);
        }

        protected override void OnSingleClick(Gesture gesture)
        {
            if (Input.touchCount > 1)
            {
                return;
            }

            // A click selects only when the room has no selected model, one finger is down, and
            // the gesture began and ended on the same non-UI object tagged Model. Models with item
            // code 0 are ignored.
            if (!m_Room.GetSelectModel())
            {
                if (gesture.overObj != null)
                {
                    if (gesture.overObj == gesture.orignOverObj)
                    {
                        if (!gesture.isOrignOverUI)
                        {
                            if (gesture.overObj.CompareTag("Model"))
                            {
                                ModelInfo model = gesture.overObj.GetComponentInParent<ModelInfo>();

                                if (model.m_ItemCode == 0)
                                {
                                    return;
                                }

                                m_CurModel = model;
                                Common.Messenger.Messenger<ModelInfo>.Broadcast("str_OnFurnitureUsingClick", m_CurModel);
                            }
                        }
                    }
                }
                    
            }
        }

        /// <summary>
        /// A new touch refreshes the grab node and offset only if it lands on the already current
        /// model. A touch on a different model leaves m_CurNode unchanged, and a touch off any
        /// model clears it.
        /// </summary>
        protected override void OnSingleTouch(Gesture gesture)
        {
            if (Input.touchCount > 1)
            {
                return;
            }

            if (gesture.overObj != null && gesture.overObj.CompareTag("Model"))
            {
                ModelInfo model1 = gesture.overObj.GetComponentInParent<ModelInfo>();

                if (m_CurModel == model1)
                {
                    m_CurNode = m_CurModel.GetClickNode();
                    m_Offset = m_CurModel._nodePos - m_CurNode._Pos;
                }
            }
            else{
                m_CurNode = null;
            }
        }

        protected override void OnSingleMove(Gesture gesture)
        {
            base.OnSingleMove(gesture);

            if (gesture.touchCount > 1)
            {
                return;
            }

            if (m_CurModel == null)
            {
                return;
            }

            if (m_CurModel != null && m_CurModel.m_IsFixedPos)
            {
                return;
            }

            if (gesture.deltaPosition.x <= m_DragOffset && gesture.deltaPosition.x >= -m_DragOffset &&
                gesture.deltaPosition.y >= -m_DragOffset && gesture.deltaPosition.y <= m_DragOffset)
            {
                return;
            }

            if (m_CurNode == null)
            {
                return;
            }

            // Projecting the grabbed node to the screen gives its depth. Giving the pointer that
            // depth before converting back puts the target at the same camera distance as the
            // grabbed node.
            m_Vec3TargetScreenSpace = Camera.main.WorldToScreenPoint(m_CurNode._Pos);
            m_Vec3MouseScreenSpace = Input.mousePosition;
            m_Vec3MouseScreenSpace.z = m_Vec3TargetScreenSpace.z;

            m_Vec3TargetWorldSpace = Camera.main.ScreenToWorldPoint(m_Vec3MouseScreenSpace);
            UpdatePos();
            if (m_Color != null)
            {
                m_Color.UpdateShow();
            }
        }

        private void UpdatePos()
        {
            if (m_CurModel == null)
            {
                return;
            }

            //////////--------------移动到墙面---------///////////
            if (m_CurModel.m_CurMapIndex > 0)
            {
                // On a wall map, a ray cast from the pointer up to 500 units against the Obstacles
                // layer can hit another wall collider. When that collider's name contains the
                // marker text, its last character is parsed as the new map index, so a name ending
                // in 3 selects map 3. byte.Parse throws if that character is not a digit.
                RaycastHit hit;

                Ray ray = CameraOperationController.MainCamera.ScreenPointToRay(Input.mousePosition);
                int layerMask = 1 << (int)Common.CameraLayer.Obstacles;

                if (Physics.Raycast(ray.origin, ray.direction, out hit, 500, layerMask))
                {
                    if (hit.collider.name.Contains("_qiang"))
                    {
                        byte index = byte.Parse(hit.collider.name.Substring(hit.collider.name.Length-1, 1));

                        // After a wall change, the rotation is reapplied for the new wall, the
                        // model is moved to the pointer, and the guides are rebuilt. The offset is
                        // recomputed before the final placement below.
                        if (m_CurModel.m_CurMapIndex != index)
                        {
                            m_CurModel.m_CurMapIndex = index;

                            m_CurModel.SetRotate(m_CurModel.m_Rot, true);
                            m_CurModel.UpdatePos(m_Vec3TargetWorldSpace);

                            m_Color.RefreshSelect();
                            m_Offset = m_CurModel._nodePos - m_CurNode._Pos;
                        }
                    }
                }
            }

            //////////// -----------左右墙面转换旋转 --------------- /////////////
            if (m_CurModel.m_LandToWall)
            {
                // For models that can move between floor and wall, each rotation compares _nodeId
                // with edge ids built as 200 times a row plus a column, using the map size and the
                // model's extent. Reaching one edge adds 1 to m_Rot and the other adds 3. For
                // example, with rotation 0, m_Size.x 10 and m_Width 2, id 0 adds 1 and id 7 (10 -
                // 2 - 1) adds 3.
                bool b = false;
                switch (m_CurModel.m_Rot)
                {
                    case 0:
                        if (m_CurModel._nodeId == 0)
                        {
                            b = true;
                            m_CurModel.SetRotate((byte)(m_CurModel.m_Rot + 1), true);
                        }
                        else if (m_Size.x - m_CurModel.m_Width - 1 == m_CurModel._nodeId)
                        {
                            b = true;
                            m_CurModel.SetRotate((byte)(m_CurModel.m_Rot + 3), true);
                        }

                        if (b)
                        {
                            m_CurModel.UpdatePos(m_Vec3TargetWorldSpace);
                            m_Color.OnRotate();
                            m_Offset = m_CurModel._nodePos - m_CurNode._Pos;
                        }
                        break;
                    case 1:
                        if (200 * m_Size.y == m_CurModel._nodeId)
                        {
                            b = true;
                            m_CurModel.SetRotate((byte)(m_CurModel.m_Rot + 1), true);
                        }
                        else if ((200 * (m_CurModel.m_Length - 1)) == m_CurModel._nodeId)
                        {
                            b = true;
                            m_CurModel.SetRotate((byte)(m_CurModel.m_Rot + 3), true);
                        }

                        if (b)
                        {
                            m_CurModel.UpdatePos(m_Vec3TargetWorldSpace);
                            m_Color.OnRotate();
                            m_Offset = m_CurModel._nodePos - m_CurNode._Pos;
                        }
                        break;
                    case 2:
                        if (200 * m_Size.y + m_Size.x == m_CurModel._nodeId)
                        {
                            b = true;
                            m_CurModel.SetRotate((byte)(m_CurModel.m_Rot + 1), true);
                        }
                        else if (200 * m_Size.y + m_CurModel.m_Length - 1 == m_CurModel._nodeId)
                        {
                            b = true;
                            m_CurModel.SetRotate((byte)(m_CurModel.m_Rot + 3), true);
                        }

                        if (b)
                        {
                            m_CurModel.UpdatePos(m_Vec3TargetWorldSpace);
                            m_Color.OnRotate();
                            m_Offset = m_CurModel._nodePos - m_CurNode._Pos;
                        }
                        break;
                    case 3:
                        if (m_Size.x == m_CurModel._nodeId)
                        {
                            b = true;
                            m_CurModel.SetRotate((byte)(m_CurModel.m_Rot + 1), true);
                        }
                        else if (200 * (m_Size.y - m_CurModel.m_Length + 1) + m_Size.x == m_CurModel._nodeId)
                        {
                            b = true;
                            m_CurModel.SetRotate((byte)(m_CurModel.m_Rot + 3), true);
                        }

                        if (b)
                        {
                            m_CurModel.UpdatePos(m_Vec3TargetWorldSpace);
                            m_Color.OnRotate();
                            m_Offset = m_CurModel._nodePos - m_CurNode._Pos;
                        }
                        break;
                }
            }

            // Final placement at the pointer plus the offset. It runs even after a rotation or
            // wall change has already moved the model, so the grab offset wins.
            m_CurModel.UpdatePos(m_Vec3TargetWorldSpace + m_Offset);
        }

        protected override void OnOneTouchEnd(Gesture gesture)
        {
            base.OnOneTouchEnd(gesture);
        }

        /// <summary>
        /// Outside decoration editing the behaviour is disabled. Its messenger listeners stay
        /// registered, because they are removed only in OnDestroy.
        /// </summary>
        void ChangeEditorMode(DecorationState state)
        {
            enabled = (state != DecorationState.None);
        }
    }
}
