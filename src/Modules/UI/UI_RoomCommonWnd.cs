/*
 * Runs the room's common action bar. Button clicks go to handlers that first check the local
 * player's state: sitting, spirit skills, vehicles, animation cards and baby view. Handlers that
 * pass these checks broadcast a move-type change or send a request through the ClientRoom,
 * ClientSpirit and ClientDreamIsLand singletons. curMotionType is the shared record of the current
 * motion, and SetRideBtnAndMotionBtnState reloads it from the room's meInfo.moveType and repaints
 * the ride and motion buttons; many state-changing paths end by calling it. The spirit-skill, baby
 * and motion slide-out panels share one click collider and one root panel, and
 * OnClickBtnCloseExtendBtn closes whichever are open. Flight is a separate
 * Activate/TakeOff/Landing state that RefreshFlightUI sets and that the flight button and the
 * up/down press handlers act on.
 */
using System;
using Common.Messenger;
using UnityEngine;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;
using Room;
using Dance;
using System.Collections.Generic;
using System.Linq;

namespace Modules.UI
{
	/// <summary>
	/// UI_房间的公共界面;
	/// </summary>
	public class UI_RoomCommonWnd : UIWndBase
	{
		#region 常量;

		[SerializeField] UISprite btnRemove;
		[SerializeField] UISprite btnRideSpr;
		[SerializeField] UISprite btn_Motion;
		[SerializeField] UISprite btnSpiritSpr;
        [SerializeField] UISprite btnBabySpr;
        [SerializeField] GameObject btn_ClothAwaken;

        /// <summary>
        /// Order matters here. InitWndOnAwake wires entries 0 to 3 to four different skill
        /// handlers, so the array needs at least four elements. UpdateSpiritSkillBtn shows entry i
        /// as skill type i + 1.
        /// </summary>
        [SerializeField] UISprite[] btnSpiritSkill;					// 精灵技能按钮;
        [SerializeField] UISprite btnBabyCarry;						// 背宝宝按钮
        [SerializeField] UISprite btnBabyView;						// 宝宝视角
        [SerializeField] UISprite btnMagicChangeCloth;				// 换装按钮
        /// <summary>
        /// Shared click catcher for all three slide-out panels. Opening any panel turns it on, and
        /// its click runs OnClickBtnCloseExtendBtn, which turns it off again.
        /// </summary>
        [SerializeField] GameObject spiritExtendCollider;
        [SerializeField] GameObject btnQuickCarry;					// 快速携带精灵按钮
        /// <summary>
        /// Alpha and position tween pairs for the spirit, baby and motion panels. Show and close
        /// rewind each pair to its from value; opening a panel plays it forward from factor 0.
        /// </summary>
        [SerializeField] TweenAlpha taExtend;
        [SerializeField] TweenPosition tpExtend;
        [SerializeField] TweenAlpha taBabyExtend;
        [SerializeField] TweenPosition tpBabyExtend;
        [SerializeField] TweenAlpha taMotionExtend;
        [SerializeField] TweenPosition tpMotionExtend;
        /// <summary>
        /// RefreshRootStatus hides this node whenever one of the four messages routed to it passes
        /// true.
        /// </summary>
        [SerializeField] GameObject rootNode;						// 场景根节点;

        [SerializeField] UISprite btnFlight;						// 飞行按钮;
        [SerializeField] GameObject btnGoUp;						// 向上按钮;
        [SerializeField] GameObject btnGoDown;						// 向下按钮;
        [SerializeField] UILabel lblFlight;							// 飞行按钮上文字;
        /// <summary>
        /// Only the last element gets a handler in this class: it opens the quick motion settings
        /// window.
        /// </summary>
        [SerializeField] UISprite[] btnStateChange;                 // 状态切换;

        /// <summary>
        /// Index 0 is the idle look and goes with the Blue label color. Index 2 is the open/active
        /// look and goes with Red. Index 1 is the disabled look and goes with Gray.
        /// </summary>
        string[] btnSprName = { "s_bluebg", "s_graybg", "s_redbg" };
        /// <summary>
        /// OnShowWnd uses index 0 when GameDefine.IsMotionOpen is set. Otherwise it uses index 1
        /// and relabels the button as the fly button.
        /// </summary>
        string[] motionBtnIconDefine = { "motion", "s_fly" };
        string[] btnStateName = { "btn_blue", "s_graybg", "btn_green" };

        /// <summary>
        /// ShowRootPanel toggles this panel. Opening any slide-out panel shows it, and
        /// OnClickBtnCloseExtendBtn hides it.
        /// </summary>
        [SerializeField] GameObject m_RootPanel;
        [SerializeField] UISprite m_BtnAdd;
        [SerializeField] UISprite m_BgBtn;
        /// <summary>
        /// RefreshBtnOpenMove sets its from value to the recomputed background width.
        /// </summary>
        [SerializeField] TweenWidth m_TweenBg;
        [SerializeField] UIGrid m_Grids;


        /// <summary>
        /// InitPlayerAllMotion fills the walk, run and fly grids with one cell per configured
        /// motion. The init and refresh paths both skip the work unless all three grids are
        /// assigned.
        /// </summary>
        [SerializeField] UISimpleGrid m_flyRoot;
        [SerializeField] UISimpleGrid m_walkRoot;
        [SerializeField] UISimpleGrid m_runRoot;
        /// <summary>
        /// Cloned once per configured motion entry. The clone must carry a UI_CellRoomMotion
        /// component, because InitUI is called on it right away.
        /// </summary>
        [SerializeField] GameObject m_btn_prefab;
        [SerializeField] UILabel m_lblBtnMotion;
        [SerializeField] UISprite m_iconBtnMotion;
        [SerializeField] UIGrid m_motionRoot;
        bool forward = true;
        #endregion;

        #region 变量;

		bool isRide;                                                // 是否骑乘;
		bool isFly;                                                 // 是否飞行;
        /// <summary>
        /// Flipped by OnClickOpenAll. In this class it only chooses the sprite of m_BtnAdd.
        /// </summary>
        bool m_PlayTween = false;
        /// <summary>
        /// CheckClothAwakenBtnandInfo rebuilds its data. OnClickClothAwaken queries it before it
        /// sends a request.
        /// </summary>
        public BagFittingClothesLogic m_FittingClothes = new BagFittingClothesLogic();

        /// <summary>
        /// 角色动作;
        /// 0-行走;
        /// 1-骑乘;
        /// 2-飞行;
        /// 3-跳;
        /// 4-降;
        /// 5-上升;
        /// 6-下降;
        /// </summary>
        int curMotionType = 0;

        #endregion;

        #region 基本方法;

        /// <summary>
        /// Binds this window to the ui_room_common flag, which other code here passes to
        /// UIManager.ShowUISync when it opens child windows.
        /// </summary>
        protected override void SetWndFlag()
		{
			m_UIID = UIFlag.ui_room_common;
			
		}

		/// <summary>
		/// Wires every button handler once, at awake time. It indexes btnSpiritSkill[0..3] and the
		/// last btnStateChange entry, so those arrays must be filled in the inspector or this
		/// throws.
		/// </summary>
		public override void InitWndOnAwake()
		{
			base.InitWndOnAwake();
			
			UIEventListener.Get(this.btnRemove.cachedGameObject).onClick = OnClickRemoveBtn;
            UIEventListener.Get(this.btnRideSpr.cachedGameObject).onClick = OnClickBtnRide;
			UIEventListener.Get(this.btnSpiritSpr.cachedGameObject).onClick = OnClickBtnSpirit;
			UIEventListener.Get(this.btn_Motion.cachedGameObject).onClick = OnClickBtnMotion;

			UIEventListener.Get(btnSpiritSkill[0].cachedGameObject).onClick = OnClickSpiritSkillHeTi;
            UIEventListener.Get(btnSpiritSkill[1].cachedGameObject).onClick = OnClickSpiritSkillLingQi;
            UIEventListener.Get(btnSpiritSkill[2].cachedGameObject).onClick = OnClickSpiritSkillHuanHua;
            UIEventListener.Get(btnSpiritSkill[3].cachedGameObject).onClick = OnClickSpiritSkillHuaShen;
            
            // Any click outside an open panel lands on this collider and closes every open panel.
            UIEventListener.Get(spiritExtendCollider).onClick = OnClickBtnCloseExtendBtn;
            UIEventListener.Get(btnQuickCarry).onClick = OnClickOpenQuickCarry;

            UIEventListener.Get(this.btnBabySpr.cachedGameObject).onClick = OnClickBtnBaby;
            UIEventListener.Get(btnBabyCarry.cachedGameObject).onClick = OnClickOpenBabyCarry;
            UIEventListener.Get(btnBabyView.cachedGameObject).onClick = OnClickBtnBabyView;

            UIEventListener.Get(this.btnMagicChangeCloth.cachedGameObject).onClick = OnClickBtnMagicCloth;

            UIEventListener.Get(this.btnFlight.cachedGameObject).onClick = OnClickBtnFight;
            // onPress fires on press and again on release, so the vertical-move broadcast can
            // switch back to None when the finger lifts.
            UIEventListener.Get(this.btnGoUp).onPress = OnPressBtnGoUp;
            UIEventListener.Get(this.btnGoDown).onPress = OnPressBtnGoDown;

            UIEventListener.Get(m_BtnAdd.gameObject).onClick = OnClickOpenAll;
            // The last state-change button opens the quick motion settings window.
            UIEventListener.Get(btnStateChange[btnStateChange.Length - 1].cachedGameObject).onClick = OnClickMotionSetting;
            UIEventListener.Get(btn_ClothAwaken).onClick = OnClickClothAwaken;
        }

