/*
 * Shows a floating edit panel that follows the furniture model selected in the courtyard room and
 * offers confirm, rotate, take-back and cancel for it. Init reads the room's current selection and
 * the item's furniture config, decides whether the item is locked, and then shows the panel.
 * OnEnable starts a per-frame coroutine that pins the panel over the model on screen until the
 * target is cleared. Confirm either opens the buy window or places the item through OnUseItem,
 * which also runs when a purchase result arrives over the messenger. Cancel restores or discards
 * the model, take-back returns it to stock, and use commits it to the room.
 */
using Common;
using ClientData;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using Modules.UI;
using Room;

namespace Node
{
    public class UI_EditorControllerWnd : MonoBehaviour
    {
        [SerializeField] private UITextureEx m_Bg = null;
        [SerializeField] private UISprite m_ConfirmBtn = null;
        [SerializeField] private UISprite m_RotateBtn = null;
        [SerializeField] private UISprite m_TakeBackBtn = null;
        [SerializeField] private UISprite m_CancelBtn = null;
        [SerializeField] private GameObject m_Magnificence = null;
        [SerializeField] private GameObject m_UnlockPreview = null;
        [SerializeField] private UILabel m_LblUnlockPreview = null;
        [SerializeField] private UILabel m_LblMagnificence = null;
        [SerializeField] private GameObject m_Preview = null;
        [SerializeField] private BoxCollider m_BoxConfirm = null;
        [SerializeField] private BoxCollider m_BoxRotate = null;
        [SerializeField] private BoxCollider m_BoxTakeBack = null;

        //选中的家具id
        public uint m_ItemCode = 0;
        public Vector3 rightPos = new Vector3(18f, -173f, 0);
        public Vector3 leftPos = new Vector3(-172, -170, 0);
        public Vector3 offset = Vector3.zero;
        public Vector3 defaultOffset = new Vector3(0.241f, 0.0f, 0.032f);

        //物体中心点
        public Transform m_Target = null;
        //家具是否正在使用
        public bool m_IsUsing = false;
        //相机对象
        private Camera m_Camera = null;
        /// <summary>
        /// Set with m_Camera through SetCamera; UpdateEditorWindow uses both each frame to map the
        /// model's world position onto the UI.
        /// </summary>
        private Camera m_UICamera = null;
        private GLMeshRender m_GLMesh = null;
        //最新选中改变的model
        private ModelInfo m_Select = null;

        /// <summary>
        /// Computed in Init; while true, the confirm button is black and unclickable and the unlock
        /// preview is shown.
        /// </summary>
        private bool m_IsLock = false;
        //当前房间
        private CourtyardInternalRoom m_Room = null;

        /// <summary>
        /// Config row of m_ItemCode, loaded in Init and read by the lock check, by the magnificence
        /// label and by CanRotate.
        /// </summary>
        private Item_t_home_furniture m_Config = null;

        /// <summary>
        /// Scratch position reused by the coroutine each frame.
        /// </summary>
        private Vector3 pos;

        #region MonoBehaviour

        void Awake()
        {
            // The as-cast gives null when the active room is of another kind.
            m_Room = Common.AppInterface.RoomModule.GetRoom() as CourtyardInternalRoom;
            UIEventListener.Get(m_ConfirmBtn.gameObject).onClick = OnConfirmBtnClick;
            UIEventListener.Get(m_RotateBtn.gameObject).onClick = OnRotateBtnClick;
            UIEventListener.Get(m_TakeBackBtn.gameObject).onClick = OnTakeBackBtnClick;
            UIEventListener.Get(m_CancelBtn.gameObject).onClick = OnCancelBtnClick;
            // Purchase results go to OnUseItem so a bought item is placed right away; the matching
            // RemoveListener is in OnDestroy.
            Common.Messenger.Messenger<System.Collections.Generic.List<HomeItemInfo>>.AddListener("str_OnBuyItemRes", OnUseItem);
            // Starts hidden; Init shows the panel once a selection exists.
            this.gameObject.SetActive(false);
            m_Bg.SetMainTexture("Courtyard", "bg_editor_wnd", true, false, false);
        }
        /// <summary>
        /// 每次激活
        /// </summary>
        void OnEnable()
        {
            this.transform.localPosition = Vector3.zero;
            // Reads the lock state from the last Init, so Init has to settle m_IsLock before it
            // calls SetActive(true).
            m_ConfirmBtn.color = m_IsLock ? Color.black : Color.white;
            m_BoxConfirm.enabled = !m_IsLock;
            m_Preview.SetActive(m_IsLock);
            m_Magnificence.SetActive(true);
            m_UnlockPreview.SetActive(m_IsLock);
            // The loop exits by itself once m_Target becomes null.
            StartCoroutine(UpdateEditorWindow());
        }

