/*
 * Builds and drives the strip of entry buttons at the top of the world scene and shows or hides
 * each button from client activity and feature state. OnShowWnd reads the current state once, and
 * the Messenger listeners added in RegisterMessage apply later changes. Nearly every visibility
 * change sets the grid's repositionNow, and many also call ShowUpExtendBtn. ShowUpExtendBtn syncs
 * the button effects with the shared openMenu flag, plays the expand or collapse animation and
 * broadcasts the menu state. Clicks open other windows through UIManager, Lua tables or
 * CommonFunJump. ILittleRedPointable supplies red-point predicates, and OnDestroy unloads the
 * effects that are loaded asynchronously.
 */
using System.Collections.Generic; using GameHelper = JallaRa.GameHelper;
using System;
using UnityEngine;
using XLua;

namespace Modules.UI
{
    // 世界场景快捷上方按钮区界面
    public sealed class UI_WorldUpButtonWnd : UIWndBase, ILittleRedPointable
    {
        [SerializeField]
        private GameObject m_BtnGuideGrowth;
        [SerializeField]
        private GameObject m_BtnCheckIn;
        [SerializeField]
        private GameObject m_btnRecharge; //充钱
        [SerializeField]
        private GameObject m_BtnActivity;
        [SerializeField]
        private GameObject m_BtnRank;
        [SerializeField]
        private GameObject m_BtnWishingWell;
        [SerializeField]
        private GameObject m_BtnFacebook;
        [SerializeField]
        private UIGrid m_UpBtnRootGrid;
        [SerializeField]
        private UISprite m_btnOpenMenu;
        [SerializeField]
        private UISprite m_MenuBg;
        [SerializeField]
        private GameObject m_BtnSpecialGift;
        [SerializeField]
        private GameObject m_BtnStarLight;
        [SerializeField]
        private UIWidget m_WidgetAnchor;
        [SerializeField]
        private GameObject m_ComeAcrossBtn;
        [SerializeField]
        private GameObject m_BtnSevenDaysBattle;
        [SerializeField]
        private GameObject m_BtnBlindBox;  //盲盒
        [SerializeField]
        private UITexture m_BtnIdolActivity;  //偶像活动入口
        [SerializeField]
        private UILabel m_IdolActivityName;
        [SerializeField]
        private GameObject m_BtnIdolThrone; //偶像宝座（舞团）功能
        [SerializeField]
        private GameObject m_BtnNewFlash; //新闪伴公告
        [SerializeField]
        private GameObject m_BtnShowMystic;//神秘商店
        [SerializeField]
        private GameObject m_BtnMagicMark;//魅力标识
        [SerializeField]
        private GameObject m_BtnCarnivalActivity;//嘉年华
        [SerializeField]
        private GameObject m_BtnNewGift;//新人礼包
        [SerializeField]
        private GameObject m_BtnPinenutsShop;//松子商店
        [SerializeField]
        private GameObject m_BtnDancerGift; //舞者礼包
        [SerializeField]
        private GameObject m_BtnSongZiTreasure; //松子大作战
        [SerializeField]
        private GameObject m_Btn_TuanZiGift;             //团子礼包
        [SerializeField]
        private GameObject m_Btn_Pray;

        /// <summary>
        /// Driven directly by OnPrayFree from isPrayHasFree, not through LittleRedPointManager.
        /// </summary>
        [SerializeField]
        private GameObject Redpoint_Pray;

        [SerializeField]
        private GameObject m_Btn_cs_qq;

        [SerializeField]
        private GameObject m_Btn_cs_wx;

        [SerializeField]
        private GameObject m_Btn_BindAccount;       //绑定账号按钮--现在主要在B站渠道显示

        [SerializeField]
        private GameObject m_Btn_Dance_Company_war; //舞团战按钮
        /// <summary>
        /// Plays the expand and collapse of the menu. ShowUpExtendBtn assigns its OnShow and OnHide
        /// callbacks again before each play.
        /// </summary>
        [SerializeField]
        private BackAndForthWindow animation;
        /// <summary>
        /// SetBgWidth writes the computed background width into this tween's start size. The second
        /// tween gets the same width as its end size.
        /// </summary>
        [SerializeField]
        private UIAnimation.Tween.TweenSpriteSizeTo tweenSpriteSizeTo1;
        [SerializeField]
        private UIAnimation.Tween.TweenSpriteSizeTo tweenSpriteSizeTo2;
        /// <summary>
        /// SetActiveByRoot sets its alpha to 0 when the root is shown again while the menu is
        /// closed.
        /// </summary>
        [SerializeField]
        private UISprite activitiesGroup;
        [SerializeField]
        private GameObject m_Btn_FashionBattle;     //服饰报决战入口

        /// <summary>
        /// Each effect is stored as an asset handle plus an instance. OnDestroy unloads them with
        /// the handle, and ShowUpExtendBtn toggles the instance to follow openMenu.
        /// </summary>
        private Common.EffectAssetItem m_blindBoxAsset;
        private GameObject m_blindBoxEffect;
        private Common.EffectAssetItem m_CarnivalAsset;
        private GameObject m_CarnivalEffect;
        /// <summary>
        /// Cached in InitWndOnAwake. It is disabled on each tap and enabled again in the
        /// animation's end callback.
        /// </summary>
        private BoxCollider openMenuCollider;
        private Common.MainImageAssetItem m_idolActivityAsset;
        private Common.EffectAssetItem m_RechargeEffectAsset;
        private GameObject m_RechargeEffectObj;
        private Common.EffectAssetItem m_NewGiftEffect;
        private GameObject m_NewGiftEffectObj;
        /// <summary>
        /// Set to true once the new-gift effect load has started. Nothing in this class resets it,
        /// so the effect is requested only once.
        /// </summary>
        private bool m_LoadNewGiftEffect;

        // 参数
        private WorldUpButtomCreateParam createParam;

        /// <summary>
        /// Opens the window synchronously in the ui_world group. The param travels as
        /// wndData.ExData, and OnShowWnd casts it back to WorldUpButtomCreateParam.
        /// </summary>
        public static void CreateUI(WorldUpButtomCreateParam param, UIFlag preFlag = UIFlag.none)
        {
            UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_world_up_button, preFlag, false, param);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_world_up_button;
        }

