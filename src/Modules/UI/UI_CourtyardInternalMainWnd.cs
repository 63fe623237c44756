/*
 * Drives the in-game HUD for the inside of a courtyard home: the owner/visitor toggles, the level
 * badge with its upgrade effect, the room picker, the decoration editor's camera and wall
 * handling, furniture placement, and queued action invitations. Show flow runs OnShowWnd (reads
 * the room and home info, builds editor objects for the owner only), then OnReadShow (level-up
 * effect, and the owner's name fetch for visitors). Most editing is driven by Messenger events
 * that RegisterMessage and RemoveMessage subscribe as a matched pair. The camera yaw is reduced to
 * a map index, which picks the wall to hide, the offsets to use and where new furniture lands.
 * Update polls the mission red point once per second and runs the invitation timeout.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Common;
using Common.Messenger;
using JallaRa;
using System.Linq;
using System;
using ClientData;
using JallaRa.Network.Utility;
using Room;
using Node;

namespace Modules.UI
{
    /// <summary>
    /// Window for the courtyard interior; serialized references are wired in the prefab, and the
    /// private fields below hold editor objects and view state that live between OnShowWnd and
    /// OnHideWnd.
    /// </summary>
    public class UI_CourtyardInternalMainWnd : UIWndBase
    {
        [SerializeField]
        private UI_CommonCurrency UI_CommonCurrency;
        [SerializeField]
        private List<GameObject> UIRoots;
        [SerializeField]
        private GameObject[] m_DecorationHideObj;
        [SerializeField]
        private GameObject m_BtnDecoration;
        [SerializeField]
        private GameObject m_BtnSetting;
        [SerializeField]
        private GameObject m_Btn_ReturnHome;
        [SerializeField]
        private GameObject m_BtnMenu;
        [SerializeField]
        private GameObject m_BtnHome;
        [SerializeField]
        private GameObject m_BtnTask;
        [SerializeField]
        private GameObject m_BtnRename;
        [SerializeField]
        private GameObject m_BtnHomeLv;
        [SerializeField]
        private GameObject m_BtnLog;
        [SerializeField]
        private GameObject m_Btn_Map;
        [SerializeField]
        private GameObject m_Obj_MissionRedPoint;
        [SerializeField]
        private UI_Popup_MallFiltrate m_PopupFiltrate;
        [SerializeField]
        private CameraOperationController m_CameraControl;
        [SerializeField]
        private GameObject m_createHomeWait;
        /// <summary>
        /// Camera distance offsets indexed by the selected room id; RefreshCameraPos reads this
        /// array when m_MapIndex is 0 (floor view), so it needs an entry for every room id that can
        /// be selected.
        /// </summary>
        [SerializeField]
        private float[] m_FloorOffsets;
        /// <summary>
        /// Same indexing as m_FloorOffsets, used when m_MapIndex is above 0 (wall view).
        /// </summary>
        [SerializeField]
        private float[] m_WallOffsets;
        /// <summary>
        /// Objects shown only when the local player is inside their own home; m_OtherPlayer gets
        /// the opposite state in OnShowWnd.
        /// </summary>
        [SerializeField]
        private GameObject[] m_SelfPlayer;
        [SerializeField]
        private GameObject[] m_OtherPlayer;
        [SerializeField]
        private GameObject m_BtnHelp;
        [SerializeField]
        private BoxCollider m_BoxRoomName;
        [SerializeField]
        private GameObject m_BtnPreviewRoom;
        [SerializeField]
        private GameObject m_PreviewRoot;
        [SerializeField]
        private GameObject m_CourtyardUIRoot;
        [SerializeField]
        private GameObject m_Btn_ExitPreview;
        [SerializeField]
        private GameObject m_Obj_Top;
        [SerializeField]
        private UILabel m_LblLv;
        [SerializeField]
        private UILabel m_LblOwnerName;
        private CourtyardInternalRoom m_Room;
        /// <summary>
        /// FingerTouch and the camera controller are used as opposites: CameraControlSetActive and
        /// CameraControlEnable always set this component to the inverse of the camera control flag.
        /// </summary>
        private FingerTouch m_FingerTouch;
        /// <summary>
        /// Empty object moved onto the selected room's floor; the editor camera setting orbits it.
        /// Created lazily by InitEditor and destroyed in OnHideWnd.
        /// </summary>
        private GameObject m_Target;
        /// <summary>
        /// Child of the dance root turned 180 degrees on Y, used as the pivot for both editor
        /// camera components.
        /// </summary>
        private GameObject m_Pivot;
        private EditorCameraSetting m_CameraSetting;
        private EditorCameraControll m_CamControll;
        private ModelOprate m_ModelOprate;
        private Vector3 m_CameraRootPos;
        /// <summary>
        /// Which furniture category tab is active in the editor; OnFurnitureTitleClick compares it
        /// to the integer tab code, so the enum order has to match those codes.
        /// </summary>
        private FurnitureShow m_FurnitureShow = FurnitureShow.Furniture;
        private DecorationState m_DecState;
        /// <summary>
        /// 255 means no wall is currently hidden. RefreshCameraPos broadcasts this value plus one
        /// as a byte, so 255 becomes 0 by wrap-around, while a real index such as 2 is sent as 3.
        /// </summary>
        private byte m_OldHideMapIndex = 255;
        /// <summary>
        /// Last camera map index for which walls were hidden; 255 forces the next RefreshCameraPos
        /// to re-run ShowHideRayObj whatever index comes in.
        /// </summary>
        private byte m_OldMapIndex = 255;
        /// <summary>
        /// 0 means the editor is looking at the floor; any value above 0 means a wall view, which
        /// switches offsets and the room's wall mode in RefreshCameraPos.
        /// </summary>
        private byte m_MapIndex = 0;

        private HomeInfo m_HomeInfo;

        /// <summary>
        /// Set once the level-up effect load has been started, so RefreshLevelUpEft does not load a
        /// second copy; DestroyLevelUpEft clears it.
        /// </summary>
        private bool m_LoadLevelUpEft;
        private EffectAssetItem m_LevelUpEffAsset;
        private GameObject m_LevelUpEffObj;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_courtyard_Internal_main;
        }

        /// <summary>
        /// Runs once when the window is created: attaches click handlers, connects the room picker
        /// callback, records where the dance root stands and turns touch input off, then applies
        /// safe-area anchors to the corner containers.
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(UI_CommonCurrency.BtnClose).onClick = CloseClick;
            UIEventListener.Get(m_BtnDecoration).onClick = OnClickDecoration;
            UIEventListener.Get(m_createHomeWait).onClick = OnClickCreateHomeWait;
            UIEventListener.Get(m_BtnHome).onClick = OnClickHome;
            UIEventListener.Get(m_BtnTask).onClick = OnClickTask;
            UIEventListener.Get(m_BtnRename).onClick = OnClickRename;
            UIEventListener.Get(m_BtnSetting).onClick = OnClickSetting;
            UIEventListener.Get(m_BtnMenu).onClick = OnClickMenu;
            UIEventListener.Get(m_BtnHelp).onClick = delegate (GameObject o)
            {
                UIManager.ShowUISync(UIFlag.ui_help, UIFlag.ui_help, UIFlag.none, false, HelpType.HomeRoom);
            };
            UIEventListener.Get(m_BtnPreviewRoom).onClick = OnClickPreviewRoom;
            UIEventListener.Get(m_Btn_ExitPreview).onClick = OnExitPreviewRoom;
            UIEventListener.Get(m_BtnHomeLv).onClick = delegate (GameObject o)
            {
                UI_CourtyardLevelUp.PayLoad payload = new UI_CourtyardLevelUp.PayLoad();
                payload.CloseBack = () =>
                {
                    // When the level-up window closes, the room re-evaluates its locked doors,
                    // since a new level can unlock rooms.
                    m_Room.RefreshLockDoor();
                };
                UIManager.ShowUISync(UIFlag.ui_courtyard, UIFlag.ui_courtyard_level_up, UIFlag.none, false, payload);
            };
            UIEventListener.Get(m_BtnLog).onClick = delegate(GameObject o)
            {
                UI_CourtyardDataLogWnd.CrateWnd();
            };
            UIEventListener.Get(m_Btn_Map).onClick = delegate (GameObject o)
            {
                // Opens the shared map window with fixed layout arguments and the indoor map key.
                UI_Courtyard_Map.CreateWnd(14, 32, 26, 10, "map_courtyard_indoor");
            };
            UIEventListener.Get(m_Btn_ReturnHome).onClick = delegate (GameObject o)
            {
                Messenger.Broadcast("str_CourtyardCloseMap");
                // Asks the courtyard service to check a visit to the local player's own home id,
                // after telling any open map to close.
                CSingleton<ClientCourtyard>.Singleton.SendCheckHomeVisit(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID);
            };

            // Choosing an entry in the popup goes through OnFiltrateRoom with show false and no
            // callback.
            m_PopupFiltrate.OnSelected = OnFiltrateSelected;
            m_PopupFiltrate.m_ChoosePos = 0;

            // Captured before InitEditor runs so the lazily created target object starts at the
            // dance root's position.
            m_CameraRootPos = CameraOperationController.DanceRoot.transform.position;
            InitCamera();

            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_1/Anchor_TL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_1/Anchor_TR"), ESafeArea.Right, new List<string>() { "CurrencyRoot/Sprite_TopCurrencyBG" });
            SafeArea.AddComponent(transform.Find("Panel_1/Anchor_TL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("Panel_1/Anchor_BR"), ESafeArea.Right);
            SafeArea.AddComponent(transform.Find("Panel_3/Anchor_TL"), ESafeArea.Left);
        }

        /// <summary>
        /// OnEnable and OnDisable broadcast opposite values for the same four settings, so the
        /// world chat, billboards, joystick and room-common window are switched back whenever this
        /// window is disabled.
        /// </summary>
        void OnEnable()
        {
            Messenger<bool>.Broadcast("ShowWorldChatShowState", true);
            AppInterface.GUIModule.BillboardUI.SetParentRootActive(true);
            Messenger<bool>.Broadcast("SetJoyStickShow", false);
            Messenger<bool>.Broadcast("SetRoomCommonWnd", false);
        }

        void OnDisable()
        {
            Messenger<bool>.Broadcast("ShowWorldChatShowState", false);
            AppInterface.GUIModule.BillboardUI.SetParentRootActive(false);
            Messenger<bool>.Broadcast("SetJoyStickShow", true);
            Messenger<bool>.Broadcast("SetRoomCommonWnd", true);
        }

        /// <summary>
        /// Works out from the courtyard state whether the viewer owns this home, toggles owner and
        /// visitor objects, fills the level and the room list, and builds the editor only for the
        /// owner. Visitors instead get the popup set to the room id the room currently reports.
        /// </summary>
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // The current room has to be a CourtyardInternalRoom; the cast throws if another room
            // type is active.
            m_Room = (CourtyardInternalRoom)AppInterface.RoomModule.GetRoom();
            m_HomeInfo = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo;

            bool role1 = CSingleton<ClientCourtyard>.Singleton.selfState == eCourtyardRoomState.SelfInRoom;
            for (int index = 0, end = m_SelfPlayer.Length; index < end; index++)
            {
                if (m_SelfPlayer[index] != null)
                {
                    m_SelfPlayer[index].SetActive(role1);
                }
            }
            for (int index = 0, end = m_OtherPlayer.Length; index < end; index++)
            {
                if (m_OtherPlayer[index] != null)
                {
                    m_OtherPlayer[index].SetActive(!role1);
                }
            }

            m_LblLv.text = m_HomeInfo.m_nLevel.ToString();
            m_PopupFiltrate.AddContents(m_Room.RoomName());
            // Only the owner can tap the room name box, which keeps visitors from reaching the
            // rename path through it.
            m_BoxRoomName.enabled = role1;

            if (role1)
            {
                RefreshHomeOwnerName(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleName);
                InitEditor();
            }
            else
            {
                m_PopupFiltrate.SetSelectIndex(m_Room.GetRoomId());
            }

            // Callers can pass a Payload in ExData; with HideUi set every entry in UIRoots is
            // deactivated. Any other ExData, or none, leaves them as they are.
            var payload = wndData.ExData as Payload;
            if (payload != null)
            {
                if(payload.HideUi)
                {
                    UIRoots.ForEach(a=>a.SetActive(false));
                }
            }

            m_CameraControl.SetMouse(70, 30);

        }

        /// <summary>
        /// Connects the currency widget so currency changes re-run RefreshLevelUpEft, then
        /// evaluates the effect once right away.
        /// </summary>
        public override void OnReadShow()
        {
            base.OnReadShow();
            UI_CommonCurrency.CourtyardAction = this.RefreshLevelUpEft;
            RefreshLevelUpEft();

            if (CSingleton<ClientCourtyard>.Singleton.selfState != eCourtyardRoomState.SelfInRoom)
            {
                // A home id of 0 is treated as no home to look up, so no owner name request goes
                // out.
                if (CSingleton<ClientCourtyard>.Singleton.CurHomeID != 0)
                {
                    // The listener is added just before the async request and removed on the first
                    // reply in GetOtherInfo, making it a one-shot subscription.
                    Messenger<OtherPlayerInfo>.AddListener("GetOtherRoleInfo", GetOtherInfo);
                    CSingleton<ClientPlayer>.Singleton.GetOtherPlayerInfoAsync(CSingleton<ClientCourtyard>.Singleton.CurHomeID);
                }
            }
        }
        void GetOtherInfo(OtherPlayerInfo info)
        {
            Messenger<OtherPlayerInfo>.RemoveListener("GetOtherRoleInfo", GetOtherInfo);
            // Replies for any other role are dropped, though the listener is already gone by then,
            // so only the first reply is considered.
            if (info.RoleID == CSingleton<ClientCourtyard>.Singleton.CurHomeID)
                RefreshHomeOwnerName(info.Name);
        }
        /// <summary>
        /// The passed name is only used for visitors; the owner always sees the fixed own-home text
        /// from the localization table.
        /// </summary>
        void RefreshHomeOwnerName(string ownerName)
        {
            if (CSingleton<ClientCourtyard>.Singleton.selfState == eCourtyardRoomState.SelfInRoom)
            {
                m_LblOwnerName.text = Localization.Get("我的家园");
            }
            else
            {
                m_LblOwnerName.text = string.Format( Localization.Get("{0}的家园"), ownerName);
            }
        }

        #region 任务红点
        float timer = 0;

        /// <summary>
        /// Two independent jobs: every time more than one second has built up, the timer resets and
        /// the mission red point is recomputed; while invitations wait, currDue counts down and, on
        /// reaching zero, CancelHandle declines the front one.
        /// </summary>
        void Update()
        {
            timer += Time.deltaTime;

            if (timer > 1f)
            {
                timer = 0;
                m_Obj_MissionRedPoint.SetActive(CheckCourtyardMissionState());
            }

            // The countdown only runs while the queue has entries, which also keeps CancelHandle
            // from dequeuing an empty queue from here.
            if (askQueue.Count <= 0)
                return;
            currDue -= Time.deltaTime;
            if (currDue <= 0)
            {
                CancelHandle();
            }
        }
        #endregion

        /// <summary>
        /// Destroys the editor components and helper objects InitEditor made; Unity then treats the
        /// references as null, so the next InitEditor builds fresh ones. m_ModelOprate is not
        /// destroyed and is reused.
        /// </summary>
        public override void OnHideWnd()
        {
            UnityEngine.Object.Destroy(m_CamControll);
            UnityEngine.Object.Destroy(m_CameraSetting);
            UnityEngine.Object.DestroyObject(m_Target);
            UnityEngine.Object.DestroyObject(m_Pivot);
            // Passing null clears the popup's room entries filled in OnShowWnd.
            m_PopupFiltrate.AddContents(null);
            DestroyLevelUpEft();
            base.OnHideWnd();
        }

        /// <summary>
        /// Every AddListener here has a matching RemoveListener in RemoveMessage with the same type
        /// arguments and handler; keep both lists in step, since a mismatch leaves a handler
        /// attached after the window closes.
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<DecorationState>.AddListener("DecorationEditor", DecorationEditor);
            Messenger<bool>.AddListener("CallDecorationClose", CallDecorationClose);
            Messenger<uint, System.Action>.AddListener("str_OnFurnitureCreate", OnFurnitureCreate);
            Messenger<bool>.AddListener("str_OnShowCamera", ShowCameraSetting);
            Messenger.AddListener("str_OnChangeHomeNameRes", OnChangeNameRes);
            Messenger.AddListener("str_OnFurnitureRevertAll", OnRevertAll);
            Messenger.AddListener("str_OnFurnitureClearAll", OnClearAll);
            Messenger<bool>.AddListener("str_OnCameraControlSetOffsetY", OnCameraControlSetOffsetY);
            Messenger<int, bool, System.Action>.AddListener("str_OnFiltrateRoomClick", OnFiltrateRoom);
            Messenger<FurnitureShow, bool>.AddListener("str_OnCameraMoveToRoomOut", OnCameraMoveToRoomOut);
            Messenger<string, byte>.AddListener("str_RefreshFiltrateRoom", RefreshFiltrateRoom);
            Messenger<ModelInfo>.AddListener("str_OnFurnitureClick", OnFurnitureClick);
            Messenger<int,bool>.AddListener("str_OnFurnitureTitleClick", OnFurnitureTitleClick);
            Messenger<byte, float>.AddListener("str_OnEditorCameraRot", OnCameraRot);
            Messenger<GameMsg_S2C_QuitRoomSuc>.AddListener(ClientRoom.str_NotifyQuitRoomSucHandle, QuitRoomSuc);
            Messenger<byte>.AddListener("str_OnChangeHomeLevel", OnLevelUpRes);

            Messenger<Item_t_animation_card, uint>.AddListener("Action_ReveciveDoAcion", ReveciveDoAcion);
            Messenger.AddListener("str_LeaveCourtyardInternal", LeaveCourtyardInternal);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<DecorationState>.RemoveListener("DecorationEditor", DecorationEditor);
            Messenger<bool>.RemoveListener("CallDecorationClose", CallDecorationClose);
            Messenger<uint, System.Action>.RemoveListener("str_OnFurnitureCreate", OnFurnitureCreate);
            Messenger<bool>.RemoveListener("str_OnShowCamera", ShowCameraSetting);
            Messenger.RemoveListener("str_OnChangeHomeNameRes", OnChangeNameRes);
            Messenger.RemoveListener("str_OnFurnitureRevertAll", OnRevertAll);
            Messenger.RemoveListener("str_OnFurnitureClearAll", OnClearAll);
            Messenger<bool>.RemoveListener("str_OnCameraControlSetOffsetY", OnCameraControlSetOffsetY);
            Messenger<int, bool, System.Action>.RemoveListener("str_OnFiltrateRoomClick", OnFiltrateRoom);
            Messenger<FurnitureShow, bool>.RemoveListener("str_OnCameraMoveToRoomOut", OnCameraMoveToRoomOut);
            Messenger<string, byte>.RemoveListener("str_RefreshFiltrateRoom", RefreshFiltrateRoom);
            Messenger<ModelInfo>.RemoveListener("str_OnFurnitureClick", OnFurnitureClick);
            Messenger<int, bool>.RemoveListener("str_OnFurnitureTitleClick", OnFurnitureTitleClick);
            Messenger<byte, float>.RemoveListener("str_OnEditorCameraRot", OnCameraRot);
            Messenger<GameMsg_S2C_QuitRoomSuc>.RemoveListener(ClientRoom.str_NotifyQuitRoomSucHandle, QuitRoomSuc);
            Messenger<byte>.RemoveListener("str_OnChangeHomeLevel", OnLevelUpRes);

            Messenger<Item_t_animation_card, uint>.RemoveListener("Action_ReveciveDoAcion", ReveciveDoAcion);
            Messenger.RemoveListener("str_LeaveCourtyardInternal", LeaveCourtyardInternal);
        }

        /// <summary>
        /// A host kick tells the player, leaves the room and loads the world UI. An active
        /// (voluntary) quit shows nothing. Any other quit type is shown using the enum name as the
        /// localization key.
        /// </summary>
        void QuitRoomSuc(GameMsg_S2C_QuitRoomSuc msg)
        {
            if(msg.m_nQuitType == ERoomQuitType.ERoomQuitType_HostKick)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("园主把您踢出了家园！"));
                Common.AppInterface.RoomModule.QuitRoom();
                JallaRa.Network.Utility.CSingleton<GameLogic>.Singleton.LoadWorldUI();

            }
            else if (msg.m_nQuitType != ERoomQuitType.ERoomQuitType_Active)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nQuitType.ToString()));
            }
        }

        /// <summary>
        /// Each incoming invitation is queued and restarts the timeout, but the panel shows the
        /// queue's front entry, so a newer invitation waits behind older ones.
        /// </summary>
        void ReveciveDoAcion(Item_t_animation_card config, uint inviteRoleId)
        {
            ActionAskTipStruct data = new ActionAskTipStruct();
            data.config = config;
            data.inviteRoleId = inviteRoleId;

            askQueue.Enqueue(data);
            currDue = timeDue;
            ShowAskPanel(askQueue.Peek());
        }

        /// <summary>
        /// Builds the prompt for the front invitation; if the inviter is no longer in the current
        /// room, no box is shown, yet the entry stays queued and will be declined by the timeout.
        /// </summary>
        void ShowAskPanel(ActionAskTipStruct data)
        {
            if (data == null)
                return;
            var tmpInviteRole = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetPlayerById(data.inviteRoleId);
            if (tmpInviteRole != null)
            {
                // The inviter's name is wrapped in one of two color formats picked by sex, then
                // passed through localization.
                string nameTxt = string.Format(Localization.Get(tmpInviteRole.sextype == Sex_Type.Boy ? "[0071e4]{0}[-]" : "[ff28c5]{0}[-]"), tmpInviteRole.roleName);
                Item_t_item itemData = Config_t_item.Singleton.GetConfig(data.config.f_item);
                string temp = null;
                // Config type 1 uses the plain invitation text; every other type uses the vehicle
                // variant of the prompt.
                if (data.config.f_type != 1)
                {
                    temp = string.Format(Localization.Get("IsAchieveInviteActionByVehicle"), nameTxt, itemData.f_Name);
                }
                else
                {
                    temp = string.Format(Localization.Get("IsAchieveInviteAction"), nameTxt, itemData.f_Name);
                }
                UIMessageMgr.ShowMessageBoxOKCancel(temp, () =>
                {
                    // Accepting sends a positive reply for this invitation and then clears the
                    // whole queue, which also stops the countdown in Update.
                    CSingleton<ClientRoom>.Singleton.RespAniCardInvite(data.config.f_id, data.inviteRoleId, true);
                    askQueue.Clear();
                }, CancelHandle);
            }
        }

        /// <summary>
        /// Declines the front invitation, used both by the Cancel button and by the timeout. The
        /// timer restarts for the next entry; when none remain, the message box is closed at once.
        /// </summary>
        void CancelHandle()
        {
            currDue = timeDue;
            var data = askQueue.Dequeue();
            CSingleton<ClientRoom>.Singleton.RespAniCardInvite(data.config.f_id, data.inviteRoleId, false);

            if (askQueue.Count <= 0)
            {
                UIMessageMgr.HideMessageBoxImmediate();
                return;
            }
            ShowAskPanel(askQueue.Peek());
        }

        /// <summary>
        /// Returns true as soon as any courtyard level quest or daily quest is in the Completed
        /// state; level quests are checked first, and empty lists give false.
        /// </summary>
        public bool CheckCourtyardMissionState()
        {
            bool bFinishAnyTask = false;
            List<ClientQuestData> listQuestData = CSingleton<ClientTask>.Singleton.CourtyardLevelQuestList;
            foreach (ClientQuestData questData in listQuestData)
            {
                if (questData.EState == eQuestState.eQuestState_Completed)
                {
                    bFinishAnyTask = true;
                    return bFinishAnyTask;
                }
            }

            listQuestData = CSingleton<ClientTask>.Singleton.CourtyardDailyQuestList;

            foreach (ClientQuestData questData in listQuestData)
            {
                if (questData.EState == eQuestState.eQuestState_Completed)
                {
                    bFinishAnyTask = true;
                    return bFinishAnyTask;
                }
            }
            return bFinishAnyTask;
        }

        /// <summary>
        /// Touch input stays off until the editor hands camera control over to it through
        /// CameraControlSetActive or CameraControlEnable.
        /// </summary>
        private void InitCamera()
        {
            if (m_FingerTouch == null)
            {
                m_FingerTouch = transform.GetComponent<FingerTouch>();
            }
            m_FingerTouch.enabled = false;
        }
        /// <summary>
        /// Builds the editor helpers only where they are missing, so calling it again keeps
        /// existing ones. Both camera components start disabled and are turned on together by
        /// ShowCameraSetting.
        /// </summary>
        private void InitEditor()
        {
            if (m_Target == null)
            {
                m_Target = new GameObject("target");
                m_Target.transform.position = m_CameraRootPos;
            }
            if (m_Pivot == null)
            {
                m_Pivot = NGUITools.AddChild(CameraOperationController.DanceRoot);
                m_Pivot.transform.eulerAngles = new Vector3(0, 180, 0);
                m_Pivot.name = "Pivot";
            }
            if (m_CameraSetting == null)
            {
                m_CameraSetting = CameraOperationController.DanceRoot.AddComponent<EditorCameraSetting>();
            }
            m_CameraSetting.enabled = false;
            if (m_CamControll == null)
            {
                m_CamControll = CameraOperationController.DanceRoot.AddComponent<EditorCameraControll>();
            }
            m_CamControll.SetTarget(m_Pivot.transform, CameraOperationController.MainCamera.transform);
            m_CamControll.enabled = false;
            if (m_ModelOprate == null)
            {
                m_ModelOprate = this.gameObject.AddComponent<ModelOprate>();
                // The set-down color comes from the room only when ModelOprate is first added;
                // later calls keep that color.
                m_ModelOprate.SetSetDownColor(m_Room.GetModelColor());
            }
        }

        /// <summary>
        /// After confirmation the local player stands up first if seated, then the exit request is
        /// sent, and only its callback quits the room and loads the world UI.
        /// </summary>
        void CloseClick(GameObject go)
        {
            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("确认退出家园吗"), () =>
            {
                if (m_Room.LocalPlayer.IsSitDownIng)
                {
                    m_Room.LocalPlayer.SendMsgStandUp();
                }
                CSingleton<ClientCourtyard>.Singleton.SendExitHome(() =>
                {
                    AppInterface.RoomModule.QuitRoom();
                    CSingleton<GameLogic>.Singleton.LoadWorldUI();
                });
            },null);
        }
        #region 界面响应
        /// <summary>
        /// 等级提升响应
        /// </summary>
        /// <param name="level"></param>
        void OnLevelUpRes(byte level)
        {
            // The badge always updates; the unlock popup only appears while the viewer is in or
            // leaving their own home.
            m_LblLv.text = level.ToString();
            if (CSingleton<ClientCourtyard>.Singleton.selfState == eCourtyardRoomState.SelfOutRoom
                || CSingleton<ClientCourtyard>.Singleton.selfState == eCourtyardRoomState.SelfInRoom)
            {
                //房间解锁
                uint buildingID = Config_t_home_level.Singleton.GetConfig(level).f_UnlockRoomPre;

                //物品解锁
                string unlockItemIDs = Config_t_home_level.Singleton.GetConfig(level).f_UnlockItemPre;
                List<uint> itemList = new List<uint>();
                if (!string.IsNullOrEmpty(unlockItemIDs))
                {
                    // The unlock list is a '|' separated id string, so "1001||1002" yields 1001
                    // and 1002 once empty entries are dropped; a non-numeric entry makes
                    // uint.Parse throw.
                    string[] unlockItemIDNodes = unlockItemIDs.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    for (var i = 0; i < unlockItemIDNodes.Length; i++)
                    {
                        itemList.Add(uint.Parse(unlockItemIDNodes[i]));
                    }
                }

                // The popup is skipped when the level unlocks neither a room (id 0) nor any item.
                if (buildingID != 0 || itemList.Count > 0)
                {
                    UI_Courtyard_UnLockShow.Create(new UI_Courtyard_UnLockShow.UnLockData() { bulidingID = buildingID, itemList = itemList });
                }
            }
        }

        void RefreshFiltrateRoom(string value, byte roomId)
        {
            m_PopupFiltrate.UpdateText(value);
            m_PopupFiltrate.SetSelectIndex(roomId);
        }

        void OnFiltrateSelected(int index)
        {
            OnFiltrateRoom(index, false, null);
        }
        #endregion

        /// <summary>
        /// Owner entry into decoration: state Init, and true tells the decoration window the owner
        /// is previewing their own home.
        /// </summary>
        void OnClickDecoration(GameObject go)
        {
            m_DecState = DecorationState.Init;
            ShowDecorationUI(true);
        }

        void OnClickOtherPreview(GameObject go)
        {
            m_DecState = DecorationState.Preview;
            ShowDecorationUI(false);
        }

        /// <summary>
        /// Preview hides the top bar and courtyard UI and shows the preview root; OnExitPreviewRoom
        /// reverses each step in the same order.
        /// </summary>
        void OnClickPreviewRoom(GameObject go)
        {
            Messenger<bool>.Broadcast("IsShowGodBlessUI", true);
            Messenger<bool>.Broadcast("ShowWorldChatShowState", false);
            Messenger<bool>.Broadcast("IsShowCourtyardUI", false);
            m_Obj_Top.SetActive(false);
            m_CourtyardUIRoot.SetActive(false);
            m_PreviewRoot.SetActive(true);
            m_Room.EnterPreview();
        }

        void OnExitPreviewRoom(GameObject go)
        {
            Messenger<bool>.Broadcast("IsShowGodBlessUI", false);
            Messenger<bool>.Broadcast("ShowWorldChatShowState", true);
            Messenger<bool>.Broadcast("IsShowCourtyardUI", true);
            m_Obj_Top.SetActive(true);
            m_CourtyardUIRoot.SetActive(true);
            m_PreviewRoot.SetActive(false);
            m_Room.ExitPreview();
        }

        /// <summary>
        /// Any state above None puts the camera controller into editor mode; the room stops player
        /// movement, the camera is focused on the selected room's floor, the decoration window
        /// opens as a child of this one, and the joystick, chat and decoration-hidden objects are
        /// hidden.
        /// </summary>
        void ShowDecorationUI(bool selfPreview)
        {
            m_CameraControl.SetEditor(m_DecState > DecorationState.None);
            m_Room.CanMove(false);
            OnCameraControlSetOffsetY(true);
            Messenger<bool, GameObject, float>.Broadcast("ChangeRoomCameraState", true, m_Room.GetScene().GetFloorObj(m_Room.GetRoomId()), 30f);
            UIManager.ShowUISync(UIFlag.ui_courtyard, UIFlag.ui_courtyard_decoration, UIID, true, selfPreview);
            RefreshShow(false);
        }

        #region 界面操作
        void OnClickHome(GameObject go)
        {
            LeaveCourtyardInternal();
        }
        /// <summary>
        /// Moving out to the courtyard exterior: stands up first if seated, then asks the server to
        /// switch home scene (type 0) for the own home or the visited one.
        /// </summary>
        void LeaveCourtyardInternal()
        {
            if (m_Room.LocalPlayer.IsSitDownIng)
            {
                m_Room.LocalPlayer.SendMsgStandUp();
            }
            GameMsg_C2S_ChangeHomeType msg = new GameMsg_C2S_ChangeHomeType();
            msg.m_nType = 0;
            msg.m_nHomeRoleID = CSingleton<ClientCourtyard>.Singleton.selfState == eCourtyardRoomState.SelfInRoom ? CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID
                : CSingleton<ClientCourtyard>.Singleton.CurHomeID;
            CSingleton<ClientCourtyard>.Singleton.SendChangeHomeScene(msg,
                    (GameMsg_S2C_ChangeHomeTypeRes res) =>
                    {
                        // Code 0 is success: the room is quit and the exterior stage is entered;
                        // any other code is shown as a tip using the code as the localization key.
                        if (res.m_nMsgCode == 0)
                        {
                            ClientCourtyard.isJumpRoom = true;
                            QuitRoom();
                            RoomParam roomData = new RoomParam();
                            roomData.m_StageName = "CourtyardExternal";
                            roomData.m_StageID = 100003;
                            Common.AppInterface.RoomModule.EnterRoom(eRoomModel.CourtyardExternal, roomData);
                        }
                        else
                        {
                            UIMessageMgr.ShowMessageTips(Localization.Get(res.m_nMsgCode.ToString()));
                        }
                    }
                    );
        }

        /// <summary>
        /// Moves the courtyard state from an inside value to its matching outside value before
        /// leaving the room; states other than SelfInRoom and OtherInRoom are left unchanged.
        /// </summary>
        void QuitRoom()
        {
            if (CSingleton<ClientCourtyard>.Singleton.selfState == eCourtyardRoomState.SelfInRoom)
            {
                CSingleton<ClientCourtyard>.Singleton.selfState = eCourtyardRoomState.SelfOutRoom;
            }
            else if (CSingleton<ClientCourtyard>.Singleton.selfState == eCourtyardRoomState.OtherInRoom)
            {
                CSingleton<ClientCourtyard>.Singleton.selfState = eCourtyardRoomState.OtherOutRoom;
            }

            AppInterface.RoomModule.QuitRoom();
        }

        void OnClickTask(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_courtyard, UIFlag.ui_courtyard_task);
        }

        void OnClickCreateHomeWait(GameObject go)
        {
            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("是否前往创建跳舞房间？"), CreateHomeWait, null);
        }

        /// <summary>
        /// The local state is flipped to outside before the exit request, and the dance hall is
        /// loaded only from the exit callback.
        /// </summary>
        void CreateHomeWait()
        {
            QuitRoom();
            CSingleton<ClientCourtyard>.Singleton.SendExitHome(() =>
            {
                CSingleton<ClientRoom>.Singleton.CurrRoomInfo.QuitRoom();
                CSingleton<GameLogic>.Singleton.LoadWorldedToDanceHall();
            });
        }
        //装修编辑模式关闭
        void CallDecorationClose(bool close)
        {
            #region UI回归
            // The wall decoration for the direction the camera now faces is shown again, since the
            // editor may have hidden it.
            byte mapIndex = GetRot(GetMapIndexByCameraRotate());
            m_Room.ShowWallDec(m_Room.GetSelectRoomId(), mapIndex, true);
            OnCameraControlSetOffsetY(false);
            m_CameraControl.gameObject.SetActive(true);
            // Resetting both to 255 makes the next RefreshCameraPos treat the direction as new and
            // redo the wall hiding.
            m_OldHideMapIndex = 255;
            m_OldMapIndex = 255;

            // With close false only the camera and walls are restored; with true the editor state,
            // UI, player movement, room top and furniture display are restored as well.
            if (close)
            {
                m_DecState = DecorationState.None;
                m_FurnitureShow = FurnitureShow.Furniture;

                RefreshShow(true);
                m_Room.CanMove(true);
                m_CameraControl.SetEditor(m_DecState > DecorationState.None);
                m_Room.GetScene().ShowTop(m_Room.GetSelectRoomId(), true);
                m_Room.RefreshFurnitureShow(true);
            }
            #endregion

        }
        void OnClickRename(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_courtyard, UIFlag.ui_courtyard_renamed);
        }
        void OnClickSetting(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_courtyard, UIFlag.ui_courtyard_setting);
        }
        void OnClickMenu(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_quick_enter, new Vector3(52, -20, 0));
        }

        void OnChangeNameRes()
        {
            m_PopupFiltrate.UpdateText(m_Room.GetRoomName());
            m_PopupFiltrate.RefreshCell();
        }
        /// <summary>
        /// Furniture mode hides the room top and gives touch input control of the camera; leaving
        /// it shows every wall, resets the tab to Furniture and hands control back to the camera
        /// controller.
        /// </summary>
        void DecorationEditor(DecorationState state)
        {
            m_DecState = state;
            bool isFur = state == DecorationState.Furniture;
            m_Room.GetScene().ShowTop(m_Room.GetSelectRoomId(), !isFur);
            if (isFur)
            {
                // Room 0 is treated as the hall and uses distance 16; every other room uses 3, the
                // same split as OnCameraControlSetOffsetY.
                if (m_Room.GetSelectRoomId() == 0)
                {
                    m_CameraControl.SetDis(1f, 16f, 16f);
                }
                else
                {
                    m_CameraControl.SetDis(1f, 3f, 3f);
                }
                // The controller's horizontal angle is saved on entry so the other branch can
                // restore it with SetMouseX on leaving furniture mode.
                m_CameraSetting.MouseX = m_CameraControl.GetMouseX();
            }
            else
            {
                m_FurnitureShow = FurnitureShow.Furniture;
                ShowAllRayObj(m_Room.GetSelectRoomId());
                if (m_Room.GetSelectRoomId() == 0)
                {
                    m_CameraControl.SetDis(1f, 16f, 16f);
                }
                else
                {
                    m_CameraControl.SetDis(1f, 3f, 3f);
                }
                m_CameraControl.SetMouseX(m_CameraSetting.MouseX);
            }
            CameraControlSetActive(!isFur);
        }

        /// <summary>
        /// Deactivates or activates the whole camera control object; touch input takes the opposite
        /// state.
        /// </summary>
        void CameraControlSetActive(bool show)
        {
            m_CameraControl.gameObject.SetActive(show);
            m_FingerTouch.enabled = !show;
        }
        /// <summary>
        /// Like CameraControlSetActive, but leaves the object active and only toggles its collider.
        /// </summary>
        void CameraControlEnable(bool enable)
        {
            m_CameraControl.GetComponent<BoxCollider>().enabled = enable;
            m_FingerTouch.enabled = !enable;
        }
        void OnFurnitureTitleClick(int type, bool isSingle)//0 floor 1 wallpaper 2 wallItem 3 furniture
        {
            // Ignored outside furniture mode or when the tab is already the active one.
            if (m_DecState == DecorationState.Furniture && (int)m_FurnitureShow != type)
            {
                // Only the furniture tab in single mode follows the camera's wall direction; every
                // other tab resets to the floor view (0).
                if (type == 3 && isSingle == true)
                {
                    m_MapIndex = GetMapIndexByCameraRotate();
                }
                else
                {
                    m_MapIndex = 0;
                }
                RefreshCameraPos(GetMapIndexByCameraRotate());
                m_FurnitureShow = (FurnitureShow)type;
                m_Room.GetScene().ShowTop(m_Room.GetSelectRoomId(), false);
            }
        }
        /// <summary>
        /// A clicked model's map index becomes the current view; fixed-position models leave the
        /// camera and walls where they are.
        /// </summary>
        void OnFurnitureClick(ModelInfo model)
        {
            m_MapIndex = model.m_CurMapIndex;
            if (!model.m_IsFixedPos)
            {
                byte mapIndex = GetMapIndexByCameraRotate();
                RefreshCameraPos(mapIndex);
                m_Room.GetScene().ShowTop(m_Room.GetSelectRoomId(), false);
            }
        }

        void OnCameraRot(byte mapIndex, float rot)
        {
            RefreshCameraPos(mapIndex, rot);
        }

        /// <summary>
        /// Hides the wall facing the camera only when the direction changed, then aims the editor
        /// camera at the selected floor using floor or wall offsets and tells listeners whether the
        /// view is vertical, passing the hidden wall index plus one.
        /// </summary>
        void RefreshCameraPos(byte mapIndex, float rot = 0f)
        {
            byte selectRoomId = m_Room.GetSelectRoomId();
            if (m_OldMapIndex != mapIndex)
            {
                ShowHideRayObj(selectRoomId, mapIndex);
            }
            float floorDic = m_MapIndex == 0 ? m_FloorOffsets[selectRoomId] : m_WallOffsets[selectRoomId];
            m_Target.transform.position = m_Room.GetScene().GetFloorObj(selectRoomId).transform.position;
            m_Room.SetWall(m_MapIndex > 0);
            m_CameraSetting.SetTarget(m_Target.transform, m_Pivot, m_MapIndex > 0, floorDic, rot, selectRoomId);
            Messenger<bool, byte, byte>.Broadcast("str_OnChangeMeshVertical", m_MapIndex > 0, selectRoomId, (byte)(m_OldHideMapIndex + 1));
        }

        /// <summary>
        /// 不隐藏相机方向墙壁
        /// </summary>
        /// <param name="selectRoomId"></param>
        /// <param name="mapIndex"></param>
        void ShowHideRayObj(byte selectRoomId, byte mapIndex)
        {
            // Converts the camera direction into a wall index with GetRot, shows the previously
            // hidden wall and its decoration again, then hides the new one; both trackers are
            // updated afterwards.
            byte hideMap = GetRot(mapIndex);
            m_Room.GetScene().HideRayObj(selectRoomId, m_OldHideMapIndex, true);
            m_Room.GetScene().HideRayObj(selectRoomId, hideMap, false);
            m_Room.ShowWallDec(selectRoomId, m_OldHideMapIndex, true);
            m_Room.ShowWallDec(selectRoomId, hideMap, false);
            m_OldHideMapIndex = hideMap;
            m_OldMapIndex = mapIndex;
        }

        /// <summary>
        /// Walls use indices 1 to 4; this un-hides all four for the given room.
        /// </summary>
        void ShowAllRayObj(byte selectRoomId)
        {
            for (byte i = 1; i <= 4; i++)
            {
                m_Room.GetScene().HideRayObj(selectRoomId, i, true);
            }
        }
        #endregion
        //控制角色、底部按钮　显示隐藏
        void RefreshShow(bool show)
        {
            RefreshPlayer(show);
            RefreshUIShow(show);
        }
        //控制相机聚焦
        void RefreshPlayer(bool isShow)
        {
            if (isShow)//预览-相机跟随
            {
                // With no target object the room camera goes back to following at distance 8.
                Messenger<bool, GameObject, float>.Broadcast("ChangeRoomCameraState", true, null, 8f);
            }
        }

        /// <summary>
        /// Only editor mode in room 0 counts as the hall, giving the Y offset and distance 16;
        /// other cases use 3. The vertical angle is always reset to 45.
        /// </summary>
        void OnCameraControlSetOffsetY(bool isEditor)
        {
            bool isHall = isEditor && m_Room.GetSelectRoomId() == 0;
            m_CameraControl.SetOffsetY(isHall);
            m_CameraControl.SetMouseY(45f);
            m_CameraControl.SetDis(1f, isHall ? 16f : 3f,
                isHall ? 16f : 3f);
        }

        /// <summary>
        /// Each entry of m_DecorationHideObj has to be assigned, as every one is toggled; the
        /// joystick and chat windows are toggled only when they are open.
        /// </summary>
        void RefreshUIShow(bool show)
        {
            foreach (var item in m_DecorationHideObj)
            {
                item.SetActive(show);
            }

            var joyStickWnd = UIManager.GetUIWnd(UIFlag.ui_joy_stick);
            var chatCourtyardWnd = UIManager.GetUIWnd(UIFlag.ui_world_chat_ctrl);
            var chatRoomWnd = UIManager.GetUIWnd(UIFlag.ui_room_common);
            if (joyStickWnd != null)
            {
                joyStickWnd.SetActiveByRoot(show);
            }
            if (chatCourtyardWnd != null)
            {
                chatCourtyardWnd.SetActiveByRoot(show);
            }
            if (chatRoomWnd != null)
            {
                chatRoomWnd.SetActiveByRoot(show);
            }
        }

        /// <summary>
        /// With show true and a type up to WallCecoration in enum order, the top and stairs are
        /// shown and the camera backs off (25 in the hall, 13 elsewhere). The vertical angle is 0
        /// for StylePos, 10 for StyleWall and 45 otherwise; StylePos also faces yaw 180 and gives
        /// input to touch.
        /// </summary>
        void OnCameraMoveToRoomOut(FurnitureShow type, bool show)
        {
            byte selectRoomId = m_Room.GetSelectRoomId();
            bool isHall = selectRoomId == 0;
            bool isStyle = type == FurnitureShow.StylePos;
            if (show)
            {
                m_Room.GetScene().ShowTop(selectRoomId, true);
                if (type <= FurnitureShow.WallCecoration)
                {
                    m_Room.GetScene().HideRayObj(selectRoomId, 0, !isStyle);
                    m_Room.GetScene().PosShowStairs(selectRoomId, true);
                    if (isHall)
                    {
                        m_CameraControl.SetDis(1f, 25f, 25f);
                    }
                    else
                    {
                        m_CameraControl.SetDis(1f, 13f, 13f);
                    }
                    float mouseY = isStyle ? 0f : (type == FurnitureShow.StyleWall ? 10f : 45f);
                    m_CameraControl.SetMouseY(mouseY);
                    m_CameraControl.SetOffsetY(isHall);
                    if (isStyle)//风格摆设
                    {
                        m_CameraControl.SetMouseX(180);
                    }
                    CameraControlEnable(type != FurnitureShow.StylePos);
                }
            }
            else
            {
                // Hiding always restores wall 0 and gives the camera controller back its collider.
                m_Room.GetScene().HideRayObj(selectRoomId, 0, true);
                m_CameraControl.SetDis(1f, 16f, 6f);
                float mouseY = type == FurnitureShow.StylePos ? 0f : (type == FurnitureShow.StyleWall ? 10f : 45f);
                m_CameraControl.SetMouseY(mouseY);
                CameraControlEnable(true);
            }
        }

        /// <summary>
        /// Returns the selected room to its saved layout: each loaded model is matched to its saved
        /// record by reference, records are restored to their first set-down pose, unmatched models
        /// go back to the bag, and floor and wallpaper are recreated from the saved ids.
        /// </summary>
        void OnRevertAll()
        {
            byte currRoomId = m_Room.GetSelectRoomId();
            HomeInfo homeInfo = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo;
            var dicFurniture = homeInfo.m_mapFurniture;
            var models = m_Room.GetModels();
            for (int i = 0, length = models.Count; i < length; i++)
            {
                if (dicFurniture.ContainsKey(currRoomId))
                {
                    var dbFur = dicFurniture[currRoomId].Find(s => s.m_ModelInfo == models[i]);
                    if (dbFur != null)
                    {
                        //将未摆放的物体摆放
                        if (models[i] == null)
                        {
                            // The saved position over 10000 gives the map index; for example 50012
                            // / 10000 is 5, which is recreated as a position furniture, while
                            // other values pass that quotient as the map index.
                            if (dbFur.m_nFurniturePos / 10000 == 5)
                            {
                                m_Room.CreatePosFurniture(dbFur.m_nFurnitureID, 5, -1, currRoomId, (modelinfo) =>
                                {
                                    // The new model is stored on the record when creation calls
                                    // back.
                                    dbFur.m_ModelInfo = modelinfo;
                                });
                            }
                            else
                            {
                                m_Room.CreateFurniture(dbFur.m_nFurnitureID, (byte)(dbFur.m_nFurniturePos / 10000), dbFur.m_nFurnitureVec, dbFur.m_nFurniturePos, currRoomId, (modelinfo) =>
                                {
                                    dbFur.m_ModelInfo = modelinfo;
                                });
                            }
                        }
                        else
                        {
                            dbFur.m_ModelInfo.RevertFirstSetDown(dbFur.m_nFurniturePos, dbFur.m_nFurnitureVec);
                        }
                    }
                    else
                    {
                        // A model with no saved record was placed during this edit, so it is
                        // returned to the bag and destroyed.
                        RemoveModelInfo(models[i]);
                    }
                }
                else
                {
                    RemoveModelInfo(models[i]);
                }
            }
            m_Room.ClearCommonModel();
            var dicHomeRoom = homeInfo.m_mapRoom;
            if (dicHomeRoom.ContainsKey(currRoomId))
            {
                var defaultFloorId = m_Room.GetDefault(FurnitureType.Floor);
                var defaultWallId = m_Room.GetDefault(FurnitureType.Wallpaper);
                var dbRoom = dicHomeRoom[currRoomId];
                // A stored id of 0 means the room used the default, so the current default floor
                // or wallpaper is recreated.
                uint floor = dbRoom.m_FloorId == 0 ? defaultFloorId : dbRoom.m_FloorId;
                uint wall = dbRoom.m_WallId == 0 ? defaultWallId : dbRoom.m_WallId;
                ItemCreate(floor);
                ItemCreate(wall);
            }

            m_Room.ClearSpecial();
            m_Room.DestroyAllEmptyGameobject();
        }

        /// <summary>
        /// Puts the model's item back in the bag before unloading it and destroying its object.
        /// </summary>
        void RemoveModelInfo(ModelInfo model)
        {
            m_Room.AddFurniture(model.m_ItemCode);
            model.UnLoad();
            GameObject.DestroyObject(model.gameObject);
        }

        /// <summary>
        /// Moves every saved piece in the selected room back to the bag, destroying loaded models
        /// right away, then applies the default floor and wallpaper; nothing happens when there is
        /// no current home info.
        /// </summary>
        void OnClearAll()
        {
            HomeInfo homeInfo = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo;
            if (homeInfo != null)
            {
                byte selectRoomId = m_Room.GetSelectRoomId();
                //摆放的物体添加到背包  可无条件添加
                if (homeInfo.m_mapFurniture.ContainsKey(selectRoomId))
                {
                    foreach (var item in homeInfo.m_mapFurniture[selectRoomId])
                    {
                        m_Room.AddFurniture(item.m_nFurnitureID);
                        if(item.m_ModelInfo != null)
                        {
                            m_Room.RemoveModelInfo(item.m_ModelInfo);
                            item.m_ModelInfo.UnLoad();
                            UnityEngine.Object.DestroyImmediate(item.m_ModelInfo.gameObject);
                        }
                    }
                }
                if (homeInfo.m_mapRoom.ContainsKey(selectRoomId))
                {
                    var defaultFloorId = m_Room.GetDefault(FurnitureType.Floor);
                    var defaultWallId = m_Room.GetDefault(FurnitureType.Wallpaper);
                    var dbRoom = homeInfo.m_mapRoom[selectRoomId];
                    if (dbRoom.m_FloorId != 0 || dbRoom.m_FloorId != defaultFloorId)
                    {
                        ItemCreate(defaultFloorId);
                    }
                    if (dbRoom.m_WallId != 0 || dbRoom.m_WallId != defaultWallId)
                    {
                        ItemCreate(defaultWallId);
                    }
                }
            }
        }

        /// <summary>
        /// Places a newly picked item: position furniture handled by CheckPosFurniture takes
        /// priority, otherwise ItemCreate builds it. Once loaded, a non-special model is marked as
        /// newly created and selected, and the caller's action runs in both cases.
        /// </summary>
        void OnFurnitureCreate(uint itemId, System.Action act)
        {
            var data = Config_t_home_furniture.Singleton.GetFurnitureInfo(itemId);
            m_Room.SetSelectItemId(itemId);
            Action<ModelInfo> action = (m) =>
            {
                if (!m_Room.IsSpecial(itemId))
                {
                    m.modelState = ModelState.Create;
                    m_Room.SetModelInfo(m);
                    m_Room.RefreshFurnitureShow(false, !m.m_IsFixedPos, m.m_IsFixedPos, true);
                }
                act();
            };

            // When CheckPosFurniture returns false the item was not handled as position furniture,
            // so the general creation path is used.
            if (!m_Room.CheckPosFurniture(itemId, m_Room.GetSelectRoomId(), action))
            {
                ItemCreate(itemId, action);
            }
        }

        /// <summary>
        /// Builds an item in the selected room by kind: special items (such as floor or wallpaper)
        /// replace the room's special slot, wall items go on the wall the camera faces, position
        /// items use map index 5, and the rest are dropped onto the floor at screen center. act may
        /// be null only for the special path, because the other callbacks call it directly.
        /// </summary>
        void ItemCreate(uint itemCode, System.Action<ModelInfo> act = null)
        {
            var itemInfo = Config_t_home_furniture.Singleton.GetFurnitureInfo(itemCode);
            byte roomId = m_Room.GetSelectRoomId();
            FurnitureType type;
            if (m_Room.IsSpecial(itemInfo.f_ItemID))
            {
                type = (FurnitureType)itemInfo.f_FurnitureType;
                m_Room.AddSpecial(type, itemCode);
                m_Room.CreateSpecialFurniture(m_Room.GetScene(), (FurnitureType)itemInfo.f_FurnitureType, itemCode, m_Room.GetSelectRoomId(),act);
            }
            else if (m_Room.IsWall(itemInfo.f_ItemID))
            {
                byte mapIndex = GetMapIndexByCameraRotate();
                Action<ModelInfo> callBack1 = (m) =>
                {
                    // Wall items are aimed at a point three quarters up the screen; for a
                    // 1920x1080 screen that is (960, 810), converted to world space and snapped by
                    // MapData, with height fixed at -1.
                    Vector3 t_v3CameraPivotPos = new Vector3(Screen.width * 0.5f, Screen.height * 0.75f, 0);
                    Vector3 t_v3WorldPos = UnityEngine.Camera.main.ScreenToWorldPoint(t_v3CameraPivotPos);
                    t_v3WorldPos = MapData.GetInstance().GetPosByMouseWorldPos(roomId, t_v3WorldPos, m);
                    t_v3WorldPos.y = -1.0f;
                    m.UpdatePos(t_v3WorldPos);

                    act(m);
                };
                m_Room.CreateFurniture(itemCode, mapIndex, 0, -1, roomId, callBack1);
            }
            else if (itemInfo.f_FurnitureType == (int)FurnitureType.Pos)
            {
                m_Room.CreatePosFurniture(itemCode, 5, -1, roomId, act);
            }
            else
            {
                Action<ModelInfo> callBack = (m) =>
                {
                    // States after Wall in the enum order turn on the model's collider so it can
                    // be picked up.
                    if (m_DecState > DecorationState.Wall)
                    {
                        m.EnableBoxCollider(true);
                    }

                    //物品初始点放置进后方墙面中 射线判断
                    float dis = m_Room.IsWall() && m.m_CurMapIndex == 0 ? 0.25f : 0f;
                    Vector3 pos = new Vector3(Screen.width * 0.5f, Screen.height * (0.5f - dis), 0f);
                    var hits = Physics.RaycastAll(UnityEngine.Camera.main.ScreenPointToRay(pos));
                    // Every hit on the selected floor overwrites the position, so with several
                    // floor hits the last one in the array wins; no floor hit leaves the spawn
                    // position unchanged.
                    for (int i = 0; i < hits.Length; i++)
                    {
                        if (hits[i].transform.name == m_Room.GetScene().GetFloorName(m_Room.GetSelectRoomId()))
                        {
                            Vector3 mapPos = hits[i].point;
                            m.UpdatePos(mapPos);
                        }
                    }
                    act(m);
                };
                byte mapIndex = GetRot(GetMapIndexByCameraRotate());
                m_Room.CreateFurniture(itemCode, 0, mapIndex, -1, roomId, callBack);
            }
        }

        /// <summary>
        /// Maps a camera direction from GetMapIndexByCameraRotate to a wall or facing index: 1
        /// gives 2, 2 gives 3, 4 gives 1, and 0 or any other value gives 0.
        /// </summary>
        byte GetRot(byte mapIndex)
        {
            //设置物品墙面方向
            switch (mapIndex)
            {
                case 0:
                    mapIndex = 0;
                    break;
                case 1:
                    mapIndex = 2;
                    break;
                case 2:
                    mapIndex = 3;
                    break;
                case 4:
                    mapIndex = 1;
                    break;
                default:
                    mapIndex = 0;
                    break;
            }
            return mapIndex;
        }
        /// <summary>
        /// Turns both editor camera components and the room's line mesh on or off together; on
        /// showing, the view returns to the floor and the current direction is broadcast so
        /// OnCameraRot repositions the camera.
        /// </summary>
        void ShowCameraSetting(bool show)
        {
            m_CameraSetting.enabled = show;
            m_Room.GetGLMesh().enabled = show;
            m_CamControll.enabled = show;
            if (show)
            {
                m_MapIndex = 0;
                byte mapIndex = GetMapIndexByCameraRotate();
                Messenger<byte, float>.Broadcast("str_OnEditorCameraRot", mapIndex, 0f);
            }
        }
        /// <summary>
        /// Index is both the position in the room config list and the room id. Rooms above the
        /// current home level are refused with a tip before anything changes; show false leaves the
        /// selection as it is but still moves the camera.
        /// </summary>
        void OnFiltrateRoom(int index, bool show, System.Action act)
        {
            var roomInfo = Config_t_home_room.Singleton.GetRooms()[index];
            if (CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_nLevel < roomInfo.f_HomeLevelOfUnlock)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("该房间还未解锁"));
                return;
            }
            byte selectRoomId = (byte)index;
            if (show)
            {
                m_Room.SetSelectRoomId(selectRoomId);
            }
            if (act != null)
            {
                act();
            }
            // While editing, the camera target moves to the new floor; otherwise the free camera
            // is pointed by a ray cast down from three units above the floor.
            if (m_DecState != DecorationState.None)//可以编辑的房间
            {
                m_Target.transform.position = m_Room.GetScene().GetFloorObj(selectRoomId).transform.position;
                OnCameraControlSetOffsetY(m_DecState == DecorationState.Furniture);
                Messenger<bool, GameObject, float>.Broadcast("ChangeRoomCameraState", true, m_Room.GetScene().GetFloorObj(selectRoomId), 30f);
            }
            else
            {
                Ray ray = new Ray(m_Room.GetScene().GetFloorObj(selectRoomId).transform.position + Vector3.up * 3, Vector3.down);
                m_CameraControl.AutoRay(ray);
            }
        }
        /// <summary>
        /// Reduces the main camera's yaw in degrees to a direction: 110 to 250 gives 3, 34 to under
        /// 110 gives 2, 336 and above or under 34 gives 1, and anything else gives 4; for example a
        /// yaw of 300 gives 4, which GetRot turns into 1.
        /// </summary>
        byte GetMapIndexByCameraRotate()
        {
            float yRot = CameraOperationController.MainCamera.transform.localEulerAngles.y;
            if (yRot >= 110 && yRot <= 250)//后
            {
                return 3;
            }
            else if (yRot >= 34 && yRot <= 110)//左
            {
                return 2;
            }
            else if (yRot >= 336 || yRot <= 34)//前
            {
                return 1;
            }
            else
            {
                return 4;//右 
            }
        }

        /// <summary>
        /// Owner only: the effect shows when the home is below the highest configured level and the
        /// home coin count covers the next level's first cost; at level 3 it reads level 4's cost.
        /// Visitors leave any existing effect untouched.
        /// </summary>
        void RefreshLevelUpEft()
        {
            if (CSingleton<ClientCourtyard>.Singleton.selfState == eCourtyardRoomState.SelfInRoom)
            {
                bool show = false;
                var allLevel = Config_t_home_level.Singleton.Array;
                byte currLevel = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_nLevel;
                if (currLevel < allLevel[allLevel.Length - 1].f_HomeLevel)
                {
                    var needItem = GameHelper.ParseReward(Config_t_home_level.Singleton.GetConfig(currLevel + 1u).f_LevelUp1);
                    if (CSingleton<ClientPlayer>.Singleton.RoleInfo.HomeCoinCount >= needItem.ItemCount)
                    {
                        show = true;
                    }
                }
                // The load is started only once; the callback places the instance under the level
                // button, offset by (20, -15).
                if (!m_LoadLevelUpEft && show)
                {
                    m_LoadLevelUpEft = true;
                    m_LevelUpEffAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "UIFX_jiayuanshengji_001");
                    m_LevelUpEffAsset.Load(() =>
                    {
                        m_LevelUpEffObj = Instantiate(m_LevelUpEffAsset.Prefab) as GameObject;
                        m_LevelUpEffObj.AddComponent<UIParticlesEffectAutoSort>();
                        
                        m_LevelUpEffObj.transform.parent = m_BtnHomeLv.transform;
                        m_LevelUpEffObj.transform.localPosition = new Vector3(20, -15, 0);
                        m_LevelUpEffObj.transform.localScale = Vector3.one;
                    });
                }
                else if (!show)
                {
                    DestroyLevelUpEft();
                }
            }
        }

        /// <summary>
        /// Releases the asset and destroys the instance at once, then allows a later reload; safe
        /// to call when nothing was loaded.
        /// </summary>
        void DestroyLevelUpEft()
        {
            if (m_LevelUpEffAsset != null)
            {
                m_LevelUpEffAsset.Destroy();
                m_LevelUpEffAsset = null;
            }
            if (m_LevelUpEffObj != null)
            {
                UnityEngine.Object.DestroyImmediate(m_LevelUpEffObj);
            }
            m_LoadLevelUpEft = false;
        }

        #region 跳舞邀请
        /// <summary>
        /// Seconds left before the front invitation is declined automatically; reset to timeDue
        /// (10) on each new invitation and after each decline.
        /// </summary>
        float currDue;
        float timeDue = 10f;
        Queue<ActionAskTipStruct> askQueue = new Queue<ActionAskTipStruct>();
        #endregion

        #region 命名空间结构扩展
        /// <summary>
        /// Optional ExData for OnShowWnd; HideUi true deactivates every object in UIRoots when the
        /// window opens.
        /// </summary>
        public class Payload
        {
            public bool HideUi { get; set; }
        }
        #endregion
    }
}