        /// <summary>
        /// 设置相机
        /// </summary>
        /// <param name="camera"></param>
        /// <param name="uiCamera"></param>
        public void SetCamera(Camera camera, Camera uiCamera, GLMeshRender gl)
        {
            this.m_Camera = camera;
            this.m_UICamera = uiCamera;
            this.m_GLMesh = gl;
        }
        /// <summary>
        /// 设置是否激活
        /// </summary>
        /// <param name="value"></param>
        public void SetActive(bool value, uint magnificenceValue = 0)
        {
            // Broadcasts only on a real visibility change, so a repeated SetActive(true) does not
            // notify listeners again.
            if(this.gameObject.activeSelf != value)
            {
                Common.Messenger.Messenger<bool>.Broadcast("str_OnChangeEditorWnd", value);
                Common.Messenger.Messenger<System.Collections.Generic.List<int>>.Broadcast("str_OnNoteChange", null); //需求变更：打开或关闭编辑器界面都隐藏掉房间间记提示
            }
            if (value)
            {
                // The label is updated only when showing; hiding keeps the old text.
                m_LblMagnificence.text = magnificenceValue.ToString();
            }
            this.gameObject.SetActive(value);
        }

        void OnDisable()
        {
            StopCoroutine(UpdateEditorWindow());
            // Clearing the target ends the while condition in UpdateEditorWindow.
            m_Target = null;
            this.transform.localPosition = Vector3.zero;
            m_Magnificence.SetActive(false);
            m_UnlockPreview.SetActive(false);
            if(m_GLMesh != null)
            {
                m_GLMesh.SetHigh(0f);
            }
        }

        void OnDestroy()
        {           
            Common.Messenger.Messenger<System.Collections.Generic.List<HomeItemInfo>>.RemoveListener("str_OnBuyItemRes", OnUseItem);
        }

        #endregion
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="isUsing"></param>
        public void Init(bool isUsing = false)
        {
            // The item ID and model both come from the room's current selection, so the room must
            // have a selection before Init is called.
            m_ItemCode = m_Room.GetSelectItemId();
            m_Select = m_Room.GetSelectModel();
            m_IsUsing = isUsing;
            m_Config = Config_t_home_furniture.Singleton.GetFurnitureInfo(m_ItemCode);
            if (m_Select != null)
            {
                ModelInfo selectModel = m_Room.GetSelectModel();
                // The panel tracks the model's offset transform, not its root.
                m_Target = selectModel.m_OffsetTrans;
                Common.Messenger.Messenger<ModelInfo>.Broadcast("str_OnFurnitureClick", selectModel);
            }
            RefreshShopInfo();
            var f = m_Room.IsDefault(m_ItemCode);
            byte m_HomeLevel = CSingleton<ClientData.ClientCourtyard>.Singleton.CurHomeInfo != null ? CSingleton<ClientData.ClientCourtyard>.Singleton.CurHomeInfo.m_nLevel : (byte)0;
            var e = m_Config.f_HomeLevelOfUnlock <= m_HomeLevel;
            var c = m_Room.GetFurnitureCount(m_ItemCode) > 0;
            var d = m_Config.f_Buytimes == 1;
            // The condition reduces to: default item, stock above zero, in use, or both level and
            // purchase-count checks met. Example: home level 3, unlock level 5, f_Buytimes 1, no
            // stock, not default and not in use gives e false, so the item is locked.
            if(f || c || isUsing || !c & e & d || !isUsing & e & d) //如果没有限制解锁购买就正常 || 如果有数量大于0就正常 || 如果是雇佣使用就正常 || 如果没有等级和购买限制就正常 || 如果箱子拿出来就正常
            {
                m_IsLock = false;
            }
            else
            {
                m_IsLock = true;
            }
            // Shown only after m_IsLock is final so that OnEnable applies it; the config's
            // magnificence value fills the label.
            SetActive(true, m_Config.f_Magnificence);
            if(m_IsLock)
            {
                // An item with f_Buytimes 1 shows its unlock level; any other value shows the
                // special-item text.
                if(m_Config.f_Buytimes == 1)
                {
                    m_LblUnlockPreview.text = string.Format(Localization.Get("家园等级{0}级解锁"), m_Config.f_HomeLevelOfUnlock);
                }
                else
                {
                    m_LblUnlockPreview.text = Localization.Get("该家具为特殊家具，此处无法购买");
                }
            }
        }
        /// <summary>
        /// 刷新商店数据
        /// </summary>
        private void RefreshShopInfo()
        {
            // Buttons are disabled both visually (black) and by turning off their colliders, so
            // they ignore clicks.
            bool canRotate = CanRotate();
            bool canTakeBack = CanTakeBack();
            m_RotateBtn.color = canRotate ? Color.white : Color.black;
            m_BoxRotate.enabled = canRotate;
            m_TakeBackBtn.color = canTakeBack ? Color.white : Color.black;
            m_BoxTakeBack.enabled = canTakeBack;
        }
        //是否可以取回
        private bool CanTakeBack()
        {
            // Only furniture already placed in the room can be taken back.
            return m_IsUsing;
        }