        // 注册消息
        public override void RegisterMessage()
        {
            // Each listener added here has a matching removal in RemoveMessage with the same
            // generic signature and event name. A mismatch would leave a handler subscribed after
            // the window is gone.
            base.RegisterMessage();
            // The same five buttons are unregistered in RemoveMessage.
            FuncOpenManager.Singleton.UIRegisterBtn(eFuncOpenKey.GuideGrowth, m_BtnGuideGrowth);
            FuncOpenManager.Singleton.UIRegisterBtn(eFuncOpenKey.CheckIn, m_BtnCheckIn);
            FuncOpenManager.Singleton.UIRegisterBtn(eFuncOpenKey.Activity, m_BtnActivity);
            FuncOpenManager.Singleton.UIRegisterBtn(eFuncOpenKey.Rank, m_BtnRank);
            FuncOpenManager.Singleton.UIRegisterBtn(eFuncOpenKey.WishingWell, m_BtnWishingWell);
            // When this broadcast reports true, the whole root is hidden through
            // SetActiveByRoot(false).
            Common.Messenger.Messenger<bool>.AddListener("IsShowGodBlessUI", RefreshRootStatus);
            Common.Messenger.Messenger<bool>.AddListener(ClientData.ClientActivity.Activity_StarLightIsShow, IsShowStarLight);//星光大道入口早开
            Common.Messenger.Messenger<bool>.AddListener("IsShowFishUI", RefresnFishStatus);
            //神秘商店
            Common.Messenger.Messenger<bool>.AddListener("clientMysticIsShow", IsShowMysticShop);
            //松子商店
            Common.Messenger.Messenger<bool>.AddListener("clientSongZiShopIsShow", IsShowSongZiShop);
            //舞者礼包
            Common.Messenger.Messenger<bool, uint>.AddListener(ClientData.ClientActivity.Activity_DancerGiftIsShow, IsShowDancerGift);
            //嘉年华战令
            Common.Messenger.Messenger<bool>.AddListener("Str_ShowCarnivalBtn", ShowCarnivalActivity);
            Common.Messenger.Messenger.AddListener("OnRefreshRechargeInfo", RefreshRecharge);
            // The level event passes two ushorts. Only the second is forwarded, to
            // CheckSongZiTreasureOpen.
            Common.Messenger.Messenger<ushort, ushort>.AddListener("OnRefreshLevel", OnRefreshLevel);           //有没有开启松子大作战

            //团子礼包
            Common.Messenger.Messenger<bool>.AddListener("Str_OnOpenActivityTuanZiGift", OnOpenTuanziState);  //开启团子礼包(服务器)
            Common.Messenger.Messenger.AddListener("Str_RefreshSpecialGiftTime", RefreshSpecialGiftActive);
            // The reply to the request sent by IsShowCarnivalActivity arrives here. Only then is
            // the carnival button's visibility known.
            Common.Messenger.Messenger<JallaRa.GameMsg_S2C_ActivityCarnivalInfoRes>.AddListener("Str_OpenCarnivalActivityHandle", OpenCarnivalActivityHandle);
            Common.Messenger.Messenger<bool>.AddListener("RefreshionFashionBattleTime", IsShowFashionBattle);
            Common.Messenger.Messenger.AddListener(Common.Messenger.MessengerEventDef.BindAccountBack, IsShowBindAccount);  //绑定账号成功后，隐藏绑定账号按钮
            // A plain C# event, so it needs the explicit -= in RemoveMessage.
            ClientData.ClientActivity.Singleton.OnRefreshPrayFree += OnPrayFree;
            // Each time the grid lays out its children, the war button is moved to follow the
            // first active entry.
            m_UpBtnRootGrid.onReposition += SetBtn_DanceCompanyWar_Pos;
        }
        // 移除消息
        public override void RemoveMessage()
        {
            // Mirrors RegisterMessage one for one. The handlers removed here must be the same
            // method groups that were added.
            base.RemoveMessage();
            FuncOpenManager.Singleton.UIUnRegisterBtn(eFuncOpenKey.GuideGrowth, m_BtnGuideGrowth);
            FuncOpenManager.Singleton.UIUnRegisterBtn(eFuncOpenKey.CheckIn, m_BtnCheckIn);
            FuncOpenManager.Singleton.UIUnRegisterBtn(eFuncOpenKey.Activity, m_BtnActivity);
            FuncOpenManager.Singleton.UIUnRegisterBtn(eFuncOpenKey.Rank, m_BtnRank);
            FuncOpenManager.Singleton.UIUnRegisterBtn(eFuncOpenKey.WishingWell, m_BtnWishingWell);
            Common.Messenger.Messenger<bool>.RemoveListener("IsShowGodBlessUI", RefreshRootStatus);
            Common.Messenger.Messenger<bool>.RemoveListener(ClientData.ClientActivity.Activity_StarLightIsShow, IsShowStarLight);//星光大道入口早开
            Common.Messenger.Messenger<bool>.RemoveListener("IsShowFishUI", RefresnFishStatus);
            //神秘商店
            Common.Messenger.Messenger<bool>.RemoveListener("clientMysticIsShow", IsShowMysticShop);
            //松子商店
            Common.Messenger.Messenger<bool>.RemoveListener("clientSongZiShopIsShow", IsShowSongZiShop);
            //舞者礼包
            Common.Messenger.Messenger<bool, uint>.RemoveListener(ClientData.ClientActivity.Activity_DancerGiftIsShow, IsShowDancerGift);
            //嘉年华战令
            Common.Messenger.Messenger<bool>.RemoveListener("Str_ShowCarnivalBtn", ShowCarnivalActivity);
            Common.Messenger.Messenger.RemoveListener("OnRefreshRechargeInfo", RefreshRecharge);
            Common.Messenger.Messenger<ushort, ushort>.RemoveListener("OnRefreshLevel", OnRefreshLevel);           //有没有开启松子大作战

            //团子礼包
            Common.Messenger.Messenger<bool>.RemoveListener("Str_OnOpenActivityTuanZiGift", OnOpenTuanziState);  //开启团子礼包(服务器)
            Common.Messenger.Messenger.RemoveListener("Str_RefreshSpecialGiftTime", RefreshSpecialGiftActive);
            Common.Messenger.Messenger<JallaRa.GameMsg_S2C_ActivityCarnivalInfoRes>.RemoveListener("Str_OpenCarnivalActivityHandle", OpenCarnivalActivityHandle);
            Common.Messenger.Messenger<bool>.RemoveListener("RefreshionFashionBattleTime", IsShowFashionBattle);
            Common.Messenger.Messenger.RemoveListener(Common.Messenger.MessengerEventDef.BindAccountBack, IsShowBindAccount);  //绑定账号成功后，隐藏绑定账号按钮
            ClientData.ClientActivity.Singleton.OnRefreshPrayFree -= OnPrayFree;
            m_UpBtnRootGrid.onReposition -= SetBtn_DanceCompanyWar_Pos;

        }
        // 初始化
        public override void InitWndOnAwake()
        {
            // The click handlers are wired once per instance. Assigning onClick replaces any
            // handler already on that listener instead of adding another one.
            base.InitWndOnAwake();

            UIEventListener.Get(m_BtnGuideGrowth).onClick = ClickGuideGrowth;
            UIEventListener.Get(m_BtnCheckIn).onClick = ClickCheckIn;
            UIEventListener.Get(m_BtnSevenDaysBattle).onClick = ClickSevenDaysBattle;
            UIEventListener.Get(m_btnRecharge).onClick = ClickRecharge;
            UIEventListener.Get(m_BtnActivity).onClick = ClickOpenActiviy;
            UIEventListener.Get(m_BtnRank).onClick = ClickOpenRank;
            UIEventListener.Get(m_BtnWishingWell).onClick = ClickOpenWishingWell;
            UIEventListener.Get(m_btnOpenMenu.gameObject).onClick = ClickOpenUpExtendBtn;
            UIEventListener.Get(m_BtnFacebook).onClick = ClickFacebookBtn;
            UIEventListener.Get(m_BtnSpecialGift).onClick = ClickSpecialGift;
            UIEventListener.Get(m_BtnStarLight).onClick = ClickStarLight;
            UIEventListener.Get(m_ComeAcrossBtn).onClick = ClickComeAcrossBtn;
            UIEventListener.Get(m_BtnBlindBox).onClick = ClickBlindBox;
            UIEventListener.Get(m_BtnIdolActivity.gameObject).onClick = FestivalClick;
            UIEventListener.Get(m_BtnShowMystic.gameObject).onClick = ShowMysticClick;
            UIEventListener.Get(m_BtnNewFlash).onClick = ClickNewFlash;
            UIEventListener.Get(m_BtnIdolThrone).onClick = ClickOpenIdolThrone;
            UIEventListener.Get(m_BtnMagicMark).onClick = OnClickMagicMark;
            UIEventListener.Get(m_BtnCarnivalActivity).onClick = OnClickCarnivalActivity;
            UIEventListener.Get(m_BtnNewGift).onClick = OnClickNewGift;
            UIEventListener.Get(m_BtnPinenutsShop).onClick = OnClickPinenutsShop;
            UIEventListener.Get(m_BtnDancerGift).onClick = OnClickDancerGift;
            UIEventListener.Get(m_BtnSongZiTreasure).onClick = OnClickSongZiTreasure;
            UIEventListener.Get(m_Btn_TuanZiGift).onClick = OnClickTuanZiGift;  //团子礼包按钮
            UIEventListener.Get(m_Btn_Pray).onClick = OnClickPray;
            UIEventListener.Get(m_Btn_cs_qq).onClick = OnClick_QQ_AdditiveGroup;
            UIEventListener.Get(m_Btn_cs_wx).onClick = OnClick_WX_AdditiveGroup;

            UIEventListener.Get(m_Btn_Dance_Company_war).onClick = OnClick_Dance_Company_war;

            // The bind-account button can be missing from the prefab, so its click is wired only
            // when it exists.
            if (m_Btn_BindAccount != null) //绑定账号按钮
            {
                UIEventListener.Get(m_Btn_BindAccount).onClick = OnClickmBindAccount;
            }

            UIEventListener.Get(m_Btn_FashionBattle).onClick = OnClickFashionBattle;
            // Must run before any click on the toggle, because ClickOpenUpExtendBtn uses
            // openMenuCollider directly.
            openMenuCollider = m_btnOpenMenu.GetComponent<BoxCollider>();
            // Adds right-edge safe-area handling to the top-right anchor under Panel_3.
            SafeArea.AddComponent(transform.Find("Panel_3/Anchor_TR"), ESafeArea.Right);
            if (this.gameObject)
            {
                Debug.Log("测试测试");
            }
            ;
        }

