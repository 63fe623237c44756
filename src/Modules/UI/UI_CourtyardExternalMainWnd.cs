/*
 * Drives the on-screen controls of the outdoor home scene and keeps its plant models, plot locks
 * and badges in step with client courtyard state. InitWndOnAwake binds the buttons once. OnShowWnd
 * caches the room and the planting scene objects, and OnReadShow runs CourtyardInit, which sets up
 * the toolbar for the home's owner or for a visitor. Messenger listeners added in RegisterMessage,
 * and removed one-for-one in RemoveMessage, pass server results to handlers that update the
 * modeData and freamLandData maps. Update polls every half second for badges, ripening plants, the
 * planting area and the indoor entry trigger, and counts down queued action invites.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using Common;
using Common.Messenger;
using NewPlayer;
using Room;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI
{
    public class UI_CourtyardExternalMainWnd : UIWndBase
    {
        [SerializeField] private UI_CommonCurrency UI_CommonCurrency;
        [SerializeField] private GameObject m_Mission;
        [SerializeField] private GameObject m_Setting;
        [SerializeField] private GameObject m_Menu;
        [SerializeField] private GameObject m_Room;
        [SerializeField] private UILabel m_HomeName;
        [SerializeField] private UILabel m_Level;
        [SerializeField] private UILabel m_HomeOwnerName;
        [SerializeField] private GameObject m_BtnScenePlant;
        [SerializeField] private GameObject m_Btn_ReturnHome;
        [SerializeField] private GameObject m_Btn_LevelUp;
        [SerializeField] private GameObject m_Btn_Renamed;
        [SerializeField] private GameObject m_Obj_BtnsShow;
        [SerializeField] private GameObject m_Btn_House;
        [SerializeField] private GameObject m_Btn_Log;
        [SerializeField] private GameObject m_Btn_Assist;
        [SerializeField] private GameObject m_Btn_Invite;
        [SerializeField] private GameObject m_Btn_Map;
        [SerializeField] private GameObject m_Obj_Little;
        [SerializeField] private GameObject m_Obj_MissionLittle;
        [SerializeField] private GameObject m_ShowRoot;
        [SerializeField] private GameObject m_PreviewRoot;
        [SerializeField] private GameObject m_Btn_PlayerList;
        [SerializeField] private GameObject m_Btn_Help;
        [SerializeField] private GameObject m_Btn_Preview;
        [SerializeField] private GameObject m_Btn_ExitPreview;
        [SerializeField] private GameObject m_AssistRedPoint;

        /// <summary>
        /// Pending action-card invites in arrival order; only the head is ever shown, and it leaves
        /// the queue through CancelHandle or when an accept clears the whole queue.
        /// </summary>
        private Queue<ActionAskTipStruct> askQueue = new Queue<ActionAskTipStruct>();
        /// <summary>
        /// Seconds the invite at the head of the queue may wait unanswered before Update declines
        /// it through CancelHandle.
        /// </summary>
        private float timeDue = 10;
        private CourtyardExternalRoom _courtyardExternalRoom;
        /// <summary>
        /// Home data captured by CourtyardInit and ShowSiplePlantInfo; SeLevel dereferences it, so
        /// it must be set before the level label is drawn.
        /// </summary>
        private HomeInfo curInfo;
        /// <summary>
        /// Guards the level-up effect so it loads at most once; it is set before the asynchronous
        /// load starts, so repeated refreshes during loading don't start a second load.
        /// </summary>
        bool m_LoadLevelUpEft = false;
        Common.EffectAssetItem m_LevelUpEffAsset = null;
        GameObject m_LevelUpEffObj = null;
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_courtyard_external_main;
        }

        /// <summary>
        /// Runs once per window instance; it binds every button's click handler and adds safe-area
        /// components, so it does no per-show work.
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(UI_CommonCurrency.BtnClose).onClick = CloseClick;
            UIEventListener.Get(m_Room).onClick = OnClickRoom;
            UIEventListener.Get(m_Mission).onClick = OnClickMission;
            UIEventListener.Get(m_Btn_LevelUp).onClick = OnLevelUp;
            UIEventListener.Get(m_Btn_Renamed).onClick = OnRenamed;
            UIEventListener.Get(m_Menu).onClick = OnClickQuickEnterCtrl;
            UIEventListener.Get(m_BtnScenePlant).onClick = OnPlantClick;
            UIEventListener.Get(m_Btn_PlayerList).onClick = OnClickShowPlayerList;
            UIEventListener.Get(m_Setting).onClick = OnClickSetting;
            UIEventListener.Get(m_Btn_ReturnHome).onClick = OnClickReturnHome;
            UIEventListener.Get(m_Btn_House).onClick = OnClickHouse;
            UIEventListener.Get(m_Btn_Preview).onClick = OnClickPreview;
            UIEventListener.Get(m_Btn_ExitPreview).onClick = OnClickExitPreview;

            UIEventListener.Get(m_Btn_Help).onClick = (GameObject o) =>
            {
                UIManager.ShowUISync(UIFlag.ui_help, UIFlag.ui_help, UIFlag.none, false, HelpType.HomeGarden);
            };

            UIEventListener.Get(m_Btn_Log).onClick = (GameObject o) =>
            {
                UI_CourtyardDataLogWnd.CrateWnd();
            };
            UIEventListener.Get(m_Btn_Assist).onClick = (GameObject o) =>
            {
                UI_CourtyardAssistWnd.CreateWnd();
            };
            UIEventListener.Get(m_Btn_Invite).onClick = (GameObject o) =>
            {
                UI_Courtyard_Invite.Create();
            };

            UIEventListener.Get(m_Btn_Map).onClick = (GameObject o) =>
            {
                // The map window gets fixed layout arguments and a map resource name; the numbers
                // are passed through unchanged.
                UI_Courtyard_Map.CreateWnd(26, 28, 30, 30, "map_courtyard_outdoor");
            };
            // Each corner anchor gets a SafeArea component on the side it hugs; the top-right
            // currency anchor also passes a child path as an extra argument.
            SafeArea.AddComponent(base.transform.Find("Root/Panel_1/TL"), ESafeArea.Left);
            SafeArea.AddComponent(base.transform.Find("Root/Panel_1/L"), ESafeArea.Left);
            SafeArea.AddComponent(base.transform.Find("Root/Panel_1/BR"), ESafeArea.Right);
            SafeArea.AddComponent(base.transform.Find("Root/UI_CommonCurrency/Panel_1/Anchor_TR"), ESafeArea.Right, new System.Collections.Generic.List<string> { "CurrencyRoot/Sprite_TopCurrencyBG" });
            SafeArea.AddComponent(base.transform.Find("Root/UI_CommonCurrency/Panel_1/Anchor_TL"), ESafeArea.Left);
            SafeArea.AddComponent(base.transform.Find("Panel_2/Anchor_TL"), ESafeArea.Left);
        }

        /// <summary>
        /// Caches the room as CourtyardExternalRoom; the 'as' cast gives null if the current room
        /// is another type, and later handlers such as SendMsgStandUp and OnClickPreview
        /// dereference it without checking.
        /// </summary>
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            _courtyardExternalRoom = AppInterface.RoomModule.GetRoom() as CourtyardExternalRoom;

            // InitPlant fills PlantArea, m_LocalPlayer and zhongzhi, which the half-second update
            // and all plant-model code read.
            InitPlant();
            UpdateHelpPoint();
            // When the visitor is flagged as a helper, the local player is sent to talk to the NPC
            // straight away.
            if (CSingleton<ClientCourtyard>.Singleton.isVisitorAHelper)
            {
                AutoTalktoNpc();
            }
        }

        /// <summary>
        /// ReadPlantInit only forwards to CourtyardInit, so each read-show rebuilds the toolbar,
        /// names, plant models and order request.
        /// </summary>
        public override void OnReadShow()
        {
            base.OnReadShow();
            ReadPlantInit();
            // Currency changes rerun RefreshLevelUpEft through this callback, so the level-up glow
            // appears or goes away as home coins rise or fall.
            UI_CommonCurrency.CourtyardAction = RefreshLevelUpEft;
            RefreshLevelUpEft();
        }

        /// <summary>
        /// Exit happens only after the player confirms; cancel does nothing.
        /// </summary>
        void CloseClick(GameObject go)
        {
            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("确认退出家园吗"), () =>
           {
               // The stand-up request is sent before the exit request so the player is not left
               // seated when the room is torn down; the room is quit and the world UI loaded only
               // once the exit callback runs.
               SendMsgStandUp();
               CSingleton<ClientCourtyard>.Singleton.SendExitHome(() =>
               {
                   AppInterface.RoomModule.QuitRoom();
                   CSingleton<GameLogic>.Singleton.LoadWorldUI(true);
               });

           }, null, null);
        }

        /// <summary>
        /// Sends a stand-up request only while the local player is seated, so callers may use it
        /// before any scene change.
        /// </summary>
        private void SendMsgStandUp()
        {
            if (_courtyardExternalRoom.LocalPlayer.IsSitDownIng)
            {
                _courtyardExternalRoom.LocalPlayer.SendMsgStandUp();
            }
        }

        /// <summary>
        /// Opening the warehouse counts as having seen new items, so the new-item flag and the
        /// warehouse badge are both cleared first.
        /// </summary>
        void OnClickHouse(GameObject go)
        {
            SendMsgStandUp();

            CSingleton<ClientCourtyard>.Singleton.IsGetNewItem = false;
            m_Obj_Little.SetActive(false);
            // Passed to the warehouse view as its extra argument; it is true only when the client
            // item module has entries in HomeRefreshList.
            bool tempIsCountWarehouseRedPointNum = CSingleton<ClientItem>.Singleton.HomeRefreshList.Count > 0;
            UIManager.ShowUISync(UIFlag.ui_courtyard, UIFlag.ui_courtyard_warehouse, UIFlag.none, false, tempIsCountWarehouseRedPointNum);
        }

        /// <summary>
        /// Preview hides the surrounding UI through broadcasts and shows the preview root instead.
        /// </summary>
        void OnClickPreview(GameObject go)
        {
            Messenger<bool>.Broadcast("IsShowGodBlessUI", true);
            Messenger<bool>.Broadcast("ShowWorldChatShowState", false);
            // This window also listens to this message through SetRootShow, so the broadcast hides
            // m_ShowRoot and sets isPlanting to true.
            Messenger<bool>.Broadcast("str_OpenCourtyardMainUI", false);
            Messenger<bool>.Broadcast("IsShowCourtyardUI", false);

            m_PreviewRoot.SetActive(true);
            _courtyardExternalRoom.EnterPreview();
            // Clearing isShowPlantBtn makes the next UpdatePlantForSecond tick hide the plant
            // button for the whole preview.
            SetPlantBtnShow(false);
        }

        /// <summary>
        /// Reverses OnClickPreview: the broadcasts bring the other UI back, and SetRootShow(true),
        /// reached through the main-UI broadcast, clears isPlanting.
        /// </summary>
        private void OnClickExitPreview(GameObject go)
        {
            Messenger<bool>.Broadcast("IsShowGodBlessUI", false);
            Messenger<bool>.Broadcast("str_OpenCourtyardMainUI", true);
            Messenger<bool>.Broadcast("ShowWorldChatShowState", true);
            Messenger<bool>.Broadcast("IsShowCourtyardUI", true);
            m_ShowRoot.SetActive(true);
            m_PreviewRoot.SetActive(false);
            SetPlantBtnShow(true);
            _courtyardExternalRoom.ExitPreview();
	  }

        /// <summary>
        /// Shows the warehouse new-item badge; it is cleared again by OnClickHouse or the
        /// hide-badge message.
        /// </summary>
        void OnGetNewItem()
        {
            m_Obj_Little.SetActive(true);
        }

        void OnClickQuickEnterCtrl(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_quick_enter, new Vector3(52f,-20f,0f));
        }

        void OnRenamed(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_courtyard, UIFlag.ui_courtyard_renamed);
        }

        void OnLevelUp(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_courtyard, UIFlag.ui_courtyard_level_up);
        }

        /// <summary>
        /// Asks the server to move from the outdoor home to the indoor one. It is reached from the
        /// room button and also from UpdateEnterInternal, which passes null because the argument is
        /// not used.
        /// </summary>
        void OnClickRoom(GameObject go)
        {
            GameMsg_C2S_ChangeHomeType msg = new GameMsg_C2S_ChangeHomeType();
            msg.m_nType = 1;
            // Someone in their own outdoor home targets their own role ID; in any other state the
            // current home's ID is used, so a visitor goes into the host's indoor home.
            msg.m_nHomeRoleID = CSingleton<ClientCourtyard>.Singleton.selfState == eCourtyardRoomState.SelfOutRoom
                ? CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID
                : CSingleton<ClientCourtyard>.Singleton.CurHomeID;
            CSingleton<ClientCourtyard>.Singleton.SendChangeHomeScene(msg, (x) =>
            {
                // A zero result code is success; any other code is shown as a tip whose
                // localization key is the code's decimal text.
                if (x.m_nMsgCode == 0)
                {
                    SendMsgStandUp();

                    ClientCourtyard.isJumpRoom = true;

                    ///进入室内
                    if (CSingleton<ClientCourtyard>.Singleton.selfState == eCourtyardRoomState.SelfOutRoom)
                    {
                        CSingleton<ClientCourtyard>.Singleton.selfState = eCourtyardRoomState.SelfInRoom;
                    }
                    else if (CSingleton<ClientCourtyard>.Singleton.selfState == eCourtyardRoomState.OtherOutRoom)
                    {
                        CSingleton<ClientCourtyard>.Singleton.selfState = eCourtyardRoomState.OtherInRoom;
                    }

                    // The state has already been switched to the matching indoor value (self or
                    // other). Then the outdoor room is quit before the indoor room is entered,
                    // with the stage name and ID taken from the scene config for the internal
                    // courtyard type.
                    AppInterface.RoomModule.QuitRoom();
                    var tempSceneAsset = Config_t_scene.Singleton.GetSceneByType(ClientData.SceneType.CourtyardInternal);
                    RoomParam param = new Room.RoomParam
                    {
                        m_StageName = tempSceneAsset.f_Resources,
                        m_StageID = tempSceneAsset.f_SceneID
                    };

                    AppInterface.RoomModule.EnterRoom(eRoomModel.CourtyardInternal, param);
                }
                else
                {
                    // For example, code 5 shows the localized text stored under the key "5".
                    UIMessageMgr.ShowMessageTips(Localization.Get(x.m_nMsgCode.ToString()));
                }
            });
        }

        void OnClickMission(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_courtyard, UIFlag.ui_courtyard_task);
        }

        void OnClickShowPlayerList(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_courtyard, UIFlag.ui_courtyard_playerlist);
            // The player-list button hides itself after opening the list.
            go.SetActive(false);
        }

        void OnClickSetting(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_courtyard, UIFlag.ui_courtyard_setting);
        }

        /// <summary>
        /// Every listener added here has a matching removal in RemoveMessage; the one-shot
        /// GetOtherRoleInfo listener is managed separately by SetName and GetOtherInfo.
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();

            Messenger.AddListener("CourtyardInit", CourtyardInit);
            Messenger.AddListener("str_OnChangeHomeNameRes", OnHomeNameChange);
            Messenger<string>.AddListener("ChangeHomeBuildingNameRes", ChangeHomeBuildingNameRes);
            // The same message this window broadcasts from preview and planting code, so those
            // broadcasts also toggle m_ShowRoot and isPlanting here.
            Messenger<bool>.AddListener("str_OpenCourtyardMainUI", SetRootShow);
            Messenger<byte>.AddListener("str_OnChangeHomeLevel", OnLevelUpRes);
            Messenger.AddListener("str_OnGetNewItemRes", OnGetNewItem);
            Messenger.AddListener("str_OnHideWarehouseRedPointExternal", OnHideWarehouseRedPointExternal);
            Messenger<Item_t_animation_card, uint>.AddListener("Action_ReveciveDoAcion", ReveciveDoAcion);
            Messenger<GameMsg_S2C_QuitRoomSuc>.AddListener(ClientData.ClientRoom.str_NotifyQuitRoomSucHandle, QuitRoomSuc);
            Messenger<bool>.AddListener("OnChangeUIDisplayState", OnUIDisplayState);
            Messenger.AddListener("str_HomeUpdateHelpPoint", UpdateHelpPoint);
            Messenger<GameMsg_S2C_GetHelpPointRewardInfoRes>.AddListener("str_HomeGetHelpPointRewardInfoRes",
                GetHelpPointRewardInfoRes);
            Messenger<GameMsg_S2C_GetHelpPointRewardRes>.AddListener("str_HomeGetHelpPointRewardRes",
                GetHelpPointRewardRes);
            PlantRegisterMessage();
        }

        /// <summary>
        /// Must mirror RegisterMessage exactly, including the plant listeners, or handlers keep
        /// firing on a hidden window.
        /// </summary>
        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger.RemoveListener("CourtyardInit", CourtyardInit);
            Messenger.RemoveListener("str_OnChangeHomeNameRes", OnHomeNameChange);
            Messenger<string>.RemoveListener("ChangeHomeBuildingNameRes", ChangeHomeBuildingNameRes);
            Messenger<bool>.RemoveListener("str_OpenCourtyardMainUI", SetRootShow);
            Messenger<byte>.RemoveListener("str_OnChangeHomeLevel", OnLevelUpRes);
            Messenger.RemoveListener("str_OnGetNewItemRes", OnGetNewItem);
            Messenger.RemoveListener("str_OnHideWarehouseRedPointExternal", OnHideWarehouseRedPointExternal);
            Messenger<Item_t_animation_card, uint>.RemoveListener("Action_ReveciveDoAcion", ReveciveDoAcion);
            Messenger<GameMsg_S2C_QuitRoomSuc>.RemoveListener(ClientData.ClientRoom.str_NotifyQuitRoomSucHandle, QuitRoomSuc);
            Messenger<bool>.RemoveListener("OnChangeUIDisplayState", OnUIDisplayState);
            Messenger.RemoveListener("str_HomeUpdateHelpPoint", UpdateHelpPoint);
            Messenger<GameMsg_S2C_GetHelpPointRewardInfoRes>.RemoveListener("str_HomeGetHelpPointRewardInfoRes",
                GetHelpPointRewardInfoRes);
            Messenger<GameMsg_S2C_GetHelpPointRewardRes>.RemoveListener("str_HomeGetHelpPointRewardRes",
                GetHelpPointRewardRes);
            PlantRemoveMessage();
        }

        /// <summary>
        /// Stores whether the plant button may show. Hiding takes effect at once; showing waits for
        /// the next UpdatePlantForSecond tick, which shows the button only if the player is inside
        /// the planting area.
        /// </summary>
        void OnUIDisplayState(bool isShow)
        {
            isShowPlantBtn = isShow;
            if (!isShow)
            {
                m_BtnScenePlant.SetActive(isShow);
            }
        }

        /// <summary>
        /// A host kick shows a notice and returns to the world. A player's own active quit shows
        /// nothing, and any other quit type shows a box keyed by the enum name.
        /// </summary>
        void QuitRoomSuc(GameMsg_S2C_QuitRoomSuc msg)
        {
            if (msg.m_nQuitType == ERoomQuitType.ERoomQuitType_HostKick)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("园主把您踢出了家园！"));

                AppInterface.RoomModule.QuitRoom();
                CSingleton<GameLogic>.Singleton.LoadWorldUI(true);
            }
            else if (msg.m_nQuitType != ERoomQuitType.ERoomQuitType_Active)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nQuitType.ToString()));
            }
        }

        /// <summary>
        /// Uses the new name carried by the message directly, while OnHomeNameChange instead
        /// re-reads it through SetName.
        /// </summary>
        void ChangeHomeBuildingNameRes(string arg1)
        {
            m_HomeName.text = arg1;

        }

        void OnHomeNameChange()
        {
            SetName();
        }

        /// <summary>
        /// Each new invite joins the queue and resets the countdown to timeDue. The panel is
        /// redrawn for the head of the queue, not for the invite that just arrived. Example:
        /// invites at t=0 and t=3 give the first one until t=13; after it is declined, the second
        /// gets a fresh 10 seconds.
        /// </summary>
        void ReveciveDoAcion(Item_t_animation_card config, uint inviteRoleId)
        {
            ActionAskTipStruct temp = new ActionAskTipStruct();
            temp.config = config;
            temp.inviteRoleId = inviteRoleId;
            askQueue.Enqueue(temp);
            currDue = timeDue;
            ShowAskPanel(askQueue.Peek());
        }

        /// <summary>
        /// Builds the confirm box for one invite, and only when the inviter is still found in the
        /// current room's player list; otherwise nothing is shown, but the invite stays queued and
        /// the countdown still declines it.
        /// </summary>
        void ShowAskPanel(ActionAskTipStruct data)
        {
            if (data == null)
            {
                return;
            }
            RoomPlayerData temp = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetPlayerById(data.inviteRoleId);
            if (temp != null)
            {
                // The inviter's name is wrapped in a color tag chosen by sex, then inserted into
                // the localized invite text.
                string playerName = string.Format(Localization.Get(temp.sextype == Sex_Type.Boy ? "[0071e4]{0}[-]" : "[ff28c5]{0}[-]"), temp.roleName);
                Item_t_item actionItem = Config_t_item.Singleton.GetConfig(data.config.f_item);
                string message = null;
                // Config type 1 uses the "IsAchieveInviteAction" text; every other type uses the
                // vehicle variant. Both take the colored name and the item name.
                if (data.config.f_type != 1)
                {
                    message = string.Format(Localization.Get("IsAchieveInviteActionByVehicle"), playerName, actionItem.f_Name);
                }
                else
                {
                    message = string.Format(Localization.Get("IsAchieveInviteAction"), playerName, actionItem.f_Name);
                }
                // Accepting answers only the head invite with true, then empties the queue so the
                // countdown stops; the other queued invites get no reply.
                UIMessageMgr.ShowMessageBoxOKCancel(message, () =>
                 {
                     CSingleton<ClientRoom>.Singleton.RespAniCardInvite(data.config.f_id, data.inviteRoleId, true);
                     askQueue.Clear();
                 }, CancelHandle);
            }
        }

        /// <summary>
        /// Declines the head invite, resets the countdown for the next one, and then shows the next
        /// invite or closes the box when none remain. Update calls it on timeout as well as the
        /// cancel button.
        /// </summary>
        void CancelHandle()
        {
            currDue = timeDue;
            // Dequeue needs a non-empty queue; Update only calls this after checking the count.
            var data = askQueue.Dequeue();
            CSingleton<ClientRoom>.Singleton.RespAniCardInvite(data.config.f_id, data.inviteRoleId, false);
            if (askQueue.Count <= 0)
            {
                UIMessageMgr.HideMessageBoxImmediate();
            }
            else
            {
                ShowAskPanel(askQueue.Peek());
            }
        }

        /// <summary>
        /// Sets up the window from the current home: level, toolbar by visitor state, name and
        /// owner label, plant models and lock signs, and the order request. States other than
        /// SelfOutRoom and OtherOutRoom leave the toolbar as it was.
        /// </summary>
        void CourtyardInit()
        {
            // Captured here because SeLevel, on the next line, reads curInfo.
            curInfo = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo;
            ///初始化 名称等级
            SeLevel();

            ///初始化工具栏
            if (CSingleton<ClientCourtyard>.Singleton.selfState == eCourtyardRoomState.SelfOutRoom)
            {
                //设置
                m_Setting.SetActive(true);
                // In the owner's own outdoor home the owner tools are shown and the return-home
                // button hidden; the level-up and rename buttons are not changed in this branch.
                m_Obj_BtnsShow.SetActive(true);
                //返回老大家
                m_Btn_ReturnHome.SetActive(false);

                m_Btn_House.SetActive(true);
                m_Btn_Log.SetActive(true);
                m_Btn_Invite.SetActive(true);

                if (CSingleton<ClientCourtyard>.Singleton.IsGetNewItem)
                {
                    OnGetNewItem();
                }
            }
            else if (CSingleton<ClientCourtyard>.Singleton.selfState == eCourtyardRoomState.OtherOutRoom)
            {
                m_Setting.SetActive(false);
                m_Btn_LevelUp.SetActive(false);
                m_Btn_Renamed.SetActive(false);
                m_Obj_BtnsShow.SetActive(false);
                m_Btn_House.SetActive(false);
                m_Btn_Log.SetActive(false);
                // Return home is offered to a visitor only if the player's level is at least the
                // unlock level of level-lock config 204. For example, with an unlock level of 20,
                // a level-19 player does not see the button.
                var tempLevelConfig = Config_t_levellock.Singleton.GetConfig(204);
                if (CSingleton<ClientPlayer>.Singleton.RoleInfo.Level < tempLevelConfig.f_UnlockLevel)
                {
                    m_Btn_ReturnHome.SetActive(false);
                }
                else
                {
                    m_Btn_ReturnHome.SetActive(true);
                }

                m_Btn_Invite.SetActive(false);
            }

            SetName();

            // Plant models load in a coroutine because it may have to wait for home data; the
            // order request below does not wait for it.
            StartCoroutine(ShowSiplePlantInfo());
            InitOrderInfo();
        }

        /// <summary>
        /// Runs on the home level change message. Only the owner, indoors or outdoors, gets the
        /// unlock popup; every viewer gets the glow, lock-sign and level-label refresh.
        /// </summary>
        void OnLevelUpRes(byte level)
        {
            if (CSingleton<ClientCourtyard>.Singleton.selfState == eCourtyardRoomState.SelfOutRoom ||
    CSingleton<ClientCourtyard>.Singleton.selfState == eCourtyardRoomState.SelfInRoom)
            {
                // The new level's config gives a building ID (0 means none) and a '|'-separated
                // list of item IDs to announce.
                uint buildID = Config_t_home_level.Singleton.GetConfig(level).f_UnlockRoomPre;
                string items = Config_t_home_level.Singleton.GetConfig(level).f_UnlockItemPre;
                List<uint> itemIDList = new List<uint>();
                if (!string.IsNullOrEmpty(items))
                {
                    // Empty pieces are dropped, so "101||102|" gives 101 and 102; each remaining
                    // piece must parse as a uint, or uint.Parse throws.
                    string[] itemIds = items.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < itemIds.Length; i++)
                    {
                        itemIDList.Add(uint.Parse(itemIds[i]));
                    }
                }

                // The popup appears only when there is something to show: a building, one or more
                // items, or both.
                if (buildID != 0 || itemIDList.Count > 0)
                {
                    UI_Courtyard_UnLockShow.UnLockData data = new UI_Courtyard_UnLockShow.UnLockData();
                    data.bulidingID = buildID;
                    data.itemList = itemIDList;
                    UI_Courtyard_UnLockShow.Create(data);
                }
            }

            // The field count is the number of plot configs, and the new level decides which plots
            // are locked and which one shows the sign.
            RefreshLevelUpEft();
            SetLockTipObj(Config_t_home_field.Singleton.Array.Length, level);

            // SeLevel reads curInfo rather than the level argument, so the label shows whatever
            // level the home info object holds.
            SeLevel();
        }

        void AutoTalktoNpc()
        {
            (AppInterface.RoomModule.GetRoom() as CourtyardExternalRoom).TrySpeakToNPC(Config_t_world_npc.Singleton.GetWorldNpc(501u));
        }

        /// <summary>
        /// Writes the home level from curInfo; curInfo must be non-null here.
        /// </summary>
        void SeLevel()
        {
            m_Level.text = curInfo.m_nLevel.ToString();
        }

        /// <summary>
        /// Sets the home name and then the owner line. In the owner's own home the line is filled
        /// at once; a visitor's line waits for an asynchronous profile lookup of the host, and none
        /// is made when CurHomeID is 0.
        /// </summary>
        void SetName()
        {
            string curName = CSingleton<ClientCourtyard>.Singleton.GetCurRoomName();


            m_HomeName.text = curName;
            if (CSingleton<ClientCourtyard>.Singleton.selfState == eCourtyardRoomState.SelfOutRoom)
            {
                RefreshHomeOwnerName(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleName);
            }
            else if (CSingleton<ClientCourtyard>.Singleton.selfState == eCourtyardRoomState.OtherOutRoom)
            {
                if (CSingleton<ClientCourtyard>.Singleton.CurHomeID != 0)
                {
                    // This listener is one-shot: GetOtherInfo removes it on the first reply, so
                    // each call to SetName adds one listener and sends one request.
                    Messenger<OtherPlayerInfo>.AddListener("GetOtherRoleInfo", GetOtherInfo);
                    CSingleton<ClientPlayer>.Singleton.GetOtherPlayerInfoAsync(CSingleton<ClientCourtyard>.Singleton.CurHomeID);
                }
            }
        }

        void GetOtherInfo(OtherPlayerInfo info)
        {
            // The listener is removed before the ID check, so a reply for a different role also
            // ends the wait without updating the label.
            Messenger<OtherPlayerInfo>.RemoveListener("GetOtherRoleInfo", GetOtherInfo);
            if (info.RoleID == CSingleton<ClientCourtyard>.Singleton.CurHomeID)
            {
                RefreshHomeOwnerName(info.BaseInfo.m_strName);
            }
        }

        /// <summary>
        /// The owner sees a fixed localized label; anyone else sees the localized pattern with the
        /// host's name in place of {0}.
        /// </summary>
        void RefreshHomeOwnerName(string ownerName)
        {
            if (CSingleton<ClientCourtyard>.Singleton.selfState == eCourtyardRoomState.SelfOutRoom)
            {
                m_HomeOwnerName.text = Localization.Get("我的家园");
                return;
            }
            m_HomeOwnerName.text = string.Format(Localization.Get("{0}的家园"), ownerName);
        }

        /// <summary>
        /// Seconds left before the head invite is declined automatically; reset to timeDue by each
        /// new invite and each decline.
        /// </summary>
        private float currDue;
        /// <summary>
        /// Builds up frame time so the periodic checks in Update run about twice a second.
        /// </summary>
        private float timer;

        /// <summary>
        /// While isLoading is set nothing happens: the periodic checks pause and the invite
        /// countdown stops.
        /// </summary>
        private void Update()
        {
            if (!isLoading)
            {
                timer += Time.deltaTime;
                // The timer is reset to 0 rather than reduced by 0.5, so any extra time in the
                // tick is dropped; with 0.3-second frames the checks run every 0.6 seconds.
                if (timer > 0.5f)
                {
                    timer = 0;
                    m_Obj_MissionLittle.SetActive(CheckCourtyardMissionState());

                    UpdatePlantForSecond();

                    UpdateEnterInternal();

                    CheckNpcTaskTopSign();
                }

                if (askQueue.Count <= 0)
                {
                    return;
                }
                // Counts down every frame, not every half second, and only while an invite is
                // queued.
                currDue -= Time.deltaTime;

                if (currDue <= 0)
                {
                    CancelHandle();
                }
            }
        }

        /// <summary>
        /// Requests order data only when CheckOrderLevel passes: the player's own orders in their
        /// own outdoor home, otherwise the orders of the home given by CurHomeID.
        /// </summary>
        private void InitOrderInfo()
        {
            if (!CSingleton<ClientCourtyard>.Singleton.CheckOrderLevel())
            {
                return;
            }
            if (CSingleton<ClientCourtyard>.Singleton.selfState == eCourtyardRoomState.SelfOutRoom)
            {
                CSingleton<ClientCourtyard>.Singleton.RequestOrderInfo();
            }
            else
            {
                GameMsg_C2S_GetOtherOrderInfo msg = new GameMsg_C2S_GetOtherOrderInfo();
                msg.m_nHomeRoleID = CSingleton<ClientCourtyard>.Singleton.CurHomeID;
                CSingleton<ClientCourtyard>.Singleton.GetOtherOrderInfo(msg);
            }
        }

        /// <summary>
        /// Broadcast every half second: NPC 501's exclamation mark is shown while its courtyard
        /// task is not done.
        /// </summary>
        void CheckNpcTaskTopSign()    //检查NPC人物上方的感叹号或者问号显示
        {
            bool showNpcTaskTopSign = !CSingleton<ClientCourtyard>.Singleton.CheckNpcTaskHaveDone();
            Messenger<uint, eNPCTopIconState, bool>.Broadcast("OnShowJapanNPCTopSprite", 501u, eNPCTopIconState.Exclamationmark, showNpcTaskTopSign);
        }

        /// <summary>
        /// True if any courtyard level quest or daily quest is in the Completed state; it drives
        /// the mission badge in Update.
        /// </summary>
        public bool CheckCourtyardMissionState()
        {
            bool hasMission = false;
            foreach (ClientData.ClientQuestData questData in CSingleton<ClientTask>.Singleton.CourtyardLevelQuestList)
            {
                if (questData.EState == eQuestState.eQuestState_Completed)
                {
                    hasMission = true;
                    break;
                }
            }
            // Daily quests are scanned only when no level quest qualified, since one match is
            // enough.
            if (!hasMission)
            {
                foreach (ClientData.ClientQuestData questData in CSingleton<ClientTask>.Singleton.CourtyardDailyQuestList)
                {
                    if (questData.EState == eQuestState.eQuestState_Completed)
                    {
                        hasMission = true;
                        break;
                    }

                }
            }
            return hasMission;
        }

        void OnHideWarehouseRedPointExternal()
        {
            m_Obj_Little.SetActive(false);
        }

        /// <summary>
        /// Shows a glow on the level-up button in the owner's outdoor home when the player can pay
        /// the coin cost of the next level; it is removed when they can't. In any other state the
        /// effect is left as it is.
        /// </summary>
        void RefreshLevelUpEft()
        {
            if (CSingleton<ClientCourtyard>.Singleton.selfState == eCourtyardRoomState.SelfOutRoom)
            {
                bool isShowEft = false;
                var config = Config_t_home_level.Singleton.Array;
                byte curlevel = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_nLevel;
                // The last entry of the level config is taken as the maximum level, so no glow is
                // shown at the cap and the next-level lookup below is not reached.
                if (curlevel < config[config.Length - 1].f_HomeLevel)
                {
                    // The next level's f_LevelUp1 field is parsed as a reward whose ItemCount is
                    // the coin cost. Example: with 600 home coins and a cost of 500, the glow
                    // shows; with 400 it does not.
                    var reward = GameHelper.ParseReward(Config_t_home_level.Singleton.GetConfig(curlevel + 1u).f_LevelUp1);
                    if (CSingleton<ClientPlayer>.Singleton.RoleInfo.HomeCoinCount >= reward.ItemCount)
                    {
                        isShowEft = true;
                    }
                }
                // Non-short-circuit '&' on two bools gives the same result as '&&'; the load
                // starts only when the glow is wanted and none is loaded.
                if (!m_LoadLevelUpEft & isShowEft)
                {
                    m_LoadLevelUpEft = true;
                    m_LevelUpEffAsset = new Common.EffectAssetItem(EffectAssetHelp.Subfolder_UI, "UIFX_jiayuanshengji_001");
                    m_LevelUpEffAsset.Load(() =>
                    {
                        m_LevelUpEffObj = UnityEngine.Object.Instantiate(m_LevelUpEffAsset.Prefab) as GameObject;
                        m_LevelUpEffObj.AddComponent<UIParticlesEffectAutoSort>();
                        // The effect is placed under the level-up button so it moves and hides
                        // with it, offset by a fixed local position.
                        m_LevelUpEffObj.transform.parent = m_Btn_LevelUp.transform;
                        m_LevelUpEffObj.transform.localPosition = new Vector3(20f, -15f, 0);
                        m_LevelUpEffObj.transform.localScale = Vector3.one;
                    });
                }
                else if (!isShowEft)
                {
                    // Destroying also resets m_LoadLevelUpEft, so the effect can load again later.
                    DestroyLevelUpEft();
                }
            }
        }

        /// <summary>
        /// The window's visibility decides the global UI state: chat and billboards on, joystick
        /// and room common window off. OnDisable reverses each of these.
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
        /// Set from outside through SetLoading; while true, Update does nothing. OnHideWnd clears
        /// it.
        /// </summary>
        bool isLoading;

        public void SetLoading(bool state)
        {
            isLoading = state;
        }

        /// <summary>
        /// On hide, all plant models, plot materials and signs and the level-up glow are torn down;
        /// the next CourtyardInit rebuilds them.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            DestroyPlantAsset();
            DestroyLevelUpEft();
            isLoading = false;
        }

        /// <summary>
        /// Releases the effect asset and then the instance. Unity's overloaded null check treats a
        /// destroyed object as null, so repeated calls are harmless.
        /// </summary>
        void DestroyLevelUpEft()
        {
            if (m_LevelUpEffAsset != null)
            {
                m_LevelUpEffAsset.Destroy();
                m_LevelUpEffAsset = null;
            }
            if (m_LevelUpEffObj != null)
                UnityEngine.Object.DestroyImmediate(m_LevelUpEffObj);
            // Lets RefreshLevelUpEft load the effect again the next time it is wanted.
            m_LoadLevelUpEft = false;
        }

        /// <summary>
        /// Only sends the request; the assist badge updates when GetHelpPointRewardInfoRes arrives.
        /// </summary>
        private void UpdateHelpPoint()
        {
            CSingleton<ClientCourtyard>.Singleton.GetHelpPointRewardInfo();
        }

        void GetHelpPointRewardInfoRes(GameMsg_S2C_GetHelpPointRewardInfoRes msg)
        {
            RefeshRedHelpPoint();
        }

        void GetHelpPointRewardRes(GameMsg_S2C_GetHelpPointRewardRes msg)
        {
            RefeshRedHelpPoint();
        }

        /// <summary>
        /// The assist badge shows when any help-point stage has been reached but not yet claimed.
        /// </summary>
        private void RefeshRedHelpPoint()
        {
            uint helpPoint = CSingleton<ClientCourtyard>.Singleton.HelpPoint;
            Dictionary<uint, bool> helpPointReward = CSingleton<ClientCourtyard>.Singleton.HelpPointReward;
            bool isShowRedPoint = false;
            for (int i = 0, length = Config_t_home_helppoint.Singleton.Array.Length; i < length; i++)
            {
                Item_t_home_helppoint config = Config_t_home_helppoint.Singleton.Array[i];
                // A stage missing from the reward map counts as unclaimed.
                bool isGet = helpPointReward.ContainsKey(config.f_HelpPointStageLine) ? helpPointReward[config.f_HelpPointStageLine] : false;
                // Example: with 120 points, stage 50 claimed and stage 100 not in the map, stage
                // 100 qualifies and the badge shows.
                bool isCanGet = helpPoint >= config.f_HelpPointStageLine;
                if (!isGet && isCanGet)
                {
                    isShowRedPoint = true;
                    break;
                }
            }
            m_AssistRedPoint.SetActive(isShowRedPoint);
        }

        #region 种植
        Dictionary<byte, DBHomeFarmland> m_mapFarmland = new Dictionary<byte, DBHomeFarmland>();
        /// <summary>
        /// Plant models by plot ID. An entry is added before its model has finished loading, so the
        /// ContainsKey checks block duplicate loads from the half-second refresh.
        /// </summary>
        Dictionary<byte, PlantModeData> modeData = new Dictionary<byte, PlantModeData>();
        /// <summary>
        /// Lock state, ground material and sign object for each plot, keyed by plot ID; filled by
        /// SetLockTipObj and emptied by DestroyPlantAsset.
        /// </summary>
        Dictionary<byte, SceneModePlant> freamLandData = new Dictionary<byte, SceneModePlant>();
        /// <summary>
        /// Gate for the plant button, set by preview, by SetPlantBtnShow and by the UI display
        /// message; when false, UpdatePlantForSecond keeps the button hidden.
        /// </summary>
        bool isShowPlantBtn = true;
        /// <summary>
        /// The listeners for harvest, plant, fertilize and water results; PlantRemoveMessage
        /// removes the same set.
        /// </summary>
        void PlantRegisterMessage()
        {
            Messenger<byte>.AddListener("str_OnPlantColect", OnPlantColect);
            Messenger<List<byte>>.AddListener("str_OnPlantOneColect", OnPlantOneColect);
            Messenger<GameMsg_S2C_PlantRes>.AddListener("str_OnPlanRes", OnPlantRes);
            Messenger<List<DBHomeFarmland>>.AddListener("str_OnOnePlantRes", OnOnePlantRes);
            Messenger<byte>.AddListener("str_OnShiFeiRes", OnShifeiRes);
            Messenger<List<DBHomeFarmland>>.AddListener("str_OnOneShiFeiRes", OnOneShifeiRes);
            Messenger<byte, bool>.AddListener("str_OnPlantWaterRes", OnWaterPlantRes);
        }

        void PlantRemoveMessage()
        {
            Messenger<byte>.RemoveListener("str_OnPlantColect", OnPlantColect);
            Messenger<List<byte>>.RemoveListener("str_OnPlantOneColect", OnPlantOneColect);
            Messenger<GameMsg_S2C_PlantRes>.RemoveListener("str_OnPlanRes", OnPlantRes);
            Messenger<List<DBHomeFarmland>>.RemoveListener("str_OnOnePlantRes", OnOnePlantRes);
            Messenger<byte>.RemoveListener("str_OnShiFeiRes", OnShifeiRes);
            Messenger<List<DBHomeFarmland>>.RemoveListener("str_OnOneShiFeiRes", OnOneShifeiRes);
            Messenger<byte, bool>.RemoveListener("str_OnPlantWaterRes", OnWaterPlantRes);
        }

        /// <summary>
        /// Read-show entry for the plant area; the whole window setup is done by CourtyardInit.
        /// </summary>
        void ReadPlantInit()
        {
            CourtyardInit();
        }

        /// <summary>
        /// Only a visitor in another player's outdoor home can go home: the map is closed and a
        /// visit check is sent for the player's own role ID.
        /// </summary>
        void OnClickReturnHome(GameObject go)
        {
            if (CSingleton<ClientCourtyard>.Singleton.selfState == eCourtyardRoomState.OtherOutRoom)
            {
                Messenger.Broadcast("str_CourtyardCloseMap");
                CSingleton<ClientCourtyard>.Singleton.SendCheckHomeVisit(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID, null, false);
            }
        }

        /// <summary>
        /// Enters planting mode only if the room accepts it. The str_OpenCourtyardMainUI broadcast
        /// also reaches SetRootShow, which hides m_ShowRoot and sets isPlanting as well.
        /// </summary>
        void OnPlantClick(GameObject go)
        {
            if (_courtyardExternalRoom.SetEnterPlantNew())
            {
                Messenger<bool>.Broadcast("ShowWorldChatShowState", false);
                Messenger<bool>.Broadcast("str_OpenCourtyardMainUI", false);
                Messenger<bool>.Broadcast("SetRoomCommonWnd", true);
                UI_Courtyard_Plant_main.Create();
                isPlanting = true;
            }
        }
        /// <summary>
        /// Bounds of the planting area; UpdatePlantForSecond shows the plant button while the local
        /// player stands inside it.
        /// </summary>
        Collider PlantArea;
        Player m_LocalPlayer;
        GameObject zhongzhi;
        /// <summary>
        /// True while in planting mode; it stops the plant button from reappearing, and leaving the
        /// area ends the mode.
        /// </summary>
        bool isPlanting = false;//是否正在种植
        /// <summary>
        /// Needs a scene object named "PlantingArea" with a child "Cube" that has a Collider;
        /// GameObject.Find returns null otherwise and the chained access throws.
        /// </summary>
        void InitPlant()
        {
            PlantArea = GameObject.Find("PlantingArea").transform.Find("Cube").GetComponent<Collider>();
            m_LocalPlayer = AppInterface.RoomModule.GetRoom().LocalPlayer.player;
            zhongzhi = _courtyardExternalRoom.PlantRoot;
        }

        /// <summary>
        /// Creates a model for each sown plot that has none yet: the ripe or unripe resource for
        /// its seed, plus a ripe effect when ready. It then applies plot locks and signs.
        /// </summary>
        IEnumerator ShowSiplePlantInfo()
        {
            curInfo = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo;
            // Yields once per frame until curInfo is non-null before reading any plot data.
            while (null == curInfo)
            {
                yield return null;
            }

            // Falls back to finding the plant root by name when InitPlant did not provide one.
            if (null == zhongzhi)
            {
                zhongzhi = GameObject.Find("zhongzhi");
            }

            var dataMap = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_mapFarmland;
            int count = Config_t_home_field.Singleton.Array.Length;

            // Plot IDs run from 1 to the number of field configs and match the child names under
            // the plant root. With 6 configs the children "1" to "6" are used.
            for (int i = 1; i <= count; i++)
            {
                byte cellID = (byte)i;
                DBHomeFarmland cellData;

                // Plots with no data or not sown are skipped, so empty plots get no model.
                if (dataMap.TryGetValue((byte)i, out cellData) && cellData.m_bSow)
                {
                    bool isRipe = ClientCourtyard.CheckPlanIsRipe(cellData.m_nPlantTime, cellData.m_nHarvestTime);

                    // Plots that already have an entry are skipped, so running this again does not
                    // duplicate models.
                    if (!modeData.ContainsKey(cellID))
                    {
                        PlantModeData data = new PlantModeData();
                        modeData.Add(cellID, data);

                        // Resource2 is the ripe model and Resource1 the unripe one.
                        ModelAssetItem asset = new ModelAssetItem(ModelAssetHelp.SubFolder_Courtyard_Plant, isRipe ?
                                            Config_t_home_seed.Singleton.GetConfig(cellData.m_nSeedType).f_Resource2
                                            : Config_t_home_seed.Singleton.GetConfig(cellData.m_nSeedType).f_Resource1);

                        asset.Load(() =>
                        {
                            GameObject obj = UnityEngine.Object.Instantiate(asset.Prefab) as GameObject;
                            // The model becomes a child of the plot transform named by the plot ID
                            // and is reset to its local origin, unit scale and no rotation.
                            obj.transform.parent = zhongzhi.transform.Find(cellID.ToString());
                            obj.transform.localPosition = Vector3.zero;
                            obj.transform.localScale = Vector3.one;
                            obj.transform.localRotation = Quaternion.identity;
                            data.cellID = cellID;
                            data.isRipe = isRipe;
                            data.modeAsset = asset;
                            data.modePrefab = obj;
                        });

                        // The ripe effect is created at once from the room's preloaded prefab,
                        // while the model may still be loading.
                        if (isRipe)
                        {
                            GameObject effectGameObj = UnityEngine.Object.Instantiate(_courtyardExternalRoom.plantRipe.Prefab) as GameObject;
                            effectGameObj.transform.parent = zhongzhi.transform.Find(cellID.ToString());
                            effectGameObj.transform.localPosition = Vector3.zero;
                            effectGameObj.transform.localScale = Vector3.one;
                            effectGameObj.transform.localRotation = Quaternion.identity;
                            data.cellID = cellID;
                            data.isRipe = isRipe;
                            data.ripeEffectPrefab = effectGameObj;
                            modeData[cellID] = data;
                        }
                    }
                }
            }

            // After the models, locks and signs are drawn from the home's current level.
            SetLockTipObj(count, curInfo.m_nLevel);
        }

        /// <summary>
        /// For each plot, a plot is locked when its config's unlock level is above the home level.
        /// Example: unlock level 5 with home level 3 is locked; after reaching level 5 it is
        /// unlocked. Locked plots get material 1, unlocked ones material 0, and the plot chosen by
        /// GetLandLockTipShowID gets a sign.
        /// </summary>
        void SetLockTipObj(int count, int level)
        {
            // The ID of the one plot that should carry the lock sign at this level.
            byte fieldTipShow = CSingleton<ClientCourtyard>.Singleton.GetLandLockTipShowID(level);

            for (uint i = 1; i <= count; i++)
            {
                byte cellID = (byte)i;
                bool isLock = Config_t_home_field.Singleton.GetConfig(cellID).f_HomeLevelOfUnlock > level;
                if (freamLandData.ContainsKey(cellID))
                {
                    SceneModePlant info = freamLandData[cellID];
                    info.cellID = cellID;

                    // Only a change from locked to unlocked clears the plot's objects and swaps in
                    // material 0; plots that stay locked keep their material.
                    if (isLock != info.isLock && !isLock)
                    {
                        info.Clear();
                        zhongzhi.transform.Find(cellID.ToString()).GetComponent<MeshRenderer>().material = _courtyardExternalRoom.GetPlantMaterial(0);
                    }

                    info.isLock = isLock;

                    // Adds the sign to the chosen plot unless it already has one.
                    if (fieldTipShow == cellID && info.tipModePrefab == null)
                    {
                        GameObject tipObj = GameObject.Instantiate(_courtyardExternalRoom.GetMuPaiObj());
                        tipObj.transform.parent = zhongzhi.transform.Find(cellID.ToString());
                        tipObj.transform.localPosition = Vector3.zero;
                        tipObj.transform.localScale = Vector3.one;
                        tipObj.transform.localRotation = Quaternion.identity;
                        info.tipModePrefab = tipObj;
                    }
                }

                else
                {
                    SceneModePlant info = new SceneModePlant();
                    info.cellID = cellID;
                    info.isLock = isLock;

                    // A plot seen for the first time gets its material, and the sign if it is the
                    // chosen plot and locked; an unlocked plot gets material 0 and no sign.
                    if (isLock)
                    {
                        if (cellID == fieldTipShow)
                        {
                            GameObject tipObj = GameObject.Instantiate(_courtyardExternalRoom.GetMuPaiObj());
                            tipObj.transform.parent = zhongzhi.transform.Find(cellID.ToString());
                            tipObj.transform.localPosition = Vector3.zero;
                            tipObj.transform.localScale = Vector3.one;
                            tipObj.transform.localRotation = Quaternion.identity;
                            info.tipModePrefab = tipObj;
                            freamLandData[cellID] = info;
                        }

                        Material material = _courtyardExternalRoom.GetPlantMaterial(1);
                        zhongzhi.transform.Find(cellID.ToString()).GetComponent<MeshRenderer>().material = material;
                        info.cellMaterial = material;
                        freamLandData[cellID] = info;
                    }
                    else
                    {
                        Material material = _courtyardExternalRoom.GetPlantMaterial(0);
                        zhongzhi.transform.Find(cellID.ToString()).GetComponent<MeshRenderer>().material = material;
                        info.cellMaterial = material;
                        freamLandData[cellID] = info;
                    }
                }
            }
        }

        /// <summary>
        /// Harvesting removes the plot's model and effect; the single and batch handlers both go
        /// through DelPlantMode.
        /// </summary>
        void OnPlantColect(byte id)
        {
            DelPlantMode(id);
        }

        void OnPlantOneColect(List<byte> list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                DelPlantMode(list[i]);
            }
        }

        /// <summary>
        /// A single planting result is treated the same as an entry from the periodic refresh.
        /// </summary>
        void OnPlantRes(GameMsg_S2C_PlantRes res)
        {
            AddPlantMode(res.m_rInfo);
        }

        void OnOnePlantRes(List<DBHomeFarmland> res)
        {
            for (int i = 0; i < res.Count; i++)
            {
                AddPlantMode(res[i]);
            }
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException if the plot ID is not in the current home's
        /// farmland map.
        /// </summary>
        void OnShifeiRes(byte id)
        {
            AddPlantMode(CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_mapFarmland[id]);
        }

        void OnOneShifeiRes(List<DBHomeFarmland> list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                AddPlantMode(list[i]);
            }
        }

        void OnWaterPlantRes(byte cellID, bool isOneClick)
        {
        }

        /// <summary>
        /// Brings one plot's model in line with its ripeness. The periodic refresh calls it for
        /// every farmland entry, which is how a growing plant changes to its ripe model once
        /// CheckPlanIsRipe reports it ripe.
        /// </summary>
        void AddPlantMode(DBHomeFarmland info)
        {
            if (modeData.ContainsKey(info.m_nFarmlandID))
            {
                PlantModeData data = modeData[info.m_nFarmlandID];
                bool isRipe = ClientCourtyard.CheckPlanIsRipe(info.m_nPlantTime, info.m_nHarvestTime);
                // An existing entry is rebuilt only when ripeness has changed; otherwise the call
                // does nothing.
                if (isRipe != data.isRipe)
                {
                    // Calls Clear on the old entry before a new model asset is assigned and loaded
                    // into the same entry.
                    data.Clear();
                    data.modeAsset = new ModelAssetItem(ModelAssetHelp.SubFolder_Courtyard_Plant, isRipe ?
                                        Config_t_home_seed.Singleton.GetConfig(info.m_nSeedType).f_Resource2 : Config_t_home_seed.Singleton.GetConfig(info.m_nSeedType).f_Resource1);

                    data.modeAsset.Load(() =>
                    {
                        GameObject obj = UnityEngine.Object.Instantiate(data.modeAsset.Prefab) as GameObject;
                        obj.transform.parent = zhongzhi.transform.Find(info.m_nFarmlandID.ToString());
                        obj.transform.localPosition = Vector3.zero;
                        obj.transform.localScale = Vector3.one;
                        obj.transform.localRotation = Quaternion.identity;
                        data.modePrefab = obj;
                        data.isRipe = isRipe;
                    });

                    // Becoming ripe also adds the ripe effect at once; an entry that turns unripe
                    // again gets only the new model.
                    if (isRipe)
                    {
                        GameObject effectObj = UnityEngine.Object.Instantiate(_courtyardExternalRoom.plantRipe.Prefab) as GameObject;
                        effectObj.transform.parent = zhongzhi.transform.Find(info.m_nFarmlandID.ToString());
                        effectObj.transform.localPosition = Vector3.zero;
                        effectObj.transform.localScale = Vector3.one;
                        effectObj.transform.localRotation = Quaternion.identity;
                        data.cellID = info.m_nFarmlandID;
                        data.isRipe = isRipe;
                        data.ripeEffectPrefab = effectObj;
                        modeData[info.m_nFarmlandID] = data;
                    }
                }
            }
            else
            {
                PlantModeData data = new PlantModeData();
                // The entry is registered before the asynchronous load so that the next
                // half-second refresh sees it and does not start a second load.
                modeData.Add(info.m_nFarmlandID, data);

                bool isRipe = ClientCourtyard.CheckPlanIsRipe(info.m_nPlantTime, info.m_nHarvestTime);

                ModelAssetItem asset = new ModelAssetItem(ModelAssetHelp.SubFolder_Courtyard_Plant, isRipe ?
                                    Config_t_home_seed.Singleton.GetConfig(info.m_nSeedType).f_Resource2 : Config_t_home_seed.Singleton.GetConfig(info.m_nSeedType).f_Resource1);

                asset.Load(() =>
                {
                    GameObject obj = UnityEngine.Object.Instantiate(asset.Prefab) as GameObject;
                    obj.transform.parent = zhongzhi.transform.Find(info.m_nFarmlandID.ToString());
                    obj.transform.localPosition = Vector3.zero;
                    obj.transform.localScale = Vector3.one;
                    obj.transform.localRotation = Quaternion.identity;
                    data.cellID = info.m_nFarmlandID;
                    data.isRipe = isRipe;
                    data.modeAsset = asset;
                    data.modePrefab = obj;
                });

                if (isRipe)
                {
                    GameObject effectObj = UnityEngine.Object.Instantiate(_courtyardExternalRoom.plantRipe.Prefab) as GameObject;
                    print(string.Format("zhongzhi:{0},info:{1},{2}", zhongzhi, info, info.m_nFarmlandID));
                    effectObj.transform.parent = zhongzhi.transform.Find(info.m_nFarmlandID.ToString());
                    effectObj.transform.localPosition = Vector3.zero;
                    effectObj.transform.localScale = Vector3.one;
                    effectObj.transform.localRotation = Quaternion.identity;
                    data.cellID = info.m_nFarmlandID;
                    data.isRipe = isRipe;
                    data.ripeEffectPrefab = effectObj;
                    modeData[info.m_nFarmlandID] = data;
                }
            }
        }
        /// <summary>
        /// 移除模型
        /// </summary>
        /// <param name="id"></param>
        void DelPlantMode(byte id)
        {
            // Calls Clear on the entry and removes it; an unknown plot ID does nothing.
            if (modeData.ContainsKey(id))
            {
                PlantModeData value;
                modeData.TryGetValue(id, out value);
                value.Clear();
                modeData.Remove(id);
            }
        }

        /// <summary>
        /// Showing the main root ends planting mode and hiding it starts it, so UI broadcasts from
        /// preview and planting also switch isPlanting.
        /// </summary>
        void SetRootShow(bool isShow)
        {
            m_ShowRoot.SetActive(isShow);
            isPlanting = !isShow;
        }

        /// <summary>
        /// Runs every half second. It refreshes plant models, then shows the plant button while the
        /// player is inside the planting area and not planting. Leaving the area ends planting
        /// mode.
        /// </summary>
        void UpdatePlantForSecond()
        {
            CheckAllPlantState();
            if (isShowPlantBtn)
            {
                // Unity's boolean check on a Collider is false when it is missing or destroyed.
                if (!PlantArea)
                {
                    return;
                }
                if (PlantArea.bounds.Contains(m_LocalPlayer.transform.position))
                {
                    if (!isPlanting)
                    {
                        m_BtnScenePlant.SetActive(true);
                    }
                }
                else
                {
                    m_BtnScenePlant.SetActive(false);
                    // Leaving the area while planting restores the UI and tells the room and
                    // listeners that planting has ended.
                    if (isPlanting)
                    {
                        Messenger<bool>.Broadcast("SetRoomCommonWnd", false);
                        Messenger<bool>.Broadcast("ShowWorldChatShowState", true);
                        // Through SetRootShow this broadcast also sets isPlanting to false, so
                        // OnEnterPlantingState below is always sent false.
                        Messenger<bool>.Broadcast("str_OpenCourtyardMainUI", true);
                        isPlanting = false;
                        _courtyardExternalRoom.SetExitPlantNew();

                        Messenger<bool>.Broadcast("OnEnterPlantingState", isPlanting);
                    }
                }
            }
            else
            {
                m_BtnScenePlant.SetActive(false);
            }
        }

        /// <summary>
        /// Public switch for the plant button gate; preview mode clears it and exiting preview sets
        /// it again.
        /// </summary>
        public void SetPlantBtnShow(bool isShow)
        {
            isShowPlantBtn = isShow;
        }

        /// <summary>
        /// Passes every farmland entry of the current home to AddPlantMode; it returns at once
        /// while there is no home info.
        /// </summary>
        void CheckAllPlantState()
        {
            if (null == CSingleton<ClientCourtyard>.Singleton.CurHomeInfo)
            {
                return;
            }
			foreach (var pair in CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_mapFarmland)
            {
                AddPlantMode(pair.Value);
            }
        }

        /// <summary>
        /// Calls Clear on every plant entry and plot record, then empties both maps, so a later
        /// setup starts from nothing.
        /// </summary>
        void DestroyPlantAsset()
        {
            var it = modeData.GetEnumerator();
            while (it.MoveNext())
            {
                it.Current.Value.Clear();
            }
            modeData.Clear();

            var it2 = freamLandData.GetEnumerator();
            while (it2.MoveNext())
            {
                it2.Current.Value.Clear();
            }
            freamLandData.Clear();
        }

        //进入室内
        bool m_IsEnterInternal = false;
        /// <summary>
        /// Enters the indoor home automatically the first time the player stands inside the room's
        /// entry trigger. Nothing in this class sets m_IsEnterInternal back to false, so this
        /// happens at most once per window instance.
        /// </summary>
        void UpdateEnterInternal()
        {
            if (!m_IsEnterInternal && _courtyardExternalRoom != null && (_courtyardExternalRoom.PlayerEnterPos != null))
            {
                if (_courtyardExternalRoom.PlayerEnterPos.bounds.Contains(m_LocalPlayer.transform.position))
                {
                    m_IsEnterInternal = true;
                    OnClickRoom(null);
                }
            }
        }
        #endregion
    }
}