        //是否可以旋转
        private bool CanRotate()
        {
            // A config value of 1 enables rotation; any other value disables it.
            return m_Config.f_CanRotate == 1;
        }

        /// <summary>
        /// 编辑移动窗口
        /// </summary>
        /// <returns></returns>
        private System.Collections.IEnumerator UpdateEditorWindow()
        {
            while (m_Target != null)
            {   
                // Scene camera gives viewport coordinates in 0..1, and the UI camera turns them
                // back into a UI world point.
                pos = m_Camera.WorldToViewportPoint(m_Target.position);
                pos = m_UICamera.ViewportToWorldPoint(pos);
                // Zeroing z keeps the panel on the UI plane whatever depth the projection gave.
                pos.z = 0;
                this.transform.position = pos;              
                // Confirm is live only when unlocked and the model is on a fixed position or can
                // sit down, so it switches on or off as the model is moved.
                var flag = !m_IsLock && (m_Select.m_IsFixedPos ||m_Select.m_CanSitDown) ;
                m_ConfirmBtn.color = flag ? Color.white : Color.black;
                m_BoxConfirm.enabled = flag;
                m_Preview.SetActive(m_IsLock);
                // Yielding a plain value resumes the loop on the next frame.
                yield return 1;
            }
        }
        /// <summary>
        /// 退出编辑点击
        /// </summary>
        /// <param name="go"></param>
        void OnCancelBtnClick(GameObject go)
        {
            // Selection is cleared before the branches run, but m_Select still holds the model
            // they work on.
            var room = Common.AppInterface.RoomModule.GetRoom() as CourtyardInternalRoom;
            room.SetModelInfo(null);
            var type = (FurnitureType)Config_t_home_furniture.Singleton.GetFurnitureInfo(m_ItemCode).f_FurnitureType;
            // Position-type furniture takes separate undo paths from ordinary furniture in both
            // branches below.
            var isPos = type == FurnitureType.Pos;
            // 看看是否为Special家具
            if (room.IsSpecial(m_ItemCode))
            {
                // Special furniture is reverted by listeners of this message instead of here.
                Common.Messenger.Messenger<FurnitureType>.Broadcast("str_OnFurnitureRevertSpecial", type);
            }
            else if (m_IsUsing)
            {
                //取消移动
                var homeInfo = CSingleton<ClientData.ClientCourtyard>.Singleton.CurHomeInfo;
                // Guards against the home data being gone, for example when leaving the room while
                // the editor is open.
                if (homeInfo != null && homeInfo.m_mapFurniture != null) //（防止房间在编辑界面直接退回城市空指针报错）
                {
                    if (homeInfo.m_mapFurniture.ContainsKey(room.GetSelectRoomId()))
                    {
                        var fs = homeInfo.m_mapFurniture[room.GetSelectRoomId()];
                        if(isPos)
                        {
                            //如果之前存在 01为键值的位置家具
                            var isExist = fs.Find(s => s.m_nFurnitureID >= 50000 && s.m_nFurnitureID - 50000 == GetPos(m_ItemCode)) != null;
                            // A saved entry matches when its ID equals 50000 plus the value from
                            // GetPos, e.g. a value of 3 matches ID 50003; PosCancel runs only when
                            // such an entry was saved.
                            if (isExist)
                            {
                                room.PosCancel(m_ItemCode);
                            }
                        }
                        else
                        {
                            // A saved record at the current node that also equals the last node
                            // and rotation means the model ends where it was saved, so its state
                            // is reset to None.
                            var fur = fs.Find(s => s.m_nFurnitureID == m_Select.m_ItemCode && s.m_nFurniturePos == m_Select.m_NodeId);
                            if (fur != null && fur.m_nFurniturePos == m_Select._lastNodeId && fur.m_nFurnitureVec == m_Select._lastRotate)
                            {
                                m_Select.modelState = ModelState.None;
                            }
                        }
                    }
                }
                if(!isPos)
                {
                    // Moves non-position furniture back to its last placement.
                    m_Select.RevertLastSetDown(false);
                }
                
            }
            else
            {
                //取消摆放              
                DestroyModelInfo(m_Select);
                // Newly placed position furniture also has its position furniture reverted by the
                // room.
                if(isPos)
                {
                    room.RevertPosFurniture(m_Select, m_ItemCode, null);
                }
            }
            // Every cancel branch ends by telling listeners to close the editor.
            Common.Messenger.Messenger.Broadcast("str_OnCloseEditorWnd");
        }

