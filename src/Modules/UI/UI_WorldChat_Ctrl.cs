/*
 * Runs the compact world-chat bar. Total-channel chat messages fill a recycling dynamic scroll
 * view, and each world-channel message also appears briefly in a banner built from pooled symbol
 * and sticker cells. A row of shortcut buttons for mail, daily gift, family and master requests,
 * dance-group quick apply and the travel event is packed right to left. RegisterMessage hooks
 * Messenger events and ClientMaster and ClientNewPlayerDailyGift delegates, and RemoveMessage must
 * undo each of them. InitWndOnAwake wires clicks and pool callbacks, and OnShowWnd applies
 * per-open options and resyncs every indicator. Handlers that change a button's visibility usually
 * end in RefrieshPos so the row stays packed.
 */
using UnityEngine;
using ClientData;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Common;
using JallaRa.Network;
using JallaRa;
using Messenger = Common.Messenger;

namespace Modules.UI
{
    /// <summary>
    /// A window controller that also reports red-point anchors through GetLittleRedPoint. Its pools
    /// are plain queues owned by this instance, so cells taken from it must be returned through its
    /// Recycle methods.
    /// </summary>
    public class UI_WorldChat_Ctrl : UIWndBase, ILittleRedPointable
    {
        #region 参数
        /// <summary>
        /// Idle symbol cells waiting for reuse. GetSymbolCell takes from here first and
        /// instantiates only when the queue is empty. RecycleSymbolCell puts cells back.
        /// </summary>
        Queue<UI_Cell_ChatSymbol> m_SymbolPools = new Queue<UI_Cell_ChatSymbol>();
        /// <summary>
        /// Idle sticker cells, handled the same way as m_SymbolPools through GetStickerCell and
        /// RecycleStickerCell.
        /// </summary>
        Queue<UI_Cell_ChatSticker> m_StickerPools = new Queue<UI_Cell_ChatSticker>();
        /// <summary>
        /// Symbol cells currently parented to the banner label. They are hidden and returned to the
        /// pool before each new banner and in HideHornContent.
        /// </summary>
        List<UI_Cell_ChatSymbol> m_HornSymbolList = new List<UI_Cell_ChatSymbol>();
        /// <summary>
        /// Sticker cells currently shown in the banner. They are released in the same two places as
        /// m_HornSymbolList.
        /// </summary>
        List<UI_Cell_ChatSticker> m_HornStickerList = new List<UI_Cell_ChatSticker>();

        /// <summary>
        /// Marker string placed in roomParam.extend.extend when the quick-apply button enters the
        /// dance-group room.
        /// </summary>
        public static string OpenPlayerApplyUI = "OpenPlayerApplyUI";

        [SerializeField]
        UI_Chat_ChannelList m_ChannelList;
        [SerializeField]
        TweenHeight m_ThBG;
        [SerializeField]
        GameObject m_BtnOpenMusicBox;
        [SerializeField]
        float Half_MusicBoxWidth;
        [SerializeField]
        GameObject m_BtnNewMail;
        [SerializeField]
        float Half_NewMailWidth;
        [SerializeField]
        public GameObject m_BtnNewPlayerDailyGift;
        /// <summary>
        /// Half of the button's width. RefrieshPos subtracts it once to reach the button's centre
        /// and once more to move past it. The other Half_ fields work the same way.
        /// </summary>
        [SerializeField]
        float Half_NewPlayerDailyGiftWidth;
        [SerializeField]
        UISprite m_SprNewPlayerDailyGift;
        [SerializeField]
        GameObject m_ObjDailyGiftTime;
        [SerializeField]
        UILabel m_LblDailyGiftTime;
        [SerializeField]
        GameObject m_GiftRedPoint;
        [SerializeField]
        GameObject m_BtnLoveLetter;
        [SerializeField]
        GameObject m_BtnLoveLetterIcon;
        [SerializeField]
        float Half_LoveLetterWidth;
        [SerializeField]
        GameObject m_BtnRedPocket;
        [SerializeField]
        GameObject m_BtnRedPocketIcon;
        [SerializeField]
        float Half_RedPocketWidth;
        /// <summary>
        /// Travel-event entry. It is shown or hidden every 5 seconds by
        /// RefreshTravelWorldOpenHideState, and RefrieshPos reads its isActiveAndEnabled state.
        /// </summary>
        [SerializeField]
        TravelWorldActivityListerner TravelWorldPlane;
        [SerializeField]
        float Half_TravelWorldPlaneWidth;
        [SerializeField]
        GameObject m_BtnDGQuickApply;
        [SerializeField]
        float Half_DGQuickApplyWidth;



        [SerializeField]
        GameObject m_BtnRecvFamilyApply;
        [SerializeField]
        float Half_RecvFamilyWidth;


        [SerializeField]
        GameObject m_BtnRecvMasterApply;
        [SerializeField]
        float Half_RecvMasterWidth;


        [SerializeField]
        GameObject m_BtnRecvMasterInvite;

        [SerializeField]
        GameObject m_BtnRecvMasterMail;
        [SerializeField]
        float Half_RecvMasterMailWidth;



        [SerializeField]
        GameObject m_BtnExpand;
        [SerializeField]
        GameObject m_BtnChannelList;

        [SerializeField]
        GameObject m_PrefabCell;


        [SerializeField]
        GameObject m_PrefabSymbol;
        [SerializeField]
        GameObject m_PrefabSticker;
        [SerializeField]
        GameObject m_SymbolRoot;


        [SerializeField]
        UIScrollView m_View;
        [SerializeField]
        UILabel m_LblPrivateInfoCount;
        [SerializeField]
        UILabel m_LblGroupInfoCount;
        [SerializeField]
        GameObject m_ObjPrivateCountNode;
        [SerializeField]
        GameObject m_BtnPrivate;
        [SerializeField]
        GameObject m_BtnGroup;

        [SerializeField]
        GameObject m_BtnVoiceWorld;
        [SerializeField]
        GameObject m_BtnVoicUnion;

        [SerializeField]
        UISprite m_SpriteHornBG;
        [SerializeField]
        UILabel m_LabelHornContent;
        [SerializeField]
        UIScrollView m_HornView;

        [SerializeField]
        UISprite m_Sp_Exp;
        [SerializeField]
        UITexture m_TxIcon;
        [SerializeField]
        UISprite m_PlayerSex;
        [SerializeField]
        UILabel m_LabelName;

        [SerializeField]
        GameObject voiceCtrlNode;
        [SerializeField]
        UISprite m_SPK;
        [SerializeField]
        UISprite m_Mic;
        /// <summary>
        /// Speaker toggle state. It starts true, and InitRealVoiceMsgState forces it to false.
        /// SetBGMState reads it together with isOpenMIC.
        /// </summary>
        bool isOpenSPK = true;

        [SerializeField]
        private GameObject worldUnionNode;
        [SerializeField]
        protected UISprite btnOptimize;
        [SerializeField]
        UISprite btnHide;

        [SerializeField]
        Transform m_PanelParent;
        [SerializeField]
        GameObject m_Root;
        [SerializeField]
        GameObject m_Panel_2;

        [SerializeField] UILabel masterApplyRedPointCount;
        [SerializeField] UILabel masterInviteRedPointCount;
        [SerializeField] UILabel masterMailRedPointCount;

        [SerializeField]
        GameObject m_nodeMusicBox;
        [SerializeField]
        GameObject m_btnOpenMusicWnd;
        [SerializeField]
        GameObject m_btnPlayOrPause;
        [SerializeField]
        UILabel m_labelCurMusicName;
        [SerializeField]
        UISprite m_spriteMusicState;

        /// <summary>
        /// Scroll view that lays out the chat feed. It gets its cells and hides them through the
        /// five delegates set in InitWndOnAwake.
        /// </summary>
        [SerializeField] DynamicFlexibleSizeScrollView dynamicFlexibleSizeScrollView;

        /// <summary>
        /// Template instantiated under cellInfoRoot when chatItemPools is empty.
        /// </summary>
        [SerializeField]
        GameObject dynamicChatItemPrefab;

        /// <summary>
        /// Parent for every chat cell, whether active or pooled. RecycleChatInfoCell reparents
        /// returning cells here.
        /// </summary>
        [SerializeField]
        GameObject cellInfoRoot;

        /// <summary>
        /// Idle chat cells reused by GetChatItemCtrl.
        /// </summary>
        Queue<UI_Cell_WorldChat> chatItemPools = new Queue<UI_Cell_WorldChat>();

        /// <summary>
        /// Holds the data most recently passed to OnInitItem, including null.
        /// </summary>
        ChatInfo m_ChatInfo;
        UI_VIPIcon m_vipIcon;


        /// <summary>
        /// Whether the feed is in its tall state. OnClickBtnExpand flips it after choosing a
        /// direction.
        /// </summary>
        bool m_IsExpand;

        Common.EffectAssetItem m_mysticShopAsset;
        Transform m_mysticShopEffect;

        /// <summary>
        /// True while the banner is visible. Update only counts time while this is set.
        /// </summary>
        bool m_IsShowHorn;
        /// <summary>
        /// Banner lifetime in unscaled seconds.
        /// </summary>
        float m_MaxShowTime = 5f;
        /// <summary>
        /// Seconds the current banner has been shown. ShowHornContent and HideHornContent both
        /// reset it to 0.
        /// </summary>
        float m_ElapseTime;

        /// <summary>
        /// ID of the last mail announced by OnMailReceiveNew. The field is static, so every
        /// instance shares it.
        /// </summary>
        static long m_MailID;
        /// <summary>
        /// Time.time at which the new-mail sound last played, used to limit that sound to once
        /// every 2 seconds.
        /// </summary>
        float newMailTime;
        /// <summary>
        /// Running x coordinate used by RefrieshPos. It starts at -10 and moves left by each
        /// visible button's full width.
        /// </summary>
        float pos;
        float curHalfWidth;

        /// <summary>
        /// Prefixed to a VIP sender's name in the banner. The VIP icon added in ShowHornContent is
        /// parented to the name label.
        /// </summary>
        static string StrVipSpace = "　　　";
        static string StrColon = " ：";
        #endregion
        /// <summary>
        /// Identifies this window to the UI manager.
        /// </summary>
        protected override void SetWndFlag()
        {
            this.m_UIID = UIFlag.ui_world_chat_ctrl;
        }

