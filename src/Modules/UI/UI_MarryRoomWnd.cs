/*
 * Drives the wedding-room window. It wires the window's buttons and a master/guest toggle, listens
 * for room events on the Messenger bus, and redraws twelve player slots from ClientRoom's current
 * room info whenever players enter, leave, change position or change host. Host-only actions check
 * meInfo.isHost before doing anything, and starting also needs positions 0 and 1 to both wear an
 * item of a required type. Incoming action-card invitations are queued. The head of the queue is
 * shown in an OK/Cancel box, and Update declines it on its own after timeDue seconds.
 * RegisterMessage and RemoveMessage must stay paired, listener for listener.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common;
using Common.Messenger;
using JallaRa.Network.Utility;
using ClientData;
using JallaRa;

namespace Modules.UI
{
    /// <summary>
    /// Also supplies a little red point for the function-control button through
    /// ILittleRedPointable.
    /// </summary>
    public class UI_MarryRoomWnd : UIWndBase , ILittleRedPointable
    {
        [SerializeField] private GameObject btnClose;
        [SerializeField] private GameObject btnBegin;
        [SerializeField] private GameObject btnInvite;
        [SerializeField] private GameObject btnFunCtrl;
        [SerializeField] private UIToggle changeGuestsToggle;
        [SerializeField] private UIScrollView playerScrollView;
        [SerializeField] private UIGrid masterGrid;
        [SerializeField] private UIGrid guestsGrid;
        /// <summary>
        /// Cells for positions 0–3. InitPlayerListUI indexes this array directly, so it needs at
        /// least 4 entries.
        /// </summary>
        [SerializeField] private UI_Cell_MarryPlayerList[] masterPlayers;
        /// <summary>
        /// Cells for positions 4–11, reached as guests[pos - 4], so at least 8 entries are needed.
        /// </summary>
        [SerializeField] private UI_Cell_MarryPlayerList[] guests;
        
        /// <summary>
        /// Refreshed on every list rebuild, and opened by ClickAddPos for the host.
        /// </summary>
        [SerializeField] private UI_MarryPromotePosCtrl promotePosCtrl;
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_marry_room;
        }
        
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            // Handlers are bound once on awake rather than on each show, so showing the window
            // again does not stack them.
            UIEventListener.Get(btnClose).onClick = OnClickBtnClose;
            UIEventListener.Get(btnBegin).onClick = OnClickBtnBegin;
            UIEventListener.Get(btnInvite).onClick = OnClickInvitePlayer;
            UIEventListener.Get(btnFunCtrl).onClick = OnClickOpenBtnCtrl;
            EventDelegate.Add(changeGuestsToggle.onChange, OnToggleChange);
            // Keeps the corner anchors inside the device safe area. For the top-right anchor, the
            // extra list hands SafeArea one child path along with the right-edge setting.
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_3/Anchor_TL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_3/Anchor_TR"),
                ESafeArea.Right, new List<string>{ "CurrencyRoot/Sprite_TopCurrencyBG" });
            SafeArea.AddComponent(transform.Find("Panel_2/Anchor_BR"), ESafeArea.Right);
            SafeArea.AddComponent(transform.Find("Panel_2/Anchor_TL"), ESafeArea.Left);
        }

        public override void RegisterMessage() {
            base.RegisterMessage();
            // Every listener added here has a matching RemoveListener with the same key and
            // handler in RemoveMessage. A mismatch would leave this window reacting to room events
            // while hidden.
            Messenger<GameMsg_S2C_QuitRoomSuc>.AddListener(ClientRoom.str_NotifyQuitRoomSucHandle, QuitRoomSuc);
            Messenger<EQuitRoomRes>.AddListener(ClientRoom.str_CallbackQuitRoomFail, QuitRoomFailed);
            Messenger<RoomPlayerData>.AddListener(ClientRoom.str_NotifyEnterPlayer, OnEnterPlayerHandle);
            Messenger<EKickPlayerRes>.AddListener(ClientRoom.str_CallbackKickPlayerFail, KickPlayerFailHandle);
            Messenger<uint>.AddListener(ClientRoom.str_NotifyQuitPlayerSuc, QuitPlayer);
            // Lets other code send the same quit request as the close button, without the
            // confirmation box.
            Messenger.AddListener(ClientRoom.QuitRoomFun, QuitMarryRoom);
            Messenger.AddListener(ClientRoom.str_NotifyChangeRoomHostSucHandle, OnChangeRoomHost);
            Messenger.AddListener(ClientRoom.str_NotifyChangeRolePosLevelSuc, OnChangeRolePosLevel);
            Messenger<uint>.AddListener(ClientRoom.str_CallbackChangeRolePosLevelFail, OnChangeRolePosLevelFail);
            // These two keys are literal strings rather than ClientRoom constants. They must match
            // the senders exactly, spelling included.
            Messenger<Item_t_animation_card, uint>.AddListener("Action_ReveciveDoAcion", ReveciveDoAcion);
            Messenger<uint>.AddListener("RefreshOtherPlayerTopUI", OnRefreshPlayerInfo);
        }
        
        public override void RemoveMessage() {
            base.RemoveMessage();
            Messenger<GameMsg_S2C_QuitRoomSuc>.RemoveListener(ClientRoom.str_NotifyQuitRoomSucHandle, QuitRoomSuc);
            Messenger<EQuitRoomRes>.RemoveListener(ClientRoom.str_CallbackQuitRoomFail, QuitRoomFailed);
            Messenger<RoomPlayerData>.RemoveListener(ClientRoom.str_NotifyEnterPlayer, OnEnterPlayerHandle);
            Messenger<EKickPlayerRes>.RemoveListener(ClientRoom.str_CallbackKickPlayerFail, KickPlayerFailHandle);
            Messenger<uint>.RemoveListener(ClientRoom.str_NotifyQuitPlayerSuc, QuitPlayer);
            Messenger.RemoveListener(ClientRoom.QuitRoomFun, QuitMarryRoom);
            Messenger.RemoveListener(ClientRoom.str_NotifyChangeRoomHostSucHandle, OnChangeRoomHost);
            Messenger.RemoveListener(ClientRoom.str_NotifyChangeRolePosLevelSuc, OnChangeRolePosLevel);
            Messenger<uint>.RemoveListener(ClientRoom.str_CallbackChangeRolePosLevelFail, OnChangeRolePosLevelFail);
            Messenger<Item_t_animation_card, uint>.RemoveListener("Action_ReveciveDoAcion", ReveciveDoAcion);
            Messenger<uint>.RemoveListener("RefreshOtherPlayerTopUI", OnRefreshPlayerInfo);
        }

        /// <summary>
        /// Passes the same visibility on to the chat control, world up-button, joystick and common
        /// room windows, and to the billboard root. This happens only once ReadyShow is set.
        /// </summary>
        public override void SetActiveByRoot(bool state)
        {
            base.SetActiveByRoot(state);
            if (ReadyShow)
            {
                // Each GetUIWnd lookup may return null when that window does not exist yet, hence
                // the separate checks.
                UIWndBase ChatCtrl = UIManager.GetUIWnd(UIFlag.ui_world_chat_ctrl);
                if (ChatCtrl != null)
                {
                    ChatCtrl.SetActiveByRoot(state);
                }
                
                UIWndBase btnFun = UIManager.GetUIWnd(UIFlag.ui_world_up_button);
                if (btnFun != null)
                {
                    btnFun.SetActiveByRoot(state);
                }

                UIWndBase joy = UIManager.GetUIWnd(UIFlag.ui_joy_stick);
                if (joy != null)
                {
                    joy.SetActiveByRoot(state);
                }

                UIWndBase room = UIManager.GetUIWnd(UIFlag.ui_room_common);
                if (room != null)
                {
                    room.SetActiveByRoot(state);
                }
                
                AppInterface.GUIModule.BillboardUI.SetParentRootActive(state);
            }
        }
        
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // Opens the world chat control under ui_world with voice, optimize and hide-button
            // options turned on.
            ChatCtrlExtend data = new ChatCtrlExtend();
            data.isOpenVoice = true;
            data.isOpenOptimize = true;
            data.isOpenHideBtn = true;
            UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_world_chat_ctrl,UIFlag.ui_world, false, data);
            // Slots are drawn first, then the buttons are tinted for the local player's host
            // status.
            InitPlayerListUI();
            ChangeBtnState();
        }
        
        /// <summary>
        /// Only the buttons' colour changes, and clicks still reach the handlers, which recheck
        /// isHost. For the host, Begin turns black when bossId is non-zero, matching the guard that
        /// refuses to start in that state, and Invite stays white. For everyone else, both are
        /// black.
        /// </summary>
        private void ChangeBtnState()
        {
            var isHost = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.meInfo.isHost;
            if (isHost)
            {
                UIWidget widget = btnBegin.GetComponent<UIWidget>();
                if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.bossId > 0)
                {
                    widget.color = Color.black;
                }
                else
                {
                    widget.color = Color.white;
                }
                widget = btnInvite.GetComponent<UIWidget>();
                widget.color = Color.white;
            }
            else
            {
                UIWidget widget = btnBegin.GetComponent<UIWidget>();
                widget.color = Color.black;
                widget = btnInvite.GetComponent<UIWidget>();
                widget.color = Color.black;
            }
        }

        /// <summary>
        /// Rebuilds all 12 slots from the room info. Master cells are shown even when their
        /// position is empty, so Show receives null there. Guest cells are hidden instead. For
        /// example, a player at position 6 goes to guests[2].Show(6, ...).
        /// </summary>
        private void InitPlayerListUI()
        {
            promotePosCtrl.Refresh();
            var roomInfo = CSingleton<ClientRoom>.Singleton.CurrRoomInfo;
            RoomPlayerData info = null;
            for (int i = 0; i < 12; i++)
            {
                info = roomInfo.GetPlayerByPos(i);
                if (i < 4)
                {
                    masterPlayers[i].Show(i, info, this);
                }
                else
                {
                    if (info != null)
                    {
                        guests[i-4].Show(i, info, this);
                    }
                    else
                    {
                        guests[i-4].Hide();
                    }
                }
            }
            // The grids are repositioned after the loop so the visible guest cells close up the
            // gaps left by hidden ones.
            guestsGrid.Reposition();
            masterGrid.Reposition();
        }
        
        /// <summary>
        /// Toggle on shows the guest grid and off shows the master grid. ResetPosition scrolls back
        /// to the start, because the content under the scroll view has just been swapped.
        /// </summary>
        private void OnToggleChange()
        {
            if (changeGuestsToggle.value)
            {
                masterGrid.gameObject.SetActive(false);
                guestsGrid.gameObject.SetActive(true);
            }
            else
            {
                masterGrid.gameObject.SetActive(true);
                guestsGrid.gameObject.SetActive(false);
            }
            playerScrollView.ResetPosition();
        }
        
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            AudioManager.SetAudioVolume(eAudioChannel.BGM, AudioManager.GetAudioVolume(eAudioChannel.BGM));
        }
        
        /// <summary>
        /// The room is left only after confirmation. The server's answer then arrives through
        /// QuitRoomSuc or QuitRoomFailed.
        /// </summary>
        private void OnClickBtnClose(GameObject go)
        {
            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("IsSureQuitRoom"), () =>
            {
                QuitMarryRoom();
            });
        }
        
        private void QuitMarryRoom()
        {
            CSingleton<ClientRoom>.Singleton.SendMsgQuitRoom();
        }
        
        private void QuitRoomSuc(GameMsg_S2C_QuitRoomSuc msg)
        {
            QuitRoom(msg);
        }
        
        /// <summary>
        /// Any quit type other than an active quit shows a box whose text is looked up by the
        /// enum's name. The client then leaves the room module, flags the church map to open in the
        /// world UI, and reloads the world UI.
        /// </summary>
        private void QuitRoom(GameMsg_S2C_QuitRoomSuc msg)
        {
            if (msg.m_nQuitType != ERoomQuitType.ERoomQuitType_Active)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nQuitType.ToString()));
            }
            AppInterface.RoomModule.QuitRoom();
            UI_WorldWnd.SetNeedOpenUI(UIFlag.ui_church_map);
            CSingleton<GameLogic>.Singleton.LoadWorldUI(true);
        }

        private void QuitRoomFailed(EQuitRoomRes res)
        {
            // Closes the wait indicator first, then reports the failure, localized by the enum's
            // name.
            UIMessageMgr.ShowMsgWait(false);
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.ToString()));
        }
        
        /// <summary>
        /// Sends the start request only if the local player is host, bossId is 0, positions 0 and 1
        /// are both occupied, and each of those players has an equipped item whose config f_Type2
        /// equals ringType (19). When a check fails, the tip depends on whether the player lacking
        /// the item is the local player. For example, if the local player sits at position 1
        /// without it, the master check passes and the guest check shows the first tip.
        /// </summary>
        private void OnClickBtnBegin(GameObject go)
        {
            var isHost = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.meInfo.isHost;
            if (!isHost || CSingleton<ClientRoom>.Singleton.CurrRoomInfo.bossId > 0u)
                return;
            
            var master = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetPlayerByPos(0);
            var guest = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetPlayerByPos(1);
            if (master == null || guest == null)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您的情侣未在房间内。"));
                return;
            }
            bool find = false;
            ushort ringType = 19;
            for (int i = 0; i < master.equipIdList.Count; i++)
            {
                if (Config_t_item.Singleton.GetConfig(master.equipIdList[i]).f_Type2 == ringType)
                {
                    find = true;
                    break;
                }
            }
            
            if(!find)
            {
                if(master.roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
                    UIMessageMgr.ShowMessageTips(Localization.Get("您未佩戴钻戒"));
                else
                    UIMessageMgr.ShowMessageTips(Localization.Get("您的情侣未佩戴钻戒"));

                return;
            }
            // The flag is reset before reusing it for the second player's equipment scan.
            find = false;
            for (int i = 0; i < guest.equipIdList.Count; i++)
            {
                if (Config_t_item.Singleton.GetConfig(guest.equipIdList[i]).f_Type2 == ringType)
                {
                    find = true;
                    break;
                }
            }
            if(!find)
            {
                if(guest.roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
                    UIMessageMgr.ShowMessageTips(Localization.Get("您未佩戴钻戒"));
                else
                    UIMessageMgr.ShowMessageTips(Localization.Get("您的情侣未佩戴钻戒"));

                return;
            }
            CSingleton<ClientRoom>.Singleton.SendMsgStartWedding();
        }

        /// <summary>
        /// Only the host can open the invite-friend window. Other players get a localized tip.
        /// </summary>
        private void OnClickInvitePlayer(GameObject go)
        {
            var isHost = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.meInfo.isHost;
            if (isHost)
            {
                UI_InviteFriendWnd.CreateUI(ClientData.EInviteEntry.Normal);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("UnHostCantOperate"));
            }
        }
        
        private void OnClickOpenBtnCtrl(GameObject go)
        {
            // Opens the quick-enter window, passing ui_marry_room as the second UI flag.
            UIManager.ShowUISync(UIFlag.ui_quick_enter, UIFlag.ui_marry_room);
        }
        
        /// <summary>
        /// Rebuilds the whole list rather than just the slot for the entering player.
        /// </summary>
        private void OnEnterPlayerHandle(ClientData.RoomPlayerData playerData)
        {
            InitPlayerListUI();
        }
        
        private void KickPlayerFailHandle(EKickPlayerRes res)
        {
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.ToString()));
        }

        /// <summary>
        /// If the quick-action panel is showing the role that left, that panel is closed before the
        /// slots are rebuilt.
        /// </summary>
        private void QuitPlayer(uint delID)
        {
            UI_QucikActionWnd quickWndLogic = UIManager.GetUIWnd(UIFlag.ui_quick_action) as UI_QucikActionWnd;
            if (null != quickWndLogic)
            {
                quickWndLogic.QuitPlayerIsHideQuickWndByPos(delID);
            }
            InitPlayerListUI();
        }

        /// <summary>
        /// Called by the slot cells. Clicks from players who are not host are ignored.
        /// </summary>
        public void ClickAddPos(int pos)
        {
            var isHost = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.meInfo.isHost;
            if (isHost)
            {
                promotePosCtrl.Show(pos);
            }
        }

        /// <summary>
        /// 点击头像弹出快捷面板
        /// </summary>
        public void ClickPlayerIcon(uint roleID)
        {
            // The RoomPlayerData goes to the quick-action window as its extra data, where
            // UI_QucikActionBase.OnShowWndEx reads it. Unknown role ids open nothing.
            var player = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetPlayerById(roleID);
            if (player != null)
            {
                UIManager.ShowUISync(UIFlag.ui_quick_action, player);
            }
        }

        /// <summary>
        /// 房主变更
        /// </summary>
        private void OnChangeRoomHost()
        {
            // A host change affects both the button tints and the slot contents, so both are
            // refreshed.
            ChangeBtnState();
            InitPlayerListUI();
        }

        private void OnChangeRolePosLevel()
        {
            InitPlayerListUI();
        }

        private void OnChangeRolePosLevelFail(uint errorID)
        {
            // The error code is turned into its decimal string and used as the localization key.
            UIMessageMgr.ShowMessageTips(Localization.Get(errorID.ToString()));
        }

        private void OnRefreshPlayerInfo(uint roleID)
        {
            InitPlayerListUI();
        }
        
        
        // 收到动作通知
        Queue<ClientData.ActionAskTipStruct> askQueue = new Queue<ClientData.ActionAskTipStruct>();
        /// <summary>
        /// Number of seconds each invitation at the head of the queue waits before it is declined
        /// automatically.
        /// </summary>
        private float timeDue = 10;

        /// <summary>
        /// Each new invitation restarts the countdown at timeDue and shows the head of the queue
        /// again, not the new entry. For example, if A has 4 s left when B arrives, A is shown
        /// again with 10 s.
        /// </summary>
        private void ReveciveDoAcion(Item_t_animation_card config, uint inviteRoleId)
        {
            var param = new ClientData.ActionAskTipStruct();
            param.config = config;
            param.inviteRoleId = inviteRoleId;
            askQueue.Enqueue(param);
            currDue = timeDue;
            ShowAskPanel(askQueue.Peek());
        }

        private float currDue = 0;
        
        /// <summary>
        /// Counts down only while invitations are queued. When the time reaches zero, the head is
        /// declined through CancelHandle.
        /// </summary>
        void Update()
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

        /// <summary>
        /// Shared by the timeout in Update and the Cancel button. It declines the head invitation,
        /// restarts the countdown, and then either shows the next one or hides the box when none
        /// remain.
        /// </summary>
        private void CancelHandle()
        {
            currDue = timeDue;
            // 取消 拒绝邀请
            var askStrut = askQueue.Dequeue();
            CSingleton<ClientRoom>.Singleton.RespAniCardInvite(askStrut.config.f_id, askStrut.inviteRoleId, false);
            if (askQueue.Count <= 0)
            {
                UIMessageMgr.HideMessageBoxImmediate();
                return;
            }
            else
            {
                ShowAskPanel(askQueue.Peek());
            }
        }
        
        /// <summary>
        /// Returns without a box for null data or an inviter no longer in the room. The entry stays
        /// queued, so Update still declines it when the countdown ends.
        /// </summary>
        private void ShowAskPanel(ClientData.ActionAskTipStruct data)
        {
            if (data == null)
            {
                return;
            }
            var inviteRole = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetPlayerById(data.inviteRoleId);
            if (inviteRole != null)
            {
                // Colours the inviter's name by sex with an NGUI colour tag. The format string is
                // passed through Localization.Get first.
                var format = inviteRole.sextype == Sex_Type.Boy ? "[0071e4]{0}[-]" : "[ff28c5]{0}[-]";
                string roleName = string.Format(Localization.Get(format), inviteRole.roleName);
                var tableItem = Config_t_item.Singleton.GetConfig(data.config.f_item);
                string tips = null;
                // Animation cards with f_type 1 use the IsAchieveInviteAction text, and all others
                // use the vehicle variant. Both texts get the coloured name and the item's name.
                if (data.config.f_type != 1)
                {
                    tips = string.Format(Localization.Get("IsAchieveInviteActionByVehicle"), roleName, tableItem.f_Name);
                }
                else
                {
                    tips = string.Format(Localization.Get("IsAchieveInviteAction"), roleName, tableItem.f_Name);
                }
                
                UIMessageMgr.ShowMessageBoxOKCancel(tips, ()=>
                {
                    //  接受邀请
                    CSingleton<ClientRoom>.Singleton.RespAniCardInvite(data.config.f_id, data.inviteRoleId, true);
                    // Accepting empties the whole queue, so Update stops counting down and later
                    // entries get no reply.
                    askQueue.Clear();
                }, ()=>
                {
                    CancelHandle();
                });
            }
        }


        /// <summary>
        /// Yields one red point, placed on the function-control widget for eFuncOpenKey.Marray at a
        /// (32, 32) offset. Its visibility is decided by the quick-enter helper.
        /// </summary>
        IEnumerable<LittleRedPoint> ILittleRedPointable.GetLittleRedPoint()
        {
            yield return new LittleRedPoint(eFuncOpenKey.Marray, btnFunCtrl.GetComponent<UIWidget>(),
                new Vector3(32f, 32f),LittleRedPointHelper.ShowRedPoint_QuickEnterButton);
        }
    }
}
