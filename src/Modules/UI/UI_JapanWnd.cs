/*
 * Drives the room-scene HUD: it wires buttons, toggles and two scrolling lists, keeps them in step
 * with the room through Messenger events, handles queued action invitations and shows a countdown
 * to the firework window. Each show rebuilds the player list from the room's AllPlayer list. It
 * also refills the NPC list from world-guide config rows whose f_SceneID equals the room's stage
 * and whose f_open is 1. A once-per-second invoke then drives the countdown label. Incoming
 * invitations wait in a queue, and Update declines the front one after it has waited for the
 * timeout. Quitting is two-step: a quit request first, then teardown only when the success message
 * arrives.
 */
using UnityEngine;
using System.Collections.Generic;
using JallaRa.Network.Utility;
using JallaRa;
using ClientData;
using System;
using Common.Messenger;
using Room;

namespace Modules.UI
{
    public sealed class UI_JapanWnd : UIWndBase, ILittleRedPointable
    {
        [SerializeField]
        private GameObject btnClose;

        [SerializeField]
        private GameObject btnQuickEnterCtrl;

        [SerializeField]
        private GameObject btnInvite;

        //玩家列表
        [SerializeField]
        private UIWrapContentHelper m_CellContent;
        [SerializeField]
        private GameObject cellPlayerPrefab;
        [SerializeField]
        private TweenPosition tp_PlayerPanel;
        [SerializeField]
        private UISprite btnOpenPlayerPanelSpr;
        [SerializeField]
        private GameObject playerPanelCollider;

        [SerializeField]
        private GameObject btnChangeRoom;
        [SerializeField]
        private UILabel lblRoomID;

        [SerializeField]
        private UILabel lblNextRfTime;

        //NPC列表
        [SerializeField]
        private UIWrapContentHelper m_ShopCellContent;
        [SerializeField]
        private GameObject cellShopPrefab;

        //云上环游-跳舞
        [SerializeField]
        private GameObject btnDancing;


        //5.3发光标签 玩家&地图
        [SerializeField]
        private UIToggle m_CheckPlayer;
        [SerializeField]
        private UIToggle m_CheckMap;
        [SerializeField]
        private UISprite m_SpritePlayer;
        [SerializeField]
        private GameObject m_PlayerRoot;
        [SerializeField]
        private GameObject m_MapRoot;

        /// <summary>
        /// One component per pooled player cell, indexed by the wrapIndex the wrap helper passes to
        /// OnInitializeItem; filled only the first time the helper prepares its cells.
        /// </summary>
        private List<UI_Cell_RoomPlayerInfo> m_ListCell = new List<UI_Cell_RoomPlayerInfo>();
        private List<UI_Cell_NPCInfo> m_ListCellNpc = new List<UI_Cell_NPCInfo>();

        /// <summary>
        /// Holds the same list object the room returns, while playerCount is its Count taken at the
        /// last refresh; item callbacks compare data indexes against playerCount, not against the
        /// live list.
        /// </summary>
        private List<RoomPlayerData> listPlayer = new List<RoomPlayerData>();
        private int playerCount;
        /// <summary>
        /// Flipped by every call to OnClickBtnOpenPlayerPanel and never reset on show, so it
        /// carries over from one opening of the window to the next.
        /// </summary>
        private bool isOpenPanel;/// <summary> 玩家列表面板 </summary>

        /// <summary>
        /// Rebuilt on every show; data index i in the NPC list and in RefreshTimeTaskButton both
        /// refer to entry i here.
        /// </summary>
        private List<Item_t_world_guide> npcConfigList = new List<Item_t_world_guide>();