        public override void InitWndOnStart()
        {
            base.InitWndOnStart();
            // Toggles the cell template on and then off, which leaves it inactive.
            m_PrefabCell.SetActive(true);
            m_PrefabCell.SetActive(false);
            // The quick-apply button starts hidden. Show requests arrive later through
            // Str_DGQuickApplyShowOrHide.
            ShowDGQuickApplyHandle(false);
            RecvFamilyApplyHandle();
            RefreshGiftBoxBtnIsShow();
            RefreshGiftBoxBtnStatus();
        }

        /// <summary>
        /// Each subscription here has a matching removal in RemoveMessage. A missing removal would
        /// leave this window's handlers attached to the singletons after it unregisters.
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger.Messenger<ChatInfo, bool>.AddListener("OnRefreshChat", OnRefreshChatInfo);
            Messenger.Messenger<long>.AddListener("OnMailReceiveNew", OnMailReceiveNew);
            Messenger.Messenger.AddListener("OnMailClicked", OnMailClicked);
            Messenger.Messenger<List<RewardItemElem>>.AddListener("Str_OnOpenPackageResHandle", OnOpenPackageResHandle);
            Messenger.Messenger.AddListener("InitRealVoiceMsgState", InitRealVoiceMsgState);

            Messenger.Messenger.AddListener("RefreshWorldChatTips", RefreshPriveInfoTips);
            Messenger.Messenger.AddListener("RefreshWorldGroupChatTips", RefreshGroupInfoTips);

            Messenger.Messenger<bool>.AddListener("IsShowGodBlessUI", RefreshMusicBtnStatus);
            Messenger.Messenger.AddListener("ClearnTotlaScreen", ShowChatInfo);
            Messenger.Messenger.AddListener(Str_RefreshActivityPos, RefrieshPos);
            Messenger.Messenger<bool>.AddListener(Str_DGQuickApplyShowOrHide, ShowDGQuickApplyHandle);

            // Family-apply results only resync the family button. RecvFamilyApplyHandle repacks
            // the row only when the button ends up visible.
            Messenger.Messenger.AddListener(ClientData.ClientFamily.strRecvFamilyApplyRes, RecvFamilyApplyHandle);

            Messenger.Messenger<PhotoItem>.AddListener("OnHeadIconChange", OnHeadIconChange);
            Messenger.Messenger.AddListener("OnRefreshExp", OnRefreshRoleExp);

            Messenger.Messenger<bool>.AddListener("IsShowFishUI", RefreshRootStatus);
            Messenger.Messenger<bool>.AddListener("ShowWorldChatShowState", ShowWorldChatShowState);

            // 师徒事件
            ClientMaster.Singleton.MasterInfoRes += OnMasterInfoRes;
            ClientMaster.Singleton.SyncMasterBaseInfo+= SyncMasterBaseInfo;
            ClientMaster.Singleton.NotifyGiftInvalid += NotifyGiftInvalid;
            ClientMaster.Singleton.NotifyReceiveGift += RefreshMasterGiftCount;
            ClientMaster.Singleton.GetMasterMailRewardRes += GetMasterMailRewardRes;
            ClientMaster.Singleton.ReplyApplyRes += ReplyApplyRes;
            ClientMaster.Singleton.NotifyApply += NotifyApply;
            // Apply and cancel-apply notifications share NotifyApply, because both just recount
            // the pending applications.
            ClientMaster.Singleton.NotifyCancelApply += NotifyApply;
            ClientMaster.Singleton.NotifyBeInvited += NotifyBeInvited;
            ClientMaster.Singleton.ReplyApprenticeRes += ReplyApprenticeRes;
            ClientMaster.Singleton.NotifyApprentInvalid += NotifyApprentInvalid;

            // The daily-gift singleton calls these two methods directly when its open or claimable
            // state changes.
            ClientNewPlayerDailyGift.Singleton.RefreshGiftBoxBtnIsShow += RefreshGiftBoxBtnIsShow;
            ClientNewPlayerDailyGift.Singleton.RefreshGiftBoxBtnStatus += RefreshGiftBoxBtnStatus;

            Messenger.Messenger.AddListener(Messenger.MessengerEventDef.Event_OnChangeBgmMusic.ToString(), RefreshCurMusicName);

            Messenger.Messenger.AddListener(Messenger.MessengerEventDef.Event_OnBgmMusicPause.ToString(), RefreshPlayBtnState);
            Messenger.Messenger.AddListener(Messenger.MessengerEventDef.Event_OnBgmMusicReplay.ToString(), RefreshPlayBtnState);


            // The music buttons are optional, so they are null-checked before their clicks are
            // bound.
            if (m_btnOpenMusicWnd)
                UIEventListener.Get(m_btnOpenMusicWnd).onClick = OnClickOpenMusicWnd;
            if (m_btnPlayOrPause)
                UIEventListener.Get(m_btnPlayOrPause).onClick = OnClickPlayOrPause;


        }

        /// <summary>
        /// Mirrors RegisterMessage, using the same event names and delegates.
        /// </summary>
        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger.Messenger<ChatInfo, bool>.RemoveListener("OnRefreshChat", OnRefreshChatInfo);
            Messenger.Messenger<long>.RemoveListener("OnMailReceiveNew", OnMailReceiveNew);
            Messenger.Messenger.RemoveListener("OnMailClicked", OnMailClicked);
            Messenger.Messenger<List<RewardItemElem>>.RemoveListener("Str_OnOpenPackageResHandle", OnOpenPackageResHandle);
            Messenger.Messenger.RemoveListener("InitRealVoiceMsgState", InitRealVoiceMsgState);

            Messenger.Messenger.RemoveListener("RefreshWorldChatTips", RefreshPriveInfoTips);
            Messenger.Messenger.RemoveListener("RefreshWorldGroupChatTips", RefreshGroupInfoTips);

            Messenger.Messenger<bool>.RemoveListener("IsShowGodBlessUI", RefreshMusicBtnStatus);
            Messenger.Messenger.RemoveListener("ClearnTotlaScreen", ShowChatInfo);

            Messenger.Messenger.RemoveListener(Str_RefreshActivityPos, RefrieshPos);
            Messenger.Messenger<bool>.RemoveListener(Str_DGQuickApplyShowOrHide, ShowDGQuickApplyHandle);


            Messenger.Messenger.RemoveListener(ClientData.ClientFamily.strRecvFamilyApplyRes, RecvFamilyApplyHandle);


            Messenger.Messenger<PhotoItem>.RemoveListener("OnHeadIconChange", OnHeadIconChange);
            Messenger.Messenger.RemoveListener("OnRefreshExp", OnRefreshRoleExp);

            Messenger.Messenger<bool>.RemoveListener("IsShowFishUI", RefreshRootStatus);
            Messenger.Messenger<bool>.RemoveListener("ShowWorldChatShowState", ShowWorldChatShowState);

            // 师徒事件
            ClientMaster.Singleton.MasterInfoRes -= OnMasterInfoRes;
            ClientMaster.Singleton.SyncMasterBaseInfo -= SyncMasterBaseInfo;
            ClientMaster.Singleton.NotifyGiftInvalid -= NotifyGiftInvalid;
            ClientMaster.Singleton.NotifyReceiveGift -= RefreshMasterGiftCount;
            ClientMaster.Singleton.GetMasterMailRewardRes -= GetMasterMailRewardRes;
            ClientMaster.Singleton.ReplyApplyRes -= ReplyApplyRes;
            ClientMaster.Singleton.NotifyApply -= NotifyApply;
            ClientMaster.Singleton.NotifyCancelApply -= NotifyApply;
            ClientMaster.Singleton.NotifyBeInvited -= NotifyBeInvited;
            ClientMaster.Singleton.ReplyApprenticeRes -= ReplyApprenticeRes;
            ClientMaster.Singleton.NotifyApprentInvalid -= NotifyApprentInvalid;

            ClientNewPlayerDailyGift.Singleton.RefreshGiftBoxBtnIsShow -= RefreshGiftBoxBtnIsShow;
            ClientNewPlayerDailyGift.Singleton.RefreshGiftBoxBtnStatus -= RefreshGiftBoxBtnStatus;

