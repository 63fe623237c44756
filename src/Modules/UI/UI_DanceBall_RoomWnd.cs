/*
 * Runs the dance-party room screen. It binds buttons to room and dance-party requests, listens on
 * the Messenger bus for server replies, and keeps the invite cells, power count, gem label and
 * cancel-invite button in step with ClientDanceBall and ClientRoom state. RegisterMessage and
 * RemoveMessage must stay paired. OnReadShow starts the party countdown and InitMusic, which
 * preloads the configured tracks; once every load reports back, a one-second InvokeRepeating tick
 * plays random tracks, and OnHideWnd releases them and restores the normal BGM. Action-card
 * invites from others wait in askQueue, and Update declines the head once timeDue seconds pass
 * without a reply.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ClientData;
using Common;
using JallaRa.Network.Utility;
using Common.Messenger;
using JallaRa;
using UnityEngine.Profiling;

/// <summary>
/// 舞会房间
/// </summary>
/// 

namespace Modules.UI
{
    /// <summary>
    /// Showing and hiding the room HUD goes through SetActiveRoot, which also toggles the joystick,
    /// left player list and chat windows, so their visibility follows this window's.
    /// </summary>
    public class UI_DanceBall_RoomWnd : UIWndBase
    {
        #region "定义变量"

        [SerializeField] GameObject btnClose = null;
        [SerializeField] GameObject btnAction = null;      
        [SerializeField] GameObject btnInvite = null;
        [SerializeField] GameObject btnQuickChat = null;
        [SerializeField] GameObject functionSelectObj = null;
        /// <summary>
        /// Fixed pool of invite cells. A cell whose roleID is 0 counts as free and is reused by
        /// AddInviteDance, so no more invites can be shown at once than there are cells.
        /// </summary>
        [SerializeField] List<UI_Cell_DanceBall_InviteDance> listInviteDance;
        [SerializeField] UIGrid gridInvite = null;
        [SerializeField] UI_LabelCountDown leftTime = null;
        [SerializeField] UILabel lblPower = null;
        [SerializeField] GameObject btnPowerAdd = null;
        [SerializeField] UITextureEx texPower = null;
        [SerializeField] GameObject btnCancelInvite = null;
        [SerializeField] GameObject[] hideGameObjects = null;
        [SerializeField] UILabel m_Label_Gem = null;
        /// <summary>
        /// Built by InitMusic and emptied in OnHideWnd after each entry's audio is deleted, so the
        /// entries only refer to loaded audio while the window is shown.
        /// </summary>
        List<Item_t_bgm> listBgmConfig;
        /// <summary>
        /// Set when the party countdown finishes; OnCloseSettlementWnd checks it so that a party
        /// ending while the settlement screen is open still leaves the room once that screen
        /// closes.
        /// </summary>
        bool isLeftTimeEnd = false;
        /// <summary>
        /// uint.MaxValue means no reading yet, so the first RefreshPower only records the count and
        /// never sends a power-change message.
        /// </summary>
        private uint oldPowerCount = uint.MaxValue;
        /// <summary>
        /// Reloaded into currDue whenever an invite is queued or declined, so each prompt shown
        /// gets the full window before Update declines it.
        /// </summary>
        private float timeDue = 10f;                    //10秒内没有操作默认拒绝
        private float currDue = 0;                      //当前倒计时时间
        /// <summary>
        /// Inviter accepted while this player's action card was still playing; non-zero means the
        /// acceptance waits for the card to stop, and OnReplyDanceInviteRes sets it back to 0.
        /// </summary>
        private uint actionAcceptInviteId;
        /// <summary>
        /// Counts outstanding audio preloads; the music tick starts only when it drops to zero.
        /// </summary>
        private int musicCount = 0;
        /// <summary>
        /// Length of the current track and elapsed time, both counted in one-second ticks of
        /// MusicTimeCountDown.
        /// </summary>
        private float totalMusicTime;
        private float curMusicTime = 0;
        /// <summary>
        /// Pending action-card invites. Only the head is shown in the dialog, and it is the one
        /// Update times out.
        /// </summary>
        Queue<ActionAskTipStruct> askQueue = new Queue<ActionAskTipStruct>();
        #endregion
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_dance_ball_room;
        }
        #region 基本函数
        /// <summary>
        /// 注册事件
        /// </summary>
        public override void RegisterMessage()
        {
            // Each AddListener here needs a RemoveListener in RemoveMessage with the same key and
            // delegate, or the handler stays registered after the window goes.
            Messenger<JallaRa.GameMsg_S2C_QuitRoomSuc>.AddListener(ClientRoom.str_NotifyQuitRoomSucHandle, QuitRoomSuc);
            Messenger<GameMsg_S2C_DanceParty_NotifyDanceInvite>.AddListener("str_CallDancePartyNotifyDanceInvite", NotifyDanceInvite);
            Messenger<GameMsg_S2C_DanceParty_ReplyDanceInviteRes>.AddListener("str_CallDancePartyReplyDanceInviteRes", OnReplyDanceInviteRes);
            Messenger<GameMsg_S2C_DanceParty_NotifyReplyDanceInvite>.AddListener("str_CallDancePartyNotifyReplyDanceInvite", NotifyReplyDanceInvite);
            Messenger<GameMsg_S2C_DanceParty_DanceInviteRes>.AddListener("str_CallDancePartyDanceInviteRes", OnDanceInviteRes);
            Messenger<GameMsg_S2C_DanceParty_ChangeAreaRes>.AddListener("str_CallDancePartyChangeAreaRes", OnChangeAreaRes);
            Messenger<GameMsg_S2C_DanceParty_InfoRes>.AddListener("str_CallDancePartyInfoRes", OnDancePartyInfoRes);          
            // Purchases, party info and the end of a dance all lead to RefreshPower, so the power
            // label follows every source of change.
            Messenger.AddListener("ShowMsgBuyComplete", BuyComplete);
            Messenger<uint>.AddListener("str_DancePartyInviteRangle", OnInviteRangle);
            Messenger<Item_t_animation_card, uint>.AddListener("Action_ReveciveDoAcion", ReveciveDoAcion);
            Messenger.AddListener("RefreshPlayerActionState", RefreshPlayerActionState);
            Messenger<uint, uint, uint>.AddListener("AniCardStop", PlayerStopAniCard);
            Messenger<ObjectInterectionData>.AddListener("ResObjectInterection", ResObjectInterection);
            Messenger<byte>.AddListener("Str_EndDanceBall", OnSelfDanceTeamEndDance);
            Messenger.AddListener("str_CloseSettlementWnd", OnCloseSettlementWnd);
            Messenger.AddListener("OnRefreshGem", OnRefreshGem);

        }
        /// <summary>
        /// 移除事件
        /// </summary>
        public override void RemoveMessage()
        {
            Messenger<JallaRa.GameMsg_S2C_QuitRoomSuc>.RemoveListener(ClientRoom.str_NotifyQuitRoomSucHandle, QuitRoomSuc);
            Messenger<GameMsg_S2C_DanceParty_NotifyDanceInvite>.RemoveListener("str_CallDancePartyNotifyDanceInvite", NotifyDanceInvite);
            Messenger<GameMsg_S2C_DanceParty_ReplyDanceInviteRes>.RemoveListener("str_CallDancePartyReplyDanceInviteRes", OnReplyDanceInviteRes);
            Messenger<GameMsg_S2C_DanceParty_NotifyReplyDanceInvite>.RemoveListener("str_CallDancePartyNotifyReplyDanceInvite", NotifyReplyDanceInvite);
            Messenger<GameMsg_S2C_DanceParty_DanceInviteRes>.RemoveListener("str_CallDancePartyDanceInviteRes", OnDanceInviteRes);
            Messenger<GameMsg_S2C_DanceParty_ChangeAreaRes>.RemoveListener("str_CallDancePartyChangeAreaRes", OnChangeAreaRes);
            Messenger<GameMsg_S2C_DanceParty_InfoRes>.RemoveListener("str_CallDancePartyInfoRes", OnDancePartyInfoRes);            
            Messenger.RemoveListener("ShowMsgBuyComplete", BuyComplete);
            Messenger<uint>.RemoveListener("str_DancePartyInviteRangle", OnInviteRangle);
            Messenger<Item_t_animation_card, uint>.RemoveListener("Action_ReveciveDoAcion", ReveciveDoAcion);
            Messenger.RemoveListener("RefreshPlayerActionState", RefreshPlayerActionState);
            Messenger<uint, uint, uint>.RemoveListener("AniCardStop", PlayerStopAniCard);
            Messenger<ObjectInterectionData>.RemoveListener("ResObjectInterection", ResObjectInterection);
            Messenger<byte>.RemoveListener("Str_EndDanceBall", OnSelfDanceTeamEndDance);
            Messenger.RemoveListener("str_CloseSettlementWnd", OnCloseSettlementWnd);
            Messenger.RemoveListener("OnRefreshGem", OnRefreshGem);
        }
        /// <summary>
        /// 界面对象第一次被激活调用，用于初始化界面控件及参数
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            // Click handlers are bound once here, not on every show. Each anchor group is
            // registered with SafeArea for the screen side it sits against.
            UIEventListener.Get(btnClose).onClick = OnClickClose;
            UIEventListener.Get(functionSelectObj).onClick = OnClickFunctionBtn;
            UIEventListener.Get(btnQuickChat).onClick = OnClickQuickChat;
            UIEventListener.Get(btnInvite).onClick = OnClickInvite;
            UIEventListener.Get(btnAction).onClick = OnClickAction;
            UIEventListener.Get(btnPowerAdd).onClick = OnClickPowerAdd;
            UIEventListener.Get(btnCancelInvite).onClick = OnClickCancelInvite;
            SafeArea.AddComponent(transform.Find("Panel/TopRight"), ESafeArea.Right);
            SafeArea.AddComponent(transform.Find("Panel/Anchor_BR"), ESafeArea.Right);
            SafeArea.AddComponent(transform.Find("Panel/Anchor_TL"), ESafeArea.Left);

        }
        /// <summary>
        /// 界面打开时回调
        /// </summary>
        /// <param name="wndData"></param>
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // The chat view is created on every show, with voice, optimise and hide-button options
            // turned on.
            UI_Chat_Ctrl.CreateView(new ChatCtrlExtend() { isOpenVoice = true, isOpenOptimize = true, isOpenHideBtn = true });
            // With show and isNpc both false, this hides the cancel-invite button and also makes
            // the HUD and chat visible through SetActiveRoot(true, true).
            RefreshBtnCancelInviteShow(false, false);
            RefreshPlayerActionState();
            RefreshPower();
            OnRefreshGem();
            uint consumeID = Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.DanceBall);
            // The icon uses the same consume item that RefreshPower counts and OnClickPowerAdd
            // offers to buy.
            texPower.SetIconTexture(consumeID);
        }
        /// <summary>
        /// 设置根节点显示作用
        /// </summary>
        /// <param name="state">态.</param>
        public override void SetActiveByRoot(bool state)
        {
            base.SetActiveByRoot(state);
            // The HUD and chat follow the root state together; callers that need them to differ
            // call SetActiveRoot directly.
            SetActiveRoot(state, state);
        }
        /// <summary>
        /// state drives the joystick, player list and this window's own hideable objects, while
        /// isChatShow drives only the chat windows. Windows that UIManager does not return are
        /// skipped.
        /// </summary>
        public void SetActiveRoot(bool state, bool isChatShow)
        {
            SetChatActiveState(isChatShow);
            UIWndBase wnd = UIManager.GetUIWnd(UIFlag.ui_joy_stick);
            UIWndBase playerListState = UIManager.GetUIWnd(UIFlag.ui_room_left_player_list);
            if (wnd != null)
            {
                wnd.SetActiveByRoot(state);
            }
            if (playerListState != null)
            {
                playerListState.SetActiveByRoot(state);
            }
            SetActiveObjs(state);
        }
        /// <summary>
        /// Only cells currently showing an invite receive the state, so empty cells are never
        /// revealed by showing the HUD.
        /// </summary>
        public void SetActiveObjs(bool state)
        {
            for (int i = 0, max = hideGameObjects.Length; i < max; ++i)
            {
                hideGameObjects[i].SetActive(state);
            }
            for (int i = 0, max = listInviteDance.Count; i < max; ++i)
            {
                if (listInviteDance[i].isShow)
                {
                    listInviteDance[i].HideObj(state);
                }
            }
        }
        public void SetChatActiveState(bool state)
        {
            UIWndBase pBubbleState = UIManager.GetUIWnd(UIFlag.ui_chat_bubble);
            UIWndBase pChatState = UIManager.GetUIWnd(UIFlag.ui_chat_ctrl);
            if (pBubbleState != null)
            {
                pBubbleState.SetActiveByRoot(state);
            }
            if (pChatState != null)
            {
                pChatState.SetActiveByRoot(state);
            }
        }
        public override void OnReadShow()
        {
            // The remaining party time comes from ClientDanceBall and feeds the countdown label in
            // the two-field format.
            int leftTimeInt = CSingleton<ClientDanceBall>.Singleton.LeftOpenTime;
            var leftText = Localization.Get("舞会剩余时间  {0:D2}:{1:D2}");
            // Each tick copies the remaining time back into ClientDanceBall. At 1 or less it shows
            // the end tip and asks to leave the room. onFinished only sets isLeftTimeEnd, which is
            // read later by OnCloseSettlementWnd.
            leftTime.Show(leftText, leftTimeInt, false, false, 1, (cutTime) =>
            {
                CSingleton<ClientDanceBall>.Singleton.leftDanceBallTime = cutTime;
                if (cutTime <= 1f)
                {
                    CutTimeDanceEnd();
                }
            });
            leftTime.onFinished = () =>
            {
                isLeftTimeEnd = true;
            };
			
            InitMusic();
        }
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Releases each party track and then turns the normal BGM data state back on and
            // resumes the BGM channel that InitMusic paused.
            for (int i = 0, max = listBgmConfig.Count; i < max; ++i)
            {
                AudioManager.DeleteAudio(listBgmConfig[i].f_Resources);
            }
            listBgmConfig.Clear();
            AppInterface.BGMModule.GetBGM().SetDataState(true);
            AudioManager.GetAudioSource(eAudioChannel.BGM).Play();
        }
        #endregion
        void OnCloseSettlementWnd()
        {
            // Quits only when the party countdown has already finished; otherwise closing the
            // settlement screen leaves the player in the room.
            if (isLeftTimeEnd)
            {
                CutTimeDanceEnd();
            }
        }
        void CutTimeDanceEnd()
        {
            UIMessageMgr.ShowMessageTips(Localization.Get("本场舞会已经结束，期待您的下次赴约~"));
            // This only sends the quit request; local teardown happens in QuitRoom when the
            // quit-success message arrives.
            CSingleton<ClientRoom>.Singleton.SendMsgQuitRoom();
        }
        private void OnDisable()
        {
            // Stops the one-second music tick started by LoadOtherComplete or
            // OnSelfDanceTeamEndDance.
            CancelInvoke("MusicTimeCountDown");
        }

        void Update()
        {

            // With no pending invite, nothing counts down. Otherwise the head invite is declined
            // once currDue reaches 0, and CancelHandle reloads currDue for the next one.
            if (askQueue.Count <= 0)
                return;
            currDue -= Time.deltaTime;
            if (currDue <= 0)
            {
                CancelHandle();
            }
        }
        private void OnClickClose(GameObject go)
        {
            // The quit request is sent only after the player confirms the box.
            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("IsSureQuitRoom"), () =>
            {
                CSingleton<ClientRoom>.Singleton.SendMsgQuitRoom();
            });
        }
        private void QuitRoomSuc(JallaRa.GameMsg_S2C_QuitRoomSuc msg)
        {
            QuitRoom(msg);
        }
        private void QuitRoom(JallaRa.GameMsg_S2C_QuitRoomSuc msg)
        {
            // Only quits of a type other than Active show a reason box, whose text is looked up by
            // the enum name.
            if (msg.m_nQuitType != JallaRa.ERoomQuitType.ERoomQuitType_Active)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nQuitType.ToString()));
            }
            // Room state is torn down first, then the dance-ball data is cleared and the world UI
            // is loaded.
            AppInterface.RoomModule.QuitRoom();
            CSingleton<ClientDanceBall>.Singleton.ClearDanceBall();
            CSingleton<GameLogic>.Singleton.LoadWorldUI(true);
        }
        private void OnClickFunctionBtn(GameObject go)
        {
            Vector3 vec = new Vector3(200, 0, 0);
            // The quick-enter window is opened synchronously at a fixed offset.
            UIManager.ShowUISync(UIFlag.ui_quick_enter, vec);
        }
        private void OnClickQuickChat(GameObject go)
        {
            UI_DanceBall_QuickChatWnd.Create();
        }
        private void OnClickInvite(GameObject go)
        {
            UI_DanceBall_InviteWnd.Create(true);
        }
        private void OnClickAction(GameObject go)
        {
            // Only requests the stop. PlayerStopAniCard resumes a deferred dance acceptance once a
            // stop involving this player is broadcast.
            CSingleton<ClientRoom>.Singleton.ReqStopAniCard();
        }
        public void AcceptInvite(uint roleID)
        {
            // While this player's action card is in use, the reply is deferred: the inviter is
            // stored and a card stop is requested. Example: accepting role 42 mid-card stores 42;
            // when the stop arrives, PlayerStopAniCard calls AcceptInvite(42) again and, with no
            // card in use, the accept is sent.
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.IsUseAnimCard(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID))
            {
                actionAcceptInviteId = roleID;
                OnClickAction(null);
            }
            else
            {
                CSingleton<ClientDanceBall>.Singleton.SendMsgReplyDanceInvite(roleID, true);
            }
        }
        void PlayerStopAniCard(uint cardId, uint askerId, uint recvId)
        {
            var tmpRoleId = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
            if (tmpRoleId == askerId || tmpRoleId == recvId)
            {
                // Zero means no acceptance is waiting, so card stops unrelated to an invite do
                // nothing here.
                if (actionAcceptInviteId != 0)
                {
                    AcceptInvite(actionAcceptInviteId);
                }
            }
        }
        public void ReduceInvite(uint roleID)
        {
            CSingleton<ClientDanceBall>.Singleton.SendMsgReplyDanceInvite(roleID, false);
        }

        private void OnReplyDanceInviteRes(GameMsg_S2C_DanceParty_ReplyDanceInviteRes msg)
        {
            // Any reply clears the deferred acceptance and hides the cell without the cancel tip.
            // An accepted invite also hides the HUD and chat for the dance.
            actionAcceptInviteId = 0;
            RemoveInviteDance(msg.m_nInviteID, false);
            if (msg.m_bAgree)
            {
                SetActiveRoot(false, false);
            }
        }
        private void NotifyReplyDanceInvite(GameMsg_S2C_DanceParty_NotifyReplyDanceInvite msg)
        {
            // A declined invite restores the HUD through RefreshBtnCancelInviteShow(false, isNpc).
            // An accepted one only hides the cancel button and leaves the HUD as it is.
            if (!msg.m_bAgree)
            {
                RefreshBtnCancelInviteShow(false, msg.m_bNpc);
            }
            else
            {
                CSingleton<ClientDanceBall>.Singleton.isShowCancelInvite = false;
                btnCancelInvite.SetActive(false);
            }
        }
        void RefreshBtnCancelInviteShow(bool show, bool isNpc)
        {
            // The cancel button shows only for a pending invite to a player, never to an NPC. The
            // HUD shows only when neither holds, and chat shows whenever nothing is pending.
            // Examples: show=true, isNpc=false gives button on and SetActiveRoot(false, false);
            // show=true, isNpc=true gives button off and SetActiveRoot(false, false); show=false,
            // isNpc=true gives SetActiveRoot(false, true).
            CSingleton<ClientDanceBall>.Singleton.isShowCancelInvite = show && !isNpc;
            btnCancelInvite.SetActive(show && !isNpc);
            SetActiveRoot(!show && !isNpc, !show);
        }
        void AddInviteDance(uint roleID, string strNickName)
        {
            // The inviter's sex and frame come from the room's player list. A repeated invite from
            // the same role refreshes its existing cell instead of taking a second one, and when
            // every cell is in use the invite is not shown.
            ClientData.RoomPlayerData player = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.AllPlayer.Find((s) => { return s.roleId == roleID; });
            var item = listInviteDance.Find((s) => { return s.roleID == roleID; });
            if (item != null)
            {
                item.InitInfo(roleID, strNickName, player.sextype, player.FrameID, this, CSingleton<ClientDanceBall>.Singleton.isShowCancelInvite);
            }
            else
            {
                for (int i = 0, max = listInviteDance.Count; i < max; ++i)
                {
                    if (listInviteDance[i].roleID == 0)
                    {
                        listInviteDance[i].InitInfo(roleID, strNickName, player.sextype, player.FrameID, this, CSingleton<ClientDanceBall>.Singleton.isShowCancelInvite);
                        break;
                    }
                }
            }
        }

        private void NotifyDanceInvite(GameMsg_S2C_DanceParty_NotifyDanceInvite msg)
        {
            // m_bCancel means the inviter withdrew, so the cell shows the cancel tip instead of
            // simply hiding.
            if (msg.m_bCancel)
            {
                RemoveInviteDance(msg.m_nInviteID, true);
            }
            else
            {
                AddInviteDance(msg.m_nInviteID, msg.m_strInviteName);
            }
        }
        void RemoveInviteDance(uint roleID, bool otherCancel)
        {
            var item = listInviteDance.Find((s) => { return s.roleID == roleID; });
            if (item != null)
            {
                if (otherCancel)
                {
                    item.ShowCancelTips();
                }
                else
                {
                    item.Hide();
                }
            }
            // The grid is laid out again even when no cell matched the role.
            gridInvite.Reposition();
        }

        void OnInviteRangle(uint roleID)
        {
            // Only a visible cell for that role leads to a decline, so the event is ignored for a
            // role with no invite shown.
            var item = listInviteDance.Find((s) => { return s.isShow && s.roleID == roleID; });
            if (item != null)
            {
                ReduceInvite(roleID);
            }
        }
        private void BuyComplete()
        {
            RefreshPower();
        }
        private void RefreshPower()
        {
            if (CSingleton<ClientDanceBall>.Singleton.m_party != null)
            {
                // Power is the party's free count plus every owned consume item. For example, 2
                // free plus 1 item gives 3, shown as 3/5.
                uint count = CSingleton<ClientDanceBall>.Singleton.m_party.m_nFreeNum;
                uint id = Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.DanceBall);
                count += CSingleton<ClientItem>.Singleton.GetItemAllCount(id);
                // The server is told only when power rises from 0 to above 0 after a first
                // reading. For example, 0 then 1 after a purchase sends the message; 1 then 2 does
                // not.
                if (oldPowerCount != uint.MaxValue)
                {
                    if (oldPowerCount == 0 && count > 0)
                    {
                        CSingleton<ClientDanceBall>.Singleton.SendMsgDancePartyDancePowerChange();
                    }
                }
                oldPowerCount = count;
                lblPower.text = string.Format("{0}/{1}", count, 5);
                // Listeners learn whether any power remains.
                Messenger<bool>.Broadcast("str_UpdateSelfPowerEffectActive", count != 0);
            }
        }
        private void OnRefreshGem()
        {
            // The gem count is formatted by CommonFunc before display.
            m_Label_Gem.text = CommonFunc.GetCurrencyStrNumb(CSingleton<ClientPlayer>.Singleton.RoleInfo.GemCount);
        }
        void OnClickPowerAdd(GameObject go)
        {
            UI_QuickBuySingleWnd.CreateWnd(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.DanceBall));
        }
        void OnClickCancelInvite(GameObject go)
        {
            // Sends the stored invite again with the cancel flag set, aimed at the same role or
            // NPC the player invited.
            CSingleton<ClientDanceBall>.Singleton.SendMsgDanceInvite(CSingleton<ClientDanceBall>.Singleton.invitedDanceId, CSingleton<ClientDanceBall>.Singleton.isInviteDanceNpc, true);
        }
        private void OnDanceInviteRes(GameMsg_S2C_DanceParty_DanceInviteRes msg)
        {
            // A reply that is not a cancel means an invite is now pending, so the button and HUD
            // update through RefreshBtnCancelInviteShow.
            RefreshBtnCancelInviteShow(!msg.m_bCancel, msg.m_bNpc);
        }
        private void OnChangeAreaRes(GameMsg_S2C_DanceParty_ChangeAreaRes msg)
        {
           
        }
        private void OnDancePartyInfoRes(GameMsg_S2C_DanceParty_InfoRes msg)
        {          
            RefreshPower();
        }
        void OnSelfDanceTeamEndDance(byte pos)
        {          
            RefreshPower();

            // Power is refreshed even when no music is loaded.
            if (listBgmConfig.Count <= 0)
                return;

            // Setting elapsed past the track length makes the first tick, which runs at once,
            // switch to a new random track. Example: with a 180-tick track, elapsed becomes 181,
            // the tick raises it to 182, and PlayNextMusic runs. The old repeat is cancelled first
            // so that only one tick runs.
            curMusicTime = totalMusicTime + 1;
            CancelInvoke("MusicTimeCountDown");
            InvokeRepeating("MusicTimeCountDown", 0, 1);
        }

        #region "========== UI - Music - ==========================="
        private void InitMusic()
        {
            // World BGM is switched off and paused so that the party tracks own the BGM channel
            // until OnHideWnd restores it.
            AppInterface.BGMModule.GetBGM().SetDataState(false);
            AudioManager.PauseBGM();

            // The first ball-constant row holds BGM ids separated by '|'. Each id is parsed as a
            // uint and looked up in the BGM table. musicCount is set before any load starts so
            // that the completions counted in LoadOtherComplete end at exactly zero.
            string[] strSubBGM = Config_t_ball_constant.Singleton.Array[0].f_BGM.Split('|');
            musicCount = strSubBGM.Length;
            listBgmConfig = new List<Item_t_bgm>();
            for (int i = 0; i < strSubBGM.Length; ++i)
            {
                Item_t_bgm config = Config_t_bgm.Singleton.GetConfigById(uint.Parse(strSubBGM[i]));
                AudioManager.PreLoadAudio(AudioAssetHelp.SubFolder_Music, config.f_Resources, LoadOtherComplete);
                listBgmConfig.Add(config);
            }
        }

        private void LoadOtherComplete()
        {
            // Every preload reports here, and only the last one starts the tick. With three ids,
            // the third completion takes the count from 1 to 0.
            musicCount--;
            if (musicCount == 0)
            {
                if (listBgmConfig.Count <= 0)
                    return;

                // In a fresh window both times start at 0, so the first tick makes elapsed 1 ≥ 0
                // and a track starts at once.
                InvokeRepeating("MusicTimeCountDown", 0, 1);
            }
        }
        private void PlayNextMusic()
        {
            // Picks any loaded track with equal chance, so the same track can play twice in a row.
            // Its f_Time is parsed as its length in ticks, and elapsed time restarts at 0.
            int randIndex = UnityEngine.Random.Range(0, listBgmConfig.Count);
            AudioManager.PlayAudio(listBgmConfig[randIndex].f_Resources,eAudioChannel.BGM);
            totalMusicTime = int.Parse(listBgmConfig[randIndex].f_Time);
            curMusicTime = 0;
        }
        private void MusicTimeCountDown()
        {
            // Runs once a second. When elapsed reaches the track length, the next random track
            // starts.
            curMusicTime++;
            if (curMusicTime >= totalMusicTime)
            {
                PlayNextMusic();
            }
        }
        #endregion
        #region "--------------------Action----------------------"
        private void RefreshPlayerActionState()
        {
            uint cardId = 0;
            // Asks the room whether this player is playing an action card and, if so, which one.
            bool actionState =
            CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetPlayAnimCardID(
               CSingleton<ClientRoom>.Singleton.CurrRoomInfo.meInfo.roleId, out cardId);
            // The button follows whether a card is playing. If the card's config is not found, the
            // button stays shown.
            RefreshBtnActionState(actionState);
            if (actionState)
            {
                Item_t_animation_card config = Config_t_animation_card.Singleton.GetConfig(cardId);
                if (config != null)
                {
                    //打击道具 不显示当前动作
                    if (config.f_anim_type == (byte)eUseAniCardType.Weapon)
                    {
                        RefreshBtnActionState(false);
                    }
                }
            }
        }
        private void RefreshBtnActionState(bool state)
        {
            btnAction.SetActive(state);

        }
        /// <summary>
        /// 收到他人动作邀请
        /// </summary>
        /// <param name="config"></param>
        /// <param name="inviteRoleId"></param>
        private void ReveciveDoAcion(Item_t_animation_card config, uint inviteRoleId)
        {
            // Each invite is appended and currDue restarts on every arrival. The dialog is then
            // redrawn for the queue head, which is still the oldest invite.
            ActionAskTipStruct data = new ActionAskTipStruct();
            data.config = config;
            data.inviteRoleId = inviteRoleId;
            askQueue.Enqueue(data);
            currDue = timeDue;
            ShowAskPanel(askQueue.Peek());
        }
        /// <summary>
        /// 显示邀请面板
        /// </summary>
        /// <param name="data"></param>
        private void ShowAskPanel(ActionAskTipStruct data)
        {
            if (data == null) return;

            RoomPlayerData playerData = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetPlayerById(data.inviteRoleId);
            if (playerData != null)
            {
                //这里颜色要转换
                var nameStr = string.Format(Localization.Get(playerData.sextype == (byte)ClientData.Sex_Type.en_Male ? "[0071e4]{0}[-]" : "[ff28c5]{0}[-]"), playerData.roleName);
                // Any f_type other than Num1 uses the vehicle wording. Both texts take the
                // coloured name and the item's name.
                Item_t_item configItem = Config_t_item.Singleton.GetConfig(data.config.f_item);
                string msg = null;
                if (data.config.f_type != (uint)eAnimCardType.Num1)
                {
                    msg = string.Format(Localization.Get("IsAchieveInviteActionByVehicle"), nameStr, configItem.f_Name);
                }
                else
                {
                    msg = string.Format(Localization.Get("IsAchieveInviteAction"), nameStr, configItem.f_Name);
                }

                // OK accepts the invite shown and clears the whole queue, which also stops
                // Update's timeout. Cancel declines through CancelHandle.
                UIMessageMgr.ShowMessageBoxOKCancel(msg, () =>
                 {
                     CSingleton<ClientRoom>.Singleton.RespAniCardInvite(data.config.f_id, data.inviteRoleId, true);
                     askQueue.Clear();
                 }, CancelHandle);
            }

        }
        /// <summary>
        /// 处理倒计时到了  或则拒绝邀请事件
        /// </summary>
        void CancelHandle()
        {
            // Declines the head, which is the invite on screen. Then it closes the box if none
            // remain, or shows the next invite with a fresh timeDue.
            currDue = timeDue;
            ActionAskTipStruct data = askQueue.Dequeue();          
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
        #endregion
        void ResObjectInterection(ObjectInterectionData data)
        {
            // Only this player's own interaction counts; it cancels every invite cell still
            // showing.
            if (data.m_RoleID != CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
                return;
            for (int i = 0, max = listInviteDance.Count; i < max; ++i)
            {
                if (listInviteDance[i].isShow)
                {
                    listInviteDance[i].OnClickCancel(null);
                }
            }
        }
    }
}