        // 显示窗口 
        public override void OnShowWnd(UIWndData wndData)
        {
            // The order matters here. createParam is assigned before the anchor check and before
            // OnReadShow reads it, and visibility is set before SetBgWidth counts the active
            // buttons.
            base.OnShowWnd(wndData);
            OnPrayFree();
            // ExData must be a WorldUpButtomCreateParam or null. An object of another type throws
            // InvalidCastException at this cast.
            createParam = (WorldUpButtomCreateParam)wndData.ExData;
            IsShowStarLight(ClientData.ClientActivity.Singleton.IsOpenStarLight);
            IsShowMagicMark(ClientData.ClientActivity.Singleton.IsOpenMagicMark);
            // Only sends the carnival info request. The button is updated later in
            // OpenCarnivalActivityHandle.
            IsShowCarnivalActivity();
            // Sets a static field on CommonFunJump, so the value is shared with every other user
            // of that field.
            CommonFunJump.guideGrowthTagIndex = Config_t_guidance_of_growth.Singleton.minTagType;
            CheckGuideGrowthIsOpen();

            // Zero means the prefab's anchor is kept. For example, an absolute of -40 sets the top
            // anchor offset to -40.
            if (createParam != null && createParam.absolute != 0)
            {
                m_WidgetAnchor.topAnchor.absolute = createParam.absolute;
            };
            CheckMeetIsopen();
            CheckFacebookIsopen();
            // Only asks ClientActivity for special gift info. RefreshSpecialGiftActive sets the
            // button when "Str_RefreshSpecialGiftTime" is broadcast.
            CheckSpecialGiftIsOpen();
            CheckBlindBoxIsopen();   //盲盒
            CheckNewGift();
            // Reads the first row of the idol road constant table. An empty table throws
            // IndexOutOfRangeException here.
            m_IdolActivityName.text = Config_t_activity_idolroad_constant.Singleton.Array[0].f_Activity_Name;
            // Besides setting the idol button's visibility, this loads the button's icon texture
            // the first time the activity is open.
            CheckFestivalIsOpen(); //偶像活动打开
            CheckDancerGiftOpen(); //舞者礼包打开
            IsShowMysticShop(ClientData.ClientMysticShop.Singleton.isOpen);
            IsShowSongZiShop(ClientData.ClientSongZiShop.Singleton.isOpen);
            IsShowSongZiTreasure(ClientData.ClientActivity.Singleton.IsOpenSongZiTreasure); //松子大作战 提示是否开启
            IsShowTuanZiGitf(ClientData.ClientActivity.Singleton.IsOpenTuanZiGift);  //是否开启团子礼包
            IsShowBindAccount();  //是否显示绑定网页二维码账号
            // The manager enumerates GetLittleRedPoint for this window, so the widgets used there
            // must already be set up.
            LittleRedPointManager.Singleton.Register(this);
            // These three subscriptions are removed in OnHideWnd, so each show must be paired with
            // a hide or the handlers run more than once.
            ClientData.ClientTask.Singleton.TaskChangeEvent += OnStarLight;
            ClientData.ClientActivity.Singleton.StarLightEvent += OnStarLight;
            ClientData.ClientCheckIn.Singleton.ChickInEvent += OnCheckInChange;
            // Applies the initial red-point state. The true argument is overwritten inside
            // OnStarLight.
            OnStarLight(true);
            // Passing false makes OnCheckInChange compute the red point from ShowRedPoint instead
            // of forcing it on.
            OnCheckInChange(false);
            // Must come after all the visibility calls above, because it counts the grid children
            // that are active at this moment.
            SetBgWidth();
            SafeArea safe_area = m_WidgetAnchor.gameObject.GetComponent<SafeArea>();
            if (safe_area != null)
                safe_area.OnAdaptation();

            // Places the war button before the grid raises its first reposition event.
            SetBtn_DanceCompanyWar_Pos();
            // The menu toggle is hidden while the current room is a dance company war room.
            m_btnOpenMenu.gameObject.SetActive(ClientData.ClientRoom.Singleton.CurrRoomInfo.roomType != ClientData.CreateRoomType.DanceCompanyWar);

            m_Btn_cs_qq.gameObject.SetActive(GameDefine.IsShow_QQ_AdditiveGroup);
            m_Btn_cs_wx.gameObject.SetActive(GameDefine.IsShow_WX_AdditiveGroup);
        }
        /// <summary>
        /// Finds the first active grid child in hierarchy order. The war button is briefly made a
        /// child of the grid, so that its localPosition can be set in grid space at offset (-110,
        /// -4) from that child. It is then moved back under the grid's parent. Setting
        /// Transform.parent keeps the world position, so the placement survives the move back.
        /// Keeping the button outside the grid means SetBgWidth does not count it. Example: if the
        /// first active child is at (200, 0), the button lands at (90, -4) in grid space. If no
        /// child is active, the button stays where it is.
        /// </summary>
        private void SetBtn_DanceCompanyWar_Pos()
        {
            for (int i = 0, count = m_UpBtnRootGrid.transform.childCount; i < count; i++)
            {
                if (m_UpBtnRootGrid.transform.GetChild(i).gameObject.activeSelf)
                {
                    m_Btn_Dance_Company_war.transform.parent = m_UpBtnRootGrid.transform;
                    m_Btn_Dance_Company_war.transform.localPosition = m_UpBtnRootGrid.transform.GetChild(i).localPosition + new Vector3(-110, -4, 0);
                    m_Btn_Dance_Company_war.transform.parent = m_UpBtnRootGrid.transform.parent;
                    break;
                }
            }

        }
        // 显示窗口给只读模式使用
        public override void OnReadShow()
        {
            // Runs after OnShowWnd has stored createParam. When the window is not in world mode,
            // the menu is toggled once. That toggle flips openMenu, so it closes the menu if the
            // menu is already open.
            base.OnReadShow();

            if (createParam != null && !createParam.isWorld)
            {
                ClickOpenUpExtendBtn(null);
            }
        }
        /// <summary>
        /// Fires on level changes. The show check itself does not use either level value.
        /// </summary>
        private void OnRefreshLevel(ushort arg1, ushort arg2)
        {
            CheckSongZiTreasureOpen(arg2);
        }
        /// <summary>
        /// Each IsShow setter follows the same pattern. It sets one button's active state, marks
        /// the grid so UIGrid lays it out again on its next update, and calls ShowUpExtendBtn so
        /// the effects and animation match openMenu.
        /// </summary>
        private void IsShowMysticShop(bool isShow)
        {
            m_BtnShowMystic.SetActive(isShow);
            m_UpBtnRootGrid.repositionNow = true;
            ShowUpExtendBtn();
        }
        private void IsShowSongZiShop(bool isShow)
        {
            m_BtnPinenutsShop.SetActive(isShow);
            m_UpBtnRootGrid.repositionNow = true;
            ShowUpExtendBtn();
        }
        private void IsShowSongZiTreasure(bool isShow)
        {
            m_BtnSongZiTreasure.SetActive(isShow);
            m_UpBtnRootGrid.repositionNow = true;
            ShowUpExtendBtn();
        }

        private void IsShowTuanZiGitf(bool isShow)
        {
            m_Btn_TuanZiGift.SetActive(isShow);  //是否开启团子礼包
            m_UpBtnRootGrid.repositionNow = true;
            ShowUpExtendBtn();
        }
        private void IsShowPray(bool isShow)
        {
            m_Btn_Pray.SetActive(isShow);
            m_UpBtnRootGrid.repositionNow = true;
            ShowUpExtendBtn();
        }

        /// <summary>
        /// Called on show and again after the bind-account callback. ClientLogin decides whether
        /// the button is visible.
        /// </summary>
        private void IsShowBindAccount()
        {
            if (m_Btn_BindAccount != null)
            {
                bool isBindAccount = ClientData.ClientLogin.Singleton.ShowBindAccountBtn();

                m_Btn_BindAccount.SetActive(isBindAccount);
            }
        }