        private byte GetPos(uint itemId)
        {
            var config_pos = Config_t_home_furniture.Singleton.GetFurnitureInfo(itemId);
            var indexs = config_pos.f_FurniturePosition.Split(',');
            // Takes the second comma-separated field of f_FurniturePosition, e.g. "2,7" gives 7;
            // fewer than two fields or a value outside 0..255 throws.
            return byte.Parse(indexs[1]);
        }
        /// <summary>
        /// 取回正在使用的家具
        /// </summary>
        /// <param name="go"></param>
        void OnTakeBackBtnClick(GameObject go)
        {
            // Special furniture and furniture not in use only hide the panel.
            if (!m_Room.IsSpecial(m_ItemCode))
            {
                if (m_IsUsing)
                { 
                    // Stock goes up by one before the model is removed, so the item reappears in
                    // the furniture list refreshed just below.
                    m_Room.AddFurniture(m_Select.m_ItemCode, 1);
                    m_Room.RemoveModelInfo(m_Select);
                    Common.Messenger.Messenger.Broadcast("str_OnFurnitureSaveAndExit");
                    Common.Messenger.Messenger<bool>.Broadcast("str_OnRefreshFurnitureItems", false);
                    m_Room.SetModelInfo(null);                   
                    DestroyModelInfo(m_Select); 
                }
            }
            // Runs in every case, so take-back always closes the panel.
            SetActive(false);
        }
        /// <summary>
        /// 摧毁物体,防止内存泄漏
        /// </summary>
        /// <param name="info"></param>
        void DestroyModelInfo(ModelInfo info)
        {
            if(info != null)
            {
                // Unloads the model's resources before its GameObject is destroyed; a null info is
                // ignored.
                info.UnLoad();
                DestroyImmediate(info.gameObject);
            }
        }

        /// <summary>
        /// 旋转游戏对象
        /// </summary>
        /// <param name="go"></param>
        void OnRotateBtnClick(GameObject go)
        {
            if (m_Select != null)
            {
                // Each click advances the rotation index by one, cast to byte, and the room's
                // model colouring is updated for the new rotation.
                m_Select.SetRotate((byte)(m_Select.m_Rot + 1), true);
                m_Room.GetModelColor().OnRotate();
            }
        }
        /// <summary>
        /// 确认使用
        /// </summary>
        /// <param name="go"></param>
        void OnConfirmBtnClick(GameObject go)
        {
            if(m_Select != null)
            {
                //如果摆放的节点是无效的并且为摆放模式下就去弹出购买选项
                if(m_Select.modelState == ModelState.Create && m_Select.m_NodeId == ushort.MaxValue && m_Room.GetFurnitureCount(m_ItemCode) <= 0)
                {
                    // A new model on the invalid node ushort.MaxValue with no stock must be bought
                    // first; the purchase result then reaches OnUseItem through the messenger.
                    BuyItemWnd();
                }
                else
                {
                    OnUseItem(null);
                }               
            }
            else
            {
                // Without a selected model, only non-default items with no stock need buying.
                if (!m_Room.IsDefault(m_ItemCode) && m_Room.GetFurnitureCount(m_ItemCode) <= 0)
                {
                    BuyItemWnd();
                }
                else
                {
                    OnUseItem(null);
                }
            }
            
        }