		// when you want to use showing UI with param, hide this UI or show other UI, 
		// you need hold two member vars,whether the holding vars to change you need to overload it.
		public override void OnShowWnd(UIWndData wndData)
		{
			base.OnShowWnd(wndData);

			// Put the motion button back in its idle look before the stored state is applied
			// below.
			btn_Motion.spriteName = btnSprName[0];
			SetLabelEffectColor(btn_Motion.gameObject, LabelColorType.Blue);
            if (GameDefine.IsMotionOpen)
            {
                // With the motion system on, the button uses the motion icon and keeps its
                // existing label.
                btn_Motion.transform.Find("Icon").GetComponent<UISprite>().spriteName = motionBtnIconDefine[0];
            }
            else
            {
                // With the motion system off, the button works as a flight toggle, so it gets the
                // fly icon and the localized fly label.
                btn_Motion.transform.Find("Icon").GetComponent<UISprite>().spriteName = motionBtnIconDefine[1];
                btn_Motion.transform.Find("Label").GetComponent<UILabel>().text = Localization.Get("飞行");
            }
            // Hidden by default. RefreshPlayerActionState, a few lines down, shows it again when
            // the local player is playing an animation card.
            btnRemove.cachedGameObject.SetActive(false);
            if (GameDefine.IsMotionOpen)
            {
                // Re-applies the move type the room holds for the local player, so that
                // curMotionType and the run flag match the server state when the window opens.
                ClientData.RoomPlayerData _roomPlayer = CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.meInfo;
                setMotion((byte)_roomPlayer.moveType);
            }
            // This must run before the panels are reset below. It repaints the ride and motion
            // buttons from room data.
            RefreshPlayerActionState();
			// Snap all three panels to their closed pose. Setting tweenFactor to 0 and value to
			// from means the next PlayForward starts from the closed position instead of wherever
			// a previous show left it.
			spiritExtendCollider.SetActive(false);
			taExtend.enabled = false;
			taExtend.tweenFactor = 0;
			taExtend.value = taExtend.from;
			tpExtend.enabled = false;
			tpExtend.tweenFactor = 0;
			tpExtend.value = tpExtend.from;

			btnSpiritSpr.spriteName = btnSprName[0];
			SetLabelEffectColor(btnSpiritSpr.gameObject, LabelColorType.Blue);
            taBabyExtend.enabled = false;
            taBabyExtend.tweenFactor = 0;
            taBabyExtend.value = taBabyExtend.from;
            tpBabyExtend.enabled = false;
            tpBabyExtend.tweenFactor = 0;
            tpBabyExtend.value = tpBabyExtend.from;
            btnBabySpr.spriteName = btnSprName[0];
            SetLabelEffectColor(btnBabySpr.gameObject, LabelColorType.Blue);

            taMotionExtend.enabled = false;
            taMotionExtend.tweenFactor = 0;
            taMotionExtend.value = taMotionExtend.from;
            tpMotionExtend.enabled = false;
            tpMotionExtend.tweenFactor = 0;
            tpMotionExtend.value = tpMotionExtend.from;
            // Hide the shared panel container so that no panel stays open when the window is shown
            // again.
            ShowRootPanel(false);
            // The baby button is hidden when the baby feature switch is off, when the couple data
            // reports Single, or when the role is below level 15. This method never shows it
            // again; the Baby_IsCanCarryInRoom message can.
            if (!CSingleton<ClientData.ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSWitch_Baby) || CSingleton<ClientData.ClientCouple>.Singleton.Single || CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.Level < 15)
            {
                btnBabySpr.cachedGameObject.SetActive(false);
            }
            // CheckBabyViewState sets isUsingBabyView, which RefreshFlightUI reads, so the
            // baby-view check runs before the flight refresh.
            CheckBabyViewState();
            CheckClothAwakenBtnandInfo();
            RefreshFlightUI();


            // The motion cells are built only when all three target grids exist.
            // RefreshPlayerAllMotion depends on the cells this creates.
            if (m_flyRoot != null && m_walkRoot != null && m_runRoot != null)
            {
                InitPlayerAllMotion();
            }
        }

        /// <summary>
        /// Syncs the baby-view button and the tint of the other buttons with the local player's
        /// IsBabyView flag. It also sets isUsingBabyView, which many click handlers check before
        /// they do anything.
        /// </summary>
        void CheckBabyViewState()
        {
            // In the idol competition, notice, playoff and Meet room types the baby view button is
            // always hidden and the tint is left unchanged.
            switch (CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.roomType)
            {
                case ClientData.CreateRoomType.IdolCompeteRoom:
                case ClientData.CreateRoomType.IdolNoticeRoom:
                case ClientData.CreateRoomType.IdolPlayoffRoom:
                case ClientData.CreateRoomType.Meet:
                    btnBabyView.cachedGameObject.SetActive(false);
                    break;
                default:
                    // This break leaves the whole switch, so with the baby-view switch off
                    // RefreshFlightUI is not called from here.
                    if (!CSingleton<ClientPlayer>.Singleton.isSystemOpen(ClientData.EFunctionSwitch.EFunctionSWitch_BabyView))
                    {
                        btnBabyView.cachedGameObject.SetActive(false);
                        break;
                    }
                    // While baby view is on, the other action buttons are tinted black and the
                    // cloth button label turns gray. Their handlers also return early because
                    // isUsingBabyView is true.
                    if (CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.meInfo.IsBabyView)
                    {
                        btnBabyView.spriteName = "sp_playerView";
                        btnBabyView.MakePixelPerfect();
                        btnBabyView.cachedGameObject.GetComponentInChildren<UILabel>().text = Localization.Get("成人视角");
                        btnBabyCarry.color = Color.black;
                        btnRemove.color = Color.black;
                        btn_Motion.color = Color.black;
                        btnSpiritSpr.color = Color.black;
                        btnRideSpr.color = Color.black;
                        btnMagicChangeCloth.color = Color.black;
                        SetLabelEffectColor(btnMagicChangeCloth.gameObject, LabelColorType.Gray);
                        isUsingBabyView = true;
                    }
                    else
                    {
                        btnBabyView.spriteName = "sp_babyView";
                        btnBabyView.MakePixelPerfect();
                        btnBabyView.cachedGameObject.GetComponentInChildren<UILabel>().text = Localization.Get("宝宝视角");
                        btnBabyCarry.color = Color.white;
                        btnRemove.color = Color.white;
                        btn_Motion.color = Color.white;
                        btnSpiritSpr.color = Color.white;
                        btnRideSpr.color = Color.white;
                        btnMagicChangeCloth.color = Color.white;
                        SetLabelEffectColor(btnMagicChangeCloth.gameObject, LabelColorType.Blue);
                        isUsingBabyView = false;
                    }
                    // RefreshFlightUI hides the flight controls while isUsingBabyView is true, so
                    // it has to run after the flag is updated.
                    RefreshFlightUI();
                    break;
            }
        }

        /// <summary>
        /// Re-lays out the button row and re-anchors the panel tweens once the base class reports
        /// the window ready.
        /// </summary>
        public override void OnReadShow()
        {
            base.OnReadShow();
            RefreshBtnOpenMove();
        }

        public override void OnHideWnd()
		{
			base.OnHideWnd();
		}

		/// <summary>
		/// Every listener added here is removed in RemoveMessage with the same event name and
		/// handler. Keep the two lists in step, or handlers will outlive the window.
		/// </summary>
		public override void RegisterMessage()
		{
			base.RegisterMessage();

			Messenger.AddListener("RefreshPlayerActionState", RefreshPlayerActionState);
			// RefreshRootStatus is shared by four events: god bless, follow-target bone, fish UI
			// and SetRoomCommonWnd. Any of them passing true hides rootNode.
			Messenger<bool>.AddListener("IsShowGodBlessUI", RefreshRootStatus);
			Messenger<bool>.AddListener(MessengerEventDef.Baby_IsCanCarryInRoom, RefreshBabyCarryStatus);
            Messenger<uint, bool>.AddListener(ClientData.ClientRoom.str_ChangeCarriedBabyView, ChangeCarriedBabyView);
            Messenger<bool>.AddListener(ClientData.ClientRoom.str_ChangeFlightStateUI, OnChangePlayerFlightState);
            Messenger.AddListener("RefreshFlightState", RefreshFlightUI);
            Messenger.AddListener("RefreshSwimmingState", RefreshSwimmingState);
			Messenger<bool>.AddListener("UpdateCurrentClothGroupRes", OnRefreshPlayerCloth);
			Messenger<bool, List<uint>>.AddListener("SelectClothGroupRes", OnSelectClothGroup);
            Messenger<bool>.AddListener("ChangeFollowTargetBone", RefreshRootStatus);
            Messenger<bool>.AddListener("IsShowFishUI", RefreshRootStatus);
            Messenger<bool>.AddListener("SetRoomCommonWnd", RefreshRootStatus);

            Messenger<uint>.AddListener("OnClothAwakenEnd", ResetCoolDown);
            Messenger.AddListener("CheckClothAwakenBtn", CheckClothAwakenBtnandInfo);
            Messenger<int>.AddListener("OnRefreshPlayerStatus", OnRefreshPlayerStatus);
            Messenger<uint>.AddListener("OnPlayerLandingOver", OnPlayerLandingOver);

            // The event named RefreshPlayerAllMotion is routed to ClickMotionItem, not to the
            // method of that name. Its uint argument picks walk, run or fly.
            Messenger<uint>.AddListener("RefreshPlayerAllMotion", ClickMotionItem);
        }

		public override void RemoveMessage()
		{
			base.RemoveMessage();

			Messenger.RemoveListener("RefreshPlayerActionState", RefreshPlayerActionState);
			Messenger<bool>.RemoveListener("IsShowGodBlessUI", RefreshRootStatus);
			Messenger<bool>.RemoveListener(MessengerEventDef.Baby_IsCanCarryInRoom, RefreshBabyCarryStatus);
			Messenger<uint, bool>.RemoveListener(ClientData.ClientRoom.str_ChangeCarriedBabyView, ChangeCarriedBabyView);
			Messenger<bool>.RemoveListener(ClientData.ClientRoom.str_ChangeFlightStateUI, OnChangePlayerFlightState);
            Messenger.RemoveListener("RefreshFlightState", RefreshFlightUI);
            Messenger.RemoveListener("RefreshSwimmingState", RefreshSwimmingState);
			Messenger<bool>.RemoveListener("UpdateCurrentClothGroupRes", OnRefreshPlayerCloth);
			Messenger<bool, List<uint>>.RemoveListener("SelectClothGroupRes", OnSelectClothGroup);
            Messenger<bool>.RemoveListener("ChangeFollowTargetBone", RefreshRootStatus);
            Messenger<bool>.RemoveListener("IsShowFishUI", RefreshRootStatus);
            Messenger<bool>.RemoveListener("SetRoomCommonWnd", RefreshRootStatus);

            Messenger<uint>.RemoveListener("OnClothAwakenEnd", ResetCoolDown);
            Messenger.RemoveListener("CheckClothAwakenBtn", CheckClothAwakenBtnandInfo);
            Messenger<int>.RemoveListener("OnRefreshPlayerStatus", OnRefreshPlayerStatus);
            Messenger<uint>.RemoveListener("OnPlayerLandingOver", OnPlayerLandingOver);
            Messenger<uint>.RemoveListener("RefreshPlayerAllMotion", ClickMotionItem);
        }

		/// <summary>
		/// When the root turns back on, RefreshFlyState re-applies a pending fly state and re-lays
		/// out the button row.
		/// </summary>
		public override void SetActiveByRoot(bool state)
		{
			base.SetActiveByRoot(state);
			
			if (state)
			{
				RefreshFlyState();
			}
		}

		#endregion;

		#region 骑乘、精灵状态的转换;

		/// <summary>
		/// Asks the server to stop the current animation card. With the motion system on, it also
		/// sets the local motion back to 0 and clears the run flag through setMotion.
		/// </summary>
		void OnClickRemoveBtn(GameObject go)
		{
            if (isUsingBabyView)
                return;

			CSingleton<ClientRoom>.Singleton.ReqStopAniCard();
            if (GameDefine.IsMotionOpen)
            {
                setMotion(0);
            }
        }