        /// <summary>
        /// Pending invitations; only the front entry is shown in the message box at any time.
        /// </summary>
        private Queue<ActionAskTipStruct> askQueue = new Queue<ActionAskTipStruct>();
        private float timeDue = 10.0f; //拉起邀请跳舞的ui时，静置的消失时长
        /// <summary>
        /// Seconds left before the front invitation is declined automatically; reset to timeDue
        /// when an invitation arrives and after each decline.
        /// </summary>
        private float currDue;
        private TimeSpan oneSecondTs = new TimeSpan(0, 0, 1);
        /// <summary>
        /// Cleared and refilled on every countdown tick rather than replaced.
        /// </summary>
        private System.Text.StringBuilder sbTime = new System.Text.StringBuilder();
        /// <summary>
        /// Time left until the next firework boundary; one second is subtracted from it on each
        /// tick of RefreshRefreshTipsLabel.
        /// </summary>
        private TimeSpan nextRefreshTs;
        /// <summary>
        /// True while the server time of day lies in the first firework config row's window, from
        /// start inclusive to end exclusive; passed to the NPC cells when they are filled.
        /// </summary>
        private bool isInFireworkTime;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_japan;
        }

        public override void InitWndOnAwake()
        {
			base.InitWndOnAwake();
			
            UIEventListener.Get(btnClose).onClick = OnClickBtnClose;
            UIEventListener.Get(btnQuickEnterCtrl).onClick = OnClickQuickEnterCtrl;
            UIEventListener.Get(btnInvite).onClick = OpenInviteWnd;

            UIEventListener.Get(btnOpenPlayerPanelSpr.cachedGameObject).onClick = OnClickBtnOpenPlayerPanel;
            UIEventListener.Get(playerPanelCollider).onClick = OnClickBtnOpenPlayerPanel;

            UIEventListener.Get(btnChangeRoom).onClick = OnClickChangeRoom;

            UIEventListener.Get(btnDancing).onClick = OnClickBtnDancing;

            //5.3发光标签
            EventDelegate.Set(m_CheckPlayer.onChange, OnTogglePlayerList);
            EventDelegate.Set(m_CheckMap.onChange, OnToggleMapList);

            m_CellContent.onInitItem = OnInitializeItem;
            m_ShopCellContent.onInitItem = OnShopInitializeItem;

            // The invite button shows only when the current scene's pay config has f_PayType equal
            // to 2.
            uint sceneId = Config_t_scene_pay.Singleton.CurSceneID;
            Item_t_scene_pay scenePayConf = Config_t_scene_pay.Singleton.GetConfig(sceneId);
            btnInvite.gameObject.SetActive(scenePayConf.f_PayType == 2);

            // Adds safe-area insets to the left and right anchor roots of this window and of its
            // currency bar; the top-right one also gets a child path passed in a list.
            SafeArea.AddComponent(transform.Find("Panel_2/Anchor_BR"), ESafeArea.Right);
            SafeArea.AddComponent(transform.Find("Panel_2/Anchor_TL"), ESafeArea.Left);

            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_1/Anchor_TL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_1/Anchor_TR"), ESafeArea.Right, new List<string>()
            {
                "CurrencyRoot/Sprite_TopCurrencyBG"
            });
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // The same quit request as the confirmed close button, also reachable through this
            // message.
            Messenger.AddListener(ClientRoom.QuitRoomFun, QuitJapanRoom);
            // 向他发出邀请
            Messenger<Item_t_animation_card, uint>.AddListener("Action_ReveciveDoAcion", ReveciveDoAcion);