        /// <summary>
        /// Can only turn the button on. Hiding it is left to the IsShowDancerGift broadcast.
        /// </summary>
        private void CheckDancerGiftOpen()
        {
            if (ClientData.ClientActivity.Singleton.DancerGiftIsOpen)
            {
                m_BtnDancerGift.SetActive(true);
            }
        }

        private void OnOpenTuanziState(bool isOpen)
        {
            IsShowTuanZiGitf(isOpen);
        }

        /// <summary>
        /// Like CheckDancerGiftOpen, this only shows the button. It does nothing when the activity
        /// is closed.
        /// </summary>
        private void CheckSongZiTreasureOpen(ushort roleLevel)
        {
            if (ClientData.ClientActivity.Singleton.IsOpenSongZiTreasure)
            {
                m_BtnSongZiTreasure.SetActive(true);
                m_UpBtnRootGrid.repositionNow = true;
                ShowUpExtendBtn();
            }
        }

        private void IsShowDancerGift(bool isShow, uint id)
        {
            m_BtnDancerGift.SetActive(isShow);
            m_UpBtnRootGrid.repositionNow = true;
            ShowUpExtendBtn();
        }
        private void IsShowMagicMark(bool isShow)
        {
            m_BtnMagicMark.SetActive(isShow);
            m_UpBtnRootGrid.repositionNow = true;
            ShowUpExtendBtn();
        }
        /// <summary>
        /// Fire-and-forget. The reply is delivered through the "Str_OpenCarnivalActivityHandle"
        /// listener.
        /// </summary>
        private void IsShowCarnivalActivity()
        {
            JallaRa.GameMsg_C2S_ActivityCarnivalInfo info = new JallaRa.GameMsg_C2S_ActivityCarnivalInfo();
            ClientData.ClientActivity.Singleton.SendMsg_ISOpenCarnivalActivityHandle(info);

        }
        /// <summary>
        /// The flag is inverted: the check-in button is hidden once IsCheckIn is true. For example,
        /// IsCheckIn true gives SetActive(false).
        /// </summary>
        private void IsShowChickIn(bool isShow)
        {
            m_BtnCheckIn.SetActive(!isShow);
            m_UpBtnRootGrid.repositionNow = true;
            ShowUpExtendBtn();
        }
        /// <summary>
        /// Visibility comes from ClientActivity.CarnivalOpen, not from the reply object. The flag
        /// is set before the asynchronous load starts, so a second reply arriving before the
        /// callback does not start a second load. When the effect already exists, it is only
        /// matched to openMenu. When the activity is closed, the effect is unloaded.
        /// </summary>
        private void OpenCarnivalActivityHandle(JallaRa.GameMsg_S2C_ActivityCarnivalInfoRes res)
        {
            bool isOpen = ClientData.ClientActivity.Singleton.CarnivalOpen;
            m_BtnCarnivalActivity.SetActive(isOpen);
            if (isOpen)
            {
                if (m_CarnivalAsset == null && !isLoadCarnivalAsset)
                {
                    isLoadCarnivalAsset = true;
                    // The effect is parented to the carnival button at local offset (-1, -32, 0).
                    GameHelper.LoadEffect(Common.EffectAssetHelp.Subfolder_UI, "uifx_jianianhua_001", m_BtnCarnivalActivity.transform, true, new Vector3(-1, -32, 0), (Common.EffectAssetItem assest, GameObject obj) =>
                     {
                         m_CarnivalAsset = assest;
                         m_CarnivalEffect = obj;
                         // EffectClip plus a UIRenderQueueSorter tied to the button's widget with
                         // Offset 1 make the particle effect sort against the NGUI widget it sits
                         // on.
                         m_CarnivalEffect.AddComponent<EffectClip>();
                         UIRenderQueueSorter renderQueue = m_CarnivalEffect.AddComponent<UIRenderQueueSorter>();
                         renderQueue.Source = m_BtnCarnivalActivity.GetComponent<UIWidget>();
                         renderQueue.Offset = 1;
                         renderQueue.Initialize();
                         // Uses openMenu as it is when the load finishes, which may differ from
                         // its value when the request was made.
                         m_CarnivalEffect.SetActive(openMenu);
                     });

                }

                else if (m_CarnivalEffect != null)
                {
                    m_CarnivalEffect.SetActive(openMenu);
                }
            }
            else
            {
                GameHelper.UnLoadEffect(m_CarnivalAsset, m_CarnivalEffect);
            }

            m_UpBtnRootGrid.repositionNow = true;
            ShowUpExtendBtn();

        }

        /// <summary>
        /// The pray red dot is a child object toggled directly from isPrayHasFree.
        /// </summary>
        private void OnPrayFree()
        {
            Redpoint_Pray.SetActive(ClientData.ClientActivity.Singleton.isPrayHasFree);

        }
        /// <summary>
        /// Public entry for the "Str_ShowCarnivalBtn" broadcast. Unlike OpenCarnivalActivityHandle,
        /// it only sets visibility and loads no effect.
        /// </summary>
        public void ShowCarnivalActivity(bool show)
        {
            m_BtnCarnivalActivity.SetActive(show);
            m_UpBtnRootGrid.repositionNow = true;
            ShowUpExtendBtn();

        }

        // 隐藏窗口
        public override void OnHideWnd()
        {
            // Closes the menu and plays the hide animation, so the effects are switched off while
            // the window is hidden.
            base.OnHideWnd();
            openMenu = false;
            ShowUpExtendBtn();
            // Cleared so that a later carnival reply may try the load again if none has completed.
            isLoadCarnivalAsset = false;
            // Frees the idol icon and clears the texture reference so the widget does not keep
            // using it.
            if (m_idolActivityAsset != null)
            {
                m_idolActivityAsset.Destroy();
                m_BtnIdolActivity.mainTexture = null;
            }

            ClientData.ClientTask.Singleton.TaskChangeEvent -= OnStarLight;
            ClientData.ClientActivity.Singleton.StarLightEvent -= OnStarLight;
            ClientData.ClientCheckIn.Singleton.ChickInEvent -= OnCheckInChange;
            // Drops the event-driven red points keyed by the buttons' hash-code strings. These are
            // the same keys OnStarLight, OnCheckInChange and GetLittleRedPoint use.
            LittleRedPointManager.Singleton.RemoveEventDrive(m_BtnStarLight.GetHashCode().ToString());
            LittleRedPointManager.Singleton.RemoveEventDrive(m_BtnCheckIn.GetHashCode().ToString());
        }
        private void OnDestroy()
        {
            // Called by Unity when the object is destroyed. Each pair is passed to
            // GameHelper.UnLoadEffect whether or not its load ever ran.
            GameHelper.UnLoadEffect(m_blindBoxAsset, m_blindBoxEffect);
            GameHelper.UnLoadEffect(m_RechargeEffectAsset, m_RechargeEffectObj);
            GameHelper.UnLoadEffect(m_CarnivalAsset, m_CarnivalEffect);
            GameHelper.UnLoadEffect(m_NewGiftEffect, m_NewGiftEffectObj);
        }
        /// <summary>
        /// 新手引导手动关闭菜单处理
        /// </summary>
        private void OnEnable()
        {
            // Runs every time the GameObject becomes active, including after RefresnFishStatus
            // turns it back on, so the menu starts expanded each time.
            openMenu = true;
            ShowUpExtendBtn();
        }

        public override void SetActiveByRoot(bool state)
        {
            // After the base class toggles the root, the menu animation is replayed. With the menu
            // closed, the activity group's alpha is forced to 0 so the group stays invisible.
            base.SetActiveByRoot(state);
            ShowUpExtendBtn();
            if(!openMenu)
            {
                activitiesGroup.alpha = 0;
            }
        }
        /// <summary>
        /// 检查成长任务是否开启
        /// </summary>
        private void CheckGuideGrowthIsOpen()
        {
            // The guide growth button is hidden on every show. FuncOpenManager also has this
            // button registered.
            bool isOpen = false;

            m_BtnGuideGrowth.SetActive(isOpen);
        }
        /// <summary>
        /// 检查特惠礼包是否开启
        /// </summary>
        private void CheckSpecialGiftIsOpen()
        {
            // Only a request. The reply arrives as the "Str_RefreshSpecialGiftTime" broadcast
            // handled by RefreshSpecialGiftActive.
            ClientData.ClientActivity.Singleton.GetSpecialGiftInfo();
        }

