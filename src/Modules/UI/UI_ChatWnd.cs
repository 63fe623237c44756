/*
 * Runs the chat window: channel tabs pick a chat tag, and the window shows that tag's messages in
 * one of four pooled scroll views, sends typed input through ClientChat, and hosts the
 * private-chat partner strip, quick replies, symbol and sticker pools and the outfit show panel.
 * State shared across methods is the static ClientChat.CurrShowTag and CurrShowChanellTag, the
 * static CurrSendHornType, _SendChannel and m_NowPrivRoleID. Most handlers change one of these and
 * then call ShowChannelChat, which rebuilds the visible list from ClientChat data. InitWndOnAwake
 * binds buttons and scroll-view callbacks once, RegisterMessage and RemoveMessage pair the
 * messenger listeners, and OnShowWnd picks the starting tag before AsyncShowWnd builds the first
 * view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// Implements ILittleRedPointable so the private-chat checkbox can show a red dot. The window
    /// id comes from SetWndFlag.
    /// </summary>
    public class UI_ChatWnd : UIWndBase, ILittleRedPointable
    {
        /// <summary>
        /// Message name broadcast by OnClickBtnMsgTip after the list has been rebuilt, so listeners
        /// can reposition to the newest messages.
        /// </summary>
        public static string Str_ChatReposion = "Str_ChatReposion";

        #region SerializeField

        /// <summary>
        /// Root slide tween. AsyncShowWnd rewinds it to its start and plays it forward to open, and
        /// PlayHideAnim plays it in reverse and closes the window when it finishes.
        /// </summary>
        [SerializeField]
        private TweenPosition m_TpRoot;

        [SerializeField]
        private GameObject m_BtnClose;

        [SerializeField]
        private GameObject m_BGBoxCollider;

        [SerializeField]
        private GameObject m_BtnAutoVoice;

        [SerializeField]
        private GameObject m_BtnSymbol;

        [SerializeField]
        private GameObject m_BtnSendContent;

        [SerializeField]
        private GameObject m_BtnCleanScreen;

        [SerializeField]
        private GameObject                        m_CommonChatRoot;
        [SerializeField] private GameObject       m_PriveChatRoot;
        [SerializeField] private GameObject       m_HornChatRoot;
        [SerializeField] private UIGrid           m_ChannelGrid;
        /// <summary>
        /// Tab checkboxes. Each mIndex holds the byte value of an eChatTagType, and every lookup in
        /// this class finds a tab by comparing mIndex to a tag cast to byte.
        /// </summary>
        [SerializeField] private UICheckBox[]     m_ChannelCheckBox;
        [SerializeField] private UICheckBox       m_ChannelTotal;
        [SerializeField] private UICheckBox       m_ChannelPriv;
        /// <summary>
        /// Sub-tab switch for the master channels. OnMasterChooseHandle maps index 0 to the Master
        /// tag and any other index to MasterPromote.
        /// </summary>
        [SerializeField] private UI_TagManager    masterTagManager;
        [SerializeField] private UISprite         m_InputBG;
        [SerializeField] private UIInput          m_InputContent;
        [SerializeField] private UILabel          m_LabelSendChannel;
        [SerializeField] private GameObject       m_BtnShowRecordingChat;
        [SerializeField] private GameObject       m_SymbolRoot;
        [SerializeField] private GameObject       m_PrefabSymbol;
        [SerializeField] private GameObject       m_PrefabSticker;
        [SerializeField] private GameObject       m_CellInfoRoot;
        [SerializeField] private UIScrollView     m_CellView;
        [SerializeField] private UIScrollView     m_PrivCellView;
        [SerializeField] private UIScrollView     m_HornCellView_big;
        [SerializeField] private UIScrollView     m_HornCellView_all;
        /// <summary>
        /// Horn-type popup, opened and closed by the arrow sprite through OnClickBtnChannelPopups.
        /// </summary>
        [SerializeField] private UI_SendChannel_Popups m_ChannelPopups;
        /// <summary>
        /// Horizontal strip of private-chat partners. InitPrivWnd fills it with a fixed number of
        /// cells spaced 120 units apart.
        /// </summary>
        [SerializeField] private UIWrapContentEx  m_WrapPrivRole;
        [SerializeField] private GameObject       m_PrefabPrivRole;
        [SerializeField]public GameObject       m_BtnOpenExtend;
        [SerializeField] private UI_ChatExtend    m_ChatExtend;
        [SerializeField] private GameObject       m_BtnHorn;
        /// <summary>
        /// Flipped by every click on the arrow sprite. It sets the arrow rotation and decides
        /// whether the horn popup is shown or hidden.
        /// </summary>
        public bool isOpenHorn = false; // 是否打开喇叭弹出窗口
        [SerializeField]
        UISprite m_SpriteArrow;
        [SerializeField] UILabel lblVoiceMsgFlag;
        [SerializeField]
        private UILabel m_NoGroupTips;
        [SerializeField]
        private UITexture m_NoGroupTexture;

        /// <summary>
        /// Button shown by RefreshMsgTipCallBack when the scroll view reports unseen messages.
        /// Clicking it jumps back to the newest messages.
        /// </summary>
        [SerializeField]
        private GameObject btnMsgTip;//提示：有上方按钮消息提示
        [SerializeField]
        private UILabel msgTipLabel;//数量
        
        
        [SerializeField] private GameObject openQuickReply;//快捷回复
        [SerializeField] private GameObject closeQuickReply;//关闭
        [SerializeField] private GameObject quickReplyListGo;//快捷回复列表
        [SerializeField] private GameObject cellQuickReplyGo;//单个快捷回复
        [SerializeField] GameObject selfEditorGo;//编辑快捷回复
        [SerializeField] UI_EditorQuickChat edirorQuickChat;//编辑快捷回复
        /// <summary>
        /// Static, so every instance of the window shares it. InitWndOnAwake fills it only while it
        /// is null, and OnHideWnd sets it back to null. Its indexes must line up with
        /// quickReplyCell and with the byte keys the server sends.
        /// </summary>
        private static List<string> quickReplyContents = null;
        /// <summary>
        /// Created on the first click on the quick-reply button. Once it exists, UpdateFastCell can
        /// index it by reply slot.
        /// </summary>
        private List<UI_Cell_quickReply> quickReplyCell;
        /// <summary>
        /// Number of reply cells and of default reply texts. Any reply key from the server or the
        /// editor must be below this value.
        /// </summary>
        public const int quickReplyCount = 5;

        /// <summary>
        /// The four scroll views share one set of pooling callbacks. The common view shows ordinary
        /// tags, the private view shows the selected partner, and the horn tab uses the big-horn
        /// strip together with the horn list.
        /// </summary>
        [SerializeField] private DynamicFlexibleSizeScrollView commonDFSScrollView;
        [SerializeField] private DynamicFlexibleSizeScrollView priveDFSScrollView;
        [SerializeField] private DynamicFlexibleSizeScrollView bigHornDFSScrollView;
        [SerializeField] private DynamicFlexibleSizeScrollView hornDFSScrollView;
        /// <summary>
        /// Template for chat rows. GetChatItemCtrl clones it under m_CellInfoRoot only when
        /// chatItemPools is empty.
        /// </summary>
        [SerializeField] GameObject chatItemPrefab;
        
        [SerializeField] GameObject openBubbleShop;//开启聊天气泡商店
        [SerializeField] UI_BubbleShop bubbleShop;

        [SerializeField] UIPanel showCloth;//形象秀
        [SerializeField] GameObject btn_CloseShowCloth;//关闭形象秀
        [SerializeField] GameObject btn_OpenShowCloth;//开启形象秀
        [SerializeField] GameObject btn_OpenMagicalCloth;//开启魔幻秀
        [SerializeField] GameObject btn_CloseMagicalCloth;//关闭魔幻秀
        [SerializeField] GameObject btn_CurrentCloth;//展示当前
        [SerializeField] TweenPosition selectCloth;
        [SerializeField] UIWrapContent m_WrapContent;
        [SerializeField] UISprite Sprite_OpenShow;
        [SerializeField] GameObject m_nodeBtn;
        [SerializeField] GameObject m_bgSprite;
        [SerializeField] GameObject m_nodeKuaiJie;
        /// <summary>
        /// TweenPosition on m_WrapContent, fetched once in InitWndOnAwake. The magical-outfit
        /// buttons play it forward or in reverse, and CloseShowCloth rewinds it.
        /// </summary>
        TweenPosition showClothTweenPosition;
        [SerializeField]GameObject m_chatLine;//喇叭间隔线

        [SerializeField] GameObject m_startVoice;//打开语音
        [SerializeField] GameObject m_enterVoice;//开始说话
        /// <summary>
        /// Flipped by OnClickStartVoice. It decides whether the push-to-talk button is visible, and
        /// ShowVoice clears it.
        /// </summary>
        private bool m_enterVoiceIng = false;
        /// <summary>
        /// Server time saved when the talk button is pressed. The release handler compares the
        /// current server time against it.
        /// </summary>
        private int m_enterStartTime = 0;
        #endregion

        private UISprite m_HornBtnSpr;
        private Vector3 cellViewStartedPos;
        /// <summary>
        /// The scroll view that ShowChannelChat last filled with the main list: the common, private
        /// or horn view.
        /// </summary>
        private DynamicFlexibleSizeScrollView currDFSSV;

        /// <summary>
        /// Gives UIWndBase this window's id. UIID returns it, and it is passed on when this window
        /// opens other windows.
        /// </summary>
        protected override void SetWndFlag()
        {
            base.m_UIID = UIFlag.ui_chat;
        }


        /// <summary>
        /// Static, so the chosen horn type carries over from one opening of the window to the next.
        /// OnShowWnd turns Master into SmallHorn when the player no longer has a master.
        /// </summary>
        private static HornType CurrSendHornType = HornType.BigHorn;

        [SerializeField]
        private float m_CellOffsetY = 4f;

        /// <summary>
        /// 私聊界面最大私聊数量
        /// </summary>
        [SerializeField]
        private int m_MaxPrivCellCount = 5;

        /// <summary>
        /// Symbol cells returned by RecycleSymbolCell wait here and are reused by GetSymbolCell
        /// before any new cell is created.
        /// </summary>
        private Queue<UI_Cell_ChatSymbol> m_SymbolPools = new Queue<UI_Cell_ChatSymbol>();

        private Queue<UI_Cell_ChatSticker> m_StickerPools = new Queue<UI_Cell_ChatSticker>();

        /// <summary>
        /// Cell i sits at wrap index i, so OnInitializeItem can index this list directly with its
        /// wrapIndex argument.
        /// </summary>
        private List<UI_Cell_PrivRole> m_ListPrivRoleCell = new List<UI_Cell_PrivRole>();

        /// <summary>
        /// The input background is narrower on the Horn tab, where the horn button sits beside the
        /// input. RefreshInputStatus switches between the two sizes.
        /// </summary>
        private Vector2 hornInputSize = new Vector2(228, 44);
        private Vector2 commonInputSize = new Vector2(380, 44);
        #region Override

        /// <summary>
        /// Runs once per instance. The character limit set here is the limit that OnAddSymbol,
        /// OnAddSticker and OnShowDynamicSticker check against.
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            this.m_InputContent.characterLimit = Config_t_system_config.Singleton.ChatCharLimit;

            UIEventListener.Get(m_BtnClose).onClick = OnClickBtnClose;
            UIEventListener.Get(m_BGBoxCollider).onClick = OnClickBtnClose;
            UIEventListener.Get(m_BtnAutoVoice).onClick = OnClickBtnAutoHorn;
            UIEventListener.Get(m_BtnSymbol).onClick = OnClickBtnSymbol;
            UIEventListener.Get(m_BtnSendContent).onClick = OnClickBtnSend;
            UIEventListener.Get(m_BtnCleanScreen).onClick = OnClickBtnCleanScreen;
            UIEventListener.Get(m_BtnOpenExtend).onClick = OnClickBtnOpenExtend;
            UIEventListener.Get(this.m_BtnShowRecordingChat).onClick = OnClickBtnShowRecordingChat;
            UIEventListener.Get(m_SpriteArrow.gameObject).onClick = OnClickBtnChannelPopups;  //发送喇叭弹出窗口绑定
            UIEventListener.Get(btnMsgTip).onClick = this.OnClickBtnMsgTip;

            UIEventListener.Get(openQuickReply).onClick = OnClickOpenQuickReply;//打开快捷回复界面
            UIEventListener.Get(m_nodeKuaiJie).onClick = OnClickOpenQuickReply;//打开快捷回复界面
            UIEventListener.Get(closeQuickReply).onClick = OnClickCloseQuickReply;//关闭
            UIEventListener.Get(selfEditorGo).onClick = OnClickOpenEditor;//编辑快捷回复界面
            UIEventListener.Get(openBubbleShop).onClick = OnClickBubbleShop;//聊天气泡界面

            UIEventListener.Get(btn_CloseShowCloth).onClick = OnClickCloseShowCloth;
            UIEventListener.Get(btn_CloseMagicalCloth).onClick = OnClickCloseMagicalCloth;
            UIEventListener.Get(btn_CurrentCloth).onClick = OnClickCurrentCloth;
            UIEventListener.Get(btn_OpenMagicalCloth).onClick = OnClickMagicalCloth;
            UIEventListener.Get(btn_OpenShowCloth).onClick = OnClickOpenShowCloth;
            // Called for each row of the outfit list while it scrolls, so onInitializeCloth can
            // fill that row.
            m_WrapContent.onInitializeItem = onInitializeCloth;
            showClothTweenPosition = m_WrapContent.GetComponent<TweenPosition>();


			UIEventListener.Get( m_startVoice ).onClick = OnClickStartVoice;
            UIEventListener.Get(m_enterVoice).onPress = OnPressEnterVoice;

            // OnHideWnd removes this subscription, and this is the only place that adds it.
            masterTagManager.onChooseHandle  +=  OnMasterChooseHandle;
           // Ticks the Total tab as the starting state. OnShowWnd then clears every entry in
           // m_ChannelCheckBox and picks the tab to show.
           this.m_ChannelTotal.Set(true);
            // Every tab routes its change through OnChangeChannel, which ignores untick events.
            for (int i = 0, max = this.m_ChannelCheckBox.Length; i < max; i++)
            {
               this.m_ChannelCheckBox[i].onChange = this.OnChangeChannel;
            }     

            this.m_ChannelPopups.InitOnAwake( this );

            // Keeps the two bottom-left anchors clear of the screen's left safe-area inset.
            SafeArea.AddComponent(this.transform.Find("Panel_40/Anchor_BL"), ESafeArea.Left);
            SafeArea.AddComponent(this.transform.Find("Anchor_BL"), ESafeArea.Left);

            // All four views get the same callbacks, so every view draws its rows from the single
            // chatItemPools queue and returns them to it.
            commonDFSScrollView.recycleChatInfoCell = RecycleChatInfoCell;
            commonDFSScrollView.recycleAllChatInfoCell = RecycleAllChatInfoCell;
            commonDFSScrollView.getItemCtrl = GetChatItemCtrl;
            commonDFSScrollView.onInitItem = OnInitItem;
            commonDFSScrollView.onHideAllItem = OnHideAllItem;

            priveDFSScrollView.recycleChatInfoCell = RecycleChatInfoCell;
            priveDFSScrollView.recycleAllChatInfoCell = RecycleAllChatInfoCell;
            priveDFSScrollView.getItemCtrl = GetChatItemCtrl;
            priveDFSScrollView.onInitItem = OnInitItem;
            priveDFSScrollView.onHideAllItem = OnHideAllItem;

            bigHornDFSScrollView.recycleChatInfoCell = RecycleChatInfoCell;  
            bigHornDFSScrollView.recycleAllChatInfoCell = RecycleAllChatInfoCell;
            bigHornDFSScrollView.getItemCtrl = GetChatItemCtrl;
            bigHornDFSScrollView.onInitItem = OnInitItem;
            bigHornDFSScrollView.onHideAllItem = OnHideAllItem;

            hornDFSScrollView.recycleChatInfoCell = RecycleChatInfoCell;
            hornDFSScrollView.recycleAllChatInfoCell = RecycleAllChatInfoCell;
            hornDFSScrollView.getItemCtrl = GetChatItemCtrl;
            hornDFSScrollView.onInitItem = OnInitItem;
            hornDFSScrollView.onHideAllItem = OnHideAllItem;

            // Fills the five default replies, then asks the server for saved replies. The wait
            // indicator stays up until the reply arrives. Each returned byte key replaces the
            // entry at that index; for example, key 2 overwrites the third default.
            if(quickReplyContents == null)
            {
                quickReplyContents = new List<string>();
                quickReplyContents.Add(Localization.Get("你好"));
                quickReplyContents.Add(Localization.Get("我等的花儿都谢了"));
                quickReplyContents.Add(Localization.Get("谢谢"));
                quickReplyContents.Add(Localization.Get("对不起"));
                quickReplyContents.Add(Localization.Get("玩得不错"));
                UIMessageMgr.ShowMsgWait(true);
                CSingleton<ClientChat>.Singleton.GetFastInfo(delegate(GameMsg_S2C_Chat_FastInfoRes data)
                    {
                        foreach (byte key in data.content.Keys)
                        {
                            quickReplyContents[key] = data.content[key];
                        }

                        UIMessageMgr.ShowMsgWait(false);
                    });
            }
        }

        /// <summary>
        /// The partner-cell template is hidden. InitPrivWnd clones it and activates each clone
        /// itself.
        /// </summary>
        public override void InitWndOnStart()
        {
            base.InitWndOnStart();
            m_PrefabPrivRole.SetActive(false);
        }

        /// <summary>
        /// Each listener added here has a matching removal in RemoveMessage. A new delegate for the
        /// same method and target compares equal in C#, so the removals match the additions.
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<ChatInfo, bool>.AddListener("OnRefreshChat", new Callback<ChatInfo, bool>(OnRefreshChat));
            Messenger<string>.AddListener("AddSymbolName",new Callback<string>(OnAddSymbol));
            Messenger<string>.AddListener("AddStickerName", new Callback<string>(OnAddSticker));
            Messenger<ChatParam>.AddListener("OnShowPrivChatWnd", new Callback<ChatParam>(OnShowPrivChatWnd));

            Messenger<UInt32>.AddListener("CleanPrvChatDataCallback", new Callback<UInt32>(CleanPrvChatDataCallback));
            // The scroll views use this message to report whether the new-message tip should show
            // and how many messages it counts.
            Messenger<bool,int>.AddListener(DynamicFlexibleSizeScrollView.Str_RefreshTipCount,RefreshMsgTipCallBack);
            
            Messenger<ClientClothGroupData>.AddListener("ShowCloth", SendShowCloth);


			Messenger<string>.AddListener("Str_ShowDynamicSticker", OnShowDynamicSticker);
            // Opening the travel world closes chat through the same path as the close button.
            Messenger.AddListener("Str_OpenTravelWorld", CloseChat);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<ChatInfo, bool>.RemoveListener("OnRefreshChat", new Callback<ChatInfo, bool>(OnRefreshChat));
            Messenger<string>.RemoveListener("AddSymbolName", new Callback<string>(OnAddSymbol));
            Messenger<string>.RemoveListener("AddStickerName", new Callback<string>(OnAddSticker));
            Messenger<ChatParam>.RemoveListener("OnShowPrivChatWnd", new Callback<ChatParam>(OnShowPrivChatWnd));
                 Messenger<UInt32>.RemoveListener("CleanPrvChatDataCallback",new Callback<UInt32>(CleanPrvChatDataCallback));
            Messenger<bool, int>.RemoveListener(DynamicFlexibleSizeScrollView.Str_RefreshTipCount, RefreshMsgTipCallBack);
            Messenger<ClientClothGroupData>.RemoveListener("ShowCloth", SendShowCloth);

			Messenger<string>.RemoveListener("Str_ShowDynamicSticker", OnShowDynamicSticker);
            Messenger.RemoveListener("Str_OpenTravelWorld", CloseChat);
        }



        /// <summary>
        /// Handles one incoming message. It drops messages outside the current tag, appends the
        /// message to the matching view and, unless that view reports isLock and the local player
        /// is not the sender, rebuilds everything through ShowChannelChat.
        /// </summary>
        void OnRefreshChat(ChatInfo info, bool isAutoPlay)
        {
            if (ClientChat.CurrShowTag==ClientData.eChatTagType.Horn && (byte)ClientData.ClientChat.CurrShowTag == (byte)0)
            {
                if (ClientChat.CheckChannelIsInTag(eChatTagType.Horn,info.Channel))
                    return;
            }
            // On the private tab, any private message refreshes the partner strip. An online
            // message from a nonzero sender who is not the current partner stops here, so it shows
            // only as a strip entry.
            if ( ClientChat.CurrShowTag == ClientData.eChatTagType.Priv && info.Channel == ClientData.eChatChannel.Private )
            {
                this.ShowPrivMsg();
                if (info.SenderRoleID!=0 && !info.isOffline && !m_NowPrivRoleID.Equals(info.SenderRoleID))
                {
                    return;
                }
            }
            else if (!ClientChat.CheckChannelIsInTag(ClientChat.CurrShowTag, info.Channel))
            {
                return;
            }

            // A message arriving on the group or idol tab means the "no group" placeholder no
            // longer applies, so it is hidden.
            if ((ClientChat.CurrShowTag == ClientData.eChatTagType.Group && info.Channel == ClientData.eChatChannel.DanceGroup) || (ClientChat.CurrShowTag == ClientData.eChatTagType.Idol && info.Channel == ClientData.eChatChannel.Idol))
            {
                if (m_NoGroupTips.cachedGameObject.activeSelf)
                {
                    m_NoGroupTips.cachedGameObject.SetActive(false);
                }

            }

            DynamicFlexibleSizeScrollView currDSV = null;
            if (ClientData.ClientChat.CurrShowTag == ClientData.eChatTagType.Priv)
            {
                currDSV = priveDFSScrollView;
            }
            else if (ClientData.ClientChat.CurrShowTag == ClientData.eChatTagType.Horn)
            {
                currDSV = hornDFSScrollView;
                // A message with HornType 1 also goes to the big-horn strip on the Horn tab. The
                // general horn view below then receives it too.
                if (info.HornType == 1)
                {
                    bigHornDFSScrollView.isBigHorn = true;
                    bigHornDFSScrollView.currChatTag = ClientData.ClientChat.CurrShowTag;
                    bigHornDFSScrollView.ShowSingleItem(info, false);
                    
                    if (!bigHornDFSScrollView.isLock || info.IsSenderSelf)
                    {
                        //位置移动下面
                        ShowChannelChat();
                    }
                }
            }
            else
            {
                currDSV = commonDFSScrollView;
            }

            // The message is appended first. A full rebuild follows only when the view is not
            // locked or the local player sent it, which also scrolls the list to the newest entry.
            if (null != currDSV)
            {
                currDSV.isBigHorn = false;
                currDSV.currChatTag = ClientChat.CurrShowTag;
                currDSV.ShowSingleItem(info, false);
                if (!currDSV.isLock || info.IsSenderSelf)
                {
                    ShowChannelChat();
                }
            }
        }

        /// <summary>
        /// Ignored while the auto-horn window is open. A symbol that would push the input past its
        /// limit is dropped whole: with a limit of 50, a value of 48 characters and a 4-character
        /// symbol, 52 &gt; 50, so nothing is added.
        /// </summary>
        void OnAddSymbol(string symbolName)
        {
            if (UIManager.IsUIShowing(UIFlag.ui_chat_auto_horn))
            {
                return;
            }

            if (m_InputContent.value.Length + symbolName.Length > m_InputContent.characterLimit)
            {
                return;
            }
            m_InputContent.value = m_InputContent.value + symbolName;
        }

        /// <summary>
        /// Uses the same rules as OnAddSymbol: ignored during auto horn and rejected whole when it
        /// would exceed the character limit.
        /// </summary>
        void OnAddSticker(string stickerName)
        {
            if (UIManager.IsUIShowing(UIFlag.ui_chat_auto_horn))
            {
                return;
            }

            if (m_InputContent.value.Length + stickerName.Length > m_InputContent.characterLimit)
            {
                return;
            }

            m_InputContent.value = m_InputContent.value + stickerName;
        }

        /// <summary>
        /// Asking again for the partner already open on the private tab does nothing. Otherwise it
        /// switches to the private tag and prepares that partner's data before ShowChannelChat
        /// reads it. This requires a tab whose mIndex equals the private tag's byte value.
        /// </summary>
        void OnShowPrivChatWnd(ChatParam param)
        {
            if (ClientChat.CurrShowTag==ClientData.eChatTagType.Priv)
            {
                if (param.roleID.Equals(m_NowPrivRoleID))
                {
                    return;
                }
            }

            ClientChat.CurrShowTag = eChatTagType.Priv;
            CSingleton<ClientChat>.Singleton.PreparePriveChatInfo(param);
            m_NowPrivRoleID = param.roleID;
            Array.Find(m_ChannelCheckBox, (UICheckBox s) => s.mIndex == (byte)ClientChat.CurrShowTag).Set(true);
            ShowChannelChat();
        }


        /// <summary>
        /// The role id is not used. Any clear on the private tab simply rebuilds the view from the
        /// remaining data.
        /// </summary>
        void CleanPrvChatDataCallback(UInt32 roleID)
        {
            if (ClientData.ClientChat.CurrShowTag == ClientData.eChatTagType.Priv)
            {
                ShowChannelChat();
            }
        }

        void RefreshMsgTipCallBack(bool show,int count)
        {
            btnMsgTip.SetActive(show);
            msgTipLabel.text = count.ToString();
        }

        #endregion


        #region UIWndBase

        /// <summary>
        /// Resets the tabs, shows the master tab only to players who have a master, and chooses the
        /// starting tag from ExData: a ChatParam opens that private chat, any other non-null value
        /// is unboxed as an eChatTagType, and null restores the last shown tag.
        /// </summary>
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            ClientChat.CurrShowTag = eChatTagType.Total;
            m_InputContent.defaultText = Localization.Get("点击输入");
            for (int i = 0, max = this.m_ChannelCheckBox.Length; i < max; i++)
            {
                this.m_ChannelCheckBox[i].Set(false);
            }
            bool isMaster = CSingleton<ClientMaster>.Singleton.HasMaster;
            // The tab with mIndex 9 is shown only when the player has a master.
            Array.Find(m_ChannelCheckBox,(UICheckBox s) => s.mIndex == (byte)9).gameObject.SetActive(isMaster);
            masterTagManager.gameObject.SetActive(isMaster);
            if (isMaster)
            {
                var master = CSingleton<ClientMaster>.Singleton.MasterInfo;
                // The second master sub-tab needs the master's player data with a nonzero
                // m_nPromoteMaster and IsPromoteMaster set. If either is missing it stays hidden.
                masterTagManager.TagArray[1].m_Cell.gameObject.SetActive(master.Player != null && master.Player.m_nBase.m_nPromoteMaster != 0 && CSingleton<ClientMaster>.Singleton.IsPromoteMaster);
            }
            else
            {
                if (CurrSendHornType == HornType.Master)
                {
                    CurrSendHornType = HornType.SmallHorn;
                }
            }
                       
            InitHornType(CurrSendHornType);
            if (wndData.ExData != null)
            {
                // Any ExData that is not a ChatParam must be a boxed eChatTagType, or the unboxing
                // cast below throws.
                ChatParam param = wndData.ExData as ChatParam;
                if (param == null)
                {
                    m_NowPrivRoleID = 0;
                    ClientChat.CurrShowTag = (ClientData.eChatTagType) wndData.ExData;
                    var temp = Array.Find(m_ChannelCheckBox,
                        (UICheckBox s) => s.mIndex == (byte) ClientChat.CurrShowTag);
                    var tempTag = ClientChat.CurrShowTag;
                    // Only the System, Current and Master tabs are ticked directly here. For other
                    // tags, AsyncShowWnd still shows the list for CurrShowTag.
                    if (tempTag == eChatTagType.System || tempTag == eChatTagType.Current || tempTag == eChatTagType.Master)
                    {
                        temp.Set(true);
                    }
                }
                else
                {
                    m_NowPrivRoleID = param.roleID;
                    CSingleton<ClientChat>.Singleton.PreparePriveChatInfo(param);
                    ClientChat.CurrShowTag = eChatTagType.Priv;
                    Array.Find(m_ChannelCheckBox, (UICheckBox s) => s.mIndex == (byte) ClientChat.CurrShowTag).Set(true);
                }
            }
            else
            {
                // 因为同一时刻只有一处开启聊天，所以直接还原成世界吧
                m_NowPrivRoleID = 0;
                // A saved master tag is dropped to Total once the player has no master, so the
                // window never reopens on a tab it hides.
                if (!CSingleton<ClientMaster>.Singleton.HasMaster)
                {
                    if (ClientChat.CurrShowChanellTag == eChatTagType.Master ||
                        ClientChat.CurrShowChanellTag == eChatTagType.MasterPromote)
                    {
                        
                        ClientChat.CurrShowChanellTag = eChatTagType.Total;
                    }
                }

                ClientChat.CurrShowTag = ClientChat.CurrShowChanellTag;
                // Ticks the restored tab after 0.1 s. Invoke looks the method up by its string
                // name, so renaming CallInitShowChanellInfo stops this call from happening.
                Invoke("CallInitShowChanellInfo", 0.1f);
            }

            m_ChatExtend.OnHide();
            m_BtnOpenExtend.SetActive(true);

            SetActiveByRoot(true);
            
            if(null==m_HornBtnSpr)
            {
                m_HornBtnSpr = this.m_BtnHorn.GetComponent<UISprite>();
            }   


            // The first list build and the open animation run in AsyncShowWnd, not in this method.
            ShowAsyncShowWnd();

            CSingleton<ClientData.ClientChat>.Singleton.GetSymbol();
            // Gives OnClickBtnSend the symbol-pack numbers it checks before sending.
            hadSymbolList = CSingleton<ClientData.ClientChat>.Singleton.hadSymbolList;
        }

        void CallInitShowChanellInfo()
        {
            this.InitShowChanellInfo(ClientChat.CurrShowChanellTag);
        }

        /// <summary>
        /// Sets the tag and ticks every tab whose mIndex matches it. Any tab with a different
        /// mIndex is left as it is.
        /// </summary>
        void InitShowChanellInfo(eChatTagType tagType)
        {
            ClientChat.CurrShowTag = tagType;
            for (int i = 0, max = this.m_ChannelCheckBox.Length; i < max; i++)
            {
                if (this.m_ChannelCheckBox[i].mIndex == (byte)tagType)
                {
                    this.m_ChannelCheckBox[i].Set(true);
                }
            }
        }

        void OnDestroy()
        {
            CSingleton<ClientChat>.Singleton.ClearSymbolDataList();
        }

        public override void OnReadShow()
        {
            this.CheckTeamBtn();
        }

        /// <summary>
        /// The tab with mIndex 2 is shown only when the spirit team info exists and has a nonzero
        /// id. The grid then repositions so a hidden tab leaves no gap.
        /// </summary>
        void CheckTeamBtn()
        {
            SpriteTeamInfo teamInfo = CSingleton<ClientSpirit>.Singleton.spriteTeamInfo;
            Array.Find(m_ChannelCheckBox, (UICheckBox s) => s.mIndex == (byte)2).gameObject.SetActive(teamInfo!=null && teamInfo.m_nID!=0);
            m_ChannelGrid.Reposition();
        }

        public void ShowAsyncShowWnd()
        {
            // Runs on the shared UICoroutine object rather than on this window, so the coroutine
            // is not tied to this component.
            UICoroutine.uiCoroutine.StartCoroutine( this.AsyncShowWnd() );
        }

        /// <summary>
        /// ReadyShow stays false until the first list is built, so OnEnable does not start a second
        /// rebuild in the meantime. After one frame the tween plays forward. Its onFinished list is
        /// cleared so the OnHideFinished set by the last close does not fire at the end of the
        /// opening animation.
        /// </summary>
        IEnumerator AsyncShowWnd()
        {
            this.ReadyShow = false;
            this.m_ChannelPopups.HideUI();
            this.m_TpRoot.value = this.m_TpRoot.@from;
            InitPrivWnd();
            ShowChannelChat();

            yield return null;

            this.ReadyShow = true;
            this.m_TpRoot.PlayForward();
            this.m_TpRoot.onFinished.Clear();
            yield break;
        }

        /// <summary>
        /// Only sets the label. A horn type with no case leaves the previous text in place.
        /// </summary>
        void InitHornType(HornType hornType)
        {
            switch (hornType)
            {
                case HornType.SmallHorn:
                    m_LabelSendChannel.text = Localization.Get("Chat_SmallHorn");
                    break;
                case HornType.BigHorn:
                    m_LabelSendChannel.text = Localization.Get("Chat_BigHorn");
                    break;
                case HornType.GroupHorn:
                    m_LabelSendChannel.text = Localization.Get("Chat_GroupHorn");
                    break;
                case HornType.Master:
                    m_LabelSendChannel.text = Localization.Get("师门招募喇叭");
                    break;
            }
        }
        /// <summary>
        /// Returns every visible row to the pool and hides the partner cells. It also resets the
        /// tag to Total and clears the static reply list, so the next InitWndOnAwake rebuilds the
        /// defaults and asks the server again.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            commonDFSScrollView.HideAllItem();
            bigHornDFSScrollView.HideAllItem();
            hornDFSScrollView.HideAllItem();
            priveDFSScrollView.HideAllItem();
            for (int i = 0,max = m_ListPrivRoleCell.Count; i < max; i++)
            {
                m_ListPrivRoleCell[i].Hide();
            }
            ClientChat.CurrShowTag = eChatTagType.Total;
            masterTagManager.onChooseHandle -= OnMasterChooseHandle;
            quickReplyContents = null;
        }

        /// <summary>
        /// Rebuilds the view when the window is re-enabled, but only after AsyncShowWnd has
        /// finished its first pass.
        /// </summary>
        void OnEnable()
        {
            if (this.ReadyShow)
            {
                this.ShowChannelChat();
            }
        }

        #endregion

        #region 私聊功能

        /// <summary>
        /// 当前聊天的私聊对象
        /// </summary>
        public UInt32 m_NowPrivRoleID = 0;

        /// <summary>
        /// 是否已经初始化了私聊界面
        /// </summary>
        private bool m_IsInitPrivWnd = false;
        /// <summary>
        /// Runs once per instance and creates m_MaxPrivCellCount cells at x = i × 120; with 5
        /// cells, that is x = 0, 120, 240, 360 and 480. The wrap stays disabled until ShowPrivWnd
        /// decides whether scrolling is needed.
        /// </summary>
        void InitPrivWnd()
        {
            if (this.m_IsInitPrivWnd)
            {
                return;
            }
            this.m_WrapPrivRole.itemSize = 120;
            this.m_WrapPrivRole.onInitializeItem = this.OnInitializeItem;
            this.m_WrapPrivRole.enabled = false;
            for (int i = 0,max = this.m_MaxPrivCellCount; i < max; i++)
            {
                GameObject cell = NGUITools.AddChild(this.m_WrapPrivRole.gameObject, this.m_PrefabPrivRole);
                cell.SetActive(true);
                cell.transform.localPosition= new Vector3(i*120,0f);
                UI_Cell_PrivRole com = cell.GetComponent<UI_Cell_PrivRole>();
                this.m_ListPrivRoleCell.Add(com);
            }
            this.m_WrapPrivRole.SortBasedOnScrollMovement();
            this.m_IsInitPrivWnd = true;
        }

        List<PrivChatInfo> m_ListPrivInfo = new List<PrivChatInfo>();//仅用于刷新排序列表，刷新构建列表时的数据    
        /// <summary>
        /// With at least as many partners as cells, wrap scrolling is enabled over realIndex values
        /// from -(count - 1) to 0; for example, 8 partners give -7..0. With fewer partners,
        /// wrapping is off and only the first count cells are active; for example, 3 partners leave
        /// cells 3 and 4 hidden.
        /// </summary>
        void ShowPrivWnd()
        {
            this.m_ListPrivInfo = CSingleton<ClientChat>.Singleton.GetPrivRoleInfoByOrder();
            this.m_WrapPrivRole.enabled = false;
            int count = this.m_ListPrivInfo.Count;
            //筛选
            if (count >= this.m_MaxPrivCellCount)
            {
                this.m_WrapPrivRole.enabled = true;
                this.m_WrapPrivRole.maxIndex = 0;
                this.m_WrapPrivRole.minIndex = -count + 1;
                for (int j = 0,max = this.m_ListPrivRoleCell.Count; j < max; j++)
                {
                    this.m_ListPrivRoleCell[j].cachedGameObject.SetActive(true);
                }
            }
            else
            {
                this.m_WrapPrivRole.enabled = false;
                for (int j = 0, max = this.m_ListPrivRoleCell.Count; j < max; j++)
                {
                    if (j > count - 1)
                    {
                        this.m_ListPrivRoleCell[j].cachedGameObject.SetActive(false);                         
                    }
                    else
                    {
                        this.m_ListPrivRoleCell[j].cachedGameObject.SetActive(true);                        
                    }
                }
            }
            this.m_WrapPrivRole.ResetPanelAndChildPos();
        }

        /// <summary>
        /// The wrap's real indexes are zero or negative, so their absolute value is the partner's
        /// list position. Any cell whose position is past the end of the list is hidden.
        /// </summary>
        private void OnInitializeItem(GameObject go, int wrapIndex, int realIndex)
        {
            int tempRealIndex = Mathf.Abs(realIndex);
            if (tempRealIndex >= m_ListPrivInfo.Count)
            {
                m_ListPrivRoleCell[wrapIndex].Hide();
            }
            else
            {
                m_ListPrivRoleCell[wrapIndex].Show(m_ListPrivInfo[tempRealIndex], this);
            }
        }
        #endregion

        /// <summary>
        /// 当前发送喇叭的类型
        /// </summary>
        public void SetSendChannel(int index)
        {
            // The popup's index is cast to byte and then to HornType. The small horn sends on
            // Global, while the big, group and master horns send on World. Any other value keeps
            // the previous send channel.
            CurrSendHornType = (HornType) (byte) index;
            InitHornType(CurrSendHornType);
            switch (CurrSendHornType)
            {
                case ClientData.HornType.SmallHorn:
                    _SendChannel = eChatChannel.Global;
                    
                    break;
                case ClientData.HornType.BigHorn:
                case ClientData.HornType.GroupHorn:
                case ClientData.HornType.Master:
                    _SendChannel = eChatChannel.World;
                    break;
            }
            RefreshVoiceMsgFlag();
        }

        /// <summary>
        /// Channel that OnClick and SendShowCloth send on. ShowChannelChat recalculates it from the
        /// tag and horn type, and SetSendChannel and OnMasterChooseHandle also set it.
        /// </summary>
        private ClientData.eChatChannel _SendChannel = ClientData.eChatChannel.Current;

        #region Symbol

        //表情符号
        public UI_Cell_ChatSymbol GetSymbolCell()
        {
            // A pooled cell is reused before a new one is cloned under m_SymbolRoot.
            if (this.m_SymbolPools.Count > 0)
            {
                return this.m_SymbolPools.Dequeue();
            }
            return NGUITools.AddChild(this.m_SymbolRoot, this.m_PrefabSymbol).GetComponent<UI_Cell_ChatSymbol>();
        }

        public UI_Cell_ChatSticker GetStickerCell()
        {
            if (this.m_StickerPools.Count > 0)
            {
                return this.m_StickerPools.Dequeue();
            }
            return NGUITools.AddChild(this.m_SymbolRoot, this.m_PrefabSticker).GetComponent<UI_Cell_ChatSticker>();
        }

        /// <summary>
        /// Effect objects are not pooled. Each call makes a new instance, and RecycleEffectCell
        /// destroys it.
        /// </summary>
        public GameObject GetEffectCell(EffectAssetItem effect)
        {
           return  UnityEngine.Object.Instantiate(effect.Prefab, m_SymbolRoot.transform) as GameObject;
        }

        /// <summary>
        /// Moves the cell back under the symbol root at the origin before queuing it. The cell is
        /// not deactivated here.
        /// </summary>
        public void RecycleSymbolCell(UI_Cell_ChatSymbol cell)
        {
            cell.cachedTransform.parent = this.m_SymbolRoot.transform;
            cell.cachedTransform.localPosition = Vector3.zero;
            this.m_SymbolPools.Enqueue(cell);
        }

        public void RecycleStickerCell(UI_Cell_ChatSticker cell)
        {
            cell.cachedTransform.parent = this.m_SymbolRoot.transform;
            cell.cachedTransform.localPosition = Vector3.zero;
            this.m_StickerPools.Enqueue(cell);
        }

        public void RecycleEffectCell(GameObject cell)
        {
            UnityEngine.Object.Destroy(cell);
        }

        #endregion

        #region Sending Texts

        /// <summary>
        /// 关掉聊天界面
        /// </summary>
        void CloseChat()
        {
            // Passes null because OnClickBtnClose does not use its argument.
            OnClickBtnClose(null);
        }

        void OnClickBtnClose(GameObject go)
        {
            // Only starts the reverse animation. The window is actually hidden, or swapped for
            // another window, in OnHideFinished when the tween ends.
            this.PlayHideAnim();
            GameHelper.UnLoadEffect_DynamicFrame(54);
        }

        void OnClickBtnAutoHorn(GameObject go)
        {
            // While an auto speech is running, the player must confirm first. Confirming pauses
            // the speech and then opens the auto-horn window, as OnAutoSpeechPause shows.
            if (CSingleton<ClientChat>.Singleton.CurrentState == AutoSpeechState.Speeching)
            {
                UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("AutoChat_Underway"), OnAutoSpeechPause);
            }
            else
            {
                UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_chat_auto_horn, UIFlag.ui_chat);
            }
        }

        void OnAutoSpeechPause()
        {
            CSingleton<ClientChat>.Singleton.PauseAutoSpeech();
            UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_chat_auto_horn, UIFlag.ui_chat);
        }

        void OnClickBtnSymbol(GameObject go)
        {
            // Opens the symbol panel at the symbol button's world position.
            UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_chat_symbol, UIFlag.ui_chat, false, m_BtnSymbol.transform.position);
        }

        /// <summary>
        /// Sends the input. It strips NGUI markup, writes the stripped text back to the input and
        /// stops on empty text. Then it checks, in order: horn stock for the World and Global
        /// channels, idol membership, the system channel, dance-group membership for the group
        /// horn, and a master for the master horn. Only after all these does it send and clear the
        /// input.
        /// </summary>
        void OnClick()
        {
            string inputStr = m_InputContent.value;
            inputStr = NGUIText.StripSymbols(inputStr);
            m_InputContent.value = inputStr;

            if (string.IsNullOrEmpty(inputStr))
            {
                return;
            }

            if (ClientChat.CurrShowTag != ClientData.eChatTagType.Priv)
            {
                if (_SendChannel == eChatChannel.World || _SendChannel == eChatChannel.Global)
                {
                    // With zero horns of the selected type, it records that horn id and a count of
                    // 1 for OnMsgCallbackOK_BuyHorn and offers to buy. Nothing is sent.
                    if (CSingleton<ClientItem>.Singleton.GetItemAllCount(ChatCommonDef.GetHornID(CurrSendHornType)) == 0)
                    {
                        m_BuyHornID = ChatCommonDef.GetHornID(CurrSendHornType);
                        m_BuyHornNum = 1;
                        var temp = "";
                        switch (CurrSendHornType)
                        {
                            case HornType.SmallHorn:
                                temp = string.Format(Localization.Get("AutoChat_HornNotEnough"), Localization.Get("Chat_SmallHorn"),1);
                                break;
                            case HornType.BigHorn:
                                temp = string.Format(Localization.Get("AutoChat_HornNotEnough"), Localization.Get("Chat_BigHorn"), 1);
                                break;
                            case HornType.GroupHorn:
                                temp = string.Format(Localization.Get("AutoChat_HornNotEnough"), Localization.Get("Chat_GroupHorn"), 1);
                                break;
                            case HornType.Master:
                                temp = string.Format(Localization.Get("AutoChat_HornNotEnough"),
                                    Localization.Get("师门招募喇叭"), 1);
                                break;
                        }
                        UIMessageMgr.ShowMessageBoxOKCancel(temp, OnMsgCallbackOK_BuyHorn);
                        return;
                    }
                }
                if (_SendChannel == eChatChannel.Idol && !CSingleton<ClientIdol>.Singleton.IsHadGroup)
                {
                    UIMessageMgr.ShowMessageTips( Localization.Get("Chat_JoinInIdol") );
                    return;
                }
                // Sending on the system channel is refused, and the input is cleared so the text
                // cannot be resent as it is.
                if (_SendChannel == eChatChannel.System)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("Chat_CantSendSystemMsg"));
                    m_InputContent.value = "";
                    return;
                }
                if (ClientChat.CurrShowTag == eChatTagType.Horn ||ClientChat.CurrShowTag == eChatTagType.BigHorn)
                {
                    if (CurrSendHornType == HornType.GroupHorn && !CSingleton<ClientDanceRegiment>.Singleton.IsJoinDanceGroup)
                    {
                        UIMessageMgr.ShowMessageTips(Localization.Get("Chat_JoinInDanceGroup"));
                        return;
                    }
                }
                if (CurrSendHornType == HornType.Master)
                {
                    if (!CSingleton<ClientMaster>.Singleton.HasMaster)
                    {
                        UIMessageMgr.ShowMessageTips(Localization.Get("未加入师门"));
                        return;
                    }

                }

                // Tag byte 0 and the two horn tags report the world-chat quest action before
                // sending.
                if ((byte)ClientChat.CurrShowTag == (byte) 0 || ClientChat.CurrShowTag==eChatTagType.BigHorn || ClientChat.CurrShowTag==eChatTagType.Horn)
                {
                    CSingleton<ClientData.ClientTask>.Singleton.SendMsgGetQuestAction(EQuestAction.EQuestAction_WorldChat, 0u);
                }            
                // Only the horn tags send with the chosen horn type. Every other public tag sends
                // as SmallHorn.
                if(ClientChat.CurrShowTag==eChatTagType.BigHorn || ClientChat.CurrShowTag==eChatTagType.Horn)
                {
                    CSingleton<ClientData.ClientChat>.Singleton.SendChatContent(inputStr, _SendChannel,CurrSendHornType);
                }
                else
                {
                    CSingleton<ClientData.ClientChat>.Singleton.SendChatContent(inputStr, _SendChannel,HornType.SmallHorn);
                }


                m_InputContent.value = "";
            }
            else
            {
                if (m_NowPrivRoleID == 0)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("Chat_SelectPrivitRole"));
                    m_InputContent.value = "";
                    return;
                }
                // Called before the private send. ClientChat sends the text itself to
                // m_NowPrivRoleID on the Private channel.
                UI_ExpressLoveWnd.IsOnline(m_NowPrivRoleID);
                CSingleton<ClientData.ClientChat>.Singleton.SendChatContent(inputStr, m_NowPrivRoleID, eChatChannel.Private, false, HornType.SmallHorn);                
                m_InputContent.value = "";
            }
        }
        List<int> hadSymbolList = new List<int>();
        /// <summary>
        /// Checks only the first pair of markers. A '^' pair exactly three characters apart, such
        /// as "^25^", has its first inner character parsed as a pack number; a digit not in
        /// hadSymbolList blocks the send and clears the input. A matching '&amp;' pair with an
        /// unowned digit has every '&amp;' in the input replaced by a space, and the text is then
        /// sent.
        /// </summary>
        void OnClickBtnSend(GameObject go)
        {
            string str = m_InputContent.value;
            if (str.Length >= 4)
            {
                if (str.Contains("^"))
                {
                    int num;
                    int num2 = str.IndexOf('^');
                    int num3 = str.IndexOf('^', num2 + 1);
                    if (str.Contains("^") && num3 != -1 && (num3 - num2) == 3)
                    {
                        if (int.TryParse(str[num2 + 1].ToString(), out num) && !this.hadSymbolList.Contains(num))
                        {
                            //不能发
                            UIMessageMgr.ShowMessageBoxOnlyOK("您未购买表情包");
                            m_InputContent.value = "";
                            return;
                        }
                    }
                }
                if (str.Contains("&"))
                {
                    int num;
                    int num2 = str.IndexOf('&');
                    int num3 = str.IndexOf('&', num2 + 1);
                    if (str.Contains("&") && num3 != -1 && (num3 - num2) == 3)
                    {
                        if (int.TryParse(str[num2 + 1].ToString(), out num) && !this.hadSymbolList.Contains(num))
                        {
                            //可发，替换
                            m_InputContent.value = m_InputContent.value.Replace("&", " ");
                        }
                    }
                }
            }
            OnClick();
        }

        uint m_BuyHornID;
        uint m_BuyHornNum;
        /// <summary>
        /// Opens quick buy with the horn id and count that OnClick saved, passing this window's id
        /// to the quick-buy window.
        /// </summary>
        void OnMsgCallbackOK_BuyHorn()
        {
            UI_QuickBuyWnd.QuickBuyExData data = new UI_QuickBuyWnd.QuickBuyExData();
            data.buyID = this.m_BuyHornID;
            data.buyCount = this.m_BuyHornNum;
            UIManager.ShowUISync(UIFlag.ui_quick_buy, UIID, data);
        }

        /// <summary>
        /// 发送喇叭弹出窗口
        /// </summary>
        void OnClickBtnChannelPopups(GameObject go)
        {
            if (isOpenHorn)
            {
                isOpenHorn = false;
            }
            else
            {
                isOpenHorn = true;
            }
            // The arrow rotates first, then the popup opens with the current horn type as a byte
            // or hides.
            RefreshPopupsIcon(isOpenHorn);

            if (isOpenHorn)
            {
                //打开世界，并且更新
                this.m_ChannelPopups.ShowUI((byte)CurrSendHornType);
            }
            else
            {
                this.m_ChannelPopups.HideUI();
            }
        }

        public void RefreshPopupsIcon(bool isSelect = false)
        {
            if (isSelect)
            {
                // A 180° rotation points the arrow the other way while the popup is open.
                m_SpriteArrow.transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
            }
            else
            {
                m_SpriteArrow.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
            }
        }

        /// <summary>
        /// 清屏
        /// </summary>
        /// <param name="go"></param>
        void OnClickBtnCleanScreen(GameObject go)
        {
            if (ClientChat.CurrShowTag != ClientData.eChatTagType.Priv)
            {           
                UIMessageMgr.ShowMessageBoxOKCancel(string.Format(Localization.Get("Chat_CleanupTip"),
                    ChatCommonDef.GetChatTagName(ClientChat.CurrShowTag)), OnMsgBoxCallbackOK_CleanScreen);
            }
            else
            {
                if (m_NowPrivRoleID == 0)
                {
                    return;
                }

                ClientData.PrivChatInfo chatInfo = CSingleton<ClientData.ClientChat>.Singleton.GetPrivChatInfoByID(m_NowPrivRoleID);
                if (null == chatInfo)
                {
                    return;
                }
                string coloredName = ClientData.ChatCommonDef.NameColor_Chat[(int)((byte)chatInfo.m_Sex)] + chatInfo.m_Name + ClientData.ChatCommonDef.BBColorEndStr;
                UIMessageMgr.ShowMessageBoxOKCancel(string.Format(Localization.Get("Chat_CleanupTipByRole"), coloredName), OnMsgBoxCallbackOK_CleanScreen);
            }
        }

        /// <summary>
        /// Public tags clear with role 0, and the private tag clears only the current partner.
        /// After the rebuild, clearing tag byte 0 also broadcasts ClearnTotlaScreen.
        /// </summary>
        void OnMsgBoxCallbackOK_CleanScreen()
        {
            if (ClientChat.CurrShowTag != ClientData.eChatTagType.Priv)
            {
                CSingleton<ClientData.ClientChat>.Singleton.ClearDataByTag(ClientChat.CurrShowTag, 0);
            }
            else
            {
                CSingleton<ClientData.ClientChat>.Singleton.ClearDataByTag(ClientChat.CurrShowTag, m_NowPrivRoleID);
            }

            ShowChannelChat();

            if ((byte)ClientChat.CurrShowTag == (byte)0)
            {
                Messenger.Broadcast("ClearnTotlaScreen");
            }
        }

        void OnClickBtnOpenExtend(GameObject go)
        {
            // The open button is hidden while the extension panel is shown. OnShowWnd and
            // PlayHideAnim hide the panel again and bring the button back.
            m_ChatExtend.OnShow();
            this.m_BtnOpenExtend.SetActive(false);
        }

        void OnClickBtnShowRecordingChat(GameObject go)
        {
            m_InputContent.value = CSingleton<ClientChat>.Singleton.GetOneRecordingContent(false);
        }

        void OnClickBtnMsgTip(GameObject go)
        {
            // The rebuild comes before the broadcast, so listeners reposition against the freshly
            // built list.
            ShowChannelChat();
            Messenger.Broadcast(Str_ChatReposion);
        }

        /// <summary>
        /// Untick events are ignored. Choosing the master tab without a master only shows a tip,
        /// and the shown tag does not change.
        /// </summary>
        void OnChangeChannel(UICheckBox check)
        {
            if (check.value)
            {
                var temp = (eChatTagType) check.mIndex;
                if (!CSingleton<ClientMaster>.Singleton.HasMaster && temp == eChatTagType.Master)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("师门已被解散"));
                    return;
                }
                ClientChat.CurrShowTag = (eChatTagType) check.mIndex;
                ShowChannelChat();
            }
        }

        void InitHornTagState()
        {
            m_BtnHorn.SetActive(ClientChat.CurrShowTag==eChatTagType.Horn);
        }

        /// <summary>
        /// Tag byte 0 shows the Chat_Total label. Other tags show the send channel's name, so
        /// _SendChannel must already be set when this runs.
        /// </summary>
        void RefreshVoiceMsgFlag()
        {
            if((byte)ClientData.ClientChat.CurrShowTag == (byte)0)
            {
                lblVoiceMsgFlag.text = Localization.Get("Chat_Total");
                return;
            }

            lblVoiceMsgFlag.text = ChatCommonDef.GetChannelName(_SendChannel, CurrSendHornType);
        }
        /// <summary>
        /// Rebuilds the whole view for CurrShowTag. It saves the tag as the one to restore, updates
        /// the layout and the send channel, returns every row of all four views to the shared pool,
        /// then fills only the active view from a new copy of ClientChat's list and scrolls it 5
        /// units with a spring.
        /// </summary>
        void ShowChannelChat()
        {
            //此处存储目前显示的界面
            ClientChat.CurrShowChanellTag = ClientChat.CurrShowTag;
            if (ClientChat.CurrShowTag==eChatTagType.Priv || ClientChat.CurrShowTag == eChatTagType.Horn|| ClientChat.CurrShowTag == eChatTagType.BigHorn)
            {
                m_chatLine.SetActive(false);
            }
            else
            {
                m_chatLine.SetActive(true);
            }

            RefreshInputStatus();
            // The send channel is recalculated before RefreshVoiceMsgFlag reads it further down.
            _SendChannel = ClientChat.GetChatChannel(ClientChat.CurrShowTag,CurrSendHornType);
            InitHornTagState();
            RefreshShowClothBtn();
            commonDFSScrollView.RecycleAllChatInfoCell();
            bigHornDFSScrollView.RecycleAllChatInfoCell();
            hornDFSScrollView.RecycleAllChatInfoCell();
            priveDFSScrollView.RecycleAllChatInfoCell();
            RefreshVoiceMsgFlag();
            masterTagManager.gameObject.SetActive(ClientChat.CurrShowTag == eChatTagType.Master || ClientChat.CurrShowTag == eChatTagType.MasterPromote);
            List<ChatInfo> data = new List<ChatInfo>();
            data.Clear();
            List<ChatInfo> bigHorndata = new List<ChatInfo>();
            bigHorndata.Clear();
            m_NoGroupTips.cachedGameObject.SetActive(false);
            // Opening the private tab resets the unread count and tells the world chat tip to
            // refresh. The partner is resolved through GetPrivChatInfoByFirstOne, and zero is
            // stored when no conversation exists.
            if (ClientChat.CurrShowTag == ClientData.eChatTagType.Priv)
            {
                if (CSingleton<ClientData.ClientChat>.Singleton.PrivateChatTipsCount > 0)
                {
                    CSingleton<ClientData.ClientChat>.Singleton.PrivateChatTipsCount = 0;
                    Messenger.Broadcast("RefreshWorldChatTips");
                }
                m_CommonChatRoot.SetActive(false);
                m_PriveChatRoot.SetActive(true);
                m_HornChatRoot.SetActive(false);
                var chatInfo =CSingleton<ClientChat>.Singleton.GetPrivChatInfoByFirstOne(m_NowPrivRoleID);
                if (null != chatInfo)
                {
                    m_NowPrivRoleID = chatInfo.m_RoleID;
                    for (int i = 0,max=chatInfo.m_ListChat.Count; i < max; i++)
                    {
                        data.Add(chatInfo.m_ListChat[i]);
                    }
                }
                else
                {
                    m_NowPrivRoleID = 0;
                }

                ShowPrivWnd();
                currDFSSV = priveDFSScrollView;
            }
            else if(ClientChat.CurrShowTag==eChatTagType.Horn)
            {
                m_CommonChatRoot.SetActive(false);
                m_PriveChatRoot.SetActive(false);
                m_HornChatRoot.SetActive(true);

                List<ChatInfo> tempBigChatInfos = CSingleton<ClientChat>.Singleton.GetChatInfoByTag(eChatTagType.BigHorn);
                for (int i = 0,max=tempBigChatInfos.Count; i < max; i++)
                {
                    bigHorndata.Add(tempBigChatInfos[i]);
                }

                List<ChatInfo> tempChatInfos =
                    CSingleton<ClientChat>.Singleton.GetChatInfoByTag(ClientChat.CurrShowTag);
                for (int i = 0,max=tempChatInfos.Count; i < max; i++)
                {
                    data.Add(tempChatInfos[i]);
                }

                bigHornDFSScrollView.isBigHorn = true;
                bigHornDFSScrollView.currChatTag = ClientData.eChatTagType.Horn;
                bigHornDFSScrollView.ShowAllItems(bigHorndata);
                SpringPanel.Begin(bigHornDFSScrollView.gameObject, bigHornDFSScrollView.transform.localPosition + new Vector3(0f, 5f, 0f), 100f);
                currDFSSV = hornDFSScrollView;
            }
            else
            {           
               
                
                m_CommonChatRoot.SetActive(true);
                m_PriveChatRoot.SetActive(false);
                m_HornChatRoot.SetActive(false);
                List<ChatInfo> tempChatInfos =
                    CSingleton<ClientChat>.Singleton.GetChatInfoByTag(ClientChat.CurrShowTag);
                for (int i = 0,max=tempChatInfos.Count; i < max; i++)
                {
                    data.Add(tempChatInfos[i]);
                }

                currDFSSV = commonDFSScrollView;
                // A player without a dance group sees a placeholder instead of the group list. Its
                // background texture is loaded only the first time it is needed.
                if (ClientChat.CurrShowTag == ClientData.eChatTagType.Group)
                {
                    if (CSingleton<ClientData.ClientChat>.Singleton.GroupChatTipsCount > 0)
                    {
                        CSingleton<ClientData.ClientChat>.Singleton.GroupChatTipsCount = 0;
                        Messenger.Broadcast("RefreshWorldGroupChatTips");
                    }
                    m_NoGroupTips.cachedGameObject.SetActive(!CSingleton<ClientDanceRegiment>.Singleton.IsJoinDanceGroup);
                    if (m_NoGroupTips.cachedGameObject.activeSelf)
                    {
                        if (m_NoGroupTexture.mainTexture==null)
                        {
                            var mAssetItem = new MainImageAssetItem("UI_BG/", "chat_sz", true);
                            mAssetItem.Load(() =>
                            {
                                m_NoGroupTexture.mainTexture = mAssetItem.TexObject;
                            });         
                        }
                        m_NoGroupTips.text =Localization.Get("您还没有舞团");
                    }
                }
                else if (ClientChat.CurrShowTag == eChatTagType.Idol)
                {
                    m_NoGroupTips.cachedGameObject.SetActive(!CSingleton<ClientIdol>.Singleton.IsHadGroup);
                    if (m_NoGroupTips.cachedGameObject.activeSelf)
                    {
                        if (m_NoGroupTexture.mainTexture == null)
                        {
                            var mAssetItem = new MainImageAssetItem("UI_BG/", "chat_sz", true);
                            mAssetItem.Load(() =>
                            {
                                m_NoGroupTexture.mainTexture = mAssetItem.TexObject;
                            });
                        }
                        m_NoGroupTips.text = Localization.Get("您还没有组合");
                    }
                }
            }

            // Each path sets currDFSSV before this point, so every tag gets its list here.
            if (null != currDFSSV)
            {
                currDFSSV.isBigHorn = false;
                currDFSSV.currChatTag = ClientChat.CurrShowTag;
                currDFSSV.ShowAllItems(data);
                SpringPanel.Begin(currDFSSV.gameObject, currDFSSV.transform.localPosition + new Vector3(0f, 5f, 0f), 100f);
            }
            ShowVoice();
        }
        /// <summary>
        /// Refreshes the partner strip and reselects a partner through GetPrivChatInfoByFirstOne.
        /// The stored id changes only when a conversation is found.
        /// </summary>
        void ShowPrivMsg()
        {
            this.ShowPrivWnd();
            PrivChatInfo firstInfo = CSingleton<ClientChat>.Singleton.GetPrivChatInfoByFirstOne(this.m_NowPrivRoleID);
            if (null != firstInfo)
            {
                this.m_NowPrivRoleID = firstInfo.m_RoleID;
            }
        }

        #endregion

        /// <summary>
        /// Sets the tween to its end first so the reverse always plays in full. EventDelegate.Set
        /// replaces any earlier callbacks, so OnHideFinished is the only one that runs.
        /// </summary>
        void PlayHideAnim()
        {
            m_ChatExtend.OnHide();
            this.m_TpRoot.tweenFactor = 1;
            this.m_TpRoot.PlayReverse();
            EventDelegate.Set(this.m_TpRoot.onFinished, this.OnHideFinished);
        }

        /// <summary>
        /// Coming from the task window reopens it. Because the second check is a separate if, that
        /// path also reaches HideUIWnd. Coming from dance_base opens the dance regiment window
        /// instead of hiding.
        /// </summary>
        void OnHideFinished()
        {
            if (this.PreUIID == UIFlag.ui_task)
            {
                UIManager.ShowUISync(UIFlag.ui_task, UIFlag.ui_task, UIID, true, null, UIID);
            }
            if(this.PreUIID==UIFlag.ui_dance_base)
                UIManager.ShowUISync(UIFlag.ui_dance_regiment, UIFlag.ui_dance_base, UIID, true, null, UIID);
            else
                UIManager.HideUIWnd(UIID);
        }

        /// <summary>
        /// 点击Cell跳到信息显示页面
        /// </summary>
        public void OnClickCellShowPlayerBoard(UInt32 roleID,string content)
        {
            if (UIManager.IsUIShowing(UIFlag.ui_dance) || AppInterface.DanceModule.DanceLogic != null || CSingleton<ClientDanceRegiment>.Singleton.CheckIsBlessingByRoleId( CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID ) )
            {
                return;
            }
            UI_Chat_PlayerBoardWnd.CreateUI(roleID,UIFlag.ui_chat,content);
        }

        /// <summary>
        /// Clicking the partner already selected does nothing. Any other partner becomes current,
        /// and the view is rebuilt.
        /// </summary>
        public void OnClickPrivChatRole(UInt32 roleID)
        {
            if (this.m_NowPrivRoleID.Equals(roleID))
            {
                return;
            }
            this.m_NowPrivRoleID = roleID;
            ShowChannelChat();
        }

        /// <summary>
        /// After the conversation is closed, ShowChannelChat picks another partner through
        /// GetPrivChatInfoByFirstOne, or stores zero if none is left.
        /// </summary>
        public void OnClickPrivChatClose(UInt32 roleID)
        {
            CSingleton<ClientChat>.Singleton.ClosePirvById(roleID);
            ShowChannelChat();
        }

        public bool IsSelected(UInt32 roleID)
        {
            if (this.m_NowPrivRoleID.Equals(roleID))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The horn button shows and the input narrows only on the Horn tab.
        /// </summary>
        private void RefreshInputStatus()
        {
            m_BtnHorn.SetActive(ClientChat.CurrShowTag == eChatTagType.Horn);
            if (ClientChat.CurrShowTag == eChatTagType.Horn)
            {
                m_InputBG.SetDimensions((int)hornInputSize.x, (int)hornInputSize.y);
            }
            else
            {
                m_InputBG.SetDimensions((int)commonInputSize.x, (int)commonInputSize.y);
            }
        }
               System.Collections.Generic.IEnumerable<LittleRedPoint> ILittleRedPointable.GetLittleRedPoint()
        {
            // The red dot sits at an offset of (30, 13) on the private tab's widget and is shown
            // while the private unread count is above zero.
            yield return new LittleRedPoint(eFuncOpenKey.None, m_ChannelPriv.GetComponent<UIWidget>(), new Vector3(30f, 13f),
                () =>
                {
                    return CSingleton<ClientChat>.Singleton.PrivateChatTipsCount>0;
                });
        }

		/// <summary>
		/// Draws from the pool shared by all four views before cloning a new row.
		/// </summary>
		private DFSItemCtrl GetChatItemCtrl()
        {
            if (chatItemPools.Count > 0)
            {
                return chatItemPools.Dequeue();
            }
            return NGUITools.AddChild(this.m_CellInfoRoot, chatItemPrefab).GetComponent<Chat_Item_Ctrl>();
        }

        Queue<Chat_Item_Ctrl> chatItemPools = new Queue<Chat_Item_Ctrl>();

		  /// <summary>
		  /// Every recycled row goes back under m_CellInfoRoot at the origin, hidden and inactive.
		  /// The cast assumes the cell is a Chat_Item_Ctrl.
		  /// </summary>
		  private void RecycleChatInfoCell(DFSItemCtrl cell)
        {
            cell.cachedTransform.parent = this.m_CellInfoRoot.transform;
            cell.cachedTransform.localPosition = Vector3.zero;
            Chat_Item_Ctrl chat_item_ctrl = cell as Chat_Item_Ctrl;
            chat_item_ctrl.HideUI(true);
            chat_item_ctrl.gameObject.SetActive(false);
            cell.gameObject.SetActive(false);
            chatItemPools.Enqueue(chat_item_ctrl);
        }

        /// <summary>
        /// Entries that are not a Chat_Item_Ctrl are skipped, but the caller's list is always
        /// emptied, so the view keeps no references to pooled rows.
        /// </summary>
        private void RecycleAllChatInfoCell( List<DFSItemCtrl> list )
        {
            for (int i = 0,max=list.Count; i < max; i++)
            {
                Chat_Item_Ctrl chat_item_ctrl = list[i] as Chat_Item_Ctrl;
                if (null != chat_item_ctrl)
                {
                    chat_item_ctrl.HideUI(false);
                    RecycleChatInfoCell(chat_item_ctrl);
                }
            }
            list.Clear();
        }

        /// <summary>
        /// Binds a row to one message and its index. Nothing happens if either the row or the
        /// message is null.
        /// </summary>
        private void OnInitItem(DFSItemCtrl item, ChatInfo data, int index)
        {
            if (null != item && null != data)
            {
                (item as Chat_Item_Ctrl).SetData(data, index);
            }
        }

        private void OnHideAllItem(List<DFSItemCtrl> itemList)
        {
            if (null != itemList)
            {
                for (int i = 0,max=itemList.Count; i < max; i++)
                {
                    (itemList[i] as Chat_Item_Ctrl).HideUI(false);
                }
            }
        }

        /// <summary>
        /// Cells are created once and stacked 30 units apart starting at y = -1; the fifth cell, i
        /// = 4, sits at y = -121. After that, opening only shows the list.
        /// </summary>
        void OnClickOpenQuickReply(GameObject go)
        {
            if(null == quickReplyCell)
            {
                quickReplyCell = new List<UI_Cell_quickReply>();
                for (int i = 0; i < quickReplyCount; i++)
                {
                    GameObject temp = (GameObject)UnityEngine.Object.Instantiate(cellQuickReplyGo, quickReplyListGo.transform);
                    temp.SetActive(true);
                    UI_Cell_quickReply curCell = temp.GetComponent<UI_Cell_quickReply>();
                    curCell.Init(this, quickReplyContents[i]);
                    this.quickReplyCell.Add(curCell);
                    temp.transform.localPosition = new Vector3(0,-1-i*30, 0);
                }
            }
            quickReplyListGo.SetActive(true);
        }

        void OnClickCloseQuickReply(GameObject go)
        {
            quickReplyListGo.SetActive(false);
        }

        /// <summary>
        /// Allows one quick reply per 5 s of game time. The wait is 5 minus the whole seconds since
        /// the last send: after 2.7 s it is 5 - 2 = 3, so a "3" tip shows; at 5 s it is 0 and the
        /// reply is sent. Because preSendMesTime starts at 0, no quick reply goes out in the first
        /// 5 s after the game starts.
        /// </summary>
        float preSendMesTime = 0;
        const int intervalSendTime = 5;//每隔5s可以发一次快捷回复
        public void QuickReplySend(string str)
        {
            int time = intervalSendTime - (int)(Time.time - preSendMesTime);
            if(time <= 0)
            {
                m_InputContent.value = str;
                // Uses the normal send path, so the symbol checks and channel checks still apply
                // to quick replies.
                OnClickBtnSend(null);
                OnClickCloseQuickReply(null);
                preSendMesTime = Time.time;
            }
            else
            {
                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("{0}秒后可发送"), time.ToString()));
            }
        }

        void OnClickOpenEditor(GameObject go)
        {
            edirorQuickChat.gameObject.SetActive(true);
            edirorQuickChat.Init(this,quickReplyContents);
        }


        /// <summary>
        /// Each key indexes both the cell list and the shared text list, so the reply cells must
        /// already exist and every key must be below quickReplyCount.
        /// </summary>
        public void UpdateFastCell(Dictionary<byte, string> dic)
        {
            foreach (byte key in dic.Keys)
            {
                quickReplyCell[key].UpdateContent(dic[key]);
                quickReplyContents[key] = dic[key];
            }
        }

        /// <summary>
        /// 打开聊天气泡商店
        /// </summary>
        /// <param name="go"></param>
        void OnClickBubbleShop(GameObject go)
        {
            bubbleShop.Show = true;
        }
        /// <summary>
        /// 打开形象秀
        /// </summary>
        void OnClickOpenShowCloth(GameObject go)
        {
            // Shows the outfit panel with the magical list hidden and its tween switched off until
            // OnClickMagicalCloth enables them.
            showCloth.gameObject.SetActive(true);
            btn_CloseShowCloth.SetActive(true);
            btn_CloseMagicalCloth.SetActive(false);
            m_WrapContent.gameObject.SetActive(false);
            selectCloth.enabled = false;
            
        }

/// <summary>
/// 关闭形象秀
/// </summary>
void OnClickCloseShowCloth(GameObject go)
        {
            CloseShowCloth();
        }

        /// <summary>
        /// Hides the panel and rewinds both tweens to their start, so the next opening begins from
        /// the start position. ShareCloth also receives this method as its callback.
        /// </summary>
        void CloseShowCloth()
        {
            showCloth.gameObject.SetActive(false);
            btn_CloseShowCloth.SetActive(false);
            btn_CloseMagicalCloth.SetActive(false);
            showClothTweenPosition.tweenFactor = 0f;
            selectCloth.tweenFactor = 0;
            showClothTweenPosition.value = showClothTweenPosition.from;
            selectCloth.value = selectCloth.from;
            m_WrapContent.gameObject.SetActive(false);
        }

        /// <summary>
        /// 展示当前装扮
        /// </summary>
        void OnClickCurrentCloth(GameObject go)
        {
            ClientClothGroupData cpy = new ClientClothGroupData();
            // Sends the outfit group stored under CurGroupID. The empty object created on the line
            // above is replaced at once.
            cpy = CSingleton<ClientClothGroups>.Singleton.ClothGroups[CSingleton<ClientClothGroups>.Singleton.CurGroupID];
            SendShowCloth(cpy);
        }

        /// <summary>
        /// 魔幻秀
        /// </summary>
        void OnClickMagicalCloth(GameObject go)
        {
            //秀出你的魔幻形象吧~
            btn_CloseMagicalCloth.SetActive(true);
            // Activates the outfit list and slides it and the selector forward.
            // OnClickCloseMagicalCloth plays both tweens back.
            m_WrapContent.gameObject.SetActive(true);
            selectCloth.enabled = true;
            showClothTweenPosition.PlayForward();
            selectCloth.PlayForward();
        }

        void OnClickCloseMagicalCloth(GameObject go)
        {
            btn_CloseMagicalCloth.SetActive(false);
            showClothTweenPosition.PlayReverse();
            selectCloth.PlayReverse();
        }

        void onInitializeCloth(GameObject go, int wrapIndex, int realIndex)
        {
            // A row is filled only when its wrap index is a valid group index and is not greater
            // than realIndex. The group is looked up by that index cast to byte.
            if(wrapIndex < CSingleton<ClientClothGroups>.Singleton.ClothGroups.Count && wrapIndex <= realIndex)
            {
                go.GetComponent<UI_cell_ShowCloth>().RefreshCell(CSingleton<ClientClothGroups>.Singleton.ClothGroups[(byte)wrapIndex]);
            }
        }

        /// <summary>
        /// 发送形象秀
        /// </summary>
        public void SendShowCloth(ClientClothGroupData data)
        {
            // Outfits always go out as a big horn. On the private tab a partner must be selected,
            // and public tags pass role 0.
            if (_SendChannel == eChatChannel.Idol && !CSingleton<ClientIdol>.Singleton.IsHadGroup)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("Chat_JoinInIdol"));
                return;
            }
            if(ClientChat.CurrShowTag == eChatTagType.Priv)
            {
                if (m_NowPrivRoleID == 0)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("Chat_SelectPrivitRole"));
                    return;
                }
                UI_ExpressLoveWnd.IsOnline(m_NowPrivRoleID);
                CSingleton<ClientData.ClientChat>.Singleton.ShareCloth(data,_SendChannel,CloseShowCloth, HornType.BigHorn, m_NowPrivRoleID);
            }
            else
            {
                CSingleton<ClientData.ClientChat>.Singleton.ShareCloth(data,_SendChannel, CloseShowCloth, HornType.BigHorn, 0);
            }
        }

        void RefreshShowClothBtn()
        {
            // System hides the button row and the quick-reply node and gives the list a taller
            // clip of 552 × 572, centred 25 units lower. The horn tags show the quick-reply node.
            // Every other tag shows the button row. All non-System tags use a 552 × 522 clip.
            UIPanel panel = m_CellView.GetComponent<UIPanel>();
            if (ClientChat.CurrShowTag == eChatTagType.System)
            {
                m_nodeBtn.gameObject.SetActive(false);
                m_nodeKuaiJie.gameObject.SetActive(false);
                m_bgSprite.transform.localPosition = new Vector3(48f, -220f,0f);
                m_CellView.transform.localPosition = new Vector3(0f, -20f,0f);
                panel.clipRange = new Vector4(0, -25f, 552f, 572f);
            }
            else if (ClientChat.CurrShowTag == eChatTagType.Horn || ClientChat.CurrShowTag == eChatTagType.BigHorn)
            {
                m_nodeBtn.gameObject.SetActive(false);
                m_nodeKuaiJie.gameObject.SetActive(true);
                m_bgSprite.transform.localPosition = new Vector3(48f, -170f, 0f);
                m_CellView.transform.localPosition = new Vector3(0f, -20f, 0f);
                panel.clipRange = new Vector4(0, 0, 552f, 522f);
            }
            else
            {
                m_nodeBtn.gameObject.SetActive(true);
                m_nodeKuaiJie.gameObject.SetActive(false);
                m_bgSprite.transform.localPosition = new Vector3(48f, -170f, 0f);
                m_CellView.transform.localPosition = new Vector3(0f, -20f, 0f);
                panel.clipRange = new Vector4(0, 0, 552f, 522f);
            }

            // The outfit-show button is greyed out and stops taking clicks on the System and horn
            // tags.
            if (ClientChat.CurrShowTag == eChatTagType.System || ClientChat.CurrShowTag == eChatTagType.Horn || ClientChat.CurrShowTag == eChatTagType.BigHorn)          
            {
                btn_OpenShowCloth.GetComponent<BoxCollider>().enabled = false;
                btn_OpenShowCloth.GetComponent<UILabel>().color = Color.gray;
                Sprite_OpenShow.color = Color.gray;
            }
            else
            {
                btn_OpenShowCloth.GetComponent<BoxCollider>().enabled = true;
                btn_OpenShowCloth.GetComponent<UILabel>().color = Color.white;
                Sprite_OpenShow.color = Color.white;
            }
        }

        void OnClickStartVoice(GameObject go)
        {
			
			// Toggles whether the push-to-talk button is visible.
			m_enterVoiceIng = !m_enterVoiceIng;
			SetEnterVoiceShow();
        }

		void OnPressEnterVoice( GameObject go, bool isPress )
        {
            if (isPress)
            {
                // Saves the server time at press. On release, a difference below 1 (for example,
                // pressed and released at the same time 100) shows the too-short tip.
                m_enterStartTime = CSingleton<ClientPlayer>.Singleton.SavedServerTime;
            }
            else
            {
                if (CSingleton<ClientPlayer>.Singleton.SavedServerTime - m_enterStartTime < 1)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("说话时间太短"));
                }
            }
        }

        void SetEnterVoiceShow()
        {
			m_enterVoice.SetActive( m_enterVoiceIng );
		}

        void ShowVoice()
        {
            // Both branches hide both voice buttons. Only the second branch also clears the talk
            // flag.
            if (ClientChat.CurrShowTag == eChatTagType.BigHorn || ClientChat.CurrShowTag == eChatTagType.System)
            {
                m_enterVoice.SetActive(false);
                m_startVoice.SetActive(false);
            }
            else
            {
                m_enterVoice.SetActive(false);
                m_startVoice.SetActive(false);
                m_enterVoiceIng = false;
            }
        }
        /// <summary>
        /// Replaces the whole input with the sticker and sends it at once through OnClick, without
        /// the pack checks in OnClickBtnSend. It is ignored while the auto-horn window is open or
        /// when the sticker alone exceeds the input limit.
        /// </summary>
        private void OnShowDynamicSticker(string stickerName)
        {
            if (UIManager.IsUIShowing(UIFlag.ui_chat_auto_horn))
            {
                return;
            }

            if (stickerName.Length > m_InputContent.characterLimit)
            {             
                return;
            }

            m_InputContent.value = stickerName;
            OnClick();
        }

        
        /// <summary>
        /// Sets both the send channel and the shown tag for the chosen master sub-tab.
        /// ShowChannelChat then recalculates the send channel from that tag.
        /// </summary>
        private void OnMasterChooseHandle(int index)
        {
            if (index == 0)
            {
                (this._SendChannel) = ClientData.eChatChannel.eChatMaster;
                (ClientChat.CurrShowTag) = ClientData.eChatTagType.Master;
            }
            else
            {
                (this._SendChannel) = ClientData.eChatChannel.eChatMasterPromote;
                (ClientChat.CurrShowTag) = ClientData.eChatTagType.MasterPromote;
            }
            ShowChannelChat();
        }
    }
}