        private void BuyItemWnd()
        {
            // The buy window is given the item ID and the furniture item type.
            var help = new CourtyBuyHelp
            {
                itemID = m_ItemCode,
                itemType = EHomeItemType.EHomeItemType_Furn,
            };
            UI_Courtyard_BuyItemWnd.Create(help); ;
        }

        private void OnUseItem(System.Collections.Generic.List<HomeItemInfo> itemInfos)
        {
            // Ignores purchase results that arrive while the panel is hidden.
            if (!this.gameObject.activeInHierarchy)
                return;
            if (m_Room.IsSpecial(m_ItemCode))
            {
                // Special furniture is only added to the room; no model placement or stock change
                // happens here.
                m_Room.AddSpecial(m_ItemCode);
                Common.Messenger.Messenger.Broadcast("str_OnCloseEditorWnd");
                return;
            }
            else if (!m_Select.m_IsFixedPos && !m_Select.SetDown(true, true))
            {
                // Reached when a free-placed model cannot be set down; the editor closes without
                // changing stock.
                Common.Messenger.Messenger.Broadcast("str_OnCloseEditorWnd");
                return;
            }
            if (m_IsUsing)  //有效家具
            {

                // Placed furniture is committed only when it has sat down.
                if (m_Select.hasSitDown)
                {
                    m_Select.OnConfirmSetDown();

                    //确保自己摆放的家具在此房间存在
                    var homeInfo = CSingleton<ClientData.ClientCourtyard>.Singleton.CurHomeInfo;
                    if (homeInfo != null)
                    {
                        var fs = homeInfo.m_mapFurniture;
                        if (fs.ContainsKey(m_Room.GetSelectRoomId()))
                        {
                            // Comparing against the saved record decides the state: unchanged node
                            // and rotation give None, anything else gives Move; with no home data
                            // or no entry for the room the state stays as it was.
                            var fur = fs[m_Room.GetSelectRoomId()].Find(s => s.m_nFurnitureID == m_Select.m_ItemCode && s.m_nFurniturePos == m_Select.m_NodeId);
                            if (fur != null && fur.m_nFurniturePos == m_Select._lastNodeId && fur.m_nFurnitureVec == m_Select._lastRotate)
                            {
                                m_Select.modelState = ModelState.None;
                            }
                            else
                            {
                                m_Select.modelState = ModelState.Move;
                            }
                        }
                    }
                    // Create removes the model and Move, Upgrade and Destroy register it with the
                    // room; None leaves the room untouched.
                    switch (m_Select.modelState)
                    {
                        case ModelState.Create:
                            m_Room.RemoveModel(m_Select);
                            break;
                        case ModelState.Move:
                        case ModelState.Upgrade:
                        case ModelState.Destroy:
                            m_Room.AddModelInfo(m_Select);
                            break;
                    }
                }
            }
            else
            {
                //取库存箱子的
                m_Room.AddFurniture(m_ItemCode, -1);
                // A model still on the invalid node ushort.MaxValue is put back on its last node
                // before it is registered.
                if(m_Select.m_NodeId == ushort.MaxValue)
                {
                   m_Select.SetNodeId((ushort)m_Select._lastNodeId);
                }
                m_Room.AddModelInfo(m_Select);
            }
            // Both placement paths close the editor, hide the panel and clear the room's
            // selection.
            Common.Messenger.Messenger.Broadcast("str_OnCloseEditorWnd");
            SetActive(false);
            m_Room.SetModelInfo(null);
        }
    }
}