        private void RefreshSpecialGiftActive()
        {
            // This path triggers a grid relayout but does not call ShowUpExtendBtn.
            m_BtnSpecialGift.gameObject.SetActive(ClientData.ClientActivity.Singleton.SpecialGiftIsOpen);
            m_UpBtnRootGrid.repositionNow = true;
        }

        private void ClickGuideGrowth(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_guide_growth);
        }

        private void ClickCheckIn(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_checkin);
        }

        private void ClickFacebookBtn(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_facebook);
        }

        private void ClickComeAcrossBtn(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_come_across);
        }
        /// <summary>
        /// 七日战斗
        /// </summary>
        /// <param name="go"></param>
        private void ClickSevenDaysBattle(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_seven_days_of_battle);
        }
        /// <summary>
        /// 新闪伴公告
        /// </summary>
        /// <param name="go"></param>
        private void ClickNewFlash(GameObject go)
        {
            // Uses the same two-flag form as CreateUI: the first flag is the group, the second is
            // the window shown in it.
            UIManager.ShowUISync(UIFlag.ui_newflash, UIFlag.ui_newflash_billboard);
        }
        private void ClickOpenIdolThrone(GameObject go)
        {
            // Passes ui_world along with the function type to CommonFunJump.
            CommonFunJump.Singleton.FunWndSkip((uint)FunType.IdolThrone, UIFlag.ui_world);
        }
        /// <summary>
        /// 新增功能盲盒入口
        /// </summary>
        /// <param name="go"></param>
        private void ClickBlindBox(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_blind_box, UIFlag.ui_blind_box);
        }
        private void FestivalClick(GameObject go)
        {
            // The two branches are independent. The exchange branch opens the idol window only
            // after the exchange info reply callback runs. The recycle branch only sends its
            // request. When neither activity is open, the click does nothing.
            if (ClientData.ClientActivity.Singleton.IdolRoad_ExchangeIsOpen)
            {
                ClientData.ClientActivity.Singleton.SendMsgGetActivityExchangeInfo((uint)ClientData.ActivityType.IdolExchangeActivity, delegate ()
                {
                    UIManager.ShowUISync(UIFlag.ui_idol, UIFlag.ui_idol_activity);
                });
            }
            if (ClientData.ClientActivity.Singleton.IdolRoad_RecycleIsOpen)
            {
                ClientData.ClientActivity.Singleton.SendMsgGetRecycleInfo();
            }
        }

        private void ShowMysticClick(GameObject go)
        {
            UI_ShopMysticWnd.CreateUI();
        }
        /// <summary>
        /// 充值
        /// </summary>
        /// <param name="go"></param>
        private void ClickRecharge(GameObject go)
        {
            ClientData.ClientVIP.Singleton.OpenChargeWnd();
        }
        /// <summary>
        /// 打开活动
        /// </summary>
        /// <param name="go"></param>
        private void ClickOpenActiviy(GameObject go)
        {
            // The window exists only on the Lua side. The "not opened" tip appears when Lua is
            // off, when the UI_ActivityWnd table is missing, or when it has no Show function.
            bool isOpen = false;
            if (GameDefine.IsOpenLua)
            {
                LuaTable main = XLuaManager.Singleton.GetLuaTable("UI_ActivityWnd");
                if (main != null)
                {
                    // XLua maps the table's Show field to a C# Action delegate. If the field is
                    // absent, the delegate is null.
                    Action onClick = main.Get<Action>("Show");
                    if (onClick != null)
                    {
                        onClick();
                        isOpen = true;
                    }
                }
            }
            if (!isOpen)
            {
                UIMessageMgr.ShowSystemUnopenedMsgTip();
            }
        }
        /// <summary>
        /// 客服
        /// </summary>
        /// <param name="_go"></param>
        private void ClickService(GameObject _go)
        {
            UIManager.ShowUISync(UIFlag.ui_service);
        }
        /// <summary>
        /// 特感礼包
        /// </summary>
        /// <param name="go"></param>
        private void ClickSpecialGift(GameObject go)
        {
            UI_SpecialGiftWnd.Create();
        }
        /// <summary>
        /// 星光大道
        /// </summary>
        /// <param name="go"></param>
        private void ClickStarLight(GameObject go)
        {
            UI_StarLightWnd.Create();
        }

        private void ClickEntertainmentWar(GameObject go)
        {
            UI_EntertainmentWarWnd.Create();
        }
        /// <summary>
        /// Bingo游戏
        /// </summary>
        /// <param name="go"></param>
        private void OnClickBingoBtn(GameObject go)
        {
            // Same Lua lookup pattern as ClickOpenActiviy, using the Bingo window table.
            bool isOpen = false;
            if (GameDefine.IsOpenLua)
            {
                LuaTable main = XLuaManager.Singleton.GetLuaTable("UI_Activity_BingoWnd");
                if (main != null)
                {
                    Action onClick = main.Get<Action>("Show");
                    if (onClick != null)
                    {
                        onClick();
                        isOpen = true;
                    }
                }
            }
            if (!isOpen)
            {
                UIMessageMgr.ShowSystemUnopenedMsgTip();
            }
        }

        /// <summary>
        /// 魅力标识
        /// </summary>
        /// <param name="go"></param>
        private void OnClickMagicMark(GameObject go)
        {
            // Same Lua lookup pattern, using the magic mark window table.
            bool isOpen = false;
            if (GameDefine.IsOpenLua)
            {
                LuaTable main = XLuaManager.Singleton.GetLuaTable("UI_Activity_MagicMarkWnd");
                if (main != null)
                {
                    Action onClick = main.Get<Action>("Show");
                    if (onClick != null)
                    {
                        onClick();
                        isOpen = true;
                    }
                }

            }
            if (!isOpen)
            {
                UIMessageMgr.ShowSystemUnopenedMsgTip();
            }
        }
        /// <summary>
        /// 嘉年华战令
        /// </summary>
        /// <param name="go"></param>
        private void OnClickCarnivalActivity(GameObject go)
        {
            CommonFunJump.Singleton.OpenCarnivalActivity();
        }
        /// <summary>
        /// 打开舞台荣耀界面
        /// </summary>
        /// <param name="go"></param>
        private void ClickOpenRank(GameObject go)
        {
            // When a room window is current, the rank window opens on top of it and that room
            // window's root is hidden. Otherwise the world map opens the hall of fame building.
            UIWndBase uibase = CommonFunJump.Singleton.GetCurrentRoomUIWnd();
            if (uibase != null)
            {
                UIManager.ShowUISync(UIFlag.ui_rank);
                uibase.SetActiveByRoot(false);
            }
            else
            {
                Common.AppInterface.GUIModule.WorldMapCtrl.OpenBuilding(WorldMapView.BuildingType.HallofFame);
            }
        }
        private void ClickOpenWishingWell(GameObject go)
        {
            CommonFunJump.Singleton.FunWndSkip((uint)FunType.WishingWell, UIFlag.ui_world);
        }

        /// <summary>
        /// 新人礼包
        /// </summary>
        /// <param name="go"></param>
        private void OnClickNewGift(GameObject go)
        {
            UI_NewGiftWnd.CreateWnd();
        }

        /// <summary>
        /// 松子商店
        /// </summary>
        /// <param name="go"></param>
        private void OnClickPinenutsShop(GameObject go)
        {
            UI_Pinenuts_Shop.CreateUI();
        }

        private void OnClickDancerGift(GameObject go)
        {
            UI_DancerGift.CreateUI();
        }

        private void OnClickSongZiTreasure(GameObject go)
        {
            UI_SongZi_Treasure.CreateUI();
        }
        private void OnClickTuanZiGift(GameObject go)
        {
            UI_Activity_World_TuanZiGift.Create();
        }
        //点击QQ按钮
        private void OnClick_QQ_AdditiveGroup(GameObject go)
        {
            UI_ScanCodeJoinGroup.CreatWnd(ScanCodeJoinGroupType.qq);
        }
        //点击微信按钮
        private void OnClick_WX_AdditiveGroup(GameObject go)
        {
            UI_ScanCodeJoinGroup.CreatWnd(ScanCodeJoinGroupType.wx);
        }

        private void OnClickPray(GameObject go)
        {
            // A closed pray activity gives a localized tip instead of opening the window.
            if (ClientData.ClientActivity.Singleton.IsOpenPray)
            {
                UIManager.ShowUISync(UIFlag.ui_activity_pray);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("活动暂未开启"));
            }
        }
        //点击舞团战
        private void OnClick_Dance_Company_war(GameObject go)
        {
            // The checks run in order and stop at the first failure: stage ended, then the dance
            // group feature locked, then group membership. A player who is not in a group gets an
            // OK/Cancel box, and OK opens the regiment list.
            if (ClientData.ClientDanceCompany.Singleton.GetCurDCWStageType() == ClientData.DCWStageType.EDanceGroupFightState_End)
            {
                UIMessageMgr.ShowMessageTips("舞团战暂未开启");
                return;
            }
            if (!FuncOpenManager.Singleton.IsEnabled(eFuncOpenKey.DanceGroup))
            {
                UIMessageMgr.ShowMessageTips("舞团尚未解锁，先去提升等级吧！");
                return;
            }
            if (ClientData.ClientDanceRegiment.Singleton.IsJoinDanceGroup)
            {
                UIManager.ShowUISync(UIFlag.ui_dance_company_war, UIFlag.ui_dance_company_war);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("您尚未加入舞团，是否前往加入舞团？"), () =>
                {
                    UIManager.ShowUISync(UIFlag.ui_dance_regiment, UIFlag.ui_dance_regiment_list);
                }, null);
            }
        }

        /// <summary>
        /// 打开绑定账号网站
        /// </summary>
        /// <param name="go"></param>
        private void OnClickmBindAccount(GameObject go)
        {
               UIManager.ShowUISync(UIFlag.ui_login,UIFlag.ui_bindlogin);
        }
        /// <summary>
        /// 菜单面板
        /// </summary>
        #region 上方快捷展开按钮
        private bool openMenu = false;
        private void ClickOpenUpExtendBtn(GameObject go)
        {
            // The collider stays disabled until the animation's OnShow or OnHide callback enables
            // it again. Taps during the animation are therefore ignored, which keeps openMenu in
            // step with the animation.
            openMenuCollider.enabled = false;
            openMenu = !openMenu;
            ShowUpExtendBtn();
        }
        private List<Item_t_activity_exchange> exchargeList;

        private JallaRa.ActivityExchange activityExcharge;
        /// <summary>
        /// The four effect instances are toggled to openMenu so they follow the menu state. Each is
        /// skipped while it is still null because its load has not finished.
        /// </summary>
        private void ShowUpExtendBtn()
        {
            if (m_blindBoxEffect != null)
            {
                m_blindBoxEffect.SetActive(openMenu);
            }
            if (m_CarnivalEffect != null)
            {
                m_CarnivalEffect.SetActive(openMenu);
            }
            if (m_RechargeEffectObj != null)
            {
                m_RechargeEffectObj.SetActive(openMenu);
            }
            if (m_NewGiftEffectObj != null)
            {
                m_NewGiftEffectObj.SetActive(openMenu);
            }
            // Groups of eight, rounded up. For example, 13 open entries give 13 / 8 = 1 with
            // remainder 5, so 2 groups.
            int CountNumber = getIsOpenActivitiesCount();
            int groupNumber = CountNumber / 8;
            if (CountNumber % 8 > 0)
            {
                groupNumber++;
            }


            if (openMenu == true)
            {
                m_MenuBg.gameObject.SetActive(true);
                // The callbacks are replaced on every call, so only the most recent toggle's
                // callback runs when the animation ends.
                animation.OnShow = () =>
                {
                    m_btnOpenMenu.spriteName = "new/btn_menu_open";
                    openMenuCollider.enabled = true;
                };
                animation.Show();
            }
            else
            {
                // The background is deactivated only in the end callback, so it stays visible
                // while the collapse animation plays.
                animation.OnHide = () =>
                {
                    m_btnOpenMenu.spriteName = "new/btn_menu_close";
                    m_MenuBg.gameObject.SetActive(false);
                    openMenuCollider.enabled = true;
                };
                animation.Hide();
            }

            // Lets other listeners follow the menu's open state.
            Common.Messenger.Messenger<bool>.Broadcast("Str_RefeshWorldMenuBgShow", openMenu);

        }

        /// <summary>
        /// Adds one for each open condition below, plus a fixed 3 and one more if the new-flash
        /// button is active. For example, with only the world map view present and the new-flash
        /// button inactive, the result is 1 + 3 = 4. CheckFestivalIsOpen may call ShowUpExtendBtn,
        /// which calls back into this method. By then the idol button's state already matches, so
        /// the recursion stops after one level.
        /// </summary>
        private int getIsOpenActivitiesCount()
        {
            int groupNumber = 0;
            if (Common.AppInterface.GUIModule.WorldMapCtrl.View != null)
            {
                groupNumber++;
            }
            if (ClientData.ClientActivity.Singleton.SpecialGiftIsOpen)
            {
                groupNumber++;
            }
            if (ClientData.ClientMysticShop.Singleton.isOpen)
            {
                groupNumber++;
            }
            if (ClientData.ClientPlayer.Singleton.isSystemOpen(ClientData.EFunctionSwitch.EFunctionSWitch_BlindBox))
            {
                groupNumber++;
            }
            if (ClientData.ClientActivity.Singleton.IsOpenStarLight)
            {
                groupNumber++;
            }
            if (ClientData.ClientPlayer.Singleton.isSystemOpen(ClientData.EFunctionSwitch.EFunctionSwitch_Meet))
            {
                groupNumber++;
            }
            if (ClientData.ClientPlayer.Singleton.isSystemOpen(ClientData.EFunctionSwitch.EFunctionSwitch_Facebook))
            {
                groupNumber++;
            }
            if (CheckFestivalIsOpen())
            {
                groupNumber++;
            }
            if (ClientData.ClientActivity.Singleton.IsOpenFishExchange)
            {
                groupNumber++;
            }
            if (ClientData.ClientActivity.Singleton.IsOpenMagicMark)
            {
                groupNumber++;
            }
            if (ClientData.ClientMysticShop.Singleton.isOpen)
            {
                groupNumber++;
            }
            groupNumber += 3;
            if (m_BtnNewFlash.activeSelf)
            {
                groupNumber++;
            }
            return groupNumber;

        }
        #endregion

        //7日战斗是否开启
        private void IsShowSevenDays(bool isShow)
        {
            // Changes only visibility and grid layout. The menu animation is not replayed.
            m_BtnSevenDaysBattle.SetActive(isShow);
            m_UpBtnRootGrid.repositionNow = true;
        }

        /// <summary>
        /// 盲盒是否开启
        /// </summary>
        public void CheckBlindBoxIsopen()
        {
            // Shows the blind box entry only while its function switch is on.
            m_BtnBlindBox.SetActive(ClientData.ClientPlayer.Singleton.isSystemOpen(ClientData.EFunctionSwitch.EFunctionSWitch_BlindBox));
            m_UpBtnRootGrid.repositionNow = true;
        }

        private void CheckNewGift()
        {
            // Looks up the recharge config row with f_type 2. The button shows when that row's
            // switch is 1, the gift is either not yet charged or still has a reward to claim, and
            // FirstChargeReward for its id is false. For example, switch 1, HasGiftCharged true
            // and CanGetNewGiftReward false give false, so the button is hidden.
            var newGiftItem = Array.Find(Config_t_RechargeFirst.Singleton.Array, s => s.f_type == 2);
            bool isOpen = newGiftItem.f_switch == 1 && 
                (!ClientData.ClientVIP.Singleton.HasGiftCharged || ClientData.ClientVIP.Singleton.CanGetNewGiftReward)&&
                (!ClientData.ClientVIP.Singleton.FirstChargeReward(newGiftItem.f_id));
            m_BtnNewGift.SetActive(isOpen);
            // The effect is loaded at most once, the first time the gift is open.
            if (isOpen && !m_LoadNewGiftEffect)
            {
                m_LoadNewGiftEffect = true;
                if (m_NewGiftEffect == null)
                {

                    // Parented at the button's origin with the same clipping and render queue
                    // setup as the carnival effect.
                    GameHelper.LoadEffect(Common.EffectAssetHelp.Subfolder_UI, "uifx_xinshoulibao_001", m_BtnNewGift.transform, true, Vector3.zero, (Common.EffectAssetItem asset, GameObject obj) =>
                    {
                        m_NewGiftEffect = asset;
                        m_NewGiftEffectObj = obj;
                        //给特效加载剪裁脚本
                        m_NewGiftEffectObj.AddComponent<EffectClip>();
                        UIRenderQueueSorter renderQueue = m_NewGiftEffectObj.AddComponent<UIRenderQueueSorter>();
                        renderQueue.Source = m_BtnNewGift.GetComponent<UIWidget>();
                        renderQueue.Offset = 1;
                        renderQueue.Initialize();
                        m_NewGiftEffectObj.SetActive(openMenu);
                    });
                }
                else
                {
                    m_NewGiftEffectObj.SetActive(openMenu);
                }
            }
            m_UpBtnRootGrid.repositionNow = true;
        }

        /// <summary>
        /// When shown, Star Avenue info is also requested so the related data can refresh.
        /// </summary>
        private void IsShowStarLight(bool isShow)
        {
            m_BtnStarLight.SetActive(isShow);
            m_UpBtnRootGrid.repositionNow = true;
            if (isShow)
            {
                ClientData.ClientActivity.Singleton.GetStarAvenueInfo();
            }
        }
        /// <summary>
        /// A public overload that reads IsOpenPray itself instead of taking a flag.
        /// </summary>
        public void IsShowPray()
        {
            m_Btn_Pray.SetActive(ClientData.ClientActivity.Singleton.IsOpenPray);
            m_UpBtnRootGrid.repositionNow = true;
        }
        /// <summary>
        /// 检测偶像活动是否开启
        /// </summary>
        private bool CheckFestivalIsOpen()
        {
            // Open if any of the drop, exchange or recycle idol road activities is open.
            bool isOpen = ClientData.ClientActivity.Singleton.IdolRoad_DropIsOpen || ClientData.ClientActivity.Singleton.IdolRoad_ExchangeIsOpen ||
                          ClientData.ClientActivity.Singleton.IdolRoad_RecycleIsOpen;
            // The button and layout are touched only when the state actually changes. This method
            // also runs inside red-point predicates and getIsOpenActivitiesCount, so it must not
            // relayout on every call.
            if (m_BtnIdolActivity.gameObject.activeSelf != isOpen)
            {
                m_BtnIdolActivity.gameObject.SetActive(isOpen);
                m_UpBtnRootGrid.repositionNow = true;
                ShowUpExtendBtn();
            }
            if (isOpen)
            {
                // The icon is loaded once and reused. The texture is applied in the load callback
                // the first time and directly on later calls.
                if (m_idolActivityAsset == null)
                {
                    m_idolActivityAsset = new Common.MainImageAssetItem("Activity/Bg/", Config_t_activity_idolroad_constant.Singleton.Array[0].f_Activity_Icon);
                    m_idolActivityAsset.Load(() =>
                    {
                        m_BtnIdolActivity.mainTexture = m_idolActivityAsset.TexObject;
                    });
                }
                else
                {
                    m_BtnIdolActivity.mainTexture = m_idolActivityAsset.TexObject;
                }
            }
            return isOpen;
        }

        /// <summary>
        /// Runs on recharge info changes, because the new-gift condition depends on VIP charge
        /// state.
        /// </summary>
        private void RefreshRecharge()
        {
            CheckNewGift();
        }

        /// <summary>
        /// 检查偶像兑换活动是否需要显示红点
        /// </summary>
        /// <returns></returns>
        private bool CheckFestivalNeedShowRedLittlePoint()
        {
            // The config list is cached on the first call. The exchange record is fetched again on
            // every call. An item counts when the player holds enough material and a non-zero
            // PlayerPrefs flag exists under its key. It then shows the dot if its limit is 0,
            // meaning unlimited, if it has no record yet, or if its record is still below the
            // limit. For example, limit 3 and record 2 return true, while record 3 moves on to the
            // next item.
            if (!ClientData.ClientActivity.Singleton.IdolRoad_ExchangeIsOpen) return false;
            if (exchargeList == null)
            {
                exchargeList = Config_t_activity_exchange.Singleton.GetItemsByActivityType((uint)ClientData.ActivityType.IdolExchangeActivity);
            }
            activityExcharge = ClientData.ClientActivity.Singleton.GetActivityExchangeByType(ClientData.ActivityType.IdolExchangeActivity);
            for (int i = 0, max = exchargeList.Count; i < max; i++)
            {
                if (ClientData.ClientItem.Singleton.GetItemCount(exchargeList[i].Material.m_nItemID) >= exchargeList[i].Material.m_nCount)
                {
                    if (PlayerPrefs.HasKey(exchargeList[i].PlayerPrefsKey) && PlayerPrefs.GetInt(exchargeList[i].PlayerPrefsKey) != 0)
                    {
                        if (exchargeList[i].f_LimitNum == 0) return true;

                        if (!activityExcharge.m_mapRecord.ContainsKey((ushort)exchargeList[i].f_ID)) return true;

                        if (activityExcharge.m_mapRecord[(ushort)exchargeList[i].f_ID] < exchargeList[i].f_LimitNum) return true;
                    }
                }
            }
            return false;
        }
        //星光大道
        private void OnStarLight(bool add)
        {
            // The incoming argument is ignored and replaced by ClientActivity's own red-point
            // check.
            add = ClientData.ClientActivity.Singleton.isNeedShowRedPoint();
            LittleRedPointManager.Singleton.Show(m_BtnStarLight.GetHashCode().ToString(), add);
        }
        private void OnCheckInChange(bool add = false)
        {
            // Refreshes the check-in button's visibility before its red point.
            IsShowChickIn(ClientData.ClientCheckIn.Singleton.IsCheckIn);
            // A caller passing true forces the dot on. Otherwise ShowRedPoint decides.
            if (!add)
            {
                add = ClientData.ClientCheckIn.Singleton.ShowRedPoint();
            }          
            LittleRedPointManager.Singleton.Show(m_BtnCheckIn.GetHashCode().ToString(), add);
        }

        /// <summary>
        /// An iterator, so the Lua tables are read only when the manager enumerates it, not when
        /// this window registers.
        /// </summary>
        IEnumerable<LittleRedPoint> ILittleRedPointable.GetLittleRedPoint()
        {
            //圆桌会议
            yield return new LittleRedPoint(eFuncOpenKey.None, m_ComeAcrossBtn.GetComponent<UIWidget>(),  new Vector3(30, 13), ClientData.ClientCouple.Singleton.ShowMeetRedPoint);
            // Set from the activity predicate during enumeration. The expand-button predicate
            // below captures this variable, so it uses that one sample and does not call the Lua
            // function again.
            bool showActivity = false;
            if (GameDefine.IsOpenLua)
            {
                //活动
                LuaTable activityRedPoint = XLuaManager.Singleton.GetLuaTable("ActivityLittleRedPoint");
                // All three Lua entries are turned into Func<bool> delegates that the manager
                // calls to decide each dot.
                Func<bool> showRedPoint_activity = activityRedPoint.Get<Func<bool>>("ShowRedPoint_Activity");
                UIWidget activityWidget = m_BtnActivity.transform.Find("Sprite").GetComponent<UIWidget>();
                yield return new LittleRedPoint(eFuncOpenKey.Activity, activityWidget, new Vector3(30, 13), showRedPoint_activity);
                showActivity = showRedPoint_activity();
                //魅力标识
                Func<bool> active_MagicMark = activityRedPoint.Get<Func<bool>>("ShowRedPoint_MagicMark");
                UIWidget activityMagicMarkWidget = m_BtnMagicMark.transform.GetComponent<UIWidget>();
                yield return new LittleRedPoint(eFuncOpenKey.None, activityMagicMarkWidget, new Vector3(30, 13), active_MagicMark);

                //嘉年华
                LuaTable carnivalRedPoint = XLuaManager.Singleton.GetLuaTable("UI_Activity_CarnivalWnd");
                Func<bool> showRedPoint_activity_carnival = carnivalRedPoint.Get<Func<bool>>("HasRedPoint");
                UIWidget activityCarnivalWidget = m_BtnCarnivalActivity.transform.GetComponent<UIWidget>();
                yield return new LittleRedPoint(eFuncOpenKey.None, activityCarnivalWidget, new Vector3(36, 14), showRedPoint_activity_carnival);

            }

            //展开按钮
            yield return new LittleRedPoint(eFuncOpenKey.None, m_btnOpenMenu.GetComponent<UISprite>(), new Vector3(30, 13), () =>
           {
               // Called for its side effect of updating the idol button before the aggregate is
               // evaluated. The aggregate dot appears only while the menu is closed, so it
               // summarizes entries that are hidden.
               CheckFestivalIsOpen();
               return (
              //圆桌会议
              ClientData.ClientCouple.Singleton.ShowMeetRedPoint() ||
              //签到
              ClientData.ClientCheckIn.Singleton.ShowRedPoint() ||
              //神秘商店（活动）改成夜行商店
              ClientData.ClientMysticShop.Singleton.isNeedShowRedPoint() ||
              ClientData.ClientSevenDays.Singleton.isNeedShowRedPoint() ||
              //星光大道
              ClientData.ClientActivity.Singleton.isNeedShowRedPoint() ||
              //活动
              (showActivity && FuncOpenManager.Singleton.IsEnabled(eFuncOpenKey.Activity))) && !openMenu;
           });
            //偶像活动
            yield return new LittleRedPoint(eFuncOpenKey.None, m_BtnIdolActivity.GetComponent<UIWidget>(), new Vector3(30, 13), CheckFestivalNeedShowRedLittlePoint);
            // A second entry on the same idol widget, using the overload that takes a string and a
            // predicate.
            yield return new LittleRedPoint(eFuncOpenKey.None, m_BtnIdolActivity.GetComponent<UIWidget>(), new Vector3(30, 13), "", CheckFestivalIsOpen);
            // 松子商店（SG)
            yield return new LittleRedPoint(eFuncOpenKey.None, m_BtnPinenutsShop.GetComponent<UIWidget>(), new Vector3(30, 13), "", () =>
            {
                return ClientData.ClientSongZiShop.Singleton.isOpen && ClientData.ClientSongZiShop.Singleton.ShowRedPoint;
            });
            //星光大道
            yield return new LittleRedPoint(eFuncOpenKey.None, m_BtnStarLight.GetComponent<UIWidget>(), new Vector3(30, 13), m_BtnStarLight.GetHashCode().ToString());
            //签到
            yield return new LittleRedPoint(eFuncOpenKey.CheckIn, m_BtnCheckIn.GetComponent<UIWidget>(), new Vector3(30, 13), m_BtnCheckIn.GetHashCode().ToString());
            //服饰报决战
            yield return new LittleRedPoint(eFuncOpenKey.None, m_Btn_FashionBattle.GetComponent<UIWidget>(), new Vector3(30, 13),()=> 
            {
                // Shows the dot only while the fashion battle has started, the current catwalk's
                // cost is at most the role's Apt and at least one attempt remains. For example,
                // cost 5, Apt 5 and 1 remaining give true, while 0 remaining gives false.
                if (ClientData.ClientMiniGameFashionBattle.Singleton.OpenState == ClientData.FashionBattleOpenState.Started)
                {
                    if (ClientData.ClientMiniGameFashionBattle.Singleton.CurrentCatWalk.f_cosume <= ClientData.ClientPlayer.Singleton.RoleInfo.Apt && ClientData.ClientMiniGameFashionBattle.Singleton.CurRemainingTimes>0 )
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                
                }
                return false;
            });
        }

        #region 检测活动是否开启
        /// <summary>
        /// 检查会面活动是否开启
        /// </summary>
        public void CheckMeetIsopen()
        {
            // Changes only visibility and grid layout. The menu animation is not replayed.
            m_ComeAcrossBtn.SetActive(ClientData.ClientPlayer.Singleton.isSystemOpen(ClientData.EFunctionSwitch.EFunctionSwitch_Meet));
            m_UpBtnRootGrid.repositionNow = true;
        }
        /// <summary>
        /// 检查Facebook是否开启
        /// </summary>
        public void CheckFacebookIsopen()
        {
            m_BtnFacebook.SetActive(ClientData.ClientPlayer.Singleton.isSystemOpen(ClientData.EFunctionSwitch.EFunctionSwitch_Facebook));
            m_UpBtnRootGrid.repositionNow = true;
        }

        /// <summary>
        /// Used by OpenCarnivalActivityHandle to avoid starting the carnival effect load twice, and
        /// reset in OnHideWnd.
        /// </summary>
        private bool isLoadCarnivalAsset = false;

        public void ChecChargeIsopen()
        {
            
            // With recharge on, the effect is loaded under the button's "Effect" child only when
            // that child has no children. Later calls just reactivate the stored instance. With
            // recharge off, only the button is hidden.
            if (ClientData.ClientPlayer.Singleton.isSystemOpen(ClientData.EFunctionSwitch.EFunctionSwitch_Recharge))
            {
                m_btnRecharge.SetActive(true);
                Transform effectRoot = m_btnRecharge.transform.Find("Effect");
                if (effectRoot.childCount == 0)
                {
                    GameHelper.LoadEffect(Common.EffectAssetHelp.Subfolder_UI, "uifx_scanniu_001", effectRoot, true, Vector3.zero, (Common.EffectAssetItem asset, GameObject obj) =>
                     {
                         m_RechargeEffectAsset = asset;
                         m_RechargeEffectObj = obj;
                         //给特效加载剪裁脚本
                         m_RechargeEffectObj.AddComponent<EffectClip>();
                         UIRenderQueueSorter renderQueue = m_RechargeEffectObj.AddComponent<UIRenderQueueSorter>();
                         renderQueue.Source = m_btnRecharge.GetComponent<UIWidget>();
                         renderQueue.Offset = 1;
                         renderQueue.Initialize();
                         m_RechargeEffectObj.SetActive(true);
                     });

                }
                else
                {
                    m_RechargeEffectObj.SetActive(true);
                }
                m_UpBtnRootGrid.repositionNow = true;
            }

            else
            {
                m_btnRecharge.SetActive(false);
                m_UpBtnRootGrid.repositionNow = true;
            }
        }
        #endregion
        /// <summary>
        /// True from "IsShowGodBlessUI" hides this root, and false shows it again.
        /// </summary>
        private void RefreshRootStatus(bool isShowBlessUI)
        {
            SetActiveByRoot(!isShowBlessUI);
        }
        /// <summary>
        /// Deactivates the whole GameObject while the fish UI is shown. Turning it back on triggers
        /// OnEnable, which reopens the menu.
        /// </summary>
        private void RefresnFishStatus(bool isShowFishUI)
        {
            NGUITools.SetActive(this.gameObject, !isShowFishUI);
        }
        /// <summary>
        /// 服饰报决战入口
        /// </summary>
        /// <param name="isOpen"></param>
        private void IsShowFashionBattle(bool isOpen)
        {
            // Hidden whenever the event reports closed or the player is in a room, even if the
            // battle is running.
            bool IsInroom = ClientData.ClientRoom.Singleton.CurrRoomInfo.isInRoom;
            if (!isOpen || IsInroom)
            {
                m_Btn_FashionBattle.SetActive(false);
                return;
            }
            m_Btn_FashionBattle.SetActive(true);

        }
        /// <summary>
        /// 点击进入服饰报，需要验证是否开启完成
        /// </summary>
        private void OnClickFashionBattle(GameObject go)
        {
            // If the battle has not started, a tip is shown and the button is hidden at once,
            // without waiting for the next broadcast.
            if (ClientData.ClientMiniGameFashionBattle.Singleton.OpenState != ClientData.FashionBattleOpenState.Started)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("不在比赛时间内"));
                IsShowFashionBattle(false);
                return;
            }
            // Queues a statistic entry before the mini game starts.
            WebQueue.Singleton.Add("19000", WebQueue.SendType.Statistic);
            Common.AppInterface.GUIModule.FashionBattleCtrl.StartMiniGame();
        }
        /// <summary>
        /// Width is the active child count, capped at the grid's maxPerLine, times 84 plus 120. For
        /// example, 5 active buttons with maxPerLine 8 give 5 * 84 + 120 = 540. A maxPerLine of 0
        /// gives 120.
        /// </summary>
        private void SetBgWidth()
        {
            Transform t = m_UpBtnRootGrid.transform;
            int count = 0;
            for (int i = 0; i < m_UpBtnRootGrid.transform.childCount; ++i)
            {
                if (t.GetChild(i).gameObject.activeSelf)
                {
                    ++count;
                }
            }
            float width = Mathf.Min(m_UpBtnRootGrid.maxPerLine, count) * 84f + 120f;
            tweenSpriteSizeTo1.fromWidthAndHeight.x = width;
            tweenSpriteSizeTo2.toWidthAndHeight.x = width;
        }
    }
}
