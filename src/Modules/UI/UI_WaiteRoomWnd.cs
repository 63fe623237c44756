/*
 * Runs the room waiting screen. RegisterMessage subscribes it to room, idol and dance-company-war
 * messages, and each handler redraws seats, header label, buttons or drop settings from
 * CSingleton<ClientRoom>.Singleton.CurrRoomInfo. Clicks are turned into requests on ClientRoom,
 * ClientIdol or ClientDanceCompany. A successful start leads to the static EnterDanceRoom, which
 * builds dance parameters, leaves the room module and starts the dance module. A confirmed quit
 * leads through QuitRoomSuc and QuitRoom back to the world UI, and roomQuitTo is read again in
 * OnHideWnd. Animation-card invitations wait in a queue that Update declines one at a time after a
 * timeout.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using JallaRa;
using Common.Messenger;
using ClientData;
using JallaRa.Network.Utility;
using Dance;
using Common;
using Modules.UI;
using static GameDefine;
using UnityEngine.EventSystems;

namespace Modules.UI
{
    /// <summary>
    /// SetWndFlag gives this window the ui_waite_room flag. The ILittleRedPointable part supplies
    /// one red point, for the function button.
    /// </summary>
    public class UI_WaiteRoomWnd : UIWndBase, ILittleRedPointable
    {

        [SerializeField]
        private GameObject m_CloseBtn;
        [SerializeField]
        private GameObject objInviteFrinedBtn;
        [SerializeField]
        private GameObject m_BtnJoinDancer;
        [SerializeField]
        private UIGrid m_PlayerGrid;
        [SerializeField]
        private UIGrid m_AudienceGrid;
        [SerializeField]
        private UILabel m_labelRoomInfo;
        [SerializeField]
        private UI_LabelCountDown m_labelRoomInfoWithTime;
        [SerializeField]
        private UISprite m_LockSprite;
        [SerializeField]
        private UILabel m_SongName;
        [SerializeField]
        private GameObject m_SetRoomBtn;
        [SerializeField]
        private UISprite startGameSpr;
        [SerializeField]
        private UILabel startLbl;
        [SerializeField]
        private GameObject functionSelectObj;
        /// <summary>
        /// One cell per seat. RefreshPlayerUIList fills cell i from room position i, so the array
        /// order must match seat positions, and its length decides how many positions are read.
        /// </summary>
        [SerializeField]
        private Cell_PlayerListItem[] playerListItemArray;
        /// <summary>
        /// Where the last quit leads. QuitRoom sets it from the server's quit message and OnHideWnd
        /// reads it; if no quit message arrived, the World default makes OnHideWnd queue the room
        /// list.
        /// </summary>
        RoomQuitTo roomQuitTo = RoomQuitTo.World;
        [SerializeField]
        private GameObject bossObj;
        [SerializeField]
        private UITexture texBossIcon;
        [SerializeField]
        private GameObject boxObj;
        [SerializeField]
        private GameObject RatioObj;
        [SerializeField]
        private UILabel lblRatio;

        [SerializeField]
        private GameObject powerSetBtn;
        [SerializeField]
        private UIGrid powerGrid;
        [SerializeField]
        private UICheckBox toggleStar;
        [SerializeField]
        private UICheckBox togglePower;
        /// <summary>
        /// Shown only in dance-company-war rooms. Its checked state follows RefreshDCWConsumeAll
        /// rather than the user's click, because OnChangeToggleDCW puts the box back before asking
        /// the server.
        /// </summary>
        [SerializeField]
        private UICheckBox toggleDCW;
        [SerializeField]
        private TweenPosition powerSetTweenPos;
        [SerializeField]
        private UILabel m_costPowerLabel;
        [SerializeField]
        private GameObject m_costNode;
        [SerializeField]
        private GameObject dropNode;
        [SerializeField]
        private UIGrid rbBtnsGrid;

        [SerializeField]
        private GameObject btnIdolEventDetail;

        /// <summary>
        /// Switches the view between the dancer grid (off) and the audience grid (on).
        /// OnToggleChange also derives roleTargetType from its value.
        /// </summary>
        [SerializeField]
        private UIToggle changeGuestsToggle;
        [SerializeField]
        private GameObject btnJoin;
        [SerializeField]
        private UILabel lblJoin;

        [SerializeField]
        private GameObject DCWInfo;
        [SerializeField]
        private UILabel lblDCWNum;
        [SerializeField]
        private UILabel lblDCWScoreBouns;
        [SerializeField]
        private GameObject btnGoAddNum;
        [SerializeField]
        private GameObject btnGoBag;
        [SerializeField]
        private GameObject btnDCW;
        [SerializeField]
        private UILabel Label_Content;
        /// <summary>
        /// Set when an idol notice or playoff room is left because the idol was dismissed or
        /// removed. OnHideWnd then clears the pending world UI, which overrides the room-list
        /// default.
        /// </summary>
        private bool IsIdolDissMissOrRemoved;
        /// <summary>
        /// Role the join button would switch to; it matches the grid on screen. OnToggleChange sets
        /// it and OnClickChangeRoleType reads it.
        /// </summary>
        private RoleRoomType roleTargetType;

        /// <summary>
        /// Each subscription here has a matching RemoveListener in RemoveMessage. Removal works
        /// with freshly created delegates because C# delegates compare equal when they wrap the
        /// same method on the same instance. A listener added here without a removal there stays
        /// subscribed.
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<GameMsg_S2C_QuitRoomSuc>.AddListener(ClientRoom.str_NotifyQuitRoomSucHandle, new Callback<GameMsg_S2C_QuitRoomSuc>(QuitRoomSuc));
            Messenger<EQuitRoomRes>.AddListener(ClientRoom.str_CallbackQuitRoomFail, new Callback<EQuitRoomRes>(QuitRoomFailed));
            Messenger<RoomPlayerData>.AddListener(ClientRoom.str_NotifyEnterPlayer, new Callback<RoomPlayerData>(OnEnterPlayerHandle));
            Messenger<EKickPlayerRes>.AddListener(ClientRoom.str_CallbackKickPlayerFail, new Callback<EKickPlayerRes>(KickPlayerFailHandle));
            Messenger<uint>.AddListener(ClientRoom.str_NotifyQuitPlayerSuc, new Callback<uint>(QuitPlayer));
            Messenger.AddListener(ClientRoom.m_PromoteHost, new Callback(PromoteHost));
            Messenger<bool, EChangeRoomRoleTypeRes>.AddListener(ClientRoom.str_CallbackChangeRoleTypeRes, new Callback<bool, EChangeRoomRoleTypeRes>(OnChangeRoleTypeRes));
            Messenger<ERequestToStartRes>.AddListener(ClientRoom.str_CallbackRequestToStartRes, new Callback<ERequestToStartRes>(RoomStartHandle));
            Messenger.AddListener(ClientRoom.str_StarSignBossDanceBegin, new Callback(OnStarSignDanceStart));
            Messenger.AddListener("RefreshWaiteRoomBaseInfo", RefreshBaseInfo);
            Messenger.AddListener("NotifyRoomNameAndPWd", RefreshRoomNameAndPwd);
            Messenger<Item_t_animation_card, uint>.AddListener("Action_ReveciveDoAcion", ReveciveDoAcion);
            Messenger.AddListener(ClientRoom.QuitRoomFun, QuitWaitRoom);
            Messenger<byte>.AddListener(ClientRoom.str_NotifyChangeStarSignBossSuc, RefreshCurrentStarBossInfo);
            Messenger<UIFlag>.AddListener("QuitRoomNeedOpenModule", QuitRoomNeedOpenModule);
            Messenger.AddListener("msg_idolBeRemovedGroup", IdolDissMissOrRemoved);
            Messenger.AddListener(ClientRoom.str_RefreshRoomPosStatus, RefreshPlayerList); // 刷新座位状态
            Messenger<uint>.AddListener("RefreshOtherPlayerTopUI", OnRefreshPlayerInfo); // 刷新其他玩家头像显示
            Messenger.AddListener(ClientRoom.str_CallbackChangeTeamColorRes, NotifyChangeTeamColor);
            // The two war values on the panel, performances left and the gorgeous bonus, are
            // redrawn from ClientDanceCompany whenever these messages fire.
            Messenger.AddListener("ChangeClothResDCW", ShowDCWGorgeous_Bonu);
            Messenger<bool>.AddListener(ClientRoom.RefreshDCWConsumeAll, RefreshDCWConsumeAll);
            Messenger.AddListener(ClientDanceCompany.RefreshDCWInfo, ShowDCWNum);
        }

        /// <summary>
        /// Mirror of RegisterMessage. Keep both lists in step: same message name, same generic
        /// signature, same handler.
        /// </summary>
        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<GameMsg_S2C_QuitRoomSuc>.RemoveListener(ClientRoom.str_NotifyQuitRoomSucHandle, new Callback<GameMsg_S2C_QuitRoomSuc>(QuitRoomSuc));
            Messenger<EQuitRoomRes>.RemoveListener(ClientRoom.str_CallbackQuitRoomFail, new Callback<EQuitRoomRes>(QuitRoomFailed));
            Messenger<RoomPlayerData>.RemoveListener(ClientRoom.str_NotifyEnterPlayer, new Callback<RoomPlayerData>(OnEnterPlayerHandle));
            Messenger<EKickPlayerRes>.RemoveListener(ClientRoom.str_CallbackKickPlayerFail, new Callback<EKickPlayerRes>(KickPlayerFailHandle));
            Messenger<uint>.RemoveListener(ClientRoom.str_NotifyQuitPlayerSuc, new Callback<uint>(QuitPlayer));
            Messenger.RemoveListener(ClientRoom.m_PromoteHost, new Callback(PromoteHost));
            Messenger<bool, EChangeRoomRoleTypeRes>.RemoveListener(ClientRoom.str_CallbackChangeRoleTypeRes, new Callback<bool, EChangeRoomRoleTypeRes>(OnChangeRoleTypeRes));
            Messenger<ERequestToStartRes>.RemoveListener(ClientRoom.str_CallbackRequestToStartRes, new Callback<ERequestToStartRes>(RoomStartHandle));
            Messenger.RemoveListener(ClientRoom.str_StarSignBossDanceBegin, new Callback(OnStarSignDanceStart));
            Messenger.RemoveListener("RefreshWaiteRoomBaseInfo", RefreshBaseInfo);
            Messenger.RemoveListener("NotifyRoomNameAndPWd", RefreshRoomNameAndPwd);
            Messenger<Item_t_animation_card, uint>.RemoveListener("Action_ReveciveDoAcion", ReveciveDoAcion);
            Messenger.RemoveListener(ClientRoom.QuitRoomFun, QuitWaitRoom);
            Messenger<byte>.RemoveListener(ClientRoom.str_NotifyChangeStarSignBossSuc, RefreshCurrentStarBossInfo);
            Messenger<UIFlag>.RemoveListener("QuitRoomNeedOpenModule", QuitRoomNeedOpenModule);
            Messenger.RemoveListener("msg_idolBeRemovedGroup", IdolDissMissOrRemoved);
            Messenger.RemoveListener(ClientRoom.str_RefreshRoomPosStatus, RefreshPlayerList); // 刷新座位状态
            Messenger<uint>.RemoveListener("RefreshOtherPlayerTopUI", OnRefreshPlayerInfo); // 刷新其他玩家头像显示
            Messenger.RemoveListener(ClientRoom.str_CallbackChangeTeamColorRes, NotifyChangeTeamColor);

            Messenger.RemoveListener("ChangeClothResDCW", ShowDCWGorgeous_Bonu);
            Messenger<bool>.RemoveListener(ClientRoom.RefreshDCWConsumeAll, RefreshDCWConsumeAll);
            Messenger.RemoveListener(ClientDanceCompany.RefreshDCWInfo, ShowDCWNum);
        }

        /// <summary>
        /// Passes a root visibility change on to the companion windows opened in OnShowWnd (chat
        /// control, up buttons), to the joystick, to the common room window and to the billboard
        /// root, so they hide and reappear with this window. A lookup returns null when that window
        /// is not open, and it is skipped. Nothing is passed on until ReadyShow is true.
        /// </summary>
        public override void SetActiveByRoot(bool state)
        {
            base.SetActiveByRoot(state);
            if (ReadyShow)
            {
                //ui_world_chat_ctrl
                UIWndBase wnd = UIManager.GetUIWnd(UIFlag.ui_world_chat_ctrl);
                if (wnd != null)
                {
                    wnd.SetActiveByRoot(state);
                }
                wnd = UIManager.GetUIWnd(UIFlag.ui_world_up_button);
                if (wnd != null)
                {
                    wnd.SetActiveByRoot(state);
                }
                wnd = UIManager.GetUIWnd(UIFlag.ui_joy_stick);
                if (wnd != null)
                {
                    wnd.SetActiveByRoot(state);
                }
                wnd = UIManager.GetUIWnd(UIFlag.ui_room_common);
                if (wnd != null)
                {
                    wnd.SetActiveByRoot(state);
                }
                AppInterface.GUIModule.BillboardUI.SetParentRootActive(state);
            }
        }
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // The up-button bar is created in its non-world form, and the chat control opens with
            // voice, optimization and the hide button on. Both are among the windows
            // SetActiveByRoot toggles along with this one.
            UI_WorldUpButtonWnd.CreateUI(new WorldUpButtomCreateParam { isWorld = false }, UIFlag.ui_world);
            ChatCtrlExtend extendData = new ChatCtrlExtend();
            extendData.isOpenVoice = true;
            extendData.isOpenOptimize = true;
            extendData.isOpenHideBtn = true;
            UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_world_chat_ctrl, UIFlag.ui_world, false, extendData);

            // Assigned with = on every show, so it replaces any earlier handler instead of adding
            // another. The event ID is read when the button is clicked, not when the window opens.
            UIEventListener.Get(btnIdolEventDetail).onClick = (go) =>
            {
                OnShowIdolEventDetail(CSingleton<ClientIdol>.Singleton.CurIdolRoadEventID);
            };
            // Seats first, then the header; both read CurrRoomInfo directly, not message data.
            RefreshPlayerList();
            RefreshBaseInfo();

            // Also subscribes the drop toggles and sends the current drop setting to the server.
            InitPowerSettingInfo();
            // The reward chest group shows only while star-boss rewards are waiting. If the list
            // is null, the chest and the ratio badge keep whatever state they already had.
            if (null != CSingleton<ClientRoom>.Singleton.ListStarBossReward)
            {
                boxObj.transform.parent.gameObject.SetActive(CSingleton<ClientRoom>.Singleton.ListStarBossReward.Count > 0);
                // A ratio above 1 shows the badge. Values 2 to 5 each set their localized text,
                // and a larger value shows the badge with its previous text. Example: ratio 3
                // shows the badge with the three-times key; ratio 1 hides it.
                if (CSingleton<ClientRoom>.Singleton.CurBossRewardRatio > 1)
                {
                    RatioObj.SetActive(true);
                    if (CSingleton<ClientRoom>.Singleton.CurBossRewardRatio == 2)
                    {
                        lblRatio.text = Localization.Get("二倍");
                    }
                    else if (CSingleton<ClientRoom>.Singleton.CurBossRewardRatio == 3)
                    {
                        lblRatio.text = Localization.Get("三倍");
                    }
                    else if (CSingleton<ClientRoom>.Singleton.CurBossRewardRatio == 4)
                    {
                        lblRatio.text = Localization.Get("四倍");
                    }
                    else if (CSingleton<ClientRoom>.Singleton.CurBossRewardRatio == 5)
                    {
                        lblRatio.text = Localization.Get("五倍");
                    }
                }
                else
                {
                    RatioObj.SetActive(false);
                }
            }

            // In a war room the count and bonus are drawn at once from cached values, and
            // ShowDCWNum redraws again whenever RefreshDCWInfo fires. Sending consume-all false
            // makes each show start with the multi-performance option off on the server; the check
            // box follows when RefreshDCWConsumeAll fires.
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.DanceCompanyWar)
            {
                CSingleton<ClientDanceCompany>.Singleton.GetDCWInfo();
                DCWInfo.SetActive(true);
                ShowDCWNum();
                ShowDCWGorgeous_Bonu();
                CSingleton<ClientRoom>.Singleton.SendMsgChangeDCWConsumeAll(false);
            }
            else
            {
                DCWInfo.SetActive(false);
            }
        }

        /// <summary>
        /// Releases the boss icon and chest effect assets, decides which window the world screen
        /// opens next, and detaches the war toggle handler.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();

            // The texture is cleared together with the asset item so the widget no longer points
            // at the released image; the next RefreshCurrentStarBossInfo loads a new one.
            if (null != imageAssetItem)
            {
                imageAssetItem.Destroy();
                imageAssetItem = null;
                texBossIcon.mainTexture = null;
            }
            if (null != efAssetItem)
            {
                efAssetItem.Destroy();
                efAssetItem = null;
            }

            // Leaving for the world with nothing pending queues the room list. A window already
            // set through QuitRoomNeedOpenModule wins, because only UIFlag.none is overwritten.
            if (roomQuitTo == RoomQuitTo.World && UI_WorldWnd.NEEDOPENUI == UIFlag.none)
            {
                UI_WorldWnd.SetNeedOpenUI(UIFlag.ui_select_room);
            }
            // Pairs with the subscription in InitPowerSettingInfo, which runs on every show, so
            // the war handler is attached once per show.
            toggleDCW.onChange -= OnChangeToggleDCW;
            // Runs after the room-list default, so an idol dismissal always ends with nothing
            // queued.
            if (IsIdolDissMissOrRemoved)
            {
                UI_WorldWnd.SetNeedOpenUI(UIFlag.none);
            }
            // Applies the stored BGM volume again as the window closes.
            AudioManager.SetAudioVolume(eAudioChannel.BGM, AudioManager.GetAudioVolume(eAudioChannel.BGM));
        }

        /// <summary>
        /// Lets other code pick the window that opens after leaving. OnHideWnd adds the room list
        /// only if the choice is still none.
        /// </summary>
        void QuitRoomNeedOpenModule(UIFlag flag)
        {
            UI_WorldWnd.SetNeedOpenUI(flag);
        }
        /// <summary>
        /// Click handlers are wired once per window instance. Room-dependent decisions are made at
        /// click time from CurrRoomInfo, so a room change needs no rewiring.
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(m_CloseBtn).onClick = OnClickGoBack;
            UIEventListener.Get(m_SetRoomBtn).onClick = OnClickSetRoomBtn;
            UIEventListener.Get(startGameSpr.cachedGameObject).onClick = OnClickStartBtn;
            UIEventListener.Get(functionSelectObj).onClick = OnClickFunctionBtn;
            UIEventListener.Get(objInviteFrinedBtn).onClick = ClickInviteFriendBtn;
            UIEventListener.Get(boxObj).onClick = OnClickBoxBtn;

            UIEventListener.Get(powerSetBtn).onClick = OnClickArrowBtn;


            EventDelegate.Add(changeGuestsToggle.onChange, OnToggleChange);
            UIEventListener.Get(btnJoin).onClick = OnClickChangeRoleType;
            UIEventListener.Get(m_BtnJoinDancer).onClick = OnClickBtnJoinDancer;

            UIEventListener.Get(btnGoAddNum).onClick = OnClickBtnGoAddDCWNum;
            UIEventListener.Get(btnGoBag).onClick = OnClickBtnGoBag;
            UIEventListener.Get(btnDCW).onClick = OnClickBtnDCW;

            // These paths must match the prefab hierarchy, because Unity's transform.Find returns
            // null for a path that does not exist. The currency anchor also passes one child path
            // to SafeArea.
            SafeArea.AddComponent(transform.Find("Panel_2/Panel_4/Anchor_TL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("Panel_2/Anchor_BR"), ESafeArea.Right);
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_3/Anchor_TR"), ESafeArea.Right, new List<string> { "CurrencyRoot/Sprite_TopCurrencyBG" });
            SafeArea.AddComponent(transform.Find("Panel_2/Sprite_SignBG"), ESafeArea.Right);
        }

        void OnClickBtnDCW(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_dance_company_war, UIFlag.ui_dance_company_war, UIFlag.ui_waite_room, true);
        }

        void OnClickBtnGoBag(GameObject go)
        {
            // The bag opens asynchronously with isRoomEnter set, and this room is its return
            // target.
            UI_BagWnd.PayLoad data = new UI_BagWnd.PayLoad();
            data.isRoomEnter = true;
            StartCoroutine(UIManager.ShowUIAsync(UIFlag.ui_bag, UIFlag.ui_bag, UIFlag.ui_waite_room, false, data));
        }

        void OnClickBtnGoAddDCWNum(GameObject go)
        {
            // Opens the war window on its task tab with the perform task type selected, returning
            // to this room.
            DCWTag tag = new DCWTag(eDanceCompanyWarTag.task, new TaskTag(DCWTaskType.perform));
            UIManager.ShowUISync(UIFlag.ui_dance_company_war, UIFlag.ui_dance_company_war, UIFlag.ui_waite_room, true, tag);
        }

        /// <summary>
        /// Both labels read PerformNumber at call time, so they are only as current as the last
        /// show or RefreshDCWInfo.
        /// </summary>
        private void ShowDCWNum()
        {
            lblDCWNum.text = string.Format(Localization.Get("剩余演出次数：{0}"), CSingleton<ClientDanceCompany>.Singleton.PerformNumber);
            Label_Content.text = string.Format(Localization.Get("快速演出"), CSingleton<ClientDanceCompany>.Singleton.PerformNumber);
        }
        /// <summary>
        /// Also subscribed to ChangeClothResDCW, so a change of clothes redraws the bonus.
        /// </summary>
        private void ShowDCWGorgeous_Bonu()
        {
            lblDCWScoreBouns.text = string.Format(Localization.Get("华丽值积分加成:{0}"), CSingleton<ClientDanceCompany>.Singleton.GetAllGorgeous_Bonus());
        }

        /// <summary>
        /// The flag that other windows pass as parent or return target to reach this one.
        /// </summary>
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_waite_room;
        }

        /// <summary>
        /// Quitting needs confirmation. OK runs QuitWaitRoom, the same path the QuitRoomFun message
        /// takes.
        /// </summary>
        void OnClickGoBack(GameObject go)
        {
            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("IsSureQuitRoom"), QuitWaitRoom, null);
        }

        /// <summary>
        /// A host whose courtyard home info is set dissolves the home dance room instead of sending
        /// a normal quit. Everyone else, including a host with no home info, sends the quit
        /// request. Leaving the screen itself happens in QuitRoomSuc.
        /// </summary>
        void QuitWaitRoom()
        {
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.meInfo != null && CSingleton<ClientRoom>.Singleton.CurrRoomInfo.meInfo.isHost)
            {
                if (CSingleton<ClientCourtyard>.Singleton.CurHomeInfo != null)
                {
                    CSingleton<ClientRoom>.Singleton.DissHomeDanceRoom();
                    return;
                }
            }
            CSingleton<ClientRoom>.Singleton.SendMsgQuitRoom();
        }

        /// <summary>
        /// While the come-across window is up and the server reports a Meet room destroyed, leaving
        /// waits two seconds on a coroutine. Every other case leaves at once.
        /// </summary>
        void QuitRoomSuc(GameMsg_S2C_QuitRoomSuc msg)
        {
            if(UIManager.IsUIShowing(UIFlag.ui_come_across))
            {
                if (msg.m_nRoomType == (byte)CreateRoomType.Meet && msg.m_nQuitType == ERoomQuitType.ERoomQuitType_RoomDestroy)
                {
                    Mono.StartCoroutine(AtorQuitRoom(msg));
                }
                else
                    QuitRoom(msg);
            }
            else
            {
                QuitRoom(msg);
            }
        
        }

        /// <summary>
        /// Waits two seconds, then performs the same QuitRoom as the immediate path.
        /// </summary>
        IEnumerator AtorQuitRoom(GameMsg_S2C_QuitRoomSuc msg)
        {
            yield return new WaitForSeconds(2);
            QuitRoom(msg);
        }

        /// <summary>
        /// Any quit type other than ERoomQuitType_Active shows a message whose localization key is
        /// the enum value name, for example ERoomQuitType_RoomDestroy.
        /// </summary>
        void QuitRoom(GameMsg_S2C_QuitRoomSuc msg)
        {
            if (msg.m_nQuitType != ERoomQuitType.ERoomQuitType_Active)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nQuitType.ToString()));
            }
            // When the world screen is set to open an idol window next, the matching ClientIdol
            // flag marks the move as coming from another scene.
            if (UI_WorldWnd.NEEDOPENUI == UIFlag.ui_idol_annunciate)
            {
                CSingleton<ClientIdol>.Singleton.isOtherSceneToIdolScene = true;
            }
            else if (UI_WorldWnd.NEEDOPENUI == UIFlag.ui_idol_road)
            {
                CSingleton<ClientIdol>.Singleton.isOtherSceneToIdolRoad = true;
            }
            // The server's quit target is cast straight to RoomQuitTo and kept for OnHideWnd.
            roomQuitTo = (RoomQuitTo)msg.m_nQuitTo;
            // The room module is left before the world UI is loaded with true.
            AppInterface.RoomModule.QuitRoom();
            CSingleton<GameLogic>.Singleton.LoadWorldUI(true);
        }
        /// <summary>
        /// Reacts only in idol notice and playoff rooms. It sends the quit and clears the pending
        /// world UI, and OnHideWnd clears it once more through the flag.
        /// </summary>
        void IdolDissMissOrRemoved()
        {
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.IdolNoticeRoom ||
                CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.IdolPlayoffRoom)
            {
                IsIdolDissMissOrRemoved = true;
                QuitWaitRoom();
                UI_WorldWnd.SetNeedOpenUI(UIFlag.none);
            }
        }
        /// <summary>
        /// Hides the wait indicator and shows the failure, keyed by the result enum name.
        /// </summary>
        void QuitRoomFailed(EQuitRoomRes res)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.ToString()));
        }

        /// <summary>
        /// Rebuilds the header: button visibility, mode and level text, song name, boss icon and
        /// the room label, whose layout depends on the room type. Mode and level strings are cached
        /// in _modeName and _starCountText for RefreshRoomNameAndPwd.
        /// </summary>
        void RefreshBaseInfo()
        {
            SetBtnsStatus();

            string modeName;
            // Any room with a star boss hides the mode name behind a placeholder.
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.bossId > 0)
            {
                modeName = "????";
            }
            else
            {
                modeName = CSingleton<ClientRoom>.Singleton.GetModeNameByMode(CSingleton<ClientRoom>.Singleton.CurrRoomInfo.chooseGameMode);
            }
            _modeName = modeName;

            // bossId is narrowed to byte for the icon lookup; 0 hides the boss panel.
            RefreshCurrentStarBossInfo((byte)CSingleton<ClientRoom>.Singleton.CurrRoomInfo.bossId);

            string levelName = "???";
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo != null)
            {
                // The host sees the song from the settings window: songIdOnSetWnd when it resolves
                // to a music config, otherwise the room's chooseSongId. A random song replaces
                // both the name and the level text.
                if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.meInfo.isHost)
                {
                    if (CSingleton<ClientRoom>.Singleton.IsRandomSong)
                    {
                        m_SongName.text = Localization.Get("RandomSong");
                        levelName = Localization.Get("Music_Level_None");
                    }
                    else
                    {
                        if (Config_t_music.Singleton.GetConfigById(CSingleton<ClientRoom>.Singleton.songIdOnSetWnd) != null)
                        {
                            m_SongName.text = Config_t_music.Singleton.GetConfigById(CSingleton<ClientRoom>.Singleton.songIdOnSetWnd).f_Name_old;
                        }
                        else
                        {
                            m_SongName.text = Config_t_music.Singleton.GetConfigById(CSingleton<ClientRoom>.Singleton.CurrRoomInfo.chooseSongId).f_Name_old;

                        }
                        levelName = Config_t_music.Singleton.GetLevelString(CSingleton<ClientRoom>.Singleton.CurrRoomInfo.chooseGameLevel);
                        m_SongName.transform.gameObject.GetComponent<TweenPosition>().PlayForward();
                    }
                }
                else
                {
                    // Guests go by the room's song, and chooseSongId 0 stands for a random song.
                    if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.chooseSongId == 0)
                    {
                        m_SongName.text = Localization.Get("RandomSong");
                        levelName = Localization.Get("Music_Level_None");
                    }
                    else
                    {
                        if (Config_t_music.Singleton.GetConfigById(CSingleton<ClientRoom>.Singleton.songIdOnSetWnd) != null)
                        {
                            m_SongName.text = Config_t_music.Singleton.GetConfigById(CSingleton<ClientRoom>.Singleton.CurrRoomInfo.chooseSongId).f_Name_old;
                        }
                        else
                        {
                            m_SongName.text = Config_t_music.Singleton.GetConfigById(CSingleton<ClientRoom>.Singleton.CurrRoomInfo.chooseSongId).f_Name_old;
                        }
                        levelName = Config_t_music.Singleton.GetLevelString(CSingleton<ClientRoom>.Singleton.CurrRoomInfo.chooseGameLevel);
                        m_SongName.transform.gameObject.GetComponent<TweenPosition>().PlayForward();
                    }

                }

                // The stored room name goes through localization, so a name that is a localization
                // key shows translated text.
                string roomName = Localization.Get(CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomName);

                // Hidden by default; only the idol-road branch below turns it back on.
                btnIdolEventDetail.gameObject.SetActive(false);
                // Meet rooms only get a fixed name here; their label is built in the last branch
                // below.
                if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.Meet)
                {
                    roomName = Localization.Get("偶遇专属房间");
                }
                else if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.IdolNoticeRoom)
                {
                    // Idol notice rooms hide the dancer/audience switch and show a label without
                    // the room number.
                    changeGuestsToggle.transform.parent.gameObject.SetActive(false);
                    levelName = Config_t_music.Singleton.GetLevelString(CSingleton<ClientRoom>.Singleton.CurrRoomInfo.chooseGameLevel);
                    m_SongName.text = Config_t_music.Singleton.GetConfigById(CSingleton<ClientRoom>.Singleton.CurrRoomInfo.chooseSongId).f_Name_old;
                    m_SongName.transform.gameObject.GetComponent<TweenPosition>().PlayForward();
                    m_labelRoomInfo.cachedGameObject.SetActive(true);
                    // NGUI colour tags: [rrggbb] starts a colour and [-] ends it, so the room name
                    // and the mode each get their own colour.
                    m_labelRoomInfo.text = string.Format("[7be3f7]{0}[-] [08f710]{1}[-]  {2}", roomName, modeName, levelName);
                    m_labelRoomInfoWithTime.cachedGameObject.SetActive(false);
                }
                else if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.IdolPlayoffRoom)
                {
                    changeGuestsToggle.transform.parent.gameObject.SetActive(false);
                    m_labelRoomInfoWithTime.cachedGameObject.SetActive(true);
                    // Each playoff round has its own localized title, and remainTime drives the
                    // countdown. A competeType outside the four cases leaves the countdown label
                    // as it was.
                    switch (CSingleton<ClientIdol>.Singleton.competeType)
                    {
                        case IdolCompeteType.Playoff_8:
                            m_labelRoomInfoWithTime.Show(Localization.Get("IdolCompeteRoomName_8") + string.Format("    [08f710]{0}[-]  {1}", modeName, levelName), CSingleton<ClientIdol>.Singleton.remainTime, true);
                            break;
                        case IdolCompeteType.Playoff_4:
                            m_labelRoomInfoWithTime.Show(Localization.Get("IdolCompeteRoomName_4") + string.Format("    [08f710]{0}[-]  {1}", modeName, levelName), CSingleton<ClientIdol>.Singleton.remainTime, true);
                            break;
                        case IdolCompeteType.Playoff_2:
                            m_labelRoomInfoWithTime.Show(Localization.Get("IdolCompeteRoomName_2") + string.Format("    [08f710]{0}[-]  {1}", modeName, levelName), CSingleton<ClientIdol>.Singleton.remainTime, true);
                            break;
                        case IdolCompeteType.Playoff_1:
                            m_labelRoomInfoWithTime.Show(Localization.Get("IdolCompeteRoomName_1") + string.Format("    [08f710]{0}[-]  {1}", modeName, levelName), CSingleton<ClientIdol>.Singleton.remainTime, true);
                            break;
                    }

                    m_labelRoomInfo.cachedGameObject.SetActive(false);
                    // When the countdown ends the player quits the room automatically. The handler
                    // is reassigned on each refresh, so only the latest one is kept.
                    m_labelRoomInfoWithTime.onFinished = () =>
                    {
                        QuitWaitRoom();
                    };
                }

                // This check stands apart from the chain above. Idol notice and playoff rooms keep
                // the display set above. Every other room type that is not an idol-road room goes
                // into the last branch, which shows the toggle and plain label.
                if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.IdolRoadWaitRoom)
                {
                    // Idol-road rooms take their name and song from the current event config. A
                    // music ID of 0 keeps whatever song name was set above.
                    var config = Config_t_idolroad_event.Singleton.GetItemById(CSingleton<ClientIdol>.Singleton.CurIdolRoadEventID);
                    changeGuestsToggle.transform.parent.gameObject.SetActive(false);
                    levelName = Config_t_music.Singleton.GetLevelString(CSingleton<ClientRoom>.Singleton.CurrRoomInfo.chooseGameLevel);
                    if (0 != config.f_MusicID)
                    {
                        m_SongName.text = Config_t_music.Singleton.GetConfigById(config.f_MusicID).f_Name_old;
                        m_SongName.transform.gameObject.GetComponent<TweenPosition>().PlayForward();
                    }
                    roomName = config.f_Event_Name;
                    btnIdolEventDetail.SetActive(true);
                    m_labelRoomInfo.cachedGameObject.SetActive(true);
                    m_labelRoomInfo.text = string.Format("[7be3f7]{0}[-] [08f710]{1}[-]  {2}", roomName, modeName, levelName);
                    m_labelRoomInfoWithTime.cachedGameObject.SetActive(false);
                }
                else if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType != CreateRoomType.IdolNoticeRoom &&
                    CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType != CreateRoomType.IdolPlayoffRoom)
                {
                    changeGuestsToggle.transform.parent.gameObject.SetActive(true);
                    m_labelRoomInfo.cachedGameObject.SetActive(true);
                    if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.chooseGameMode == eDanceGameMode.BurstAu)
                    {
                        // The room number is padded to three digits with D3, so 7 becomes 007.
                        // Burst mode also appends the reverse-key count.
                        m_labelRoomInfo.text = string.Format("[7be3f7]{0} {1}[-] [08f710]{2}[-]  {3} {4}", CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomNum.ToString("D3"), roomName, modeName, levelName, string.Format(Localization.Get("{0}个反键"), CSingleton<ClientRoom>.Singleton.CurrRoomInfo.reverseKeyCount));
                    }
                    else
                    {
                        m_labelRoomInfo.text = string.Format("[7be3f7]{0} {1}[-] [08f710]{2}[-]  {3}", CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomNum.ToString("D3"), roomName, modeName, levelName);
                    }
                    m_labelRoomInfoWithTime.cachedGameObject.SetActive(false);
                }
                // Cached for RefreshRoomNameAndPwd, which redraws the label without working out
                // mode and level again.
                _starCountText = levelName;
                // The lock icon follows roomHasPwd.
                m_LockSprite.cachedGameObject.SetActive(CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomHasPwd);
            }
        }

        /// <summary>
        /// Handles the room name and password notice. It redraws only the standard label layout
        /// from the cached mode and level strings, then updates the lock icon.
        /// </summary>
        void RefreshRoomNameAndPwd()
        {
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.chooseGameMode == eDanceGameMode.BurstAu)
            {
                m_labelRoomInfo.text = string.Format("[7be3f7]{0} {1}[-] [08f710]{2}[-]  {3} {4}", CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomNum.ToString("D3"), Localization.Get(CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomName), _modeName, _starCountText, string.Format(Localization.Get("{0}个反键"), CSingleton<ClientRoom>.Singleton.CurrRoomInfo.reverseKeyCount));
            }
            else
            {
                m_labelRoomInfo.text = string.Format("[7be3f7]{0} {1}[-] [08f710]{2}[-]  {3}", CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomNum.ToString("D3"), Localization.Get(CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomName), _modeName, _starCountText);
            }
            m_LockSprite.cachedGameObject.SetActive(CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomHasPwd);
        }

        /// <summary>
        /// The boss icon asset now loaded. At most one is held: the old one is destroyed before
        /// each new load, and OnHideWnd destroys the last.
        /// </summary>
        MainImageAssetItem imageAssetItem = null;
        /// <summary>
        /// Called with the room's bossId from RefreshBaseInfo, and with the new ID when the
        /// star-sign boss changes.
        /// </summary>
        void RefreshCurrentStarBossInfo(byte bossID)
        {
            bossObj.SetActive(bossID > 0);
            if (bossID > 0)
            {
                if (null != imageAssetItem)
                {
                    texBossIcon.mainTexture = null;
                    imageAssetItem.Destroy();
                    imageAssetItem = null;
                }

                // The image name is built from the ID: boss 3 loads StarSign_S_3 from
                // StarSignImage/. The texture is set only when the load callback runs.
                imageAssetItem = new MainImageAssetItem("StarSignImage/", string.Format("StarSign_S_{0}", bossID.ToString()));
                if (null != imageAssetItem)
                {
                    imageAssetItem.Load(() =>
                    {
                        texBossIcon.mainTexture = imageAssetItem.TexObject;
                    });
                }
            }
        }

        /// <summary>
        /// 点击邀请好友
        /// </summary>
        void ClickInviteFriendBtn(GameObject obj)
        {
            // Only the host may invite; others get a tip.
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.meInfo.isHost)
            {
                UI_InviteFriendWnd.CreateUI(EInviteEntry.Normal);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("UnHostCantOperate"));
            }
        }

        /// <summary>
        /// Redraws the seats, then passes the departed role ID to an open quick-action window.
        /// </summary>
        void QuitPlayer(uint delID)
        {
            RefreshPlayerList();

            //退出舞步界面
            UI_QucikActionWnd uiQucik = UIManager.GetUIWnd(UIFlag.ui_quick_action) as UI_QucikActionWnd;
            if (null != uiQucik)
            {
                uiQucik.QuitPlayerIsHideQuickWndByPos(delID);
            }
        }
        /// <summary>
        /// Set by a player-entered notice and cleared by the next PromoteHost; while it is set, the
        /// promotion tip is skipped. Example: an enter notice followed by a promotion shows no tip,
        /// while a promotion on its own shows it.
        /// </summary>
        bool isEnterNewPlayer = false;
        void PromoteHost()
        {
            UIMessageMgr.ShowMsgWait(false, "");
            RefreshPlayerList();
            if (!isEnterNewPlayer && CSingleton<ClientRoom>.Singleton.CurrRoomInfo.meInfo.isHost)
            {
                UIMessageMgr.ShowMessageTipsById("恭喜,您被提升为房主哦!");
            }
            isEnterNewPlayer = false;
        }

        /// <summary>
        /// Order matters: OnToggleChange first, so grid visibility and the join button match the
        /// current role, then the seat cells, then the start button label.
        /// </summary>
        void RefreshPlayerList()
        { // 先刷新UI
            OnToggleChange();
            RefreshPlayerUIList();//刷新座位玩家
            RefreshBtnText();
        }

        void OnEnterPlayerHandle(RoomPlayerData playerData)
        {
            isEnterNewPlayer = true;
            RefreshPlayerList();
        }

        /// <summary>
        /// Couple rooms pass true to every cell and other team types pass false. Both grids are
        /// repositioned afterwards so the visible one lays out its cells again.
        /// </summary>
        private void RefreshPlayerUIList()
        {
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.teamType == ERoomTeamType.ERoomTeamType_Couple)
            {
                for (int i = 0, length = playerListItemArray.Length; i < length; i++)
                {
                    RoomPlayerData playerInfo = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetPlayerByPos(i);

                    playerListItemArray[i].ShowInfo(playerInfo, true);
                }
            }
            else
            {
                for (int i = 0, length = playerListItemArray.Length; i < length; i++)
                {
                    RoomPlayerData playerInfo = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetPlayerByPos(i);

                    playerListItemArray[i].ShowInfo(playerInfo, false);
                }
            }

            m_PlayerGrid.repositionNow = true;
            m_AudienceGrid.repositionNow = true;
        }

        void OnRefreshPlayerInfo(uint roleId)
        {
            RefreshPlayerList();
        }

        /// <summary>
        /// Checks that the seat is still occupied before asking the server to kick; the position is
        /// narrowed to short for the message.
        /// </summary>
        public void RequestKickPlayer(int roleRoomPos)
        {
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetPlayerByPos(roleRoomPos) != null)
            {
                CSingleton<ClientRoom>.Singleton.SendMsgKickPlayer((short)roleRoomPos);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("PlayerHadQuitRoom"));
            }
        }

        void KickPlayerFailHandle(EKickPlayerRes res)
        {
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.ToString()));
        }

        /// <summary>
        /// The host is found by comparing the room's host role ID with the local role ID. Star-sign
        /// rooms open the boss picker instead of the room settings.
        /// </summary>
        void OnClickSetRoomBtn(GameObject go)
        {
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetHostPlayer().roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.StarSignRoom)
                {
                    UIManager.ShowUISync(UIFlag.ui_waite_room, UIFlag.ui_change_star_sign_boss);
                }
                else
                {
                    UIManager.ShowUISync(UIFlag.ui_waite_room, UIFlag.ui_set_room);
                }
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("Custom.41"));
            }
        }

        /// <summary>
        /// Audience members get the join-dancer button instead of start. Among dancers the host
        /// always sees start; others see cancel while Ready and ready while Wait, and any other
        /// state leaves the label as it was.
        /// </summary>
        void RefreshBtnText()
        {
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.meInfo.roleRoomType == RoleRoomType.Audience)
            {
                startGameSpr.cachedGameObject.SetActive(false);
                m_BtnJoinDancer.SetActive(true);
            }
            else
            {
                startGameSpr.cachedGameObject.SetActive(true);
                m_BtnJoinDancer.SetActive(false);
                if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.meInfo.isHost)
                {
                    startLbl.text = Localization.Get("RoomStartGame");
                    startGameSpr.spriteName = "new/start";
                }
                else
                {
                    if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.meInfo.roleState == RoleRoomState.Ready)
                    {
                        startLbl.text = Localization.Get("WaitRoom_Cancel");
                        startGameSpr.spriteName = "new/cancel";
                    }
                    else if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.meInfo.roleState == RoleRoomState.Wait)
                    {
                        startLbl.text = Localization.Get("RoomReady");
                        startGameSpr.spriteName = "new/start";
                    }
                }
            }
        }

        /// <summary>
        /// Hosts request a start, with checks that depend on the room type; non-hosts toggle their
        /// ready state.
        /// </summary>
        void OnClickStartBtn(GameObject go)
        {
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.meInfo.isHost)
            {
                if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.IdolRoadWaitRoom)
                {
                    // An idol-road start is gated on the group's average idol level and on the
                    // dancer count set in the event config.
                    Item_t_idolroad_event config = Config_t_idolroad_event.Singleton.GetItemById(CSingleton<ClientIdol>.Singleton.CurIdolRoadEventID);
                    var groupMemberList = CSingleton<ClientIdol>.Singleton.groupInfo.GetMemberList();
                    int totalLevel = 0;
                    for (int i = 0, size = groupMemberList.Count; i < size; ++i)
                    {
                        totalLevel += groupMemberList[i].idolLevel;
                    }
                    if (config != null)
                    {
                        // The average uses integer division, which truncates: levels 5, 6 and 6
                        // total 17, and 17 / 3 = 5, so a required average of 6 blocks the start.
                        // With no event config found, nothing is sent and no tip shows.
                        if ((totalLevel / groupMemberList.Count) < config.f_IdolLevel_Ave)
                        {
                            UIMessageMgr.ShowMessageTips(Localization.Get("平均偶像等级不足"));
                            return;
                        }
                        if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetDancerCount() < config.f_PeopleNum)
                        {
                            UIMessageMgr.ShowMessageTips(Localization.Get("人数不足"));
                            return;
                        }
                        CSingleton<ClientIdol>.Singleton.SendMsgIdolStartDance();
                    }
                }
                else
                {
                    if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.DanceCompanyWar)
                    {
                        // A war start needs at least one performance left. Otherwise one of two
                        // tips shows, chosen by CanSupplementPerformNumber.
                        if (CSingleton<ClientDanceCompany>.Singleton.PerformNumber > 0)
                        {
                            // RoomStartHandle hides this wait indicator when the start result
                            // arrives.
                            UIMessageMgr.ShowMsgWait(true, "");
                            CSingleton<ClientRoom>.Singleton.SendMsgStartGame();
                        }
                        else
                        {
                            if (CSingleton<ClientDanceCompany>.Singleton.CanSupplementPerformNumber())
                            {
                                UIMessageMgr.ShowMessageTips(Localization.Get("本日演出次数已用尽，可完成舞团战演出任务补充次数哦"));
                            }
                            else
                            {
                                UIMessageMgr.ShowMessageTips(Localization.Get("本日演出次数已用尽，明天再来吧"));
                            }
                        }
                    }
                    else
                    {
                        UIMessageMgr.ShowMsgWait(true, "");
                        CSingleton<ClientRoom>.Singleton.SendMsgStartGame();
                    }
                }

            }
            else // 玩家
            {
                ReadyOrCancel();
            }
        }

        /// <summary>
        /// 准备|取消
        /// </summary>
        private void ReadyOrCancel()
        {
            // Requests the opposite of the current state, Ready or Wait; the label changes only
            // once the room state refreshes.
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.meInfo.roleState == RoleRoomState.Ready)
            {
                CSingleton<ClientRoom>.Singleton.SendMsgChangeRoleState(RoleRoomState.Wait);
            }
            else
            {
                CSingleton<ClientRoom>.Singleton.SendMsgChangeRoleState(RoleRoomState.Ready);
            }
        }

        /// 点击开始
        void RoomStartHandle(ERequestToStartRes res)
        {
            // On success, star-sign rooms do not enter the dance here; they wait for the boss
            // dance begin message, which opens the star-sign begin window. Other rooms close any
            // message box and enter at once. Failures show a message keyed by the enum name.
            UIMessageMgr.ShowMsgWait(false, "");
            if (res == ERequestToStartRes.ERequestToStartRes_Success)
            {
                if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType != CreateRoomType.StarSignRoom)
                {
                    UIMessageMgr.HideMessageBoxImmediate();
                    EnterDanceRoom();
                }
                return;
            }
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.ToString()));
        }

        void OnStarSignDanceStart()
        {
            UIManager.ShowUISync(UIFlag.ui_waite_room, UIFlag.ui_star_sign_begin, UIFlag.ui_waite_room);
        }

        /// <summary>
        /// Being static, it uses no window fields and reads everything from CurrRoomInfo. It marks
        /// the room as entering a dance, collects the dancers into DanceParameter, takes stage and
        /// camera from the scene config, picks the game type, then leaves the room module and
        /// starts the dance module with the chosen mode.
        /// </summary>
        public static void EnterDanceRoom()
        {
            ClientRoomInfo roomInfo = CSingleton<ClientRoom>.Singleton.CurrRoomInfo;
            roomInfo.isEnterDance = true;
            roomInfo.ResetAllDancersWaiteState();

            DanceParameter danceParams = new DanceParameter();
            danceParams.MusicID = roomInfo.chooseSongId;
            danceParams.DancePlayerDataList.Clear();
            // RoleType is set only for non-dancers; dancers keep whatever DanceParameter starts
            // with.
            if (roomInfo.meInfo.roleRoomType != RoleRoomType.Dancer)
            {
                danceParams.RoleType = RoleRoomType.Audience;
            }
            List<RoomPlayerData> listDancer = null;
            // Couple rooms take dancers sorted by team. Each entry whose roleRoomType is Dancer is
            // added as its Clone.
            if (roomInfo.teamType == ERoomTeamType.ERoomTeamType_Couple)
            {
                listDancer = roomInfo.GetListDancerSortByTeam();
            }
            else
            {
                listDancer = roomInfo.GetListDancer();
            }
            if (null != listDancer)
            {
                for (int i = 0; i < listDancer.Count; i++)
                {
                    if (listDancer[i] != null && listDancer[i] != null && listDancer[i].roleRoomType == RoleRoomType.Dancer)
                    {
                        RoomPlayerData dancerData = listDancer[i].Clone() as RoomPlayerData;
                        danceParams.DancePlayerDataList.Add(dancerData);
                    }
                }
            }
            Item_t_scene sceneConfig = Config_t_scene.Singleton.GetConfig((uint)roomInfo.chooseSceneId);
            danceParams.StageName = sceneConfig.f_Resources;
            danceParams.CameraEffects = sceneConfig.f_CameraEffects;
            danceParams.difficulty =(byte)roomInfo.chooseGameLevel;
            danceParams.reverseKey = roomInfo.reverseKeyCount;
            danceParams.BossId = roomInfo.bossId;
            // The game type starts from bossId (0 gives Normal, anything else StarSign), and the
            // idol room types then override it.
            danceParams.gameType = roomInfo.bossId == 0 ? eDanceGameType.Normal : eDanceGameType.StarSign;
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.IdolNoticeRoom)
            {
                danceParams.gameType = eDanceGameType.IdolNotice;
            }
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.IdolRoadWaitRoom)
            {
                danceParams.gameType = eDanceGameType.IdolRoadDance;
            }
            // Playoff rooms map each base mode to its idol form on roomInfo itself, so
            // chooseGameMode stays changed after this call; other modes pass through. Example:
            // Track becomes IdolTrack.
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.IdolPlayoffRoom)
            {
                danceParams.gameType = eDanceGameType.IdolPlayoff;
                if (roomInfo.chooseGameMode == eDanceGameMode.Bubble)
                {
                    roomInfo.chooseGameMode = eDanceGameMode.IdolBubble;
                }
                if (roomInfo.chooseGameMode == eDanceGameMode.Dynamic)
                {
                    roomInfo.chooseGameMode = eDanceGameMode.IdolDynamic;
                }
                if (roomInfo.chooseGameMode == eDanceGameMode.Audition)
                {
                    roomInfo.chooseGameMode = eDanceGameMode.IdolAudition;
                }
                if (roomInfo.chooseGameMode == eDanceGameMode.Track)
                {
                    roomInfo.chooseGameMode = eDanceGameMode.IdolTrack;
                }
            }
            // The chosen type is recorded on ClientRoom, and the BGM channel is stopped before the
            // room is left.
            CSingleton<ClientRoom>.Singleton.currDanceGameType = danceParams.gameType;
            AudioManager.Stop(eAudioChannel.BGM);

            // 退出房间
            AppInterface.RoomModule.QuitRoom();

            // 开始跳舞
            AppInterface.DanceModule.StartDance(roomInfo.chooseGameMode, danceParams);
        }

        void OnClickFunctionBtn(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_quick_enter);
        }

        /// <summary>
        /// With the toggle on, the audience grid shows and the target is Audience; with it off, the
        /// dancer grid shows and the target is Dancer. The join button then shows only for a
        /// non-host, in a room with more than one player, whose role differs from the target.
        /// Example: a guest dancer viewing the audience grid sees the join-audience button.
        /// </summary>
        void OnToggleChange()
        {
            if (changeGuestsToggle.value)
            {
                //旁观
                m_PlayerGrid.gameObject.SetActive(false);
                m_AudienceGrid.gameObject.SetActive(true);

                roleTargetType = RoleRoomType.Audience;
                lblJoin.text = Localization.Get("加入旁观");
            }
            else
            {
                //对局
                m_PlayerGrid.gameObject.SetActive(true);
                m_AudienceGrid.gameObject.SetActive(false);

                roleTargetType = RoleRoomType.Dancer;
                lblJoin.text = Localization.Get("加入对局");
            }

            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.AllPlayer.Count <= 1)
            {
                btnJoin.SetActive(false);
                return;
            }

            RoomPlayerData me = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.meInfo;
            if (me.isHost)
            {
                btnJoin.SetActive(false);
                return;
            }

            if (me.roleRoomType != roleTargetType)//当前状态和目标是否一样
            {
                btnJoin.SetActive(true);
            }
            else
            {
                btnJoin.SetActive(false);
            }
        }

        /// <summary>
        /// At most four dancers: with four already seated the switch is refused here; otherwise a
        /// switch to dancer is requested.
        /// </summary>
        void OnClickBtnJoinDancer(GameObject go)
        {
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetListDancer().Count >= 4)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("当前对局位置已满，无法切换。"));
            }
            else
            {
                CSingleton<ClientRoom>.Singleton.SendMsgChangeRoomRoleType(true);
            }
        }

        /// <summary>
        /// The host cannot switch roles. The dancer and audience lists are each capped at four
        /// here, so four audience members block a switch to audience. A target outside these two
        /// roles sends nothing.
        /// </summary>
        void OnClickChangeRoleType(GameObject go)
        {
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.meInfo.isHost)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请先移交房主。"));
                return;
            }
            if (roleTargetType == RoleRoomType.Dancer)
            {
                if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetListDancer().Count >= 4)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("当前对局位置已满，无法切换。"));
                    return;
                }
            }
            else if (roleTargetType == RoleRoomType.Audience)
            {
                if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetListAudience().Count >= 4)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("当前旁观位置已满，无法切换。"));
                    return;
                }
            }
            else
            {
                return;
            }
            // true asks for the dancer role, false for audience.
            CSingleton<ClientRoom>.Singleton.SendMsgChangeRoomRoleType((roleTargetType == RoleRoomType.Dancer));
        }

        /// <summary>
        /// 返回响应
        /// </summary>
        void OnChangeRoleTypeRes(bool isSelf, EChangeRoomRoleTypeRes res)
        {
            // Only a failed change for the local player shows an error. Any success, and any
            // result for another player, refreshes the list.
            if (isSelf && res != EChangeRoomRoleTypeRes.EChangeRoomRoleTypeRes_Success)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.ToString()));
                return;
            }
            RefreshPlayerList();
        }

        void OnShowIdolEventDetail(uint eventID)
        {
            // Opens the event detail under the idol window, with this window as return target.
            UIManager.ShowUISync(UIFlag.ui_idol, UIFlag.ui_idol_event_detail, this.UIID, false, eventID);
        }

        void NotifyChangeTeamColor()
        {
            RefreshPlayerList();
        }

        /// <summary>
        /// Queues the invitation, restarts the timeout and shows the head of the queue. An invite
        /// that arrives while another is shown therefore shows the current one again and resets its
        /// countdown; it does not jump ahead.
        /// </summary>
        void ReveciveDoAcion(Item_t_animation_card config, uint inviteRoleId)
        {
            ActionAskTipStruct actionData = new ActionAskTipStruct();
            actionData.config = config;
            actionData.inviteRoleId = inviteRoleId;
            this.askQueue.Enqueue(actionData);

            currDue = timeDue;

            ShowAskPanel(this.askQueue.Peek());
        }

        /// <summary>
        /// Pending invitations, oldest first; only the head is ever shown.
        /// </summary>
        Queue<ActionAskTipStruct> askQueue = new Queue<ActionAskTipStruct>();
        /// <summary>
        /// Seconds an invitation stays open before Update declines it.
        /// </summary>
        float timeDue = 10.0f;
        float currDue;
        /// <summary>
        /// Unity calls this every frame. While invitations are queued it counts currDue down by
        /// frame time and declines the head at zero. Example: the 10 s timeout at 60 fps ends after
        /// about 600 frames.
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
        /// Serves as both the panel's Cancel action and the timeout. It declines the head
        /// invitation to the server, resets the timer, and then shows the next invitation or closes
        /// the box when none remain.
        /// </summary>
        void CancelHandle()
        {
            currDue = timeDue;
            ActionAskTipStruct askAction = this.askQueue.Dequeue();
            CSingleton<ClientRoom>.Singleton.RespAniCardInvite(askAction.config.f_id, askAction.inviteRoleId, false);
            if (askQueue.Count <= 0)
            {
                UIMessageMgr.HideMessageBoxImmediate();
            }
            else
            {
                ShowAskPanel(this.askQueue.Peek());
            }
        }

        /// <summary>
        /// Shows the OK/Cancel box for one queued invitation.
        /// </summary>
        void ShowAskPanel(ActionAskTipStruct data)
        {
            if (data == null)
            {
                return;
            }

            // If the inviter has left the room, nothing is shown, but the entry stays queued and
            // the timeout still declines it.
            RoomPlayerData inviteRoomInfo = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetPlayerById(data.inviteRoleId);

            if (inviteRoomInfo != null)
            {
                // The inviter's name is coloured by sex before it goes into the message.
                string namestring = string.Format(Localization.Get(inviteRoomInfo.sextype == Sex_Type.Boy ? "[0071e4]{0}[-]" : "[ff28c5]{0}[-]"), inviteRoomInfo.roleName);
                Item_t_item itemInfo = Config_t_item.Singleton.GetConfig(data.config.f_item);

                string msg = null;
                // Card type 1 uses the plain invitation text; any other type uses the vehicle
                // text.
                if (data.config.f_type != 1)
                {
                    msg = string.Format(Localization.Get("IsAchieveInviteActionByVehicle"), namestring, itemInfo.f_Name);
                }
                else
                {
                    msg = string.Format(Localization.Get("IsAchieveInviteAction"), namestring, itemInfo.f_Name);
                }

                // OK accepts only the shown invitation and then empties the queue, so the rest get
                // no reply. Cancel goes through CancelHandle.
                UIMessageMgr.ShowMessageBoxOKCancel(msg, () =>
                {
                    CSingleton<ClientRoom>.Singleton.RespAniCardInvite(data.config.f_id, data.inviteRoleId, true);
                    this.askQueue.Clear();
                }, this.CancelHandle);
            }
        }
        #region 舞包相关
        /// <summary>
        /// Hides the chest and loads the opening effect. The effect asset item is created once and
        /// reused on later clicks.
        /// </summary>
        void OnClickBoxBtn(GameObject go)
        {
            boxObj.SetActive(false);
            if (efAssetItem == null)
            {
                efAssetItem = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "UIFX_BaoXiang");
            }
            if (null != efAssetItem)
            {
                efAssetItem.Load(LoadBoxEfCallback);
            }
        }
        /// <summary>
        /// Places the effect at the window's origin, then ShowReward runs 0.8 s later through
        /// Invoke. Invoke finds the method by name, so the string must match ShowReward.
        /// </summary>
        void LoadBoxEfCallback()
        {
            boxEfObj = GameObject.Instantiate(efAssetItem.Prefab) as GameObject;
            boxEfObj.transform.parent = transform;
            boxEfObj.transform.localPosition = Vector3.zero;
            boxEfObj.transform.localEulerAngles = Vector3.zero;
            Invoke("ShowReward", 0.8f);
        }

        /// <summary>
        /// Hides the chest group and destroys the effect. The star-boss rewards are copied into a
        /// new list before the shared list is cleared, so the reward window gets a list that Clear
        /// does not empty.
        /// </summary>
        void ShowReward()
        {
            boxObj.transform.parent.gameObject.SetActive(false);
            UnityEngine.Object.Destroy(boxEfObj);

            // 物品道具
            List<RewardItemElem> ListRewards = new List<RewardItemElem>();
            for (int i = 0, count = CSingleton<ClientRoom>.Singleton.ListStarBossReward.Count; i < count; ++i)
            {
                ListRewards.Add(CSingleton<ClientRoom>.Singleton.ListStarBossReward[i]);
            }
            UIManager.ShowUISync(UIFlag.ui_item_reward, UIFlag.ui_waite_room, ListRewards);
            CSingleton<ClientRoom>.Singleton.ListStarBossReward.Clear();
        }
        #endregion

        #region 
        /// <summary>
        /// Toggles the drop-setting panel. Showing plays the tween in reverse with the arrow at
        /// normal scale; hiding plays it forward with the arrow mirrored by an x scale of -1.
        /// </summary>
        void OnClickArrowBtn(GameObject go)
        {
            isShowPowerSetInfo = !isShowPowerSetInfo;
            if (isShowPowerSetInfo)
            {
                powerSetBtn.transform.localScale = Vector3.one;
                if (null != powerSetTweenPos)
                {
                    powerSetTweenPos.PlayReverse();
                }
            }
            else
            {
                powerSetBtn.transform.localScale = new Vector3(-1, 1, 1);
                if (null != powerSetTweenPos)
                {
                    powerSetTweenPos.PlayForward();
                }
            }
        }
        private GameObject boxEfObj;
        private EffectAssetItem efAssetItem;
        /// <summary>
        /// Starts true, so the first click hides the panel.
        /// </summary>
        private bool isShowPowerSetInfo = true;
        private string _modeName = "";
        private string _starCountText = "";

        /// <summary>
        /// The star drop toggle appears only with a boss, the war toggle only in war rooms, and the
        /// common drop toggle in every other room. Saved ClientSetting preferences give the initial
        /// checks, the cost label is computed, and the drop setting is sent to the server.
        /// </summary>
        void InitPowerSettingInfo()
        {
            toggleStar.gameObject.SetActive(CSingleton<ClientRoom>.Singleton.CurrRoomInfo.bossId != 0);
            toggleDCW.gameObject.SetActive(CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.DanceCompanyWar);
            togglePower.gameObject.SetActive(CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType != CreateRoomType.DanceCompanyWar);
            togglePower.onChange += OnChangeTogglePower;
            toggleStar.onChange += OnChangeToggleStar;
            togglePower.Set(CSingleton<ClientSetting>.Singleton.IsDropCommonGoods(), true);
            toggleStar.Set(CSingleton<ClientSetting>.Singleton.IsDropStarGoods(), true);
            toggleDCW.onChange += OnChangeToggleDCW;
            SetCostLabel();
            powerGrid.repositionNow = true;
            CSingleton<ClientRoom>.Singleton.SendMsgChangeRoomApointSetting();
        }

        /// <summary>
        /// A click never changes the box by itself. A check is put back to off and needs a
        /// confirmed SendMsgChangeDCWConsumeAll(true); an uncheck is put back to on and the off
        /// request goes out at once. RefreshDCWConsumeAll then applies the server's state.
        /// </summary>
        public void OnChangeToggleDCW(UICheckBox checkBox)
        {
            if (toggleDCW.value)
            {
                toggleDCW.Set(false, false);
                uint totalCount = CSingleton<ClientDanceCompany>.Singleton.PerformNumber;
                // With one or zero performances left there is nothing extra to use up. This also
                // keeps totalCount - 1 below from wrapping as an unsigned value.
                if (totalCount <= 1)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("演出次数少于2次，无需勾选"));
                    return;
                }
                // The item used for each extra performance comes from the first war constant row.
                uint itemId = Config_t_dancecompany_war_constant.Singleton.Array[0].f_NTimesNeedItem;
                uint hasCount = CSingleton<ClientItem>.Singleton.GetItemAllCount(itemId);
                string name = Config_t_item.Singleton.GetConfig(itemId).f_Name;
                if (hasCount <= 0)
                {
                    UIMessageMgr.ShowMessageBoxOKCancel(string.Format(Localization.Get("{0} 数量不足，点击确认前往购买"), name), () =>
                    {
                        UI_QuickBuyWnd.CreateWnd(itemId, 1);
                    });
                }
                else
                {
                    uint confirmCount;
                    uint availableCount;
                    // Each performance beyond the first uses one item. Example: 5 performances and
                    // 10 items give 4 items for 5 performances; 5 performances and 2 items give 2
                    // items for 3. The score multiplier shown equals the performance count.
                    if (hasCount >= totalCount - 1)
                    {
                        availableCount = totalCount - 1;
                        confirmCount = totalCount;
                    }
                    else
                    {
                        availableCount = hasCount;
                        confirmCount = hasCount + 1;
                    }
                    UIMessageMgr.ShowMessageBoxOKCancel(string.Format(Localization.Get("勾选后，本次演出将消耗{0}次演出次数，将会扣除{1}个{2}，获得{3}倍积分"), confirmCount, availableCount, name, confirmCount), () =>
                    {
                        CSingleton<ClientRoom>.Singleton.SendMsgChangeDCWConsumeAll(true);
                    }, null);
                }
            }
            else
            {
                toggleDCW.Set(true, false);
                CSingleton<ClientRoom>.Singleton.SendMsgChangeDCWConsumeAll(false);
            }
            SetCostLabel();
        }

        /// <summary>
        /// Applies the consume-all state from the message to the check box.
        /// </summary>
        void RefreshDCWConsumeAll(bool isConsumeAll)
        {
            toggleDCW.Set(isConsumeAll, false);
        }

        /// <summary>
        /// Saves the preference, sends the drop setting to the server and updates the cost.
        /// </summary>
        public void OnChangeTogglePower(UICheckBox checkBox)
        {
            CSingleton<ClientSetting>.Singleton.SetIsDropCommonGoods(togglePower.value);
            CSingleton<ClientRoom>.Singleton.SendMsgChangeRoomApointSetting();
            SetCostLabel();
        }

        public void OnChangeToggleStar(UICheckBox checkBox)
        {
            CSingleton<ClientSetting>.Singleton.SetIsDropStarGoods(toggleStar.value);
            CSingleton<ClientRoom>.Singleton.SendMsgChangeRoomApointSetting();
            SetCostLabel();
        }

        /// <summary>
        /// Idol, Meet and war rooms show no cost. In other rooms each toggle that is both active
        /// and checked adds the configured f_StarSandSpirit amount, so a hidden toggle adds nothing
        /// even if it is checked.
        /// </summary>
        public void SetCostLabel()
        {
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.IdolNoticeRoom ||
                CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.IdolPlayoffRoom ||
                CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.IdolRoadWaitRoom ||
                CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.Meet ||
                CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.DanceCompanyWar)
            {
                m_costNode.gameObject.SetActive(false);
            }
            else
            {
                uint useNum = 0;
                Item_t_common config = Config_t_common.Singleton.Array[0];
                if (toggleStar.gameObject.activeSelf && toggleStar.value)
                {
                    useNum = useNum + config.f_StarSandSpirit;
                }
                if (togglePower.gameObject.activeSelf && togglePower.value)
                {
                    useNum = useNum + config.f_StarSandSpirit;
                }
                m_costPowerLabel.text = string.Format(Localization.Get("消耗{0}"), useNum);
                m_costNode.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Everything is shown and laid out first, then hidden by room type. Meet rooms lose drop
        /// settings and invites. Idol rooms lose drop settings and room settings and are laid out
        /// again so the grid closes the gaps.
        /// </summary>
        private void SetBtnsStatus()
        {
            dropNode.SetActive(true);
            m_SetRoomBtn.SetActive(true);
            objInviteFrinedBtn.SetActive(true);
            rbBtnsGrid.Reposition();
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.Meet)
            {
                dropNode.SetActive(false);
                objInviteFrinedBtn.SetActive(false);
            }
            else if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.IdolNoticeRoom ||
                CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.IdolPlayoffRoom ||
                CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.IdolRoadWaitRoom)
            {
                dropNode.SetActive(false);
                m_SetRoomBtn.SetActive(false);
                rbBtnsGrid.Reposition();
            }
        }
        /// <summary>
        /// Supplies a single red point on the function button, offset by 32,32, shown by the
        /// quick-enter rule.
        /// </summary>
        System.Collections.Generic.IEnumerable<LittleRedPoint> ILittleRedPointable.GetLittleRedPoint()
        {
            yield return new LittleRedPoint(eFuncOpenKey.None, functionSelectObj.GetComponent<UIWidget>(), new Vector3(32, 32), LittleRedPointHelper.ShowRedPoint_QuickEnterButton);
        }
        #endregion
    }
}