            Messenger<RoomPlayerData>.AddListener(ClientRoom.str_NotifyEnterPlayer, OnRoomEnterPlayer);
            Messenger<uint>.AddListener(ClientRoom.str_NotifyQuitPlayerSuc, OnRoomQuitPlayer);
            Messenger<GameMsg_S2C_QuitRoomSuc>.AddListener(ClientRoom.str_NotifyQuitRoomSucHandle, QuitRoomSuc);
            Messenger<EQuitRoomRes>.AddListener(ClientRoom.str_CallbackQuitRoomFail, QuitRoomFailed);
            Messenger<uint>.AddListener("RefreshOtherPlayerTopUI", OnRefreshPlayerInfo);
            Messenger<bool>.AddListener("changeDancingAreaState", OnRefreshDancingBtn);
            Messenger.AddListener("LocalPlayerGoToFishSuc", PlayerGoToFishSuc);
            Messenger.AddListener("LocalPlayerCancelFish", PlayerCancelFish);
            Messenger<bool>.AddListener("IsShowFishUI", RefresnFishStatus);
        }

        public override void RemoveMessage()
        {
            // Each listener here must match its registration above in name, type arguments and
            // delegate, or the stale handler stays subscribed after the window goes.
            base.RemoveMessage();
            Messenger.RemoveListener(ClientRoom.QuitRoomFun, QuitJapanRoom);
            Messenger<Item_t_animation_card, uint>.RemoveListener("Action_ReveciveDoAcion", ReveciveDoAcion);

            Messenger<RoomPlayerData>.RemoveListener(ClientRoom.str_NotifyEnterPlayer, OnRoomEnterPlayer);
            Messenger<uint>.RemoveListener(ClientRoom.str_NotifyQuitPlayerSuc, OnRoomQuitPlayer);
            Messenger<GameMsg_S2C_QuitRoomSuc>.RemoveListener(ClientRoom.str_NotifyQuitRoomSucHandle, QuitRoomSuc);
            Messenger<EQuitRoomRes>.RemoveListener(ClientRoom.str_CallbackQuitRoomFail, QuitRoomFailed);
            Messenger<uint>.RemoveListener("RefreshOtherPlayerTopUI", OnRefreshPlayerInfo);
            Messenger<bool>.RemoveListener("changeDancingAreaState", OnRefreshDancingBtn);
            Messenger.RemoveListener("LocalPlayerGoToFishSuc", PlayerGoToFishSuc);
            Messenger.RemoveListener("LocalPlayerCancelFish", PlayerCancelFish);
            Messenger<bool>.RemoveListener("IsShowFishUI", RefresnFishStatus);
        }

        public override void SetActiveByRoot(bool state)
        {
            // Shows or hides, together with this window, the top buttons, chat, joystick,
            // room-common and wishing-well windows and the billboard root; any window UIManager
            // does not return is skipped.
            base.SetActiveByRoot(state);

            //顶部按钮 持续了 世界场景的btn 故不然关wnd 走下面方法进行关ui
            UIWndBase wnd = UIManager.GetUIWnd(UIFlag.ui_world_up_button);
            if (wnd != null)
            {
                wnd.SetActiveByRoot(state);
            }
            //聊天ui
            wnd = UIManager.GetUIWnd(UIFlag.ui_world_chat_ctrl);
            if (wnd != null)
            {
                wnd.SetActiveByRoot(state);
            }
            //摇杆ui
            wnd = UIManager.GetUIWnd(UIFlag.ui_joy_stick);
            if (wnd != null)
            {
                wnd.SetActiveByRoot(state);
            }
            //ui_room_common
            wnd = UIManager.GetUIWnd(UIFlag.ui_room_common);
            if (wnd != null)
            {
                wnd.SetActiveByRoot(state);
            }
            //许愿抽奖
            wnd = UIManager.GetUIWnd(UIFlag.ui_wishingwell);
            if (wnd != null)
            {
                wnd.SetActiveByRoot(state);
            }

            Common.AppInterface.GUIModule.BillboardUI.SetParentRootActive(state);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // Opens the top-button and chat windows with this one, the chat with its voice,
            // optimize and hide-button options switched on.
            UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_world_up_button, UIFlag.ui_world, false);
            UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_world_chat_ctrl, UIFlag.ui_world, false, new ChatCtrlExtend()
            { isOpenVoice = true, isOpenOptimize = true, isOpenHideBtn = true });


            // Room number padded to two digits: 3 gives "03", 12 stays "12".
            lblRoomID.text = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomNum.ToString("D2");

            // Cells are created only once per helper; later shows reuse them, so m_ListCell never
            // gets duplicates.
            if (m_CellContent.WasInitPrefab == false)
            {
                List<GameObject> list = m_CellContent.PrepareCell(cellPlayerPrefab);
                for (int i = 0, max = list.Count; i < max; i++)
                {
                    UI_Cell_RoomPlayerInfo cell = list[i].GetComponent<UI_Cell_RoomPlayerInfo>();
                    m_ListCell.Add(cell);
                }
            }

            //默认玩家面板位置
            tp_PlayerPanel.cachedTransform.localPosition = tp_PlayerPanel.from;
            tp_PlayerPanel.enabled = false;

            // True resets the scroll panel as well as the child positions.
            RefreshPlayerPanel(true);

            //刷新NPC列表
            if (m_ShopCellContent.WasInitPrefab == false)
            {
                List<GameObject> list = m_ShopCellContent.PrepareCell(cellShopPrefab);
                for (int i = 0; i < list.Count; i++)
                {
                    UI_Cell_NPCInfo cell = list[i].GetComponent<UI_Cell_NPCInfo>();
                    m_ListCellNpc.Add(cell);
                }
            }

            uint curStage = Common.AppInterface.RoomModule.GetRoom().RoomParam.m_StageID;
            // Cleared first because the stage can differ between shows; without it, entries would
            // pile up across openings.
            npcConfigList.Clear();
            for (int i = 0; i < Config_t_world_guide.Singleton.Array.Length; i++)
            {
                if (Config_t_world_guide.Singleton.Array[i].f_SceneID == curStage && Config_t_world_guide.Singleton.Array[i].f_open == 1)
                {
                    npcConfigList.Add(Config_t_world_guide.Singleton.Array[i]);
                }
            }
            // Sets the item count to the filtered list, then resets scroll so cells are refilled
            // from index 0.
            m_ShopCellContent.SetItemRange(npcConfigList.Count);
            m_ShopCellContent.ResetPanelAndClildPos();

            // Computes the starting countdown before the timer starts, since each tick subtracts
            // from nextRefreshTs.
            InitNextRefreshTips();
            // Cancelling first keeps a reopened window from running two timers that would each
            // subtract a second per tick; the first tick runs at once.
            CancelInvoke("RefreshRefreshTipsLabel");
            InvokeRepeating("RefreshRefreshTipsLabel", 0f, 1f);


            //5.3玩家面板默认关闭
            OnClickBtnOpenPlayerPanel(btnOpenPlayerPanelSpr.gameObject);
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        //刷新玩家面板
        private void RefreshPlayerPanel(bool isResetPanel)
        {
            listPlayer = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.AllPlayer;
            playerCount = listPlayer.Count;

            m_CellContent.SetItemRange(playerCount);

            if (isResetPanel)
                m_CellContent.ResetPanelAndClildPos();
            else
                m_CellContent.ResetChildPositions();
        }

        /// <summary>
        /// Called by the wrap helper for each pooled cell; minIndex is the data index. With 3
        /// players and 5 cells, data indexes 3 and 4 hide their cells and 0 to 2 show listPlayer
        /// entries.
        /// </summary>
        private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            if (minIndex >= playerCount)
            {
                m_ListCell[wrapIndex].Hide();
                return;
            }

            m_ListCell[wrapIndex].Show(listPlayer[minIndex]);
        }

        /// <summary>
        /// Same scheme for NPC cells: a data index past the config list hides the cell, and any
        /// other fills it from its config entry together with the current firework state.
        /// </summary>
        private void OnShopInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            var wnd = m_ListCellNpc[wrapIndex];

            if (minIndex >= npcConfigList.Count)
            {
                wnd.Show = false;
            }
            else
            {
                wnd.Show = true;
                wnd.Reset(npcConfigList[minIndex], isInFireworkTime);
            }
        }

        /// <summary>
        /// Touches only entries with f_type 2 and looks up the cell at the same index as the entry;
        /// the count and null checks skip indexes that have no cell.
        /// </summary>
        public void RefreshTimeTaskButton(bool show)
        {
            for (int i = 0, max = npcConfigList.Count; i < max; i++)
            {
                if (npcConfigList[i].f_type == 2 && m_ListCellNpc.Count > i && m_ListCellNpc[i] != null)
                {
                    m_ListCellNpc[i].RefreshTimeTaskButton(show);
                }
            }
        }

        // 退出
        private void OnClickBtnClose(GameObject go)
        {
            // On confirm, only a quit request is sent; the room is left only when QuitRoomSuc
            // runs.
            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("确定退出场景吗？"), QuitJapanRoom);
        }

        private void OnClickQuickEnterCtrl(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_quick_enter, new Vector3(120, 0, 0));
        }

        // 邀请
        private void OpenInviteWnd(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_travel_world, UIFlag.ui_world_invite);
        }

        private void QuitJapanRoom()
        {
            // The result comes back either through the quit-success message or through the
            // quit-fail message registered in RegisterMessage.
            CSingleton<ClientRoom>.Singleton.SendMsgQuitRoom();
        }

        //打开玩家面板
        private void OnClickBtnOpenPlayerPanel(GameObject go)
        {
            // The panel and the arrow button's own TweenPosition play in the same direction, and
            // the arrow sprite name is picked for the new state.
            isOpenPanel = !isOpenPanel;
            if (isOpenPanel)
            {
                btnOpenPlayerPanelSpr.spriteName = "s_jiantou1";
                tp_PlayerPanel.PlayForward();
                btnOpenPlayerPanelSpr.GetComponent<TweenPosition>().PlayForward();
            }
            else
            {
                btnOpenPlayerPanelSpr.spriteName = "s_jiantou2";
                tp_PlayerPanel.PlayReverse();
                btnOpenPlayerPanelSpr.GetComponent<TweenPosition>().PlayReverse();
            }

        }
        // 换房
        private void OnClickChangeRoom(GameObject go)
        {
            UI_ChangeRoomWnd.Create();
        }


        // 回调
        private void OnRoomEnterPlayer(RoomPlayerData player)
        {
            // False keeps the current scroll while the list grows.
            RefreshPlayerPanel(false);
        }

        //刷新玩家信息
        private void OnRefreshPlayerInfo(uint roleID)
        {
            // Every pooled cell gets the roleID, hidden ones included; each cell decides whether
            // it shows that player.
            for (int i = 0; i < m_ListCell.Count; i++)
                m_ListCell[i].RefreshPlayerInfo(roleID);
        }

        //玩家退出房间
        private void OnRoomQuitPlayer(uint roleID)
        {
            // Besides refreshing the list, the quick-action window, if open, is given the leaving
            // roleID to act on.
            RefreshPlayerPanel(false);

            var w = UIManager.GetUIWnd(UIFlag.ui_quick_action) as UI_QucikActionWnd;
            if (null != w)
            {
                w.QuitPlayerIsHideQuickWndByPos(roleID);
            }
        }

        private void QuitRoomSuc(GameMsg_S2C_QuitRoomSuc msg)
        {
            QuitRoom(msg);
        }

        private void QuitRoom(GameMsg_S2C_QuitRoomSuc msg)
        {
            // Any quit type other than Normmal shows a message whose localization key is the quit
            // type's number as text, for example type 2 looks up "2"; the room is left in either
            // case.
            if (msg.m_nQuitType != (byte)EQuitMode.Normmal)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nQuitType.ToString()));
            }
            // Leaves the room module first, then reloads the world UI.
            Common.AppInterface.RoomModule.QuitRoom();
            CSingleton<GameLogic>.Singleton.LoadWorldUI(true);
        }

        private void QuitRoomFailed(EQuitRoomRes res)
        {
            // Clears the waiting indicator, then shows the failure with the result's enum name as
            // the localization key.
            UIMessageMgr.ShowMsgWait(false, "");
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.ToString()));
        }

        //邀请回调
        private void ReveciveDoAcion(Item_t_animation_card config, uint inviteRoleId)
        {
            // The timer resets to the full timeout on every new invitation, even while an older
            // one is showing, and the front of the queue (which may be the older one) is shown
            // again.
            var data = new ActionAskTipStruct();
            data.config = config;
            data.inviteRoleId = inviteRoleId;
            askQueue.Enqueue(data);

            currDue = timeDue;

            ShowAskPanel(askQueue.Peek());
        }
        // 等待邀请
        private void Update()
        {
            if (askQueue.Count <= 0)
            {
                return;
            }
            currDue -= Time.deltaTime;
            if (currDue <= 0)
            {
                CancelHandle();
            }
        }
        // 拒绝邀请
        private void CancelHandle()
        {
            // Declines the front invitation: reset the timer, remove it, send a refusal for its
            // card id and inviter, then close the box if the queue is empty or show the next one.
            // Used for both timeout and the cancel button.
            currDue = timeDue;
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

        private void ShowAskPanel(ActionAskTipStruct data)
        {
            if (data == null)
            {
                return;
            }
            // If the inviter is no longer in the room, no box is shown; the entry stays queued and
            // the timeout still declines it.
            var player = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetPlayerById(data.inviteRoleId);
            if (player != null)
            {
                // The inviter's name is wrapped in one of two color tags chosen by sex before the
                // message is formatted.
                string playerName = string.Format(Localization.Get(player.sextype == (byte)ClientData.Sex_Type.Boy ? "[0071e4]{0}[-]" : "[ff28c5]{0}[-]"), player.roleName);
                var item = Config_t_item.Singleton.GetConfig(data.config.f_item);
                string msg = null;
                // Cards whose type is not Dance use the vehicle message key; both keys take the
                // name and the item name.
                if (data.config.f_type != (byte)EActionCardType.Dance)
                {
                    msg = string.Format(Localization.Get("IsAchieveInviteActionByVehicle"), playerName, item.f_Name);
                }
                else
                {
                    msg = string.Format(Localization.Get("IsAchieveInviteAction"), playerName, item.f_Name);
                }
                // Accepting replies true for this invitation and empties the whole queue; the
                // other queued invitations get no reply from this code, and Update stops counting
                // once the queue is empty.
                UIMessageMgr.ShowMessageBoxOKCancel(msg, () =>
                {
                    CSingleton<ClientRoom>.Singleton.RespAniCardInvite(data.config.f_id, data.inviteRoleId, true);
                    askQueue.Clear();
                }, CancelHandle);
            }
        }

        /// <summary>
        /// Uses the first firework row's start and end, parsed as times of day, against the server
        /// time. Start 19:00 and end 21:00: at 20:30 the window is open with 0:30 left; at 18:00 it
        /// starts in 1:00; at 22:00 it starts in 19:00+24h−22:00 = 21:00.
        /// </summary>
        public void InitNextRefreshTips()
        {
            TimeSpan beginTs = TimeSpan.Parse(Config_t_world_firework_refresh.Singleton.Array[0].f_RefreshStartTime);
            TimeSpan endTs = TimeSpan.Parse(Config_t_world_firework_refresh.Singleton.Array[0].f_RefreshEndTime);
            TimeSpan current = CSingleton<ClientPlayer>.Singleton.CurDtServerTime.TimeOfDay;
            if (current >= beginTs && current < endTs)
            {
                nextRefreshTs = endTs - current;
                isInFireworkTime = true;
            }
            else
            {
                isInFireworkTime = false;
                if (current < beginTs)
                {
                    nextRefreshTs = beginTs - current;
                }
                else
                {
                    nextRefreshTs = beginTs.Add(new TimeSpan(1, 0, 0, 0)) - current;//+1天
                }
            }
            // Shows or hides the time-task buttons on NPC cells to match the new state.
            RefreshTimeTaskButton(isInFireworkTime);
            // One extra second is added because each tick subtracts a second before drawing, so
            // the first label shows the exact remaining time.
            nextRefreshTs = nextRefreshTs.Add(oneSecondTs);
        }

        private void RefreshRefreshTipsLabel()
        {
            // Draws hours, minutes and seconds, each padded to two digits, with the end message
            // inside the window and the start message outside it.
            nextRefreshTs = nextRefreshTs.Subtract(oneSecondTs);
            sbTime.Remove(0, sbTime.Length);
            if (isInFireworkTime)
            {
                lblNextRfTime.text = sbTime.AppendFormat(Localization.Get("烟火大会将于[ff0000]{0}:{1}:{2}[-]后结束"), nextRefreshTs.Hours.ToString("D2"), nextRefreshTs.Minutes.ToString("D2"), nextRefreshTs.Seconds.ToString("D2")).ToString();
            }
            else
            {
                lblNextRfTime.text = sbTime.AppendFormat(Localization.Get("烟火大会将于[ff0000]{0}:{1}:{2}[-]后开始"), nextRefreshTs.Hours.ToString("D2"), nextRefreshTs.Minutes.ToString("D2"), nextRefreshTs.Seconds.ToString("D2")).ToString();
            }
            // When the count reaches zero, for example 00:00:01 ticking down to 0, the state is
            // worked out again, so the label and NPC cells switch at the boundary.
            if (nextRefreshTs.Ticks < 1)
            {
                InitNextRefreshTips();
            }
        }

        private void OnRefreshDancingBtn(bool inArea)
        {
            btnDancing.SetActive(inArea);
        }

        // 点击体感舞
        void OnClickBtnDancing(GameObject go)
        {
            RoomPlayer rPlayer = Common.AppInterface.RoomModule.RoomPlayer;
            if (rPlayer.roomPlayer.moveType == RoomRoleMoveType.DriveCar || CSingleton<ClientSpirit>.Singleton.SpriteIsUseSkillByType(eSpiritSkillType.SpiritMount))
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请先解除坐骑状态再执行此操作。"));
                return;
            }

            if (rPlayer.player.IsPlayingAnimCard)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请先解除当前动作再执行此操作。"));
                return;
            }
            if (rPlayer.player.IsSpiritAvatar)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请先解除化身技能再执行此操作。"));
                return;
            }
            if (rPlayer.IsSitDownIng)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请先站立再执行此操作。"));
                return;
            }

            UI_StageSetting.CreateUI();
        }

        // 5.3  玩家列表Toggle事件
        private void OnTogglePlayerList()
        {
            // Only the toggle being checked swaps the roots; its uncheck event changes nothing.
            if (m_CheckPlayer.value)
            {
                m_PlayerRoot.SetActive(true);
                m_MapRoot.SetActive(false);
            }
        }

        // 5.3  地图Toggle事件
        private void OnToggleMapList()
        {
            if (m_CheckMap.value)
            {
                m_PlayerRoot.SetActive(false);
                m_MapRoot.SetActive(true);
            }
        }

        public void PlayerGoToFishSuc()//角色已进入钓鱼状态
        {
            // This window also listens to this broadcast and hides itself through
            // RefresnFishStatus, then the fishing window opens with this window's id.
            Messenger<bool>.Broadcast("IsShowFishUI", true);
            UI_FishingCommonWnd.Create(UIID);
        }

        public void PlayerCancelFish()//角色取消钓鱼状态
        {
            Messenger<bool>.Broadcast("IsShowFishUI", false);
        }

        private void RefresnFishStatus(bool isShowFishUI)
        {
            // Inverted: the window is hidden while the fishing UI shows, and shown again when
            // fishing is cancelled.
            NGUITools.SetActive(gameObject, !isShowFishUI);
        }

        /// <summary>
        /// One red point on the player-tab sprite at offset (44, 15), lit by
        /// UI_FashionPuzzleWnd.CanLightSomeCell and tied to no function-open key.
        /// </summary>
        IEnumerable<LittleRedPoint> ILittleRedPointable.GetLittleRedPoint()
        {
            yield return new LittleRedPoint(eFuncOpenKey.None, m_SpritePlayer, new Vector3(44, 15),
                UI_FashionPuzzleWnd.CanLightSomeCell);
        }
    }
}