            Messenger.Messenger.RemoveListener(Messenger.MessengerEventDef.Event_OnChangeBgmMusic.ToString(), RefreshCurMusicName);
            Messenger.Messenger.RemoveListener(Messenger.MessengerEventDef.Event_OnBgmMusicPause.ToString(), RefreshPlayBtnState);
            Messenger.Messenger.RemoveListener(Messenger.MessengerEventDef.Event_OnBgmMusicReplay.ToString(), RefreshPlayBtnState);
        }

        /// <summary>
        /// Binds every click, press and drag handler, and sets up pooling. It runs before
        /// InitWndOnStart.
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            m_IsExpand = false;
            // The expand toggle always starts collapsed.
            UIEventListener.Get(m_BtnExpand).onClick = OnClickBtnExpand;
            UIEventListener.Get(m_BtnChannelList).onClick = OnClickBtnChannelList;
            // Tapping the chat background opens the full chat window.
            UIEventListener.Get(m_ThBG.gameObject).onClick = OnClickOpenChatWnd;

            // Both voice buttons share one drag handler and have separate press handlers.
            UIEventListener.Get(m_BtnVoiceWorld).onPress = OnPressBtnVoiceWorld;
            UIEventListener.Get(m_BtnVoiceWorld).onDrag = OnDragBtnVoice;
            UIEventListener.Get(m_BtnVoicUnion).onPress = OnPressBtnVoiceUnion;
            UIEventListener.Get(m_BtnVoicUnion).onDrag = OnDragBtnVoice;


            UIEventListener.Get(m_BtnPrivate).onClick = OnClickBtnPrivate;
            UIEventListener.Get(m_BtnGroup).onClick = OnClickBtnGroup;

            UIEventListener.Get(m_SPK.cachedGameObject).onClick = OnClickSPKBtn;
            UIEventListener.Get(m_Mic.cachedGameObject).onClick = OnClickMICBtn;

            UIEventListener.Get(m_BtnOpenMusicBox).onClick = ClickOpenMusicBox;
            UIEventListener.Get(m_BtnNewMail).onClick = ClickNewMail;
            UIEventListener.Get(btnOptimize.cachedGameObject).onClick = OnClickBtnOptimize;
            UIEventListener.Get(btnHide.cachedGameObject).onClick = OnClickBtnHide;

            UIEventListener.Get(m_BtnDGQuickApply).onClick = ClickDGQucickApply;


            //新加家属邀请按钮
            UIEventListener.Get(m_BtnRecvFamilyApply).onClick = ClickBtnRecvFamilyApply;
            if (null != m_BtnNewPlayerDailyGift)
            {
                UIEventListener.Get(m_BtnNewPlayerDailyGift).onClick = ClickBtnNewPlayerDailyGift;
            }

            if (null != m_BtnRecvMasterApply)
                UIEventListener.Get(m_BtnRecvMasterApply).onClick = ClickBtnRecvMasterApply;
            // The invite button reuses the apply handler, which picks the apply or invite branch
            // from ClientMaster.HasMaster.
            if (null != m_BtnRecvMasterInvite)
                UIEventListener.Get(m_BtnRecvMasterInvite).onClick = ClickBtnRecvMasterApply;

            if (null != m_BtnRecvMasterMail)
                UIEventListener.Get(m_BtnRecvMasterMail).onClick = ClickBtnRecvMasterMail;





            // The scroll view uses these callbacks to take cells from chatItemPools, return them,
            // bind data and hide them.
            dynamicFlexibleSizeScrollView.recycleChatInfoCell = RecycleChatInfoCell;
            dynamicFlexibleSizeScrollView.recycleAllChatInfoCell = RecycleAllChatInfoCell;
            dynamicFlexibleSizeScrollView.getItemCtrl = GetChatItemCtrl;
            dynamicFlexibleSizeScrollView.onInitItem = OnInitItem;
            dynamicFlexibleSizeScrollView.onHideAllItem = OnHideAllItem;


            // Insets the three anchor containers under Panel_2 by the device safe area.
            SafeArea.AddComponent(this.transform.Find("Panel_2/Anchor_BL"), ESafeArea.Left);
            SafeArea.AddComponent(this.transform.Find("Panel_2/Anchor_TR"), ESafeArea.Right);
            SafeArea.AddComponent(this.transform.Find("Panel_2/Anchor_TL"), ESafeArea.Right);
        }

        /// <summary>
        /// Reapplies the private and group unread badges.
        /// </summary>
        public override void ResetUIData()
        {
            RefreshPriveInfoTips();
            RefreshGroupInfoTips();
        }

        /// <summary>
        /// 窗口打开
        /// </summary>
        /// <param name="data"></param>
        public override void OnShowWnd(UIWndData wndData)
        {
            // When ExData is present it is read as ChatCtrlExtend. It decides the voice node,
            // optimize button, music box layout and hide button for this opening.
            base.OnShowWnd(wndData);
            if (wndData.ExData != null)
            {
                ChatCtrlExtend tempData = wndData.ExData as ChatCtrlExtend;
                // Shows either the voice controls or the world and union voice node, never both.
                SetVoiceBtnNodeState(tempData.isOpenVoice);
                // The optimize button's sprite is refreshed only when the button is shown.
                if (tempData.isOpenOptimize)
                {
                    this.btnOptimize.cachedGameObject.SetActive(true);
                    RefreshBtnOptimize();
                }
                else
                {
                    this.btnOptimize.cachedGameObject.SetActive(false);
                }
                // The music box and mail button get one of two fixed positions. The mail button
                // sits 148.5 to the right of the music box in both layouts.
                if (m_nodeMusicBox != null)
                {
                    if (tempData.setVoiceAndMailPos == true)
                    {
                        m_nodeMusicBox.transform.localPosition = new Vector3(-624f, -17.7f, 0f);
                        m_BtnNewMail.transform.localPosition = new Vector3(-475.5f, -17.5f, 0f);
                    }
                    else
                    {
                        m_nodeMusicBox.transform.localPosition = new Vector3(-741f, -17.7f, 0f);
                        m_BtnNewMail.transform.localPosition = new Vector3(-592.5f, -17.5f, 0f);
                    }
                }

                // The hide button's visibility follows the caller's flag.
                this.btnHide.cachedGameObject.SetActive(tempData.isOpenHideBtn);
            }
            else
            {
                // Without ExData, the voice controls, optimize button and hide button are all
                // hidden.
                SetVoiceBtnNodeState(false);
                this.btnOptimize.cachedGameObject.SetActive(false);
                this.btnHide.cachedGameObject.SetActive(false);
            }

            // Resumes or stops the mail button pulse according to the stored new-mail flag.
            SetMailBtnStatus(ClientMail.Singleton.IsGetNewMail);

            m_ChannelList.Hide();
            ShowChatInfo();
            m_SpriteHornBG.cachedGameObject.SetActive(false);
            // Stops any running tweens on the voice buttons and drops them to y 110. This is the
            // height HideHornContent uses when no banner is shown.
            var tw = m_BtnVoiceWorld.GetComponent<TweenPosition>();
            if (null != tw)
                tw.enabled = false;
            tw = m_BtnVoicUnion.GetComponent<TweenPosition>();
            if (null != tw)
                tw.enabled = false;
            var tempPos = m_BtnVoiceWorld.transform.localPosition;
            tempPos.y = 110;
            m_BtnVoiceWorld.transform.localPosition = tempPos;
            tempPos = m_BtnVoicUnion.transform.localPosition;
            tempPos.y = 110;
            m_BtnVoicUnion.transform.localPosition = tempPos;

            // The private-chat badge is pinned to the same y. RefreshBtnTipsPos then places the
            // group badge relative to it.
            tempPos = m_BtnPrivate.transform.localPosition;
            tempPos.y = 110f;
            m_BtnPrivate.transform.localPosition = tempPos;

            // Badges are refreshed before the banner is cleared, so their positions use the reset
            // heights.
            RefreshPriveInfoTips();
            RefreshGroupInfoTips();
            // Removes any banner left over from the last time the window was shown.
            HideHornContent();

            // Polls the travel-event window every 5 seconds, starting immediately. The IsInvoking
            // guard keeps repeated shows from stacking extra repeats.
            if (!IsInvoking("RefreshTravelWorldOpenHideState"))
                InvokeRepeating("RefreshTravelWorldOpenHideState", 0, 5);

            RefrieshPos();


            // Resyncs the three master buttons from current singleton state.
            RefreshMasterGiftCount();
            NotifyBeInvited();
            // Passing null hides the master-apply button. It reappears only after OnMasterInfoRes
            // delivers info with a non-zero ID.
            ReplyApplyRes(null);
        }
        // 渲染聊天内容
        private void ShowChatInfo()
        {
            // Every existing cell goes back to the pool before the feed is rebuilt from scratch.
            dynamicFlexibleSizeScrollView.RecycleAllChatInfoCell();

            // Collects Total-tag messages in their stored order, skipping any channel the player
            // has hidden.
            List<ChatInfo> list = new List<ChatInfo>();
            list.Clear();
            List<ChatInfo> infos = ClientChat.Singleton.GetChatInfoByTag(ClientData.eChatTagType.Total);
            for (int i = 0; i < infos.Count; i++)
            {
                if (!ClientChat.Singleton.CheckChannelHide(infos[i].Channel))
                {
                    list.Add(infos[i]);
                }
            }
            if (null != dynamicFlexibleSizeScrollView)
            {
                // Switches the scroll view to normal mode on the Total tag before handing it the
                // full list.
                dynamicFlexibleSizeScrollView.isBigHorn = false;
                dynamicFlexibleSizeScrollView.currChatTag = eChatTagType.Total;
                dynamicFlexibleSizeScrollView.ShowAllItems(list);
            }
        }

        /// <summary>
        /// Runs each time the component becomes active. It resets the scroll position and the music
        /// widgets, because BGM state may have changed while hidden.
        /// </summary>
        void OnEnable()
        {
            m_View.ResetPosition();
            Reset();
        }

        /// <summary>
        /// 隐藏窗
        /// </summary>
        public override void OnHideWnd()
        {
            // The channel picker is closed on hide, so it is never open when the window returns.
            base.OnHideWnd();

            m_ChannelList.Hide();
        }

        #region 非GC
        /// <summary>
        /// Returns a pooled symbol cell or a new one under m_SymbolRoot. The caller owns the cell
        /// until it passes it to RecycleSymbolCell.
        /// </summary>
        public UI_Cell_ChatSymbol GetSymbolCell()
        {
            if (m_SymbolPools.Count > 0)
            {
                return m_SymbolPools.Dequeue();
            }
            else
            {
                GameObject go = NGUITools.AddChild(m_SymbolRoot, m_PrefabSymbol);
                return go.GetComponent<UI_Cell_ChatSymbol>();
            }
        }

        /// <summary>
        /// Reparents the cell under m_SymbolRoot at the origin and queues it. The cell is not
        /// hidden here, so callers hide it first.
        /// </summary>
        public void RecycleSymbolCell(UI_Cell_ChatSymbol cell)
        {
            cell.cachedTransform.parent = m_SymbolRoot.transform;
            cell.cachedTransform.localPosition = Vector3.zero;
            m_SymbolPools.Enqueue(cell);
        }

        /// <summary>
        /// Sticker counterpart of GetSymbolCell, instantiating m_PrefabSticker under the same root.
        /// </summary>
        public UI_Cell_ChatSticker GetStickerCell()
        {
            if (m_StickerPools.Count > 0)
            {
                return m_StickerPools.Dequeue();
            }
            else
            {
                GameObject go = NGUITools.AddChild(m_SymbolRoot, m_PrefabSticker);
                return go.GetComponent<UI_Cell_ChatSticker>();
            }
        }

        /// <summary>
        /// Sticker counterpart of RecycleSymbolCell. Callers also hide the cell first.
        /// </summary>
        public void RecycleStickerCell(UI_Cell_ChatSticker cell)
        {
            cell.cachedTransform.parent = m_SymbolRoot.transform;
            cell.cachedTransform.localPosition = Vector3.zero;
            m_StickerPools.Enqueue(cell);
        }
        #endregion

        #region 按钮事件
        /// <summary>
        /// Toggles the feed between a max height of 54 and 144. It plays the background height
        /// tween forward or in reverse, and rotates the arrow to 180 or 0 degrees over 0.2 seconds.
        /// </summary>
        void OnClickBtnExpand(GameObject go)
        {
            if (!m_IsExpand)
            {
                dynamicFlexibleSizeScrollView.MaxHeight = 144;
                m_ThBG.PlayForward();
                TweenRotation.Begin(m_BtnExpand, 0.2f, Quaternion.Euler(new Vector3(0, 0, 180)));
            }
            else
            {
                dynamicFlexibleSizeScrollView.MaxHeight = 54;
                m_ThBG.PlayReverse();
                TweenRotation.Begin(m_BtnExpand, 0.2f, Quaternion.Euler(new Vector3(0, 0, 0)));
            }
            // The flag flips after the branch, so the branch reads the state before the click.
            m_IsExpand = !m_IsExpand;
        }

        void OnClickBtnChannelList(GameObject go)
        {
            m_ChannelList.Show();
        }

        /// <summary>
        /// 点击聊天框
        /// </summary>
        /// <param name="go"></param>
        void OnClickOpenChatWnd(GameObject go)
        {
            // Opens the full chat window on top of the world UI.
            UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_chat, UIFlag.ui_world, false);
        }

        /// <summary>
        /// Opens a private chat with the last entry in GetPrivRoleInfo. If the list is empty, the
        /// click does nothing.
        /// </summary>
        void OnClickBtnPrivate(GameObject go)
        {
            List<PrivChatInfo> infos = ClientChat.Singleton.GetPrivRoleInfo();
            if (infos.Count > 0)
            {
                PrivChatInfo info = infos[infos.Count - 1];
                ChatParam param = new ChatParam(info.m_RoleID, info.m_Name, info.m_VipLevel, info.m_bHideVIP, info.m_Sex);
                UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_chat, UIFlag.none, false, param);
            }
        }

        /// <summary>
        /// Opens the chat window on the Group tag only while there are unread group tips.
        /// </summary>
        void OnClickBtnGroup(GameObject go)
        {
            if (ClientChat.Singleton.GroupChatTipsCount > 0)
            {
                UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_chat, UIFlag.none, false, eChatTagType.Group);
            }
        }
        #endregion
        #region 殿舞语音
        void OnPressBtnVoiceWorld(GameObject go, bool isPress)
        {
        }

        void OnDragBtnVoice(GameObject go, Vector2 delta)
        {

        }

        /// <summary>
        /// Outside a dance group this shows the join tip on release only, so one tap gives one
        /// message, and the press is then ignored.
        /// </summary>
        void OnPressBtnVoiceUnion(GameObject go, bool isPress)
        {
            if (!ClientDanceRegiment.Singleton.IsJoinDanceGroup)
            {
                if (!isPress)
                    UIMessageMgr.ShowMessageTipsById("DanceGroup_Join");

                return;
            }
        }
        #endregion
        /// <summary>
        /// The banner is shown before the hidden-channel check, so a world message still appears in
        /// the banner when the world channel is hidden from the feed.
        /// </summary>
        void OnRefreshChatInfo(ChatInfo info, bool isAutoPlay)
        {
            if (info.Channel == eChatChannel.World)
            {
                ShowHornContent(info);
            }
            if (ClientChat.Singleton.CheckChannelHide(info.Channel))
                return;


            if (null != dynamicFlexibleSizeScrollView)
            {
                dynamicFlexibleSizeScrollView.isBigHorn = false;
                dynamicFlexibleSizeScrollView.currChatTag = eChatTagType.Total;
                // The new message is added as a single item first. The full rebuild follows unless
                // isLock is set, and the sender's own messages rebuild regardless of isLock.
                dynamicFlexibleSizeScrollView.ShowSingleItem(info);
                if (!dynamicFlexibleSizeScrollView.isLock || info.IsSenderSelf)
                    ShowChatInfo();
            }
        }
        /// <summary>
        /// A role ID of 0 is ignored. Otherwise a player board opens for that role, together with
        /// the chat text.
        /// </summary>
        public void OpenPlayerBoard(uint roleID, string chatContent)
        {
            if (roleID != 0)
                UI_Chat_PlayerBoardWnd.CreateUI(roleID, UIFlag.ui_world, chatContent);
        }

        /// <summary>
        /// Builds the banner for one message. It fills the name, the filtered content with symbols
        /// and stickers, the head photo, the sex icon, the name effect and the VIP icon, then
        /// starts the 5-second timer.
        /// </summary>
        public void ShowHornContent(ChatInfo info)
        {
            // 先清理一遍
            for (int i = 0, cnt = m_HornSymbolList.Count; i < cnt; i++)
            {
                m_HornSymbolList[i].Hide();
                RecycleSymbolCell(m_HornSymbolList[i]);
            }
            // Releasing the previous banner's cells first keeps old emoji from overlapping the new
            // text.
            m_HornSymbolList.Clear();
            for (int i = 0, cnt = m_HornStickerList.Count; i < cnt; i++)
            {
                m_HornStickerList[i].Hide();
                RecycleStickerCell(m_HornStickerList[i]);
            }
            m_HornStickerList.Clear();

            // Raises the voice buttons to y 220 while the banner is visible. HideHornContent puts
            // them back at y 110.
            m_BtnVoicUnion.transform.localPosition = new Vector3(-105, 220, 0);
            m_BtnVoiceWorld.transform.localPosition = new Vector3(-179, 220, 0);

            // The background is turned on only for Primary horn messages. For other types it keeps
            // whatever state it had.
            if (info.HornType == (int)eChatHornType.Primary)
                m_SpriteHornBG.cachedGameObject.SetActive(true);

            List<SymbolInfo> symbolList = new List<SymbolInfo>();
            List<StickerInfo> stickerList = new List<StickerInfo>();
            StringBuilder strName = new StringBuilder();
            StringBuilder strShowContent = new StringBuilder();

            // 名字
            if (info.IsSenderSelf)
            {
                // The local player's own VIP level decides the name padding for their messages,
                // while other senders use info.IsVIP.
                if (ClientPlayer.Singleton.RoleInfo.VipLevel > 0)
                    strName.Append(StrVipSpace);
            }
            else
            {
                if (info.IsVIP)
                    strName.Append(StrVipSpace);
            }
            // The name is wrapped in colour tags. For example, a sender named "Ann" becomes the
            // sex-indexed NameColor_World prefix, then "Ann", then BBColorBlack. Inserting at the
            // old length is the same as appending.
            strName.Append(info.SenderRoleName);
            int len = strName.Length;
            strName.Insert(len, ChatCommonDef.BBColorBlack);
            strName.Insert(0, ChatCommonDef.NameColor_World[(byte)info.SenderRoleSex]);
            m_LabelName.text = strName.ToString();

            // The same builder is reused for the message body. Voice messages leave it empty, so
            // only the voice layout fills the label.
            strName.Clear();
            if (!info.IsVoice)
                strName.Append(info.OriginContent);
            string temp = strName.ToString();
            string manipulatedWord;
            // The sensitive-word check rewrites temp in place. The builder is refilled from it so
            // the masked text is what gets laid out.
            if (FilterSensitiveWords.IsContainSensitiveWords(ref temp, out manipulatedWord))
            {// 当前文字包含敏感词汇	替换成*
                strName.Remove(0, strName.Length);
                strName.Append(temp);
            }

            // Voice and text messages use different layout helpers. Only the text path fills the
            // symbol and sticker lists.
            if (info.IsVoice)
                ChatCommonDef.CalculateVoiceMgsSize(m_LabelHornContent, info.IsSenderSelf, strName.ToString(), ref strShowContent);
            else
                ChatCommonDef.CalculateSymbolSize(m_LabelHornContent, strName.ToString(), ref symbolList, ref stickerList, ref strShowContent);
            // If the layout had to drop its first line, each symbol is moved down by one line
            // height so it stays aligned with the shortened text.
            if (ChatCommonDef.RemoveFirstLine(ref strShowContent))
            {
                for (int i = 0, cnt = symbolList.Count; i < cnt; i++)
                {
                    symbolList[i].pos.y += NGUIText.finalLineHeight;
                }
            }
            // Loads the sender's head photo using the local player's server ID. The callback swaps
            // the texture in when it arrives.
            PhotoLoadHelp.instance.LoadPhotoHeadItem(ClientPlayer.Singleton.RoleInfo.SereverID, info.SenderRoleID, info.SenderRoleSex, (_data) => { OnHeadIconChange(_data); });
            // The experience bar shows the local player's progress, not the sender's.
            OnRefreshRoleExp();

            Sex_Type tempSex = info.SenderRoleSex;
            ShowSex(tempSex);

            ShowPlayerNameEffect(info.NameColor);

            // The VIP icon is created once, on the first VIP message, and then reused. For a
            // non-VIP message it is set to level 0.
            if (info.IsVIP)
            {
                if (m_vipIcon == null)
                    m_vipIcon = UI_VIPIcon.AddNewVipIcon((int)info.VIPLevel, m_LabelName.cachedTransform, new Vector3(30, -13, 0), 0.8f);
                else
                    m_vipIcon.SetVipLevel((int)info.VIPLevel);
            }
            else
            {
                if (m_vipIcon != null)
                    m_vipIcon.SetVipLevel(0);
            }

            m_LabelHornContent.text = strShowContent.ToString();

            UI_Cell_ChatSymbol cell = null;
            // Symbol cells are scaled to 0.9 and parented to the content label, so they move with
            // it inside m_HornView.
            for (int i = 0; i < symbolList.Count; ++i)
            {
                cell = GetSymbolCell();
                cell.cachedTransform.localScale = new Vector3(0.9f, 0.9f, 1f);
                cell.cachedTransform.parent = m_LabelHornContent.cachedTransform;
                cell.Show(symbolList[i]);
                m_HornSymbolList.Add(cell);
            }

            UI_Cell_ChatSticker cell2 = null;
            for (int i = 0; i < stickerList.Count; ++i)
            {
                // Stickers are handled like symbols and recorded in m_HornStickerList, so the next
                // banner or the hide step releases them.
                cell2 = GetStickerCell();
                cell2.cachedTransform.localScale = new Vector3(0.9f, 0.9f, 1f);
                cell2.cachedTransform.parent = m_LabelHornContent.cachedTransform;
                cell2.Show(stickerList[i], true);
                m_HornStickerList.Add(cell2);
            }

            // Scrolls the banner back to its start and restarts the timer from 0. A new world
            // message arriving mid-display gives a fresh 5 seconds.
            m_HornView.ResetPosition();
            m_IsShowHorn = true;
            m_ElapseTime = 0;
        }

        /// <summary>
        /// Stops the timer, returns every banner cell to its pool, lowers the voice buttons to y
        /// 110 and hides the background.
        /// </summary>
        public void HideHornContent()
        {
            m_IsShowHorn = false;
            m_ElapseTime = 0;

            for (int i = 0, cnt = m_HornSymbolList.Count; i < cnt; i++)
            {
                m_HornSymbolList[i].Hide();
                RecycleSymbolCell(m_HornSymbolList[i]);
            }
            m_HornSymbolList.Clear();

            for (int i = 0, cnt = m_HornStickerList.Count; i < cnt; i++)
            {
                m_HornStickerList[i].Hide();
                RecycleStickerCell(m_HornStickerList[i]);
            }
            m_HornStickerList.Clear();

            m_BtnVoicUnion.transform.localPosition = new Vector3(-105, 110, 0);
            m_BtnVoiceWorld.transform.localPosition = new Vector3(-179, 110, 0);
            m_SpriteHornBG.cachedGameObject.SetActive(false);
        }

        /// <summary>
        /// Counts banner time with unscaled delta, so the 5-second limit still runs when
        /// Time.timeScale is 0.
        /// </summary>
        void Update()
        {
            if (m_IsShowHorn)
            {
                m_ElapseTime += Time.unscaledDeltaTime;
                // For example, at 60 fps the banner hides on about the 300th frame after
                // ShowHornContent.
                if (m_ElapseTime >= m_MaxShowTime)
                {
                    HideHornContent();
                }
            }
        }

        /// <summary>
        /// 取Item
        /// </summary>
        /// <returns></returns>
        DFSItemCtrl GetChatItemCtrl()
        {
            // Returns a pooled chat cell or instantiates dynamicChatItemPrefab under cellInfoRoot.
            if (chatItemPools.Count > 0)
            {
                return chatItemPools.Dequeue();
            }
            else
            {
                GameObject go = NGUITools.AddChild(cellInfoRoot, dynamicChatItemPrefab);
                return go.GetComponent<UI_Cell_WorldChat>();
            }
        }

        /// <summary>
        /// The cell is treated as a UI_Cell_WorldChat. It is hidden, moved back under cellInfoRoot
        /// at the origin, and queued for reuse.
        /// </summary>
        void RecycleChatInfoCell(DFSItemCtrl cell)
        {
            cell.cachedTransform.parent = cellInfoRoot.transform;
            cell.cachedTransform.localPosition = Vector3.zero;
            UI_Cell_WorldChat temp = cell as UI_Cell_WorldChat;
            temp.HideUI();
            chatItemPools.Enqueue(temp);
        }

        /// <summary>
        /// Returns every UI_Cell_WorldChat in the list to the pool. Entries of other types are
        /// skipped, and the list is emptied either way.
        /// </summary>
        void RecycleAllChatInfoCell(List<DFSItemCtrl> list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                UI_Cell_WorldChat chatCell = list[i] as UI_Cell_WorldChat;
                if (null != chatCell)
                {
                    chatCell.HideUI();
                    RecycleChatInfoCell(chatCell);
                }
            }
            list.Clear();
        }

        /// <summary>
        /// Binds one message to a cell and passes this controller along with the row index.
        /// </summary>
        void OnInitItem(DFSItemCtrl item, ClientData.ChatInfo data, int index)
        {
            if (null != item && data != null)
            {
                UI_Cell_WorldChat chatCell = item as UI_Cell_WorldChat;
                chatCell.SetData(data, this, index);
            }
            // Stored even when data is null.
            m_ChatInfo = data;
        }

        /// <summary>
        /// Hides every listed cell without returning any of them to the pool.
        /// </summary>
        void OnHideAllItem(List<DFSItemCtrl> itemList)
        {
            if (itemList!=null)
            {
                for (int i = 0; i < itemList.Count; i++)
                {
                    UI_Cell_WorldChat chatCell = itemList[i] as UI_Cell_WorldChat;
                    chatCell.HideUI();
                }
            } 
        }
        /// <summary>
        /// Opens the music player window.
        /// </summary>
        void ClickOpenMusicBox(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_music_player, null);
        }

        /// <summary>
        /// Starts the mail button pulsing. The sound plays only if more than 2 seconds have passed
        /// since the last one, and only for packages whose name starts with CN.
        /// </summary>
        void OnMailReceiveNew(long _data)
        {
            m_BtnNewMail.SetActive(true);
            SetMailBtnStatus(true);

            // For example, mails at t=10 and t=11 play one sound, and a mail at t=12.5 plays again
            // because 2.5 is greater than 2.
            if (Time.time - newMailTime > 2.0f)
            {
                newMailTime = Time.time;
                if (GameConfig.PackageEnum.ToString().StartsWith("CN"))
                {
                    AudioManager.PlayAudio("newmail");
                }
            }

            // The row is repacked because the mail button was just activated.
            m_MailID = _data;
            RefrieshPos();
        }    

        /// <summary>
        /// Stops the pulse and clears the client's new-mail flag.
        /// </summary>
        void OnMailClicked()
        {
            SetMailBtnStatus(false);
            ClientMail.Singleton.IsGetNewMail = false;
            RefrieshPos();
        }

        /// <summary>
        /// Clears the new-mail state before opening the mail tab of the society window.
        /// </summary>
        void ClickNewMail(GameObject _go)
        {
            ClientMail.Singleton.IsGetNewMail = false;
            SetMailBtnStatus(false);

            RefrieshPos();
            UIManager.ShowUISync(UIFlag.ui_society, UIFlag.ui_mail, UIFlag.ui_world, false);
        }
        /// <summary>
        /// A show request is honoured only while the player is on the world map. Hide requests pass
        /// straight through.
        /// </summary>
        void ShowDGQuickApplyHandle(bool show)
        {
            if (show)
            {
                show = ClientPlayer.Singleton.IsInWordMap;
            }

            // The button is toggled only when its state actually changes.
            if( m_BtnDGQuickApply.activeSelf != show)
            {
                m_BtnDGQuickApply.SetActive(show);
                RefrieshPos();
            }

            RefrieshPos();
        }

        /// <summary>
        /// Members of a dance group enter the DanceGroup room with the OpenPlayerApplyUI marker.
        /// Non-members get the regiment list instead.
        /// </summary>
        void ClickDGQucickApply(GameObject go)
        {
            // 没有进入插班，弹插班申请界面。已经进入插班就打开插班游戏
            if (ClientDanceRegiment.Singleton.IsJoinDanceGroup)
            {
                //去房间
                Room.RoomParam roomParam = new Room.RoomParam();
                roomParam.m_StageName = ClientDanceRegiment.DanceGroupStageName;
                roomParam.extend = new Room.RoomParamExtend();
                roomParam.extend.extend = OpenPlayerApplyUI;
                AppInterface.RoomModule.EnterRoom(Room.eRoomModel.DanceGroup, roomParam);
            }
            else
                UIManager.ShowUISync(UIFlag.ui_dance_regiment, UIFlag.ui_dance_regiment_list);

        }
        /// <summary>
        /// Merges the rewards from an opened package into stacks capped at the item's
        /// f_MaxStackCount, shows them, and may open the first-show window for newly unlocked gift
        /// items.
        /// </summary>
        void OnOpenPackageResHandle(List<RewardItemElem> rewardList)
        {
            List<RewardItemElem> List = new List<RewardItemElem>();
            for (int i = 0; i < rewardList.Count; i++)
            {
                // Each reward's item config is looked up here to get its stack cap.
                Item_t_item item = Config_t_item.Singleton.GetConfig(rewardList[i].m_nItemID);
                RewardItemElem findReward = null;
                // Looks for an existing entry of the same item whose stack is not yet full.
                for (int j = 0; j < List.Count; j++)
                {
                    if (List[j].m_nItemID == rewardList[i].m_nItemID && List[j].m_nCount != item.f_MaxStackCount)
                    {
                        findReward = List[j];
                        break;
                    }
                }
                // For example, with a cap of 99, a first reward of 150 is stored as 99, and a new
                // entry of 51 is added after it.
                if (findReward == null)
                {
                    List.Add(rewardList[i]);
                    // The incoming reward object itself is stored and then cut down to the cap, so
                    // rewardList is modified too.
                    if (rewardList[i].m_nCount > item.f_MaxStackCount)
                    {
                        RewardItemElem addReward = new RewardItemElem();
                        addReward.m_nItemID = rewardList[i].m_nItemID;
                        addReward.m_nMatune = rewardList[i].m_nMatune;
                        addReward.m_nCount = rewardList[i].m_nCount - item.f_MaxStackCount;
                        rewardList[i].m_nCount = item.f_MaxStackCount;
                        List.Add(addReward);
                    }
                }
                else
                {
                    // For example, with a cap of 99, adding 30 to a stack of 81 gives 111, which
                    // is cut back to 99 with a new 12 entry.
                    findReward.m_nCount += rewardList[i].m_nCount;
                    if (findReward.m_nCount > item.f_MaxStackCount)
                    {
                        RewardItemElem addReward = new RewardItemElem();
                        addReward.m_nItemID = findReward.m_nItemID;
                        addReward.m_nMatune = findReward.m_nMatune;
                        addReward.m_nCount = findReward.m_nCount - item.f_MaxStackCount;
                        findReward.m_nCount = item.f_MaxStackCount;
                        List.Add(addReward);
                    }
                }
            }

            // The reward window shows the merged list, not the raw one.
            UIManager.ShowUISync(UIFlag.ui_item_reward, this.UIID, List);

            // Reads the gift config for the item just used, then clears that ID so a later package
            // event does not reuse it.
            Item_t_gift item2 = Config_t_gift.Singleton.GetConfig(ClientItem.Singleton.CurrentUseItemID);
            ClientItem.Singleton.CurrentUseItemID = 0;

            if (item2 != null)
            {
                List<uint> ItemIDList = new List<uint>();

                for (int i = 0; i < List.Count; i++)
                {
                    ItemIDList.Add(List[i].m_nItemID);
                }
                // Collects the first-display IDs for the player's sex that also appear among the
                // rewards.
                List<uint> FirstItemList = item2.GetSameFirstDisplayList((byte)ClientPlayer.Singleton.RoleInfo.RoleSex, ItemIDList);

                if (FirstItemList.Count > 0)
                {
                    List<uint> NotHave = new List<uint>();// 没有解锁的ID
                    for (int i = 0; i < FirstItemList.Count; i++)
                    {
                        // An ID is kept only if it is not furniture, not already collected, and
                        // listed in the client's not-yet-owned set.
                        if (!Config_t_home_furniture.Singleton.ContainsKey(FirstItemList[i])
                            && !NotHave.Contains(FirstItemList[i])
                            && ClientItem.Singleton.FirstShowNotHaveIDs.Contains(FirstItemList[i]))
                        {
                            NotHave.Add(FirstItemList[i]);
                        }
                    }
                    if (NotHave.Count > 0)
                    {
                        // The window gets the gift's full display list for the player's sex, and
                        // the not-owned subset to highlight.
                        UI_FirstShowWnd.CreateUI(new UI_FirstShowWnd.FirstShowParam()
                        {
                            equipIDs = (ClientPlayer.Singleton.RoleInfo.RoleSex == Sex_Type.Boy ? item2.FirstDisplayMaleList : item2.FirstDisplayFemaleList),
                            firstShowIDs = NotHave
                        });
                    }
                }
            }
            // The not-owned set is cleared whether or not the first-show window opened.
            ClientItem.Singleton.FirstShowNotHaveIDs.Clear();
        }

        /// <summary>
        /// Time.time of the last accepted optimize click.
        /// </summary>
        float clickBtnOptimizeTime = 0f;
        /// <summary>
        /// Clicks less than 0.5 seconds apart are ignored. For example, clicks at 3.0, 3.3 and 3.6
        /// seconds toggle the setting twice, at 3.0 and 3.6.
        /// </summary>
        protected virtual void OnClickBtnOptimize(GameObject go)
        {
            if (Time.time > clickBtnOptimizeTime + 0.5f)
            {
                clickBtnOptimizeTime = Time.time;
                ClientSetting.Singleton.IsOpenClothOptimize = !ClientSetting.Singleton.IsOpenClothOptimize;
                RefreshBtnOptimize();
            }
        }

        /// <summary>
        /// The cloth-optimize setting being on selects btn_optimize_off, and off selects
        /// btn_optimize_on.
        /// </summary>
        void RefreshBtnOptimize()
        {
            btnOptimize.spriteName = (ClientSetting.Singleton.IsOpenClothOptimize ? "btn_optimize_off" : "btn_optimize_on");
        }

        /// <summary>
        /// Asks listeners to hide the UI display.
        /// </summary>
        void OnClickBtnHide(GameObject go)
        {
            Messenger.Messenger<bool>.Broadcast("OnChangeUIDisplayState", false);
        }

        /// <summary>
        /// The voice controls and the world and union node are mutually exclusive. Hiding the voice
        /// controls also reapplies the BGM volume returned by GetAudioVolume.
        /// </summary>
        void SetVoiceBtnNodeState(bool isShow)
        {
            voiceCtrlNode.SetActive(isShow);
            worldUnionNode.SetActive(!isShow);

            if (isShow == false)
                AudioManager.SetAudioVolume(eAudioChannel.BGM, AudioManager.GetAudioVolume(eAudioChannel.BGM));
        }

        /// <summary>
        /// Flips the speaker, then updates its sprite and the BGM volume.
        /// </summary>
        void OnClickSPKBtn(GameObject go)
        {
            isOpenSPK = !isOpenSPK;
            SetSPKState(isOpenSPK);
        }

        /// <summary>
        /// Microphone toggle state. It starts false.
        /// </summary>
        bool isOpenMIC = false;
        void OnClickMICBtn(GameObject go)
        {
            isOpenMIC = !isOpenMIC;
            SetMicState(isOpenMIC);
        }
       
        /// <summary>
        /// Turns both speaker and microphone off, which also restores the BGM volume through
        /// SetBGMState.
        /// </summary>
        void InitRealVoiceMsgState()
        {
            isOpenMIC = false;
            isOpenSPK = false;
            SetMicState(isOpenMIC);
            SetSPKState(isOpenSPK);
        }

        /// <summary>
        /// The BGM volume is reapplied before the sprite changes. The parameter only picks the
        /// sprite, while SetBGMState reads the fields.
        /// </summary>
        void SetMicState(bool isOPenMic)
        {
            SetBGMState();
            m_Mic.spriteName = isOPenMic ? "new/wnd/mic_open" : "new/wnd/mic_close";
        }

        void SetSPKState(bool isOpenSpk)
        {
            SetBGMState();
            m_SPK.spriteName = isOpenSpk ? "new/wnd/spk_open" : "new/wnd/spk_close";
        }

        /// <summary>
        /// The BGM plays at the GetAudioVolume value when both speaker and mic are off, and at one
        /// third of it when either is on. For example, 0.9 becomes 0.3.
        /// </summary>
        void SetBGMState()
        {
            if (isOpenSPK == false && isOpenMIC == false)
                AudioManager.SetAudioVolume(eAudioChannel.BGM, AudioManager.GetAudioVolume(eAudioChannel.BGM));
            else
                AudioManager.SetAudioVolume(eAudioChannel.BGM, AudioManager.GetAudioVolume(eAudioChannel.BGM) / 3);
        }

        /// <summary>
        /// Shows the private unread count, capped at WorldPrivInfoLimit, or hides the badge when
        /// the count is 0 or less.
        /// </summary>
        void RefreshPriveInfoTips()
        {
            int count = ClientChat.Singleton.PrivateChatTipsCount;
            if (count > 0)
            {
                if (count > ClientChat.WorldPrivInfoLimit)
                    count = ClientChat.WorldPrivInfoLimit;
                m_LblPrivateInfoCount.text = count.ToString();
                m_BtnPrivate.SetActive(true);
            }
            else
            {
                m_BtnPrivate.SetActive(false);
            }
            // Either badge appearing or disappearing changes where the group badge belongs.
            RefreshBtnTipsPos();
        }

        /// <summary>
        /// Same as the private badge, but for group tips and WorldGroupInfoLimit.
        /// </summary>
        void RefreshGroupInfoTips()
        {
            int count = ClientChat.Singleton.GroupChatTipsCount;
            if (count > 0)
            {
                if (count > ClientChat.WorldGroupInfoLimit)
                    count = ClientChat.WorldGroupInfoLimit;
                m_LblGroupInfoCount.text = count.ToString();
                m_BtnGroup.SetActive(true);
            }
            else
            {
                m_BtnGroup.SetActive(false);
            }
            RefreshBtnTipsPos();
        }

        /// <summary>
        /// Only the group badge moves, and the private badge's position is left alone. With both
        /// visible, the group badge sits at x 116 on the private badge's row.
        /// </summary>
        void RefreshBtnTipsPos()
        {
            if (m_BtnPrivate.activeSelf)
            {
                if (m_BtnGroup.activeSelf)
                {
                    m_BtnGroup.transform.localPosition = new Vector3(116, m_BtnPrivate.transform.localPosition.y, 0f);
                }
            }
            else
            {
                // With the private badge hidden, the group badge takes the private badge's
                // position.
                if (m_BtnGroup.activeSelf)
                {
                    m_BtnGroup.transform.localPosition = m_BtnPrivate.transform.localPosition;
                }
            }
        }

        /// <summary>
        /// Messenger event names other code uses to reach this window.
        /// </summary>
        public static string Str_RefreshActivityPos = "Str_RefreshActivityPos";
        public static string Str_TravelWorldOpenOrHide = "Str_TravelWorldOpenOrHide";
        public static string Str_DGQuickApplyShowOrHide = "Str_DGQuickApplyShowOrHide";

        /// <summary>
        /// Shows the travel entry while the server time of day falls inside either of the first two
        /// configured windows, then passes the count and the first active index to the entry.
        /// </summary>
        void RefreshTravelWorldOpenHideState()
        {
            int totalCount = 0;
            int firstIndex = 0;
          
            bool isTimeInFirstStage = false;
            bool isTimeInSecondStage = false;

            // Inside the two home room types the entry is hidden, and nothing else is evaluated.
            CreateRoomType roomType = ClientRoom.Singleton.CurrRoomInfo.roomType;

            if (roomType == ClientData.CreateRoomType.HomeCourtyard || roomType == ClientData.CreateRoomType.Hoom_Room)
            {
                TravelWorldPlane.gameObject.SetActive(false);
                return;
            }

            {
                // Rows 0 and 1 of the firework refresh config are parsed with TimeSpan.Parse, so
                // their strings must be valid TimeSpan text. Each window includes its start and
                // excludes its end.
                System.TimeSpan startTime = System.TimeSpan.Parse(Config_t_world_firework_refresh.Singleton.Array[0].f_RefreshStartTime);
                System.TimeSpan relStartTime = System.TimeSpan.Parse(Config_t_world_firework_refresh.Singleton.Array[0].f_RefreshEndTime);
                System.TimeSpan currTime = ClientPlayer.Singleton.CurDtServerTime.TimeOfDay;
                isTimeInFirstStage = (currTime >= startTime && currTime < relStartTime);

                // The second window is evaluated the same way against the same server time.
                startTime = System.TimeSpan.Parse(Config_t_world_firework_refresh.Singleton.Array[1].f_RefreshStartTime);
                relStartTime = System.TimeSpan.Parse(Config_t_world_firework_refresh.Singleton.Array[1].f_RefreshEndTime);
                currTime = ClientPlayer.Singleton.CurDtServerTime.TimeOfDay;
                isTimeInSecondStage = (currTime >= startTime && currTime < relStartTime);
            }

            // firstIndex becomes 1 if the first window is active, or 2 if only the second is. For
            // example, with windows 12:00 to 13:00 and 20:00 to 21:00, a time of 20:30 gives a
            // count of 1 and an index of 2.
            if (isTimeInFirstStage)
            {
                totalCount++;
                if (firstIndex == 0)
                    firstIndex = 1;
            }
            if (isTimeInSecondStage)
            {
                totalCount++;
                if (firstIndex == 0)
                    firstIndex += 2;
            }           

            bool isJPAndHA = (roomType == ClientData.CreateRoomType.Japan || roomType == ClientData.CreateRoomType.Hawaii);            
            // The entry is also hidden in the Japan and Hawaii room types, even during an active
            // window.
            TravelWorldPlane.gameObject.SetActive(totalCount > 0 && !isJPAndHA);
            
            // The row is repacked after SetActive, because RefrieshPos checks the entry's active
            // state. Init still runs when the entry is hidden.
            RefrieshPos();
            TravelWorldPlane.Init(totalCount, firstIndex);
        }

        #region 捧花祈福音乐盒
        /// <summary>
        /// The music box is hidden while blessing is on, and the row is repacked.
        /// </summary>
        void RefreshMusicBtnStatus(bool isBlessing)
        {
            m_nodeMusicBox.SetActive(!isBlessing);
            RefrieshPos();
        }
        #endregion

        /// <summary>
        /// Lays out the visible shortcut buttons from right to left, starting at x -10 and y -10.
        /// Hidden buttons take up no space and keep their last position.
        /// </summary>
        public void RefrieshPos()
        {
            curHalfWidth = 0;
            pos = -10;
            int height = -10;
            // For example, a daily-gift half width of 40 places the gift centre at -50 and leaves
            // pos at -90. A love-letter half width of 30 then gives a centre of -120 and pos -150.
            if (null != m_BtnNewPlayerDailyGift && m_BtnNewPlayerDailyGift.activeSelf)
            {
                pos -= Half_NewPlayerDailyGiftWidth;
                m_BtnNewPlayerDailyGift.transform.localPosition = new Vector3(pos, height);
                pos -= Half_NewPlayerDailyGiftWidth;
            }
            // The love-letter and red-pocket slots depend on their icon child being active, but
            // the parent button is the one that gets moved.
            if (m_BtnLoveLetterIcon.activeSelf)
            {
                pos -= Half_LoveLetterWidth;
                m_BtnLoveLetter.transform.localPosition = new Vector3(pos, height);
                pos -= Half_LoveLetterWidth;
            }
            if (m_BtnRedPocketIcon.activeSelf)
            {
                pos -= Half_RedPocketWidth;
                m_BtnRedPocket.transform.localPosition = new Vector3(pos, height);
                pos -= Half_RedPocketWidth;
            }
            if (TravelWorldPlane.isActiveAndEnabled)
            {
                pos -= Half_TravelWorldPlaneWidth;
                TravelWorldPlane.transform.localPosition = new Vector3(pos, height);
                pos -= Half_TravelWorldPlaneWidth;
            }
            if (m_BtnDGQuickApply.activeSelf)
            {
                pos -= Half_DGQuickApplyWidth;
                m_BtnDGQuickApply.transform.localPosition = new Vector3(pos, height);
                pos -= Half_DGQuickApplyWidth;
            }
            if (m_BtnRecvFamilyApply.activeSelf)
            {
                pos -= Half_RecvFamilyWidth;
                m_BtnRecvFamilyApply.transform.localPosition = new Vector3(pos, height);
                pos -= Half_RecvFamilyWidth;
            }

            // The master apply and invite buttons both use Half_RecvMasterWidth.
            if (m_BtnRecvMasterApply != null && m_BtnRecvMasterApply.activeSelf)
            {
                pos -= Half_RecvMasterWidth;
                m_BtnRecvMasterApply.transform.localPosition = new Vector3(pos, height);
                pos -= Half_RecvMasterWidth;
            }

            if (m_BtnRecvMasterInvite != null && m_BtnRecvMasterInvite.activeSelf)
            {
                pos -= Half_RecvMasterWidth;
                m_BtnRecvMasterInvite.transform.localPosition = new Vector3(pos, height);
                pos -= Half_RecvMasterWidth;
            }

            if (m_BtnRecvMasterMail != null && m_BtnRecvMasterMail.activeSelf)
            {
                pos -= Half_RecvMasterMailWidth;
                m_BtnRecvMasterMail.transform.localPosition = new Vector3(pos, height);
                pos -= Half_RecvMasterMailWidth;
            }

        }
        /// <summary>
        /// Shows the family button while applicants exist. The row is repacked only when the button
        /// ends up visible.
        /// </summary>
        void RecvFamilyApplyHandle()
        {
            m_BtnRecvFamilyApply.SetActive(ClientFamily.Singleton.HasApplicant);
            if (m_BtnRecvFamilyApply.activeSelf)
            {
                RefrieshPos();
            }
        }

        /// <summary>
        /// Opens the first pending family application.
        /// </summary>
        void ClickBtnRecvFamilyApply(GameObject go)
        {
            ShowNextFamilyApple();
        }
        /// <summary>
        /// Shows a dialog for the first applicant. Accept and refuse each send a reply and call
        /// this again, so applicants are handled one after another until none are left, which then
        /// resyncs the button.
        /// </summary>
        void ShowNextFamilyApple()
        {
            BasePlayerInfo baseInfo = ClientFamily.Singleton.FirstApplyFamilyPlayer;
            if (baseInfo != null)
            {
                string msgFormat = Localization.Get("{0}邀请你成为家属");
                // The name colour uses index 0 for Boy and 1 for anything else, followed by the
                // colour end tag.
                string Name = ChatCommonDef.NameColor_World[baseInfo.m_nSex == (int)Sex_Type.Boy ? 0 : 1] + baseInfo.m_strName + ChatCommonDef.BBColorEndStr;
                msgFormat = string.Format(msgFormat, Name);
                // All three dialog callbacks are wired, and the last two both refuse.
                Messenger.Messenger<string, string, Messenger.Callback, Messenger.Callback, Messenger.Callback>.Broadcast("ShowMsgBoxAccept", "", msgFormat, AcceptFamilyApply, RefuseFamilyApply, RefuseFamilyApply);
            }
            else
            {
                m_BtnRecvFamilyApply.SetActive(ClientFamily.Singleton.HasApplicant);
            }
            RefrieshPos();
        }
        void AcceptFamilyApply()
        {
            ClientFamily.Singleton.SendMsgAppectFamilyApple(true);
            ShowNextFamilyApple();
        }

        void RefuseFamilyApply()
        {
            ClientFamily.Singleton.SendMsgAppectFamilyApple(false);
            ShowNextFamilyApple();
        }

		// [开关模式-屏蔽打鱼]
		void RefreshRootStatus(bool isFishing)
		{
			// Fishing mode hides the root, the music box and the panel above the chat, and showing
			// them again reverses this.
			NGUITools.SetActive(m_Root, !isFishing);
            //菩提报恩新增，祈福音乐盒节点
            m_nodeMusicBox.SetActive(!isFishing);
            //窗口 世界聊天窗口 上面节点
            NGUITools.SetActive(m_PanelParent.gameObject, !isFishing);
            // The row is repacked after the nodes change state.
            RefrieshPos();
        }
        
        /// <summary>
        /// Lazily yields two red-point anchors. Each one carries its own check, which is evaluated
        /// by whoever consumes it.
        /// </summary>
        public IEnumerable<LittleRedPoint> GetLittleRedPoint()
        {
            // The dance-group point is anchored on this window's transform at a very large offset.
            // It is shown while the group's ask list has players.
            yield return new LittleRedPoint(eFuncOpenKey.DanceGroup, transform, 100, new Vector3(999999f, 9999999f), () =>
            {//殿舞里面有replace里面的申请节点，需要同步
                return ClientDanceRegiment.Singleton.HavePlayersInAskList();
            });
            // The mail point sits at offset (20, 10) from the mail button and uses ClientMail's
            // own visibility check.
            yield return new LittleRedPoint(eFuncOpenKey.Mail, m_BtnNewMail.transform, 100, new Vector3(20, 10), ClientMail.Singleton.ShowRedPoint);
        }

        /// <summary>
        /// Toggles Panel_2, which holds the safe-area anchors, and repacks the row.
        /// </summary>
        void ShowWorldChatShowState(bool isShow)
        {
            NGUITools.SetActive(m_Panel_2, isShow);
            RefrieshPos();
        }

        /// <summary>
        /// Puts the loaded photo texture on the banner's head icon.
        /// </summary>
        void OnHeadIconChange(PhotoItem _data)
        {
            m_TxIcon.mainTexture = _data.texture;
        }

        /// <summary>
        /// Fills the experience bar with progress inside the current level, treating each level's
        /// f_RoleExp as a cumulative threshold.
        /// </summary>
        void OnRefreshRoleExp()
        {
            uint lvl = ClientPlayer.Singleton.RoleInfo.Level;
            Item_t_level itemCfgCurLvl = Config_t_level.Singleton.GetConfig(lvl);
            Item_t_level itemCfgNextLvl = Config_t_level.Singleton.GetConfig(lvl + 1);

            // At the highest configured level there is no next row, so the bar is shown full.
            if(itemCfgNextLvl == null)
            {
                m_Sp_Exp.fillAmount = 1.0f;
                return;
            }

            // For example, if level 5 needs 1000, level 6 needs 1500 and exp is 1250, the fill is
            // 250/500 = 0.5.
            m_Sp_Exp.fillAmount = (ClientPlayer.Singleton.RoleInfo.Exp - itemCfgCurLvl.f_RoleExp) * 1.0f / (float)(itemCfgNextLvl.f_RoleExp - itemCfgCurLvl.f_RoleExp);
        }

        /// <summary>
        /// Any sex other than Boy uses the girl sprite. A missing sprite reference is skipped.
        /// </summary>
        void ShowSex(Sex_Type sex)
        {
            if (null != m_PlayerSex)
            {
                if (sex == Sex_Type.Boy)
                    m_PlayerSex.spriteName = "chat_bubble2/gender_boy";
                else
                    m_PlayerSex.spriteName = "chat_bubble2/gender_girl"; ;
            }
        }

        /// <summary>
        /// The effect component is added on the first call with a non-zero ID and reused on later
        /// calls.
        /// </summary>
        void ShowPlayerNameEffect(uint id)
        {
            UI_ChatInfoNameEffect chatInfoNameEffect = this.m_LabelName.gameObject.GetComponent<UI_ChatInfoNameEffect>();
            // An ID of 0 does nothing, so any effect already on the label is left running.
            if (id != 0)
            {
                if (null == chatInfoNameEffect)
                    chatInfoNameEffect = this.m_LabelName.gameObject.AddComponent<UI_ChatInfoNameEffect>();

                chatInfoNameEffect.StartNameEffect(id);
            }
        }

        #region 师徒关系
        /// <summary>
        /// 只有单收会有此界面开启 不需要打开师徒选择界面
        /// </summary>
        void ClickBtnRecvMasterApply(GameObject go)
        {
            // Players with a master open the first entry of m_mapApply, in dictionary enumeration
            // order. Others open the first pending invite.
            if (ClientMaster.Singleton.HasMaster)
            {
                MasterInfo info = ClientMaster.Singleton.MasterInfo;
                if (info.m_mapApply.Count > 0)
                {
                    MasterApplyInfo wndInfo = new MasterApplyInfo();
                    var tApply = info.m_mapApply.First();
                    wndInfo.apply = tApply.Value;
                    UI_MasterApplyWnd.CreateUI(wndInfo);
                }
                else
                {
                    // The apply button was clicked while no applications were stored, so only an
                    // error is logged.
                    Debug.LogError(string.Format("count:{0} ", info.m_mapApply.Count));
                }
            }
            else
            {
                // With an empty invite list, the click does nothing.
                List<MasterInviteInfo> inviteList = ClientMaster.Singleton.ListInvite;
                if (inviteList.Count > 0)
                {
                    UI_MasterApplyWnd.CreateUI(new MasterApplyInfo() { invite = inviteList.First() });
                }
            }
        }

        #region 服务器事件刷新
        // 收到师徒信息
        void OnMasterInfoRes(MasterInfo masterInfo)
        {
            // Full master info updates both the apply button and the gift-mail count.
            ReplyApplyRes(masterInfo);
            RefreshMasterGiftCount();            
        }

        // 申请回复
        void ReplyApplyRes(MasterInfo masterInfo)
        {
            // The button is hidden unless the info is non-null and has a non-zero ID. In that case
            // NotifyApply re-reads the singleton to decide.
            if (m_BtnRecvMasterApply != null)
            {
                // masterInfo 只在OnMasterInfoRes有，还会在拉取师徒信息的时候触发
                if (masterInfo != null && masterInfo.m_nID != 0)
                {
                    NotifyApply();
                }
                else
                    m_BtnRecvMasterApply.SetActive(false);
            }
        }

        // 收到徒弟申请
        void NotifyApply()
        {
            // The button is visible only while applications are pending and this player is the
            // leader. The count label is updated even when the button is hidden.
            if (m_BtnRecvMasterApply != null)
            {
                MasterInfo info = ClientMaster.Singleton.MasterInfo;
                int applyCount = info != null ? info.m_mapApply.Count : 0;
                m_BtnRecvMasterApply.SetActive(applyCount > 0 && info != null && info.SelfIsLeader );
                masterApplyRedPointCount.text = applyCount.ToString();
            }
        }

        // 申请徒弟回复
        void ReplyApprenticeRes()
        {
            NotifyBeInvited();
        }

        void NotifyApprentInvalid()
        {
            NotifyBeInvited();
        }

        // 收到师傅邀请
        void NotifyBeInvited()
        {
            // Shows the invite button while invites are pending and writes their count on its
            // badge.
            if (m_BtnRecvMasterInvite != null)
            {
                List<MasterInviteInfo> listInvite = ClientMaster.Singleton.ListInvite;
                m_BtnRecvMasterInvite.SetActive(listInvite.Count > 0);
                masterInviteRedPointCount.text = listInvite.Count.ToString();
            }
        }
        /// <summary>
        /// Any gift invalidation triggers a recount.
        /// </summary>
        void NotifyGiftInvalid(uint id)
        {
            RefreshMasterGiftCount();
        }

        void RefreshMasterGiftCount()
        {
            // The gift-mail button is visible only when the unsigned count is above 0.
            if(m_BtnRecvMasterMail != null)
            {
                ushort count = ClientMaster.Singleton.GiftMailCount;
                m_BtnRecvMasterMail.SetActive(count>0);
                masterMailRedPointCount.text = count.ToString();
            }
        }

        void GetMasterMailRewardRes(List<RewardItemElem> listRewards)
        {
            RefreshMasterGiftCount();
        }
        /// <summary>
        /// Base-info syncs only refresh the invite button.
        /// </summary>
        void SyncMasterBaseInfo()
        {
            NotifyBeInvited();
        }

        /// <summary>
        /// Opens the master mail window.
        /// </summary>
        void ClickBtnRecvMasterMail(GameObject go)
        {
            UI_MasterMailWnd.CreateUI();
        }
        #endregion

        #region 新手每日礼包

        /// <summary>
        /// Opens the new-player daily gift window.
        /// </summary>
        void ClickBtnNewPlayerDailyGift(GameObject go)
        {
            UI_NewPlayer_DailyGiftWnd.CreateUI();
        }
        /// <summary>
        /// The button follows the singleton's IsOpen flag. The row is repacked only when the button
        /// ends up visible.
        /// </summary>
        void RefreshGiftBoxBtnIsShow()
        {
            if (null != m_BtnNewPlayerDailyGift)
            {
                m_BtnNewPlayerDailyGift.SetActive(ClientNewPlayerDailyGift.Singleton.IsOpen);
 
                if (m_BtnNewPlayerDailyGift.activeSelf)
                {
                    RefrieshPos();
                }
            }
        }
        /// <summary>
        /// Handles two states. A claimable gift gets the highlighted sprite, "可领取" at size 18 and
        /// the red point, and any countdown is stopped. An open but unclaimable gift gets the
        /// normal sprite and a countdown refreshed every 0.3 seconds. Otherwise nothing changes.
        /// </summary>
        void RefreshGiftBoxBtnStatus()
        {
            if (null != m_ObjDailyGiftTime && null != m_SprNewPlayerDailyGift)
            {
                if (ClientNewPlayerDailyGift.Singleton.IsHaveCanOpenGift)
                {
                    m_SprNewPlayerDailyGift.spriteName = "new/btnBox_canReceive";
                    m_ObjDailyGiftTime.SetActive(true);
                    m_LblDailyGiftTime.text = Localization.Get("可领取");
                    m_LblDailyGiftTime.fontSize = 18;
                    m_GiftRedPoint.SetActive(true);
                    // The countdown is cancelled so it cannot overwrite the claimable label.
                    if (IsInvoking("RefreshGiftBoxLeftTime"))
                    {
                        CancelInvoke("RefreshGiftBoxLeftTime");
                    }
                }
                else
                {
                    if (ClientNewPlayerDailyGift.Singleton.IsOpen)
                    {
                        m_SprNewPlayerDailyGift.spriteName = "new/btnBox_normal";
                        m_ObjDailyGiftTime.SetActive(true);
                        m_GiftRedPoint.SetActive(false);
                        // The guard keeps repeated status refreshes from starting extra repeating
                        // countdowns.
                        if (!IsInvoking("RefreshGiftBoxLeftTime"))
                        {
                            InvokeRepeating("RefreshGiftBoxLeftTime", 0, 0.3f);

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called every 0.3 seconds by the countdown. It shows the remaining-time text at size 15
        /// until the gift arrives, then switches to "可领取" at size 18.
        /// </summary>
        void RefreshGiftBoxLeftTime()
        {
            string str;
            int leftTotalSecond;
            bool isStillNotArrived = ClientNewPlayerDailyGift.Singleton.IsGiftNotArrived(out str, out leftTotalSecond);
            m_LblDailyGiftTime.text = isStillNotArrived ? string.Format("{0}", str) : Localization.Get("可领取");
            m_LblDailyGiftTime.fontSize = isStillNotArrived ? 15 : 18;
        }

        #endregion
        #endregion

        #region 音乐盒
        /// <summary>
        /// Reads whether the BGM channel's AudioSource is currently playing.
        /// </summary>
        bool IsCurBGMMusicPlaying { get { return AudioManager.GetAudioSource(eAudioChannel.BGM).isPlaying; } }

        /// <summary>
        /// Initialises the song data on every call. It returns the current song's f_Name_old when
        /// its config has a non-zero music ID, and an empty string otherwise.
        /// </summary>
        private static string GetCurMusicName()
        {
            ClientMusicPlayer.Singleton.InitAllSongData();
            if (ClientMusicPlayer.Singleton.currSongItemData != null)
            {
                var data = ClientMusicPlayer.Singleton.currSongItemData.musicConfig;
                if (data != null && data.f_MusicId != 0)
                    return data.f_Name_old;
            }
            return "";
        }

        /// <summary>
        /// A playing BGM is paused. A paused one resumes only if the current song has not finished.
        /// </summary>
        void SwitchBgmMusicPlayState()
        {
            if (IsCurBGMMusicPlaying)
            {
                AudioManager.PauseBGM();
            }
            else
            {
                // When the song is over, the click does nothing.
                if (!ClientMusicPlayer.Singleton.isOverCurrSong)
                    AudioManager.RePlayBGM();
            }
        }

        /// <summary>
        /// Opens the music player window, like the music box button does.
        /// </summary>
        void OnClickOpenMusicWnd(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_music_player, null);
        }

        /// <summary>
        /// The sprite is refreshed right after the toggle so it matches the new playing state.
        /// </summary>
        void OnClickPlayOrPause(GameObject go)
        {
            SwitchBgmMusicPlayState();
            RefreshPlayBtnState();
        }


        /// <summary>
        /// Resyncs the song name marquee and the play or pause sprite. OnEnable calls it.
        /// </summary>
        void Reset()
        {
            RefreshCurMusicName();
            RefreshPlayBtnState();
        }

        /// <summary>
        /// Scrolls the song name from startLocalPos leftward until it has fully passed the visible
        /// width, at a constant speed. A null label means there is no music widget, so it returns
        /// early.
        /// </summary>
        void RefreshCurMusicName()
        {
            if (m_labelCurMusicName == null)
                return;
            m_labelCurMusicName.text = GetCurMusicName();
            TweenPosition tween = m_labelCurMusicName.gameObject.GetComponent<TweenPosition>();

            float length = m_labelCurMusicName.localSize.x;
            // For example, a label 170 wide targets x = 80 - 170 - 150 = -240. That is 320 units
            // of travel, which at speed 40 takes 8 seconds.
            Vector3 targetLocalPos = new Vector3(startLocalPos.x - length - scrollViewSize_X, 0, 0);
            tween.from = startLocalPos;
            tween.to = targetLocalPos;
            tween.duration = Mathf.Abs(startLocalPos.x - targetLocalPos.x) / speed;
            // The tween restarts from its beginning, so each song change replays the scroll from
            // the start.
            tween.ResetToBeginning();
            tween.PlayForward();
        }

        /// <summary>
        /// Shows the pause sprite while the BGM plays and the play sprite otherwise.
        /// </summary>
        void RefreshPlayBtnState()
        {
            if (m_spriteMusicState == null)
                return;

            m_spriteMusicState.spriteName = IsCurBGMMusicPlaying ? ("new/pause_btn") : ("new/btn_play");
        }

        /// <summary>
        /// Marquee start position, visible width and speed in units per second, all used by
        /// RefreshCurMusicName.
        /// </summary>
        Vector3 startLocalPos = new Vector3(80f, 0, 0);
        float scrollViewSize_X = 150f;
        float speed = 40f;


        /// <summary>
        /// With new mail, the scale tween is restarted so the button pulses. Otherwise the tween is
        /// disabled and the scale is reset to 1.
        /// </summary>
        void SetMailBtnStatus(bool hasNew)
        {
            if (m_BtnNewMail == null)
                return;

            TweenScale ts = m_BtnNewMail.GetComponent<TweenScale>();
            if (hasNew)
            {
                ts.enabled = true;
                ts.ResetToBeginning();
                ts.PlayForward();
            }
            else
            {
                // Disabling the tween alone would freeze the button mid-pulse, so its scale is
                // reset explicitly.
                ts.enabled = false;
                m_BtnNewMail.transform.localScale = Vector3.one;
            }
        }
        #endregion
    }
}