		/// <summary>
		/// Toggles between riding and walking after a chain of checks. The checks cover sitting, no
		/// vehicle equipped, the spirit-mount or avatar skill being active, shared vehicle seats,
		/// and animation cards. Each failure shows a tip or a message box and stops.
		/// </summary>
		void OnClickBtnRide(GameObject go)
		{
            if (isUsingBabyView)
                return;

            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.meInfo.isSitDown)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您当前的状态无法执行此操作，请先切换至站立状态再试。"));
                return;
            }

            // canClickBtnRideOn is false when ActionRideOrWalkRes saw no equipped vehicle. The tip
            // is rate-limited through tipsTime, which the fly check shares: a tip at Time.time
            // 10.0 blocks more tips until after 11.0.
            if (!canClickBtnRideOn)
            {
                if (Time.time - tipsTime > 1f)
                {
                    tipsTime = Time.time;
                    UIMessageMgr.ShowMessageTips(Localization.Get("您当前没有装备坐骑，请到背包中装备坐骑，再切换骑乘。"));
                }
                return;
            }

            // A spirit mount or avatar skill has to be cancelled before the player can ride.
            if (CSingleton<ClientSpirit>.Singleton.SpriteIsUseSkillByType(eSpiritSkillType.SpiritMount))
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("您现在处于灵骑状态，使用坐骑请先解除灵骑状态!"));
                return;
            }
            if (CSingleton<ClientSpirit>.Singleton.SpriteIsUseSkillByType(eSpiritSkillType.Avatar))
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("您现在处于化身状态，使用坐骑请先解除化身状态!"));
                return;
            }
            // A vehicle with a passenger, or a player who is a passenger, cannot change move
            // state.
            if (Common.AppInterface.RoomModule.RoomPlayer.player.IsRideVehicle)
            {
                if (Common.AppInterface.RoomModule.RoomPlayer.player.HasPassenger || Common.AppInterface.RoomModule.RoomPlayer.player.IsPassenger)
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("ChangeRoomStatusFaildOnVehicle"));
                    return;
                }
            }
            // A card with a partner blocks the change. A solo card blocks it unless its AnimType
            // is Once.
            if (Common.AppInterface.RoomModule.RoomPlayer.player.IsPlayingAnimCard)
            {
                if (Common.AppInterface.RoomModule.RoomPlayer.player.HasCardPartner)
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("ChangeRoomStatusFaildOnAction"));
                    return;
                }
                else
                {
                    if (Common.AppInterface.RoomModule.RoomPlayer.player.PlayingCard.AnimType != eCardAnimType.Once)
                    {
                        UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("ChangeRoomStatusFaildOnAction"));
                        return;
                    }       
                }
            }
            else
            {//玩家进入房间穿戴坐骑，做动作时，请求骑坐骑
                // If room data shows the role using an animation card, the click does nothing.
                if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.IsUseAnimCard(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)) {
                    return;
                }
                // A player in the dream island GetGift invite state first gets a state switch
                // sent. A titled player sends the flag false with id 0; anyone else sends true
                // with a random id from the party island config.
                if (CSingleton<ClientData.ClientDreamIsLand>.Singleton.SelfInviteState == EDreamIslandInviteType.EDreamIslandInviteType_GetGift)
                {
                    //-1；-1为隐藏;
                    bool IsTitle = CSingleton<ClientData.ClientDreamIsLand>.Singleton.SelfIsTitle();
                    byte RandomId = 0;
                    if (!IsTitle)
                        RandomId = Config_t_partyisland_state_beg.Singleton.RandomId(PartyislandStateBeg.BGift);
                    CSingleton<ClientData.ClientDreamIsLand>.Singleton.SendDreamIslandSwitchKowtowState(!IsTitle, RandomId);
                }
                { //任务的后台约定问题，要这样写这个判断
                    // Close any open panel before the move state changes.
                    OnClickBtnCloseExtendBtn(null);
                    // Driving switches back to Walk, and with the motion system on Walk is also
                    // applied through clickMotionStateCheck. Any other move type asks for
                    // DriveCar.
                    if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.meInfo.moveType == RoomRoleMoveType.DriveCar)
                    {
                        Messenger<RoomRoleMoveType>.Broadcast("RoomLocalPlayerRideStatusChange", RoomRoleMoveType.Walk);
                        if (GameDefine.IsMotionOpen)
                        {
                            clickMotionStateCheck(RoomRoleMoveType.Walk);
                        }
                    }
                    else
                    {
                        Messenger<RoomRoleMoveType>.Broadcast("RoomLocalPlayerRideStatusChange", RoomRoleMoveType.DriveCar);
                    }
                }
            }
		}

        /// <summary>
        /// Runs the same checks as the ride button, with wing-specific messages. It returns true
        /// only when no check stops it. OnClickChangeToFly uses the result to decide whether to
        /// request Fly.
        /// </summary>
        bool OnClickBtnFly()
        {
            bool res = false;
            if (isUsingBabyView)
                return res;

            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.meInfo.isSitDown)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您当前的状态无法执行此操作，请先切换至站立状态再试。"));
                return res;
            }

            if (!canClickBtnFly)
            {
                if (Time.time - tipsTime > 1f)
                {
                    tipsTime = Time.time;
                    UIMessageMgr.ShowMessageTips(Localization.Get("您当前没有穿戴翅膀，请到背包中穿戴翅膀，再切换飞行。"));
                }
                return res;
            }

            if (CSingleton<ClientSpirit>.Singleton.SpriteIsUseSkillByType(eSpiritSkillType.SpiritMount))
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("您现在处于灵骑状态，使用翅膀请先解除灵骑状态!"));
            }
            else if (CSingleton<ClientSpirit>.Singleton.SpriteIsUseSkillByType(eSpiritSkillType.Avatar))
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("您现在处于化身状态，使用翅膀请先解除化身状态!"));
            }
            else
            {
                if (Common.AppInterface.RoomModule.RoomPlayer.player.IsRideVehicle)
                {
                    if (Common.AppInterface.RoomModule.RoomPlayer.player.HasPassenger || Common.AppInterface.RoomModule.RoomPlayer.player.IsPassenger)
                    {
                        UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("ChangeRoomStatusFaildOnVehicle"));
                        return res;
                    }
                }
                if (Common.AppInterface.RoomModule.RoomPlayer.player.IsPlayingAnimCard)
                {
                    if (Common.AppInterface.RoomModule.RoomPlayer.player.HasCardPartner)
                    {
                        UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("ChangeRoomStatusFaildOnAction"));
                        return res;
                    }
                    else
                    {
                        if (Common.AppInterface.RoomModule.RoomPlayer.player.PlayingCard.AnimType != eCardAnimType.Once)
                        {
                            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("ChangeRoomStatusFaildOnAction"));
                        }
                        // While a solo animation card plays, the result is always false. The
                        // message box appears only when the card's AnimType is not Once.
                        return res;
                    }
                }
                    
                res = true;
            }
            return res;
        }

		/// <summary>
		/// Stores num in curMotionType even when the motion system is off. Only with it on does it
		/// persist the value through ClientSetting and push the run flag to the local room player.
		/// </summary>
		void setMotion(int num)
		{
			curMotionType = num;
            if (!GameDefine.IsMotionOpen)
                return;

			CSingleton<ClientData.ClientSetting>.Singleton.SetMotionType(curMotionType);

            // Running is tied to the value 7. setMotion(7) calls SetPlayerRun(true), and any other
            // value, such as 0, calls SetPlayerRun(false).
            Common.AppInterface.RoomModule.GetRoom().GetRoomPlayer(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID).SetPlayerRun(curMotionType == 7);
        }

        /// <summary>
        /// Opens the motion panel, or toggles flight when the motion system is off. Each failed
        /// check sets canClickMotion to false before it returns.
        /// </summary>
        void OnClickBtnMotion(GameObject go)
        {
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.meInfo.isSitDown)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您当前的状态无法执行此操作，请先切换至站立状态再试。"));
                canClickMotion = false;
                return;
            }
            if (CSingleton<ClientSpirit>.Singleton.SpriteIsUseSkillByType(eSpiritSkillType.SpiritMount))
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("玩家当前处于灵骑状态，无法执行动作。"));
                canClickMotion = false;
                return;
            }
            if (CSingleton<ClientSpirit>.Singleton.SpriteIsUseSkillByType(eSpiritSkillType.Avatar))
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("玩家当前处于化身状态，无法执行动作。"));
                canClickMotion = false;
                return;
            }
            if (Common.AppInterface.RoomModule.RoomPlayer.player.IsRideVehicle)
            {
                if (Common.AppInterface.RoomModule.RoomPlayer.player.HasPassenger || Common.AppInterface.RoomModule.RoomPlayer.player.IsPassenger)
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("ChangeRoomStatusFaildOnVehicle"));
                    canClickMotion = false;
                    return;
                }
            }
            if (Common.AppInterface.RoomModule.RoomPlayer.player.IsPlayingAnimCard)
            {
                if (Common.AppInterface.RoomModule.RoomPlayer.player.HasCardPartner)
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("ChangeRoomStatusFaildOnAction"));
                    canClickMotion = false;
                    return;
                }
                else
                {
                    if (Common.AppInterface.RoomModule.RoomPlayer.player.PlayingCard.AnimType != eCardAnimType.Once)
                    {
                        UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("ChangeRoomStatusFaildOnAction"));
                    }
                    canClickMotion = false;
                    return;
                }
            }

            // Every check has passed, so the motion button is usable again.
            canClickMotion = true;
            
            // With the motion system off, the button acts as the fly toggle and never opens the
            // panel.
            if (!GameDefine.IsMotionOpen)
            {
                OnClickChangeToFly(go);
                SetRideBtnAndMotionBtnState();
                return;
            }
            // Opens the motion panel the same way the spirit and baby panels open: show the root
            // panel, flag it, play both tweens from 0, red button look and enable the close
            // collider.
            ShowRootPanel(true);
            isShowMotion = true;
            taMotionExtend.tweenFactor = 0;
            taMotionExtend.PlayForward();
            tpMotionExtend.tweenFactor = 0;
            tpMotionExtend.PlayForward();
            btn_Motion.spriteName = btnSprName[2];
            SetLabelEffectColor(btn_Motion.gameObject, LabelColorType.Red);
            spiritExtendCollider.SetActive(true);
            SetRideBtnAndMotionBtnState();
            // The cells are refreshed in place. This requires InitPlayerAllMotion to have run with
            // the same grids.
            if (m_flyRoot != null && m_walkRoot != null && m_runRoot != null)
            {
                RefreshPlayerAllMotion();
            }
        }

        /// <summary>
        /// Closes the panels before it opens the ui_motion_quick window.
        /// </summary>
        void OnClickMotionSetting(GameObject go)
        {
            OnClickBtnCloseExtendBtn(null);
            UIManager.ShowUISync(UIFlag.ui_room_common, UIFlag.ui_motion_quick, UIFlag.none, false);
        }

        /// <summary>
        /// Panel and message entry point for walking. It goes through the shared move-state check.
        /// </summary>
        void OnClickChangeToWalk(GameObject go)
        {
            clickMotionStateCheck(RoomRoleMoveType.Walk);
        }

        /// <summary>
        /// Panel and message entry point for running. It goes through the shared move-state check.
        /// </summary>
        void OnClickChangeToRun(GameObject go)
        {
            clickMotionStateCheck(RoomRoleMoveType.Run);
        }

        /// <summary>
        /// Flying needs OnClickBtnFly to pass first, because wings, spirit skills, vehicles and
        /// cards can block it.
        /// </summary>
        void OnClickChangeToFly(GameObject go)
        {
            if (!OnClickBtnFly())
            {
                return;
            }

            clickMotionStateCheck(RoomRoleMoveType.Fly);
        }

        /// <summary>
        /// Applies a requested move state. It closes the panels, rejects the change while a looping
        /// animation card plays, updates curMotionType, broadcasts the new move type, and then
        /// repaints the buttons from room data.
        /// </summary>
        void clickMotionStateCheck(RoomRoleMoveType state)
        {
            OnClickBtnCloseExtendBtn(null);
            if (Common.AppInterface.RoomModule.RoomPlayer.player.IsPlayingAnimCard)
            {
                if (Common.AppInterface.RoomModule.RoomPlayer.player.PlayingCard.AnimType != eCardAnimType.Once)
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("ChangeRoomStatusFaildOnAction"), null);
                    SetRideBtnAndMotionBtnState();
                    return;
                }
            }

            // When curMotionType already equals the requested value, it is left as is, but the
            // broadcast below still happens.
            if (curMotionType != (byte)state)
            {
                if (state != RoomRoleMoveType.Fly)
                {
                    setMotion((byte)state);
                }
                else
                {
                    // Fly is recorded as 2 directly, without setMotion. Nothing is persisted to
                    // ClientSetting and the run flag is not touched.
                    curMotionType = 2;
                }
            }

            // The broadcast carries curMotionType cast back to the enum. It is skipped when the
            // room or its meInfo is missing.
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo != null && CSingleton<ClientRoom>.Singleton.CurrRoomInfo.meInfo != null)
                Messenger<RoomRoleMoveType>.Broadcast("RoomLocalPlayerRideStatusChange", (RoomRoleMoveType)(byte)curMotionType);
            // SetRideBtnAndMotionBtnState reloads curMotionType from meInfo.moveType. After this
            // call the field reflects the room data, not the value just set.
            SetRideBtnAndMotionBtnState();
        }

        /// <summary>
        /// With the motion system off, the motion button shows the flight state from the first
        /// argument: 0 idle, 1 active, 3 disabled, which also blocks flying. With it on, the icon
        /// follows curMotionType and the fly permission is set through ActionFlyOrLandRes.
        /// </summary>
        void RefreshMotionIcon(byte flyValue, byte rideValue)
        {
            if (!GameDefine.IsMotionOpen)
            {
                canClickBtnFly = true;
                if (flyValue == 0)
                {
                    btn_Motion.spriteName = btnSprName[0];
                    SetLabelEffectColor(btn_Motion.gameObject, LabelColorType.Blue);
                }
                else if (1 == flyValue)
                {
                    btn_Motion.spriteName = btnSprName[2];
                    SetLabelEffectColor(btn_Motion.gameObject, LabelColorType.Red);
                }
                else if(3 == flyValue)
                {
                    btn_Motion.spriteName = btnSprName[1];
                    SetLabelEffectColor(btn_Motion.gameObject, LabelColorType.Gray);
                    canClickBtnFly = false;
                }
            }
            else
            {
                // Values that match none of these cases leave the icon unchanged.
                switch ((RoomRoleMoveType)(byte)curMotionType)
                {
                    case RoomRoleMoveType.Walk:
                        m_iconBtnMotion.spriteName = "motion_walk";
                        break;
                    case RoomRoleMoveType.Run:
                        m_iconBtnMotion.spriteName = "motion_run";
                        break;
                    case RoomRoleMoveType.DriveCar:
                        m_iconBtnMotion.spriteName = "s_ride";
                        break;
                    case RoomRoleMoveType.Fly:
                        m_iconBtnMotion.spriteName = "motion_fly";
                        break;
                }
                // Keep the open (red) look while the motion panel is shown; otherwise reset the
                // button to idle.
                canClickMotion = true;
                if (canClickMotion) 
                {
                    if (!isShowMotion) 
                    {
						btn_Motion.spriteName = btnSprName[0];
                        SetLabelEffectColor(btn_Motion.gameObject, LabelColorType.Blue);
                    }
                        
                    // Only a first argument of 3 sets canClickBtnFly to false.
                    ActionFlyOrLandRes(flyValue);
                }
                else
                {
                    btn_Motion.spriteName = btnSprName[1];
                    SetLabelEffectColor(btn_Motion.gameObject, LabelColorType.Gray);
                }
            }
            
        }

        /// <summary>
        /// The second argument decides the riding case. Otherwise the first picks walk or run for 0
        /// and 3, and fly for anything else. Example: (1, 0) gives ActionFly, and (0, 0) with
        /// curMotionType 7 gives the run label.
        /// </summary>
        void RefreshMotionLbl(byte flyValue, byte rideValue)
        {
            //飞行、坐骑文字相关显示规则，唯独走路、跑步状态显示文字不同
            if (rideValue == 1)
            {
                m_lblBtnMotion.text = Localization.Get("ActionRide");
            }
            else
            {
                switch (flyValue)
                {
                    case 0:
                    case 3:
                        if (curMotionType == 0)
                        {
                            m_lblBtnMotion.text = Localization.Get("ActionWalk");
                        }
                        if (curMotionType == 7)
                        {
                            m_lblBtnMotion.text = Localization.Get("奔跑");
                        }
                        break;
                    default:
                        m_lblBtnMotion.text = Localization.Get("ActionFly");
                        break;
                }
            }

        }

        /// <summary>
        /// Sets the outline color of the button's label child. The child is looked up as Label
        /// first and _@Label second, and only the object's name is logged when neither exists.
        /// </summary>
        void SetLabelEffectColor(GameObject obj, LabelColorType colorType)
        {
            Transform _label = obj.transform.Find("Label");
            UILabel _uiLabel = null;
            if (_label == null)
            {
                _label = obj.transform.Find("_@Label");
            }
            if (_label != null)
            {
                _uiLabel = _label.GetComponent<UILabel>();
            }
            else
            {
                Debug.Log(obj.name);
            }

			if (_uiLabel != null)
            {
                // Colors use 0–255 channels divided by 255; Blue is (92, 92, 148). Any type other
                // than Blue, Gray or green, Red included, gets (196, 157, 88), so the initial
                // Color.red is always replaced.
                Color _color = Color.red;
                if (colorType == LabelColorType.Blue)
                {
                    _color = new Color((float)92 / 255, (float)92 / 255, (float)148 / 255);
                }
                else if (colorType == LabelColorType.Gray)
                {
                    _color = new Color((float)120 / 255, (float)120 / 255, (float)120 / 255);
                }
                else if (colorType == LabelColorType.green)
                {
                    _color = new Color((float)8 / 255, (float)169 / 255, (float)188 / 255);
                }
                else
                {
                    _color = new Color((float)196 / 255, (float)157 / 255, (float)88 / 255);
                }
                _uiLabel.effectColor = _color;

            }
		}
		#endregion;

		#region 精灵技能;

		/// <summary>
		/// Opens the spirit skill panel, unless baby view is on, and repaints the four skill
		/// buttons from the leading spirit.
		/// </summary>
		void OnClickBtnSpirit(GameObject go)
		{
            if (isUsingBabyView)
                return;

			ShowRootPanel(true);
			isShowSkill = true;

			taExtend.tweenFactor = 0;
			taExtend.PlayForward();
			tpExtend.tweenFactor = 0;
			tpExtend.PlayForward();

			btnSpiritSpr.spriteName = btnSprName[2];
			SetLabelEffectColor(btnSpiritSpr.gameObject, LabelColorType.Red);
			spiritExtendCollider.SetActive(true);

			UpdateSpiritSkillBtn();
		}

		/// <summary>
		/// Closes each panel that is flagged open. It snaps the tweens to their from pose without
		/// animating, restores the idle button look and turns off the shared collider. It always
		/// hides the root panel, even when no panel was open. Many actions call it first, with
		/// null.
		/// </summary>
		void OnClickBtnCloseExtendBtn(GameObject go)
		{
			if (isShowSkill)
			{
				isShowSkill = false;
				taExtend.enabled = false;
				taExtend.value = taExtend.from;
				tpExtend.enabled = false;
				tpExtend.value = tpExtend.from;
				btnSpiritSpr.spriteName = btnSprName[0];
				SetLabelEffectColor(btnSpiritSpr.gameObject, LabelColorType.Blue);
				spiritExtendCollider.SetActive(false);
			}
            if (isShowBabyList)
            {
                isShowBabyList = false;
                taBabyExtend.enabled = false;
                taBabyExtend.value = taBabyExtend.from;
                tpBabyExtend.enabled = false;
                tpBabyExtend.value = tpBabyExtend.from;
                btnBabySpr.spriteName = btnSprName[0];
                SetLabelEffectColor(btnBabySpr.gameObject, LabelColorType.Blue);
                spiritExtendCollider.SetActive(false);
            }
            if (isShowMotion)
            {
                isShowMotion = false;
                taMotionExtend.enabled = false;
                taMotionExtend.value = taMotionExtend.from;
                tpMotionExtend.enabled = false;
                tpMotionExtend.value = tpMotionExtend.from;
                btn_Motion.spriteName = btnSprName[0];
                SetLabelEffectColor(btn_Motion.gameObject, LabelColorType.Blue);
                spiritExtendCollider.SetActive(false);
            }
            // Runs unconditionally so that every close path leaves the container hidden.
            ShowRootPanel(false);
		}

		/// <summary>
		/// A button whose skill the leading spirit has fully learned stays white, with sprite
		/// variant 2 and a red label while the skill is in use, or variant 1 and a blue label
		/// otherwise. Example: in-use skill at i = 1 gives sprite s_skill_2_2. Unlearned skills, or
		/// having no leading spirit, tint every button black with a gray label.
		/// </summary>
		void UpdateSpiritSkillBtn()
		{
			ClientData.ClientSpiritData _leadingSpirit = CSingleton<ClientSpirit>.Singleton.LeadingSpirit;
			if (_leadingSpirit != null)
			{
				for (int i = 0; i < this.btnSpiritSkill.Length; i++)
				{
					eSpiritSkillType _skillType = (eSpiritSkillType)(i + 1);
					if (_leadingSpirit.WhetherHasFullSkill(_skillType))
					{
						this.btnSpiritSkill[i].color = Color.white;
						if (_leadingSpirit.IsUseSkillByType(_skillType))
						{
							btnSpiritSkill[i].spriteName = string.Format(skillSpriteName, i + 1, 2);
							SetLabelEffectColor(btnSpiritSkill[i].gameObject, LabelColorType.Red);
						}
						else
						{
							btnSpiritSkill[i].spriteName = string.Format(skillSpriteName, i + 1, 1);
							SetLabelEffectColor(btnSpiritSkill[i].gameObject, LabelColorType.Blue);
						}
					}
					else
					{
						this.btnSpiritSkill[i].color = Color.black;
						SetLabelEffectColor(btnSpiritSkill[i].gameObject, LabelColorType.Gray);
					}
				}
			}
			else
			{
				for (int i = 0; i < this.btnSpiritSkill.Length; i++)
				{
					this.btnSpiritSkill[i].color = Color.black;
					SetLabelEffectColor(btnSpiritSkill[i].gameObject, LabelColorType.Gray);
				}
			}
		}

		// Skill Sprite Name
		const string skillSpriteName = "s_skill_{0}_{1}";
        /// <summary>
        /// True while the spirit skill panel is open. It tells OnClickBtnCloseExtendBtn which panel
        /// to close.
        /// </summary>
        bool isShowSkill = false;
        /// <summary>
        /// True while the baby panel is open. It tells OnClickBtnCloseExtendBtn which panel to
        /// close.
        /// </summary>
        bool isShowBabyList = false;
        #endregion;

        #region 宝宝;

        /// <summary>
        /// Opens the baby panel with the same steps as the spirit panel. Unlike most handlers, it
        /// does not check isUsingBabyView.
        /// </summary>
        void OnClickBtnBaby(GameObject go)
        {
            ShowRootPanel(true);
            isShowBabyList = true;

            taBabyExtend.tweenFactor = 0;
            taBabyExtend.PlayForward();
            tpBabyExtend.tweenFactor = 0;
            tpBabyExtend.PlayForward();

            btnBabySpr.spriteName = btnSprName[2];
            SetLabelEffectColor(btnBabySpr.gameObject, LabelColorType.Red);
            spiritExtendCollider.SetActive(true);
        }

        #endregion;

        #region 衣服颜色变化

        /// <summary>
        /// Set when an awaken request is sent and cleared by ResetCoolDown. While set, further
        /// clicks send nothing.
        /// </summary>
        bool isCoolDown = false;

        /// <summary>
        /// Rebuilds the fitting-clothes data and shows the awaken button only when the current
        /// cloth can awaken. The button row then changes, so layout is recomputed.
        /// </summary>
        void CheckClothAwakenBtnandInfo()
        {
            m_FittingClothes.InitData();
            if (m_FittingClothes.CurrentClothCanAwake() != null)
            {
                btn_ClothAwaken.SetActive(true);
                m_colorAwakeCloth = m_FittingClothes.CurrentClothCanAwake();
            }    
            else
            {
                btn_ClothAwaken.SetActive(false);	
            }
            RefreshBtnOpenMove();
        }

        /// <summary>
        /// The OnClothAwakenEnd message fires for any role. Only the local role's ID ends the
        /// cooldown and restores the button tint.
        /// </summary>
        void ResetCoolDown(uint askerID)
        {
            if (askerID == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                isCoolDown = false;
                btn_ClothAwaken.transform.GetComponent<UISprite>().color = Color.white;
            }
        }

        /// <summary>
        /// Sends one cloth awaken request per cooldown. The request carries the next color state of
        /// the worn cloth's ClothColor component, or ClothEquipUpOrDown.Up when the model part or
        /// component can't be found.
        /// </summary>
        void OnClickClothAwaken(GameObject go)
        {
            RoomBase currentRoom = Common.AppInterface.RoomModule.GetRoom();
            if (currentRoom == null)
            {
                Debug.LogError("currentRoom is null");
            }
            var player = currentRoom.GetRoomPlayer(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID);
            if (player == null)
            {
                Debug.LogError("player is null cannot clothcolor");
            }

            // Sitting down or begging blocks the awaken with a tip.
            if (player.player.IsSitDownIng || player.player.IsBeggingAction)
            {
                UIMessageMgr.ShowMessageTips("当前正在动作中无法使用!");
                return;
            }

            if (m_FittingClothes.CurrentClothCanAwake() == null)
                return;

            // While a request is pending, clicks are ignored. ResetCoolDown clears the flag.
            if (!isCoolDown)
            {
                var itemData = player.player.GetClothAwake();
                if (itemData != null)
                {
                    // The worn cloth's f_Model value is used as a child path under the player
                    // object to find the part model.
                    Transform partmodel = player.player.gameObject.transform.Find(itemData.f_Model);
                    if (partmodel != null)
                    {
                        ClothColor _clothcolor = partmodel.GetComponent<ClothColor>();
                        if (_clothcolor != null)
                        {
                            CSingleton<ClientRoom>.Singleton.SendMsgAwake((byte)_clothcolor.GetNextColorSate());
                        }
                        else
                        {
                            CSingleton<ClientRoom>.Singleton.SendMsgAwake((byte)ClothEquipUpOrDown.Up);
                        }
                    }
                    else
                    {
                        CSingleton<ClientRoom>.Singleton.SendMsgAwake((byte)ClothEquipUpOrDown.Up);
                    }
                }
                else
                {
                    CSingleton<ClientRoom>.Singleton.SendMsgAwake((byte)ClothEquipUpOrDown.Up);
                }
                // Start the cooldown and dim the button until the matching OnClothAwakenEnd
                // message arrives.
                isCoolDown = true;
                btn_ClothAwaken.transform.GetComponent<UISprite>().color = Color.black;
            }
        }

		#endregion;

		#region 精灵技能;

		/// <summary>
		/// Closes the panels, then checks that the leading spirit has the full Zoarium skill before
		/// handing off to JudgeUseSkill.
		/// </summary>
		void OnClickSpiritSkillHeTi(GameObject go)
		{
			OnClickBtnCloseExtendBtn(null);

			ClientData.ClientSpiritData _leadingSpirit = CSingleton<ClientSpirit>.Singleton.LeadingSpirit;
			if (_leadingSpirit == null || !_leadingSpirit.WhetherHasFullSkill(eSpiritSkillType.Zoarium))
			{
				UIMessageMgr.ShowMessageTips(Localization.Get("您当前未携带可合体的精灵，无法使用合体技能。"));
				return;
			}

			JudgeUseSkill(eSpiritSkillType.Zoarium);
		}

        /// <summary>
        /// Same flow for the Illusion skill. No sitting check is done here.
        /// </summary>
        void OnClickSpiritSkillHuanHua(GameObject go)
        {
            OnClickBtnCloseExtendBtn(null);

            var _leadingSpirit = CSingleton<ClientSpirit>.Singleton.LeadingSpirit;
            if (_leadingSpirit == null || !_leadingSpirit.WhetherHasFullSkill(eSpiritSkillType.Illusion))
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您当前未携带可幻化的精灵，无法使用幻化技能。"));
                return;
            }

            JudgeUseSkill(eSpiritSkillType.Illusion);
        }

		/// <summary>
		/// The spirit mount needs a standing player and a leading spirit with the full SpiritMount
		/// skill.
		/// </summary>
		void OnClickSpiritSkillLingQi(GameObject go)
		{
			OnClickBtnCloseExtendBtn(null);

            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.meInfo.isSitDown)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您当前的状态无法执行此操作，请先切换至站立状态再试。"));
                return;
            }

            ClientData.ClientSpiritData _leadingSpirit = CSingleton<ClientSpirit>.Singleton.LeadingSpirit;
			if (_leadingSpirit == null || !_leadingSpirit.WhetherHasFullSkill(eSpiritSkillType.SpiritMount))
			{
				UIMessageMgr.ShowMessageTips(Localization.Get("您当前未携带可灵骑的精灵，无法使用灵骑技能。"));
				return;
			}

			JudgeUseSkill(eSpiritSkillType.SpiritMount);
		}

		/// <summary>
		/// The avatar needs a standing player and a leading spirit with the full Avatar skill.
		/// </summary>
		void OnClickSpiritSkillHuaShen(GameObject go)
		{
			OnClickBtnCloseExtendBtn(null);

            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.meInfo.isSitDown)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您当前的状态无法执行此操作，请先切换至站立状态再试。"));
                return;
            }

            ClientData.ClientSpiritData _leadingSpirit = CSingleton<ClientSpirit>.Singleton.LeadingSpirit;
			if (_leadingSpirit == null || !_leadingSpirit.WhetherHasFullSkill(eSpiritSkillType.Avatar))
			{
				UIMessageMgr.ShowMessageTips(Localization.Get("您当前未携带可化身的精灵，无法使用幻化技能。"));
				return;
			}

			JudgeUseSkill(eSpiritSkillType.Avatar);
		}

		/// <summary>
		/// Toggles a spirit skill. It turns the skill on when it is off or a different one is
		/// recorded, and turns it off when that same skill is in use. Mount and avatar also change
		/// the move type, and the usage request is sent through ClientSpirit.
		/// </summary>
		public void JudgeUseSkill(eSpiritSkillType skillType)
		{
            if (isUsingBabyView)
                return;

            ClientData.ClientSpiritData _leadingSpirit = CSingleton<ClientSpirit>.Singleton.LeadingSpirit;
            RoomPlayer _lp = Common.AppInterface.RoomModule.RoomPlayer;
			if (_leadingSpirit == null)
				return;

            // Any star level other than Level3 stops here with a tip.
            if (_leadingSpirit.StarLevel != eSpiritStarLevel.Level3)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("精灵进化至三星才能学会该技能哦~"));
                return;
            }

            // Only one skill can be active at a time. Another active skill has to be cancelled
            // first.
            if (_leadingSpirit.GetUsedSkillType() != skillType && _leadingSpirit.GetUsedSkillType() != eSpiritSkillType.None)
			{
				UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("请先取消已使用的精灵技能!"), null);
				return;
			}

			// Past the previous check, the used type is either None or skillType. So the else
			// branch runs only when isUseSkill is true and skillType is the one in use.
			if (!_leadingSpirit.isUseSkill || _leadingSpirit.GetUsedSkillType() != skillType)
            {
                if (skillType == eSpiritSkillType.SpiritMount)
                {
                    if (_lp.player.IsPlayingAnimCard)
                    {
                        UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("请先停止交互动作!"), null);
                        return;
                    }

                    if (_lp.player.IsRideVehicle)
                    {
                        if (_lp.player.HasPassenger)
                        {
                            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("请先停止共同骑乘!"), null);
                            return;
                        }
                        else
                        {
                            if (_lp.player.IsPassenger)
                            {
                                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("请先停止共同骑乘!"), null);
                                return;
                            }
                            else
                            {
                                // A solo rider is asked to confirm. OnMsgBoxOKUseSpiritMount then
                                // sends the skill request itself, so this path returns before the
                                // shared send below.
                                UIMessageMgr.ShowMessageBoxOKCancel(
                                    Localization.Get("您现在处于坐骑状态，使用灵骑技解除坐骑状态，是否确定使用灵骑？"), OnMsgBoxOKUseSpiritMount,
                                    null);
                                return;
                            }
                        }
                    }

                    // Asks the server for the Sprite move type before the skill request below is
                    // sent.
                    CSingleton<ClientRoom>.Singleton.SendMsgChangeRoleMoveType(RoomRoleMoveType.Sprite);
				}
                else if (skillType == eSpiritSkillType.Avatar)
				{
                    if (_lp.player.IsPlayingAnimCard)
                    {
                        UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("请先停止交互动作!"), null);
                        return;
                    }
                    
                    if (_lp.player.IsRideVehicle)
					{
						if (_lp.player.HasPassenger)
						{
							UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("请先停止共同骑乘!"), null);
							return;
						}
						else
						{
							if (_lp.player.IsPassenger)
							{
								UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("请先停止共同骑乘!"), null);
								return;
							}
							else
							{
								UIMessageMgr.ShowMessageBoxOKCancel(
									Localization.Get("您现在处于坐骑状态，使用幻化将解除动作状态，是否确定使用化身？"), OnMsgBoxOKUseAvatar,
									null);
								return;
							}
						}
					}

					// The avatar path forces walking and clears the run flag locally.
					Common.AppInterface.RoomModule.RoomPlayer.ChangeMoveType(RoomRoleMoveType.Walk);
					Common.AppInterface.RoomModule.RoomPlayer.SetPlayerRun(false);
				}

                #region 发送挂件状态为空闲

                // Same dream island GetGift handling as the ride button. The switch is sent before
                // the skill request.
                if (CSingleton<ClientData.ClientDreamIsLand>.Singleton.SelfInviteState == EDreamIslandInviteType.EDreamIslandInviteType_GetGift)
                {
                    //-1；-1为隐藏;
                    bool IsTitle = CSingleton<ClientData.ClientDreamIsLand>.Singleton.SelfIsTitle();
                    byte RandomId = 0;
                    if (!IsTitle)
                        RandomId = Config_t_partyisland_state_beg.Singleton.RandomId(PartyislandStateBeg.BGift);
                    CSingleton<ClientData.ClientDreamIsLand>.Singleton.SendDreamIslandSwitchKowtowState(!IsTitle, RandomId);
                }
            
				#endregion

				// Reached on every activation path that did not return early.
				CSingleton<ClientSpirit>.Singleton.SendMsgUseSpiritSkill(true, skillType);
			}
			else
			{
				// Turning off the spirit mount is refused while carrying a passenger. Otherwise it
				// requests Walk before the skill is cleared.
				if (skillType == eSpiritSkillType.SpiritMount)
				{
					if (_lp.player.HasPassenger)
					{
						UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("请先停止共同骑乘!"), null);
						return;
					}

					CSingleton<ClientData.ClientRoom>.Singleton.SendMsgChangeRoleMoveType(RoomRoleMoveType.Walk);
				}
				// Turning a skill off always sends false with None, whichever skill was active.
				CSingleton<ClientSpirit>.Singleton.SendMsgUseSpiritSkill(false, eSpiritSkillType.None);
			}
		}

		/// <summary>
		/// Confirm callback for the mount prompt. It sends the skill and switches the local player
		/// to the Sprite move type.
		/// </summary>
		void OnMsgBoxOKUseSpiritMount()
		{
			CSingleton<ClientSpirit>.Singleton.SendMsgUseSpiritSkill(true, eSpiritSkillType.SpiritMount);
			Common.AppInterface.RoomModule.RoomPlayer.ChangeMoveType(RoomRoleMoveType.Sprite);
		}

		/// <summary>
		/// Confirm callback for the avatar prompt. It sends the skill, switches the local player to
		/// walking and clears the run flag.
		/// </summary>
		void OnMsgBoxOKUseAvatar()
		{
			CSingleton<ClientSpirit>.Singleton.SendMsgUseSpiritSkill(true, eSpiritSkillType.Avatar);
			Common.AppInterface.RoomModule.RoomPlayer.ChangeMoveType(RoomRoleMoveType.Walk);
			Common.AppInterface.RoomModule.RoomPlayer.SetPlayerRun(false);
		}
		#endregion;

		#region 动作和骑乘状态的刷新;

		/// <summary>
		/// 设置骑、飞、跑状态;
		/// </summary>
		void SetRideBtnAndMotionBtnState()
		{
			// Derives the ride state and the fly state, then repaints both buttons. Ride: 3 means
			// no vehicle equipped, 1 means driving or riding (curMotionType is forced to 1), 0
			// otherwise.
			byte _flyValue = 0;

			ClientData.RoomPlayerData _roomPlayer = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.meInfo;
            curMotionType = (byte)_roomPlayer.moveType;
			// With no vehicle equipped, curMotionType keeps the value just read from
			// meInfo.moveType.
			if (!CSingleton<ClientItem>.Singleton.IsEquipCurrTypeEquip(ItemCloth_3rdType.Vehicle))
				_flyValue = 3;
			else
			{

				curMotionType = (byte)_roomPlayer.moveType;
				// Riding is detected from either the room data or the scene player. If either
				// reports it, the ride state becomes 1.
				if (_roomPlayer.moveType == RoomRoleMoveType.DriveCar ||
					Common.AppInterface.RoomModule.GetRoom().LocalPlayer.player.IsRideVehicle)
				{
					_flyValue = 1;
					curMotionType = 1;
				}
				else
					_flyValue = 0;

			}

			// Repaint the ride button from the ride state.
			ActionRideOrWalkRes(_flyValue);
			// SetFly's result goes in as the first argument of the two refresh calls, which those
			// methods read as flyValue. The ride state goes in second.
			byte _rideValue = SetFly();
			//刷新按钮状态;
			#region 按钮状态刷新;
            RefreshMotionIcon(_rideValue, _flyValue);
            // Picks the motion label from the same two states.
            RefreshMotionLbl(_rideValue, _flyValue);
			#endregion;
		}

        /// <summary>
        /// Returns 3 when the player can't fly, 1 while flying, and 0 otherwise. It also returns 0
        /// when there is no local room player.
        /// </summary>
        byte SetFly()
        {
            byte _rideValue = 0;

            if (Common.AppInterface.RoomModule.RoomPlayer != null)
            {
                if (!Common.AppInterface.RoomModule.RoomPlayer.player.IsCanFly)
                {
                    _rideValue = 3;
                }
                else
                {
                    _rideValue = Common.AppInterface.RoomModule.RoomPlayer.player.IsFly ? (byte)1 : (byte)0;
                }
            }

            return _rideValue;
        }

		/// <summary>
		/// 刷新玩家动作状态;
		/// </summary>
		void RefreshPlayerActionState()
		{
            // Repaint ride and motion first. The card and flight checks below use room data that
            // is independent of it.
            SetRideBtnAndMotionBtnState();

			uint cardID = 0;
			// The remove button shows only while the local role has an active animation card.
			bool _isUseAnimCard = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetPlayAnimCardID(CSingleton<ClientRoom>.Singleton.CurrRoomInfo.meInfo.roleId, out cardID);
			btnRemove.cachedGameObject.SetActive(_isUseAnimCard);
            if (_isUseAnimCard)
            {
                Item_t_animation_card cardData = Config_t_animation_card.Singleton.GetConfig(cardID);
                // A card whose config f_anim_type is 1 keeps the remove button hidden even while
                // it plays.
                if (cardData != null && cardData.f_anim_type == 1)
                {//飞行卡
                    btnRemove.cachedGameObject.SetActive(false);
                }
            }
            RefreshFlightUI();
            RefreshBtnOpenMove();
        }

		/// <summary>
		/// value = 0 重置到可选择状态; = 1 表示已骑乘或者已飞行不可在操作; = 3 表示骑坐骑时穿戴翅膀,飞行时穿戴坐骑 都不可操作; 
		/// </summary>
		/// <param name="value"></param>
		void ActionRideOrWalkRes(byte value)
		{
			// Resets permission and label on every call, so a state of 3 is the only one that
			// blocks riding. The button needs a child named _@Label, or this throws.
			UILabel label = btnRideSpr.transform.Find("_@Label").gameObject.GetComponent<UILabel>();
            canClickBtnRideOn = true;
			label.text = Localization.Get("ActionRide");
			if (value == 0)
			{
				btnRideSpr.spriteName = "s_bluebg";
				SetLabelEffectColor(btnRideSpr.gameObject,LabelColorType.Blue);
			}
			else if (1 == value)
			{
				btnRideSpr.spriteName = "s_redbg"; 
				SetLabelEffectColor(btnRideSpr.gameObject, LabelColorType.Red);
			}
			else if (3 == value)
			{
				btnRideSpr.spriteName = "s_graybg";
                SetLabelEffectColor(btnRideSpr.gameObject, LabelColorType.Gray);
                canClickBtnRideOn = false;
			}
        }

        /// <summary>
        /// value = 0 重置到可选择状态; = 1 表示已骑乘或者已飞行不可在操作; = 3 表示骑坐骑时穿戴翅膀,飞行时穿戴坐骑 都不可操作; 
        /// </summary>
        /// <param name="value"></param>
        void ActionFlyOrLandRes(byte value)
        {
            // Only a value of 3 blocks flying. Values 0 and 1 leave the button look to the shared
            // flight UI.
            canClickBtnFly = true;
            if (value == 0)
            {
                //飞行按钮采用统一UI
            }
            else if (1 == value)
            {
                //飞行按钮采用统一UI
            }
            else if (3 == value)
            {
                canClickBtnFly = false;
            }
        }
        #endregion;

        #region 快速召唤;

        /// <summary>
        /// 打开精灵快速携带界面;
        /// </summary>
        /// <param name="go"></param>
        void OnClickOpenQuickCarry(GameObject go)
        {
            // Closes the panels before it opens the quick spirit carry window.
            OnClickBtnCloseExtendBtn(null);
            UIManager.ShowUISync(UIFlag.ui_room_common, UIFlag.ui_spirit_quick_carry, UIFlag.none, false);
        }

        void OnClickOpenBabyCarry(GameObject go)
        {
            // The panels close even when baby view then stops the handler.
            OnClickBtnCloseExtendBtn(null);

            if (isUsingBabyView)
                return;

            UIManager.ShowUISync(UIFlag.ui_room_common, UIFlag.ui_baby_quick_carry, UIFlag.none, false);
        }

        /// <summary>
        /// Toggles baby view after checks: no active spirit skill, no animation card, not riding,
        /// standing, and a carried baby whose config phase is 2. The UI updates later, when
        /// ChangeCarriedBabyView receives the change.
        /// </summary>
        void OnClickBtnBabyView(GameObject go)
        {
            OnClickBtnCloseExtendBtn(null);

            ClientData.ClientSpiritData _leadingSpirit = CSingleton<ClientSpirit>.Singleton.LeadingSpirit;
            RoomPlayer _lp = Common.AppInterface.RoomModule.RoomPlayer;
            if (_leadingSpirit != null && _leadingSpirit.GetUsedSkillType() != eSpiritSkillType.None)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请先取消已使用的精灵技能!"));
                return;
            }
            if (_lp.player.IsPlayingAnimCard)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请先停止交互动作!"));
                return;
            }
            if (_lp.player.IsRideVehicle)
            {
                if (_lp.player.HasPassenger)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("请先停止共同骑乘!"));
                }
                else
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("请先停止骑乘!"));
                }
                return;
            }
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.meInfo.isSitDown)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您当前的状态无法执行此操作，请先切换至站立状态再试。"));
                return;
            }
            // Both a missing baby object and a baby that isn't carried count as no baby.
            if (_lp.roomPlayer.roomBaby == null || !_lp.roomPlayer.roomBaby.IsCarried)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您没有携带宝宝!"));
                return;
            }
            if (Config_t_baby_initial.Singleton.GetConfig(_lp.roomPlayer.roomBaby.m_nModelID).f_Phase != 2)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("只有儿童宝宝才能切换宝宝视角"));
                return;
            }
            // Requests the opposite of the current IsBabyView flag.
            CSingleton<ClientRoom>.Singleton.SendMsgChangeCarriedBabyView(!_lp.roomPlayer.IsBabyView);
        }

        #endregion;

        #region 换装快捷按钮;

        void OnClickBtnMagicCloth(GameObject go)
        {
            if (isUsingBabyView)
                return;

            // The cloth-change window opens only when it isn't already open.
            UI_QuickChangeClothesWnd _wnd = UIManager.GetUIWnd(UIFlag.ui_change_clothes) as UI_QuickChangeClothesWnd;
            if (_wnd == null)
                UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_change_clothes ,UIFlag.none, false);
        }

        #endregion;

        #region 相关刷新显示;

		/// <summary>
		/// 刷新flashobj显示状态;
		/// </summary>
		/// <param name="isFishing"></param>
		void RefreshRootStatus(bool isFishing)
		{
			// A true argument from any of the routed messages hides the scene root node; false
			// shows it.
			NGUITools.SetActive(rootNode, !isFishing);
		}

        void RefreshBabyCarryStatus(bool isShow)
        {
            // Driven by the Baby_IsCanCarryInRoom message. This is the path that can show the baby
            // button again after OnShowWnd hid it.
            btnBabySpr.cachedGameObject.SetActive(isShow);
        }

        void ChangeCarriedBabyView(uint roleId, bool isUsing)
        {
            // Baby-view changes are broadcast for every role; only the local role's change
            // repaints this bar.
            if (roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                CheckBabyViewState();
            }
        }

		/// <summary>
		/// Flight controls depend on what is worn, so a successful cloth update refreshes them.
		/// </summary>
		void OnRefreshPlayerCloth(bool res)
		{
			if (res)
			{
				RefreshFlightUI();
			}
		}

		/// <summary>
		/// A successful cloth group selection also changes what is worn, so the flight controls are
		/// refreshed.
		/// </summary>
		void OnSelectClothGroup(bool res, List<uint> list)
		{
			if (res)
			{
				RefreshFlightUI();
			}
		}

		/// <summary>
		/// Decides which flight controls show and sets currentFlightState for the flight button and
		/// the up/down buttons.
		/// </summary>
		void RefreshFlightUI()
		{
            bool res = true;
            
            RoomPlayer _lp = Common.AppInterface.RoomModule.RoomPlayer;
            // Swimming outside WeddingDay and Birthday rooms shows only the up/down buttons and
            // skips all flight logic.
            if(_lp != null && _lp.IsSwimming && CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType != CreateRoomType.WeddingDay && CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType != CreateRoomType.Birthday)
            {
                SetUpDownBtn(true);//飞行上下按钮
                btnFlight.cachedGameObject.SetActive(false);//飞行按钮
                return;
            }

            // Flight is allowed only when the flight feature switch is on, and it then depends on
            // animation cards and skills.
            if (CSingleton<ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSWitch_Flight))
            {
                RoomPlayerAniCardInfo _aniCard = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetAnimCardInfo(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID);
                if (_aniCard != null)
                {
                    // A player who is the receiver of an animation card can't control flight.
                    if (_aniCard.RecvID == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
                    {
                        res = false;
                    }
                    else
                    {
                        Item_t_animation_card card = Config_t_animation_card.Singleton.GetConfig(_aniCard.CardID);
                        // An initiator keeps flight control only for Double or Triple cards, or
                        // the double flight card.
                        if (card.f_type != (byte)eCardAnimType.Double && card.f_type != (byte)eCardAnimType.Triple && _aniCard.CardID != AnimationCard.DoubleFlightCardID)
                        {//多人动作、三人动作、双飞卡 飞行;
                            res = false;
                        }
                    }
                }
                // The avatar skill also removes flight control.
                if (res && CSingleton<ClientSpirit>.Singleton.SpriteIsUseSkillByType(eSpiritSkillType.Avatar))
                {
                    res = false;
                }
            }
            else
            {
                res = false;
            }

            // The controls are also hidden when the room forbids flight or baby view is on.
            if (!res || !CSingleton<ClientRoom>.Singleton.IsCanFlightInRoom || isUsingBabyView)
            {
                SetUpDownBtn(false);
                btnFlight.cachedGameObject.SetActive(false);
                return;
            }

            // The flight item ID is cleared and then refilled by IsCanFlighting below. The flight
            // button stays hidden unless an item still needs activating.
            flightItemID = 0;
            btnFlight.cachedGameObject.SetActive(false);
            // Already flying, from either the scene player or the room data, means the next flight
            // action is Landing.
            if (_lp.player.IsInFlight || _lp.roomPlayer.IsFlight)
            {
                SetUpDownBtn(true);
                currentFlightState = UIFlightState.Landing;
            }
            else
            {
                SetUpDownBtn(false);
                // An owned, activated flight item arms TakeOff through the up/down buttons. An
                // item that isn't activated yet shows the button as the activate entry.
                if (_lp.player.IsCanFlighting(out flightItemID))
                {
                    if (CSingleton<ClientPlayer>.Singleton.isActivatedFlyItem(flightItemID))
                    {
                        currentFlightState = UIFlightState.TakeOff;
                        SetUpDownBtn(true);
                    }
                    else
                    {
                        btnFlight.cachedGameObject.SetActive(true);
                        lblFlight.text = Localization.Get("激活");
                        btnFlight.spriteName = "s_flight_1";
                        currentFlightState = UIFlightState.Activate;
                    }
                }
            }
		}

        //对地面的飞行动作地面需要处理，飞行、坐骑、二人动作(飞行的双飞卡等需要专门处理)，区分地面、不区分空中
        void OnChangePlayerFlightState(bool isFlight)
        {
            // A flight state change re-runs the full action refresh, which also refreshes the
            // flight UI.
            RefreshPlayerActionState();
        }

        /// <summary>
        /// Every show or hide also broadcasts a reset of the player's vertical move type, so a held
        /// up or down direction does not persist.
        /// </summary>
        void SetUpDownBtn(bool isShow)
        {
            btnGoUp.SetActive(isShow);
            btnGoDown.SetActive(isShow);
            Messenger.Broadcast(ClientData.ClientRoom.m_StringCallBackResetPlayerVerticalMoveType);
        }

        /// <summary>
        /// Swimming forces the up/down buttons on. Leaving the water restores the normal flight UI
        /// and re-applies any pending fly state.
        /// </summary>
        void RefreshSwimmingState()
        {
            if (Common.AppInterface.RoomModule.RoomPlayer.IsSwimming)
            {
                SetUpDownBtn(true);//飞行上下按钮
                btnFlight.cachedGameObject.SetActive(false);//飞行按钮
                return;
            }
            else
            {
                RefreshFlightUI();
                RefreshFlyState();
            }
        }

        /// <summary>
        /// A curMotionType of 2 (Fly) is changed to 7 first. The compare inside
        /// clickMotionStateCheck then differs from any state whose byte value isn't 7, so Fly is
        /// applied and broadcast again.
        /// </summary>
        void RefreshFlyState()
        {
            if (curMotionType == 2)
            {
                curMotionType = 7;
                clickMotionStateCheck(RoomRoleMoveType.Fly);
            }

            RefreshBtnOpenMove();
        }

        /// <summary>
        /// Acts on currentFlightState: TakeOff requests flight at the current position, Landing
        /// requests a landing point, and Activate opens the activation window. It is also called
        /// from the up/down press handlers.
        /// </summary>
        void OnClickBtnFight(GameObject go)
        {

            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.meInfo.isSitDown)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您当前的状态无法执行此操作，请先切换至站立状态再试。"));
                return;
            }

            if (currentFlightState == UIFlightState.TakeOff)
            {
                // flightItemID comes from the last RefreshFlightUI. When no config matches it,
                // nothing is sent.
                Item_t_activateflying item = Config_t_activateflying.Singleton.GetConfig(flightItemID);
                if (item != null)
                {
                    RoomRoleMoveType roleMoveType = RoomRoleMoveType.Flight;
                    // Vehicle items fly as DriveFlight and Sprite items as SpriteFlight; any other
                    // type uses plain Flight.
                    FlightItemType type = (FlightItemType)item.f_Type;
                    if (type == FlightItemType.Vehicle)
                    {
                        roleMoveType = RoomRoleMoveType.DriveFlight;
                    }
                    else if (type == FlightItemType.Sprite)
                    {
                        roleMoveType = RoomRoleMoveType.SpriteFlight;
                    }
                    else
                    {
                        roleMoveType = RoomRoleMoveType.Flight;
                    }
                    // The take-off request uses the player's local position.
                    CSingleton<ClientRoom>.Singleton.ChangeFlightState(roleMoveType, Common.AppInterface.RoomModule.RoomPlayer.player.transform.localPosition);
                }
            }
            else if (currentFlightState == UIFlightState.Landing)
            {
                Vector3 landingPoint;
                RoomPlayer _lp = Common.AppInterface.RoomModule.RoomPlayer;
                // CanLanding supplies the landing point. When it fails, a tip says the player
                // can't land here.
                if (_lp.CanLanding(out landingPoint))
                {
                    var _aniCard = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetAnimCardInfo(_lp.roleId);
                    // During a double-flight card with a receiver, landing moves the player to the
                    // point and stops the card instead of changing the flight state.
                    if (_aniCard != null && CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetUseAnimCardRecvID(_lp.roleId) != 0 && _aniCard.CardID == AnimationCard.DoubleFlightCardID)
                    {   //双飞动作，飞行取主动发起者判断
                        // Landing points are turned into room-root local space before they are
                        // sent.
                        CSingleton<ClientRoom>.Singleton.ReqPlayerMoveTo(Common.AppInterface.RoomModule.GetRoom().RoomRoot.InverseTransformPoint(landingPoint));
                        CSingleton<ClientRoom>.Singleton.ReqStopAniCard();
                    }
                    else
                    {
                        // Only a player flying by the room data lands through ChangeFlightState.
                        if (_lp.roomPlayer.IsFlight)
                        {
                            RoomRoleMoveType state = RoomRoleMoveType.Walk;
                            if (_lp.roomPlayer.moveType == RoomRoleMoveType.Flight)
                            {
                                // Plain flight returns to the motion held before take-off, with 4
                                // mapped to Fly. For example, a curMotionType of 7 lands as the
                                // enum value 7.
                                if (curMotionType == 4)//降落前的状态:正常飞行速度的状态
                                {
                                    state = RoomRoleMoveType.Fly;
                                }
                                else
                                {
                                    state = (RoomRoleMoveType)(byte)curMotionType;
                                }
                            }
                            else if (_lp.roomPlayer.moveType == RoomRoleMoveType.DriveFlight)
                            {
                                // Vehicle flight lands back into driving.
                                state = RoomRoleMoveType.DriveCar;
                            }
                            else if (_lp.roomPlayer.moveType == RoomRoleMoveType.SpriteFlight)
                            {
                                state = RoomRoleMoveType.Sprite;
                            }
                            CSingleton<ClientRoom>.Singleton.ChangeFlightState(state, Common.AppInterface.RoomModule.GetRoom().RoomRoot.InverseTransformPoint(landingPoint));
                        }
                    }
                }
                else
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("不可降落在此处!"));
                }
            }
            else if (currentFlightState == UIFlightState.Activate)
            {
                // The activation window receives the item found by RefreshFlightUI.
                UI_ActivateFlight.CreateUI(flightItemID);
            }
        }

        /// <summary>
        /// Cleared by each failed check in OnClickBtnMotion and set to true again on success.
        /// </summary>
        bool canClickMotion = true;
        /// <summary>
        /// Set by ActionRideOrWalkRes; false only when no vehicle is equipped.
        /// </summary>
        bool canClickBtnRideOn = false;
        /// <summary>
        /// Set by RefreshMotionIcon and ActionFlyOrLandRes; false when the fly state is 3.
        /// </summary>
        bool canClickBtnFly = false;
        /// <summary>
        /// On the ground with TakeOff armed, pressing up also takes off. Either way, press sends Up
        /// and release sends None.
        /// </summary>
        void OnPressBtnGoUp(GameObject go, bool isPress)
        {
            RoomPlayer _lp = Common.AppInterface.RoomModule.RoomPlayer;
            if (_lp.IsLand() && currentFlightState == UIFlightState.TakeOff)
            {
                OnClickBtnFight(null);
            }
            Messenger<RoomBase.eVerticalMoveType>.Broadcast("ChangePlayerVerticalMoveType", isPress ? RoomBase.eVerticalMoveType.Up : RoomBase.eVerticalMoveType.None);
        }

        /// <summary>
        /// On the ground, down only triggers a landing when Landing is armed and sends no vertical
        /// move. In the air, press sends Down and release sends None.
        /// </summary>
        void OnPressBtnGoDown(GameObject go, bool isPress)
        {
            RoomPlayer _lp = Common.AppInterface.RoomModule.RoomPlayer;
            if (_lp.IsLand())
            {
                if (currentFlightState == UIFlightState.Landing)
                {
                    OnClickBtnFight(null);
                }
            }
            else
            {
                Messenger<RoomBase.eVerticalMoveType>.Broadcast("ChangePlayerVerticalMoveType", isPress ? RoomBase.eVerticalMoveType.Down : RoomBase.eVerticalMoveType.None);
            }
        }

        /// <summary>
        /// After the local player lands, the motion held before landing is re-applied.
        /// curMotionType is first set to 7 so that clickMotionStateCheck sees a change for any
        /// state whose value isn't 7.
        /// </summary>
        void OnPlayerLandingOver(uint roleid)
        {
            if (roleid == Common.AppInterface.RoomModule.RoomPlayer.roleId)
            {//降落过程完成后，恢复
                RoomRoleMoveType _runType = (RoomRoleMoveType)(byte)curMotionType;
                curMotionType = 7;
                clickMotionStateCheck(_runType);
            }
        }

        /// <summary>
        /// Hides the whole window while fishing and shows it again afterwards.
        /// </summary>
        public void FishingState(bool isFishing)
        {
            CachedGameObject.SetActive(!isFishing);
        }

        /// <summary>
        /// True while the motion panel is open. RefreshMotionIcon keeps the open look while it is
        /// set.
        /// </summary>
        bool isShowMotion = false;
        void ShowRootPanel(bool value)
        {
            m_RootPanel.SetActive(value);
        }
        /// <summary>
        /// The sprite is chosen from the flag's value before the flip: false gives btn_add, then
        /// the flag becomes true.
        /// </summary>
        void OnClickOpenAll(GameObject go)
        {
            m_BtnAdd.spriteName = !m_PlayTween ? "btn_add" : "btn_reduce";
            m_PlayTween = !m_PlayTween;
        }

        /// <summary>
        /// Re-lays out the button row and sizes its background, then moves each panel's position
        /// tween onto the x of its opener button.
        /// </summary>
        void RefreshBtnOpenMove()
        {
            m_Grids.Reposition();
            var _num = m_Grids.GetChildList().Count;
           
            // Width is 40 plus one cell per child. Example: 4 children with cellWidth 80 give 40 +
            // 320 = 360.
            m_BgBtn.width = 40 +(int)(_num*m_Grids.cellWidth);
            m_TweenBg.from = m_BgBtn.width;

            // The panel is placed at the button's world x, and the tween's from.x and to.x are set
            // to the resulting local x. Each panel then slides only along y.
            var _x = btnSpiritSpr.transform.position.x;
            tpExtend.transform.position = new Vector3(_x, tpExtend.transform.position.y);
            tpExtend.to.x = tpExtend.from.x = tpExtend.transform.localPosition.x;
            _x = btnBabySpr.transform.position.x;
            tpBabyExtend.transform.position = new Vector3(_x, tpBabyExtend.transform.position.y);
            tpBabyExtend.to.x = tpBabyExtend.from.x = tpBabyExtend.transform.localPosition.x;
            _x = btn_Motion.transform.position.x;
            tpMotionExtend.transform.position = new Vector3(_x, tpMotionExtend.transform.position.y);
            tpMotionExtend.to.x = tpMotionExtend.from.x = tpMotionExtend.transform.localPosition.x;
        }

        /// <summary>
        /// Message handler; stores the given motion and applies the run flag through setMotion.
        /// </summary>
        void OnRefreshPlayerStatus(int num)
        {
            setMotion(num);
        }

        /// <summary>
        /// 初始化动作列表;
        /// </summary>
        Dictionary<ItemBagFilter_Special, List<UI_CellRoomMotion>> m_DicMotion = new Dictionary<ItemBagFilter_Special, List<UI_CellRoomMotion>>();
        /// <summary>
        /// Builds one UI_CellRoomMotion per configured motion in the walk, run and fly categories.
        /// The cells are stored in m_DicMotion by category in config order, for
        /// RefreshPlayerAllMotion to reuse.
        /// </summary>
        void InitPlayerAllMotion()
        {
            for (int i = (int)ItemBagFilter_Special.Motion_Walk; i <= (int)ItemBagFilter_Special.Motion_Fly; i++)
            {
                ItemBagFilter_Special _type = (ItemBagFilter_Special)(byte)i;
                // Owned items of this category are matched to config entries by item ID.
                List<ClientItemData> _filterClientList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfSpecial(_type);
                List<Item_t_motion> showList =  Config_t_motion.Singleton.GetMotions(_type);
                for (int j = 0; j < showList.Count; j++)
                {
                    bool IsHave = false;
                    // A configured motion the player owns is shown as owned with its real item
                    // data.
                    var ClientData = _filterClientList.Find(s => s.ItemID == showList[j].f_id);
                    if (ClientData != null)
                    {
                        IsHave = true;
                    }
                    else
                    {
                        // Unowned motions get a placeholder item built from the config ID.
                        ClientData = ClientItemData.CreateItem(showList[j].f_id);
                        // A config entry with f_Default 1 always counts as owned. It shows as
                        // equipped when it is the equipped item, or, when nothing in the category
                        // is equipped, the category's default entry.
                        if (showList[j].f_Default == 1)//走动作的处理1
                        {
                            int  id = 0;
                            // The last equipped item in the list wins when more than one is
                            // marked.
                            for (int item = 0; item < _filterClientList.Count; item++)
                            {
                                if (_filterClientList[item].IsEquiped)
                                {
                                    id = (int)_filterClientList[item].ItemID;
                                }
                            }
                            // With nothing equipped, the first config entry flagged default
                            // supplies the ID.
                            if (id == 0)
                                id = (int)showList.Find(s=>s.f_Default == 1).f_id;
                            IsHave = true;
                            ClientData.SetHaveEquiped(ClientData.ItemID == id);
                            IsHave = true;
                        }
                        else
                        {
                            IsHave = false;
                        }
                    }

                    GameObject _go=null;
                    // Loop index 5 goes to the walk grid, 6 to the run grid and 7 to the fly grid.
                    if (i == 5)
                    {
                        _go = GameObject.Instantiate(m_btn_prefab.gameObject);
                        m_walkRoot.AddItemToGrid(_go);
                    }
                    else if(i == 6)
                    {
                        _go = GameObject.Instantiate(m_btn_prefab.gameObject);
                        m_runRoot.AddItemToGrid(_go);
                    }
                    else if(i == 7)
                    {
                        _go = GameObject.Instantiate(m_btn_prefab.gameObject);
                        m_flyRoot.AddItemToGrid(_go);
                    }
                    _go.gameObject.SetActive(true);
                    bool isUsing = false;
                    if (ClientData.IsEquiped)
                    {
                        // An equipped cell is marked in use only when its category matches
                        // curMotionType: 0 with walk, 7 with run, 2 with fly.
                        if ((curMotionType == 0 && i == 5) || (curMotionType == 7 && i == 6) || (curMotionType == 2 && i == 7))
                        {
                            isUsing = true;
                        }

                    }
                    _go.GetComponent<UI_CellRoomMotion>().InitUI(ClientData, IsHave, isUsing);
                    // Cells are appended in config order, so index j in the list matches config
                    // entry j.
                    if (m_DicMotion.ContainsKey((ItemBagFilter_Special)(byte)i))
                    {
                        m_DicMotion[(ItemBagFilter_Special)(byte)i].Add(_go.GetComponent<UI_CellRoomMotion>());
                    }
                    else
                    {
                        m_DicMotion.Add((ItemBagFilter_Special)(byte)i, new List<UI_CellRoomMotion>());
                        m_DicMotion[(ItemBagFilter_Special)(byte)i].Add(_go.GetComponent<UI_CellRoomMotion>());
                    }
                }
            }
        }

        /// <summary>
        /// Re-runs the owned and equipped logic of InitPlayerAllMotion and updates the existing
        /// cells in place. Each category's config list must keep the length and order it had at
        /// init, because cells are looked up by index.
        /// </summary>
        void RefreshPlayerAllMotion()
        {
            for (int i = (int)ItemBagFilter_Special.Motion_Walk; i <= (int)ItemBagFilter_Special.Motion_Fly; i++)
            {
                ItemBagFilter_Special _type = (ItemBagFilter_Special)(byte)i;
                List<ClientItemData> _filterClientList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfSpecial(_type);
                List<Item_t_motion> showList = Config_t_motion.Singleton.GetMotions(_type);
                for (int j = 0; j < showList.Count; j++)
                {
                    bool IsHave = false;
                    var ClientData = _filterClientList.Find(s => s.ItemID == showList[j].f_id);
                    if (ClientData != null)
                    {
                        IsHave = true;
                    }
                    else
                    {
                        ClientData = ClientItemData.CreateItem(showList[j].f_id);
                        if (showList[j].f_Default == 1)//走动作的处理1
                        {
                            int id = 0;
                            for (int item = 0; item < _filterClientList.Count; item++)
                            {
                                if (_filterClientList[item].IsEquiped)
                                {
                                    id = (int)_filterClientList[item].ItemID;
                                }
                            }
                            if (id == 0)
                                id = (int)showList.Find(s => s.f_Default == 1).f_id;
                            IsHave = true;
                            ClientData.SetHaveEquiped(ClientData.ItemID == id);
                        }
                        else
                        {
                            IsHave = false;
                        }
                    }
                    bool isUsing = false;
                    if (ClientData.IsEquiped)
                    {
                        if ((curMotionType == 0 && i == 5) || (curMotionType == 7 && i == 6) || (curMotionType == 2 && i == 7))
                        {
                            isUsing = true;
                        }

                    }
                    // Cell j of the category gets the data for config entry j.
                    m_DicMotion[(ItemBagFilter_Special)(byte)i][j].InitUI(ClientData, IsHave, isUsing);
                }
            }
        }

        /// <summary>
        /// 1 selects walking, 2 running and 3 flying. Any other value only closes the panels.
        /// </summary>
        void ClickMotionItem(uint type)
        {
            switch (type)
            {
                case 1:
                    OnClickChangeToWalk(null);
                    break;
                case 2:
                    OnClickChangeToRun(null);
                    break;
                case 3:
                    OnClickChangeToFly(null);
                    break;
                default:
                    break;
            }
            // Closing again is harmless: each panel is closed only while its flag is set, and the
            // flags are already cleared after the first close.
            OnClickBtnCloseExtendBtn(null);
        }
        #endregion;

        #region 变量;

        /// <summary>
        /// Read by the flight button and the up/down handlers to decide between activate, take off
        /// and land. It is set only by RefreshFlightUI.
        /// </summary>
        UIFlightState currentFlightState = UIFlightState.Activate;			// 当前的飞行状态;

        ClientItemData m_colorAwakeCloth;

        /// <summary>
        /// Mirrors the local player's baby view. Set by CheckBabyViewState, and many click handlers
        /// return early while it is true.
        /// </summary>
        bool isUsingBabyView = false;
        /// <summary>
        /// Time.time of the last no-vehicle or no-wings tip, used to show at most one such tip per
        /// second.
        /// </summary>
        float tipsTime = 0;
        /// <summary>
        /// Filled by IsCanFlighting in RefreshFlightUI. Used for the take-off config lookup and the
        /// activation window.
        /// </summary>
        uint flightItemID;

        /// <summary>
        /// The flight step the flight controls perform next: open activation, take off, or land.
        /// </summary>
        public enum UIFlightState : byte
        {
            Activate = 1,
            TakeOff = 2,
            Landing = 3
        }

        #endregion;

    }
}
