/*
 * Runs the form through which the player either creates a party room or modifies or cancels the
 * one they already have, then pays for it and sends the request to the server. OnShowWnd loads the
 * room config limits, the friend list, the server time and the mode from the window data, and
 * OnReadShow then fills the form. The check box, input and drag handlers keep shared fields up to
 * date: host, room type, access, start time, duration, room cost and reward counts. The create
 * button fills the pay panel, and the pay button reads its totals back, checks funds and sends a
 * create or set message. Host and spouse head info arrive asynchronously through
 * OnSendOtherInfoRes, and server replies return through the Messenger listeners added in
 * RegisterMessage.
 */
using ClientData;

using Common;
using Common.Messenger;

using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// A UIWndBase window driven by its lifecycle hooks. InitWndOnAwake wires the handlers once,
    /// OnShowWnd and OnReadShow prepare each showing, and RegisterMessage and RemoveMessage must
    /// add and remove the same four listeners.
    /// </summary>
    public class UI_YachtCreateRoomWnd : UIWndBase
    {
        [SerializeField] UITextureEx texBg;

        [SerializeField] GameObject                    m_bg;
        [SerializeField] GameObject                    m_CloseBtn;
        [SerializeField] GameObject                    m_CreateBtn;
        [SerializeField] GameObject                    m_CancelBtn;
        [SerializeField] GameObject                    m_BuyRoomBtn;

        /// <summary>
        /// Reusable slots for one page of the host popup; friendList index = page * perNum + slot
        /// index.
        /// </summary>
        [SerializeField]
        List<UI_Yacht_Create_FriendItem> friendItem1 = new();
        /// <summary>
        /// Slots for the access-friend popup. SetCheckBoxOnChange indexes this list with
        /// friendItem1's count, so it needs at least as many entries as friendItem1.
        /// </summary>
        [SerializeField]
        List<UI_Yacht_Create_FriendItem> friendItem2 = new();

        [SerializeField] UILabel                       _title;
        [SerializeField] UILabel                       m_SureBtnLabel;

        [SerializeField] GameObject                    gameTips;

        /// <summary>
        /// True for create mode, false for modify mode; OnShowWnd overwrites it from the window's
        /// ExData and leaves the default true when ExData is null.
        /// </summary>
        bool                                           isCreate = true;

        #region 顶部房主
        [SerializeField] UILabel     m_B_Name;
        [SerializeField] UITexture   m_B_HeadTexture;
        [SerializeField] UISprite    m_B_Sex;
        [SerializeField] UILabel     m_B_VIP;

        [SerializeField] UILabel     m_M_Name1;
        [SerializeField] UILabel     m_M_Name2;
        [SerializeField] UITexture   m_M_Head1;
        [SerializeField] UITexture   m_M_Head2;
        [SerializeField] UISprite    m_M_Sex1;
        [SerializeField] UISprite    m_M_Sex2;
        [SerializeField] UILabel     m_M_VIP1;
        [SerializeField] UILabel     m_M_VIP2;
        #endregion

        /// <summary>
        /// Radio groups picked by the check box mIndex. Room mode 0 is birthday and any other index
        /// is wedding; host 0 is the player and any other index is a friend.
        /// </summary>
        [SerializeField] UICheckBox[] roomModeArray;
        [SerializeField] UICheckBox[] hostNameArray;
        /// <summary>
        /// Open time 0, 1 and 2 give now plus 3 minutes, tomorrow and the day after; access 0, 1
        /// and 2 give None, Group and Friend; the cost index selects an entry of ListRoomRate.
        /// </summary>
        [SerializeField] UICheckBox[] openTimeArray;
        [SerializeField] UICheckBox[] roomPowerArray;
        [SerializeField] UICheckBox[] partyCostArray;
        /// <summary>
        /// A single check box that turns the gem reward on and off; OnGemRewardChange parks or
        /// restores the typed gem amount.
        /// </summary>
        [SerializeField] UICheckBox   gameRewardArray;
        [SerializeField] GameObject   m_HostNameBtn;
        [SerializeField] UILabel      m_ChooseNameLabel;
        [SerializeField] GameObject   m_ChooseFriendPowerBtn;
        [SerializeField] UILabel      m_ChoosePowerLabel;

        [SerializeField] GameObject m_HostPopPanel;
        [SerializeField] GameObject m_FriendPopPanel;

        /// <summary>
        /// The same list object as ClientFriend.ListFriend, assigned in OnShowWnd; every slot
        /// handler reads it by page * perNum + slot.
        /// </summary>
        List<FriendInfo> friendList  = new List<FriendInfo>();

        /// <summary>
        /// Friends ticked for Friend access, kept in tick order; GetFriendPowerList turns it into
        /// role IDs when a request is sent.
        /// </summary>
        List<FriendInfo> roomPowerList = new List<FriendInfo>();
        string           partyNotice = "";
        /// <summary>
        /// Length cap passed to CommonFunc.GetStringByLength when the notice is submitted.
        /// </summary>
        int partyNoticeNum = 40;
        [SerializeField] UIInput            partyNoticeInput;

        [SerializeField] UIInput timeInput_H;
        [SerializeField] UIInput timeInput_M;

        [SerializeField] UILabel OneDayShowTime;
        [SerializeField] UILabel TwoDayShowTime;
        [SerializeField] UILabel ThrDayShowTime;

        [SerializeField] UILabel m_OneDayCostLabel;
        [SerializeField] UILabel m_TwoDayCostLabel;
        [SerializeField] UILabel m_ThreeDayCostLabel;
        [SerializeField] UISprite m_OneDayCurrencyType;
        [SerializeField] UISprite m_TwoDayCurrencyType;
        [SerializeField] UISprite m_ThreeDayCurrencyType;


        /// <summary>
        /// Objects shown or hidden together by SetCostLine, according to whether the room price
        /// applies.
        /// </summary>
        [SerializeField] GameObject[] m_blackLine;
        /// <summary>
        /// One label per rate entry; InitPartyCost reads ListRoomRate[i] for each of them, so the
        /// config needs at least this many rates.
        /// </summary>
        [SerializeField] UILabel[] m_roomKeepTimeLabel;

        /// <summary>
        /// Party room config with id 1; its ListRoomRate entries 0 to 2 supply the duration, price
        /// and currency of each cost option.
        /// </summary>
        Item_t_partyroom item_PartyRoom;
        /// <summary>
        /// Role IDs sent as m_setFriend. In modify mode it starts as the party's own m_setFriend
        /// list object, and GetFriendPowerList clears and refills it in place.
        /// </summary>
        List<uint> friendPowerList = new List<uint>();
        /// <summary>
        /// Per-currency totals written by InitPayPanel; OnShowWnd seeds the Gem, Pt and Gold keys
        /// with 0.
        /// </summary>
        Dictionary<MallCurrencyType, uint> roomAllCostDic = new Dictionary<MallCurrencyType, uint>();
        [SerializeField] UIInput gemInput;
        [SerializeField] UIInput goldInput;
        /// <summary>
        /// Reward caps parsed from config; OnShowWnd copies the gem and gold entries into
        /// maxGemCount and maxGoldCount.
        /// </summary>
        List<CurrencyItem> currencyItemLimitList = new List<CurrencyItem>();
        /// <summary>
        /// Reward minimums parsed from config; OnShowWnd copies the gem and gold entries into
        /// defnGemCount and defnGoldCount.
        /// </summary>
        List<CurrencyItem> currencyItemMinList = new List<CurrencyItem>();
        /// <summary>
        /// True means a birthday room and false a wedding room; it decides which head panel is
        /// filled and which room type is sent.
        /// </summary>
        bool isBirth = true;
        /// <summary>
        /// True when the player hosts the room, false when a friend does; it changes the price, the
        /// access rules and how OwnID picks the owner.
        /// </summary>
        bool isSelfRoom = true;
        /// <summary>
        /// Slots per friend page; OnShowWnd replaces the initial 8 with friendItem1.Count.
        /// </summary>
        int perNum = 8;

        #region 支付界面
        [SerializeField] GameObject m_PayCostPanel;
        [SerializeField] UISprite m_RoomCostSprite;
        [SerializeField] UILabel m_RoomCost;
        [SerializeField] UILabel m_RewardGemCost;
        [SerializeField] UILabel m_RewardGlodCost;
        [SerializeField] UILabel m_AllGemCost;
        [SerializeField] UILabel m_AllGoldCost;
        [SerializeField] UILabel m_AllPtCost;
        [SerializeField] GameObject m_AllPtObj;
        [SerializeField] GameObject m_AddGem;
        [SerializeField] GameObject m_AddGold;
        [SerializeField] GameObject m_ClosePayBtn;
        [SerializeField] GameObject m_PayBtn;
        /// <summary>
        /// Currency of the selected rate, set by SetPartyCostSet; InitPayPanel adds roomCost to the
        /// total of this currency.
        /// </summary>
        MallCurrencyType roomCostType = MallCurrencyType.MallCurrencyType_Gem;
        
        [SerializeField] UILabel m_PayRoomType;
        [SerializeField] UILabel m_PayRoomHoster;
        [SerializeField] UILabel m_PayRoomTime;
        #endregion

        /// <summary>
        /// Clamps every write to the range from defnGoldCount to maxGoldCount, with the upper bound
        /// tested first. Example with minimum 100 and maximum 5000: 20 becomes 100, 9000 becomes
        /// 5000 and 300 stays 300. Before OnShowWnd loads the config the maximum is 0, so any
        /// positive value is stored as 0.
        /// </summary>
        public uint GoldCount
        {
            get { return goldCount; }
            set
            {
                if (value > maxGoldCount)
                {
                    goldCount = maxGoldCount;
                }
                else if (value < defnGoldCount)
                {
                    goldCount = defnGoldCount;
                }
                else
                    goldCount = value;
            }
        }

        /// <summary>
        /// Same clamp for gems between defnGemCount and maxGemCount. A write of 0 stores 0 only
        /// when the gem minimum is 0; otherwise it stores the minimum.
        /// </summary>
        public uint GemCount
        {
            get { return gemCount; }
            set
            {
                if (value > maxGemCount)
                {
                    gemCount = maxGemCount;
                }
                else if (value < defnGemCount)
                    gemCount = defnGemCount;
                else
                    gemCount = value;
            }
        }

        /// <summary>
        /// Clamps to 0..23 but leaves the input field alone; OnTimeInput_H_Submit writes the
        /// clamped value back itself.
        /// </summary>
        public int OpenTime_H
        {
            get
            {
                return openTime_H;
            }
            set
            {
                if (value > 23)
                {
                    openTime_H = 23;
                }
                else if (value < 0)
                {
                    openTime_H = 0;
                }
                else
                {
                    openTime_H = value;
                }
            }
        }
        /// <summary>
        /// Clamps to 0..59 and, unlike OpenTime_H, also writes the result into timeInput_M.
        /// </summary>
        public int OpenTime_M
        {
            get
            {
                return openTime_M;
            }
            set
            {
                if (value > 59)
                {
                    openTime_M = 59;
                }

                else if (value < 0)
                {
                    openTime_M = 0;
                }
                else
                {
                    openTime_M = value;
                }
                timeInput_M.value = openTime_M.ToString();
            }
        }

        /// <summary>
        /// Gives the window manager this window's id.
        /// </summary>
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_yacht_createroom;
        }

        /// <summary>
        /// Server-time snapshot used for the three day labels and for the "not before now" checks;
        /// the time submit handlers refresh it.
        /// </summary>
        DateTime serverTime;
        /// <summary>
        /// The chosen start moment. CommonFunc.ConvertDateTimeInt turns it into the start time that
        /// is sent, and the end time is that value plus partyCostType.
        /// </summary>
        DateTime chooseTime;

        /// <summary>
        /// Price of the selected rate in roomCostType, or 0 when the player already owns a yacht
        /// and hosts the room.
        /// </summary>
        uint roomCost = 0;
        uint goldCount = 0;
        uint defnGoldCount = 0;
        uint defnGemCount = 0;
        uint ptCost = 0;
        uint maxGoldCount = 0;
        uint maxGemCount = 0;
        uint gemCount = 0;
        int openTime_H;
        int openTime_M;

        /// <summary>
        /// The player's existing party, read only in modify mode; InitSetPanel, CheckGemIsEnough
        /// and CheckSetParty use it as the baseline.
        /// </summary>
        PartyInfo myParty;

        RoleInfoData mySelfRoleInfo;

        /// <summary>
        /// Runs once per window instance. It binds the click handlers and input submit callbacks
        /// and then the check box change handlers, so the later per-showing code only has to set
        /// values.
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_bg).onClick = OnClickBG;

            UIEventListener.Get(m_CloseBtn).onClick = OnClickClose;
            UIEventListener.Get(m_CreateBtn).onClick = OnClickCreate;
            UIEventListener.Get(m_CancelBtn).onClick = OnClickCancel;

            UIEventListener.Get(m_HostNameBtn).onClick = OnClickHostPopList;

            UIEventListener.Get(m_ChooseFriendPowerBtn).onClick = OnClickPowerPopList;

            UIEventListener.Get(m_BuyRoomBtn).onClick = OnClickBuyRoom;

            UIEventListener.Get(m_AddGem).onClick = OnClickAddGem;
            UIEventListener.Get(m_AddGold).onClick = OnClickAddGold;

            UIEventListener.Get(m_ClosePayBtn).onClick = OnClickPayClose;

            UIEventListener.Get(m_PayBtn).onClick = OnClickPay;

            EventDelegate.Add(timeInput_H.onSubmit, OnTimeInput_H_Submit);
            EventDelegate.Add(timeInput_M.onSubmit, OnTimeInput_M_Submit);
            EventDelegate.Add(partyNoticeInput.onSubmit, OnSubmitPartyNotice);
            EventDelegate.Add(goldInput.onSubmit, OnGoldRewardSubmit);
            EventDelegate.Add(gemInput.onSubmit, OnGemRewardSubmit);

            SetCheckBoxOnChange();
        }

        /// <summary>
        /// Prepares each showing: config limits and minimums, totals, friend paging, drag hooks,
        /// the default start time and the create or modify labels. OnReadShow fills the form
        /// afterwards.
        /// </summary>
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            texBg.SetMainTexture("CommonTex/", "panel_bg_new_big", true);

            // The rates come from config id 1, while the reward limits below come from the first
            // entry of the config array.
            item_PartyRoom = Config_t_partyroom.Singleton.GetConfig(1);

            currencyItemLimitList = GameHelper.ParseCurrencyItem(Config_t_partyroom.Singleton.Array[0].f_GameRewardsLimit);
            // Only the gem and gold entries are used; if a currency appears more than once, the
            // last entry wins.
            for (int i = 0; i < currencyItemLimitList.Count; i++)
            {
                if (currencyItemLimitList[i].currencyType == MallCurrencyType.MallCurrencyType_Gem)
                {
                    maxGemCount = currencyItemLimitList[i].count;
                }
                else if (currencyItemLimitList[i].currencyType == MallCurrencyType.MallCurrencyType_Gold)
                {
                    maxGoldCount = currencyItemLimitList[i].count;
                }
            }

            currencyItemMinList = GameHelper.ParseCurrencyItem(Config_t_partyroom.Singleton.Array[0].f_GameRewards);
            for (int i = 0; i < currencyItemMinList.Count; i++)
            {
                if (currencyItemMinList[i].currencyType == MallCurrencyType.MallCurrencyType_Gem)
                {
                    defnGemCount = currencyItemMinList[i].count;
                }
                else if (currencyItemMinList[i].currencyType == MallCurrencyType.MallCurrencyType_Gold)
                {
                    defnGoldCount = currencyItemMinList[i].count;
                }
            }

            roomAllCostDic.Add(MallCurrencyType.MallCurrencyType_Gem, 0);
            roomAllCostDic.Add(MallCurrencyType.MallCurrencyType_Pt, 0);
            roomAllCostDic.Add(MallCurrencyType.MallCurrencyType_Gold, 0);

            friendList = CSingleton<ClientFriend>.Singleton.ListFriend;
            // Page count is the friend count divided by the slots per page, rounded up. Example:
            // 17 friends with 8 slots gives 2.125, so 3 pages; no friends gives 0 pages.
            pageCount = (int)Math.Ceiling((double)(friendList.Count / (double)friendItem1.Count));

            mySelfRoleInfo = CSingleton<ClientPlayer>.Singleton.RoleInfo;

            // Dragging a friend list past a threshold turns the page, so both scroll views get
            // start and finish callbacks.
            m_FriendScrollView1.onDragStarted = OnDragScrollView1Start;
            m_FriendScrollView1.onDragFinished = OnDragScrollView1;

            m_FriendScrollView2.onDragStarted = OnDragScrollView2Start;
            m_FriendScrollView2.onDragFinished = OnDragScrollView2;

            serverTime = CSingleton<ClientPlayer>.Singleton.CurDtServerTime;
            // Default start is three minutes after server time, the same value as open time option
            // 0.
            chooseTime = CSingleton<ClientPlayer>.Singleton.CurDtServerTime.AddMinutes(3);

            perNum = friendItem1.Count;

            // The window data carries a bool; when it is missing, isCreate keeps its previous
            // value.
            if (wndData.ExData != null)
            {
                isCreate = (bool)wndData.ExData;
            }

            // Create mode stops here, so myParty is not read and the cancel button and game tips
            // stay hidden.
            if (isCreate)//创建
            {
                _title.text = Localization.Get("创建房间");
                m_SureBtnLabel.text = Localization.Get("创建房间");
                m_CancelBtn.SetActive(false);
                gameTips.SetActive(false);
                return;
            }

            // Modify mode loads the current party, which InitSetPanel uses to prefill the form.
            myParty = CSingleton<ClientParty>.Singleton.myPartyInfo;
            _title.text = Localization.Get("修改房间");
            m_SureBtnLabel.text = Localization.Get("修改房间");
            m_CancelBtn.SetActive(true);
            gameTips.SetActive(true);
        }

        /// <summary>
        /// Order matters. InitPanelData ticks the default or existing options, InitPartyCost fills
        /// the price labels, and InitRewardNum runs last, so the reward inputs end at the
        /// configured minimums in both modes.
        /// </summary>
        public override void OnReadShow()
        {
            base.OnReadShow();
            InitPanelData();

            InitPartyCost();
            InitRewardNum();
        }

        /// <summary>
        /// The create, set and buy replies and the shared "GetOtherRoleInfo" event all land in this
        /// window; RemoveMessage must mirror each one.
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<GameMsg_S2C_Party_CreateRes>.AddListener(ClientParty.str_CallBackCreateParty, CreatePartyCallBack);
            Messenger<GameMsg_S2C_Party_SetRes>.AddListener(ClientParty.str_CallBackReSetParty, ReSetPartyCallBack);
            Messenger<OtherPlayerInfo>.AddListener("GetOtherRoleInfo", OnSendOtherInfoRes);

            Messenger<GameMsg_S2C_Party_BuyRes>.AddListener(ClientParty.str_CallBackBuyYacht, GetBuyRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<GameMsg_S2C_Party_CreateRes>.RemoveListener(ClientParty.str_CallBackCreateParty, CreatePartyCallBack);
            Messenger<GameMsg_S2C_Party_SetRes>.RemoveListener(ClientParty.str_CallBackReSetParty, ReSetPartyCallBack);
            Messenger<OtherPlayerInfo>.RemoveListener("GetOtherRoleInfo", OnSendOtherInfoRes);

            Messenger<GameMsg_S2C_Party_BuyRes>.RemoveListener(ClientParty.str_CallBackBuyYacht, GetBuyRes);
        }

        [SerializeField] UIScrollView m_FriendScrollView1;
        [SerializeField] UISlider m_FriendSlider1;
        /// <summary>
        /// Drag state shared by both scroll views: the start y and whether a forward or backward
        /// page turn is armed for the current drag.
        /// </summary>
        float tempY = 0.0f;
        bool canMoveAdd = false;
        bool canMoveRedious = false;
        int curPage = 0;
        int pageCount = 0;
        /// <summary>
        /// A forward turn is armed only when the drag starts above y 30, and a backward turn only
        /// when it starts below 10; a start between the two arms neither.
        /// </summary>
        void OnDragScrollView1Start()
        {
            tempY = m_FriendScrollView1.transform.localPosition.y;

            if (tempY > 30)
            {
                canMoveAdd = true;
            }
            else if (tempY < 10)
            {
                canMoveRedious = true;
            }
        }
        /// <summary>
        /// Turns the page when the view moved more than 100 units in the armed direction. Example:
        /// a start at 40 arms forward, an end at 160 gives a difference of 120, so curPage goes
        /// from 0 to 1, capped at pageCount - 1. Both flags are cleared at the end, so every drag
        /// must arm again.
        /// </summary>
        void OnDragScrollView1()
        {
            float offsetY = 0.0f;
            offsetY = m_FriendScrollView1.transform.localPosition.y;

            if ((offsetY - tempY) > 100 && canMoveAdd)
            {
                curPage++;
                if (curPage >= pageCount - 1)
                {
                    curPage = pageCount - 1;
                }

                // The slot check boxes are reused across pages, so ticks are cleared before
                // redrawing; ShowFriendList ticks the host again if it is on the new page.
                ClearHostChoose();
                ShowFriendList(curPage);

                // Snaps the view back so the next drag measures from the rest position.
                m_FriendScrollView1.ResetPosition();
            }
            else if ((offsetY - tempY) < -100 && canMoveRedious)
            {
                curPage--;
                if (curPage <= 0)
                {
                    curPage = 0;
                }

                ClearHostChoose();
                ShowFriendList(curPage);

                m_FriendScrollView1.ResetPosition();
            }

            canMoveAdd = false;
            canMoveRedious = false;
        }
        [SerializeField] UIScrollView m_FriendScrollView2;
        [SerializeField] UISlider m_FriendSlider2;
        /// <summary>
        /// Page of the access list, kept apart from curPage but bounded by the same pageCount.
        /// </summary>
        int powerPage = 0;
        void OnDragScrollView2Start()
        {
            tempY = m_FriendScrollView2.transform.localPosition.y;

            if (tempY > 30)
            {
                canMoveAdd = true;
            }
            else if (tempY < 10)
            {
                canMoveRedious = true;
            }
        }
        /// <summary>
        /// Same threshold logic as OnDragScrollView1, applied to powerPage and the access slots.
        /// </summary>
        void OnDragScrollView2()
        {
            float offsetY = 0.0f;
            offsetY = m_FriendScrollView2.transform.localPosition.y;

            if ((offsetY - tempY) > 100 && canMoveAdd)
            {
                powerPage++;
                if (powerPage >= pageCount - 1)
                {
                    powerPage = pageCount - 1;
                }

                ClearFriendPowerChoose();
                ShowPowerFriendList(powerPage);

                m_FriendScrollView2.ResetPosition();
            }
            else if ((offsetY - tempY) < -100 && canMoveRedious)
            {
                powerPage--;
                if (powerPage <= 0)
                {
                    powerPage = 0;
                }
                ClearFriendPowerChoose();
                ShowPowerFriendList(powerPage);
                m_FriendScrollView2.ResetPosition();
            }

            canMoveAdd = false;
            canMoveRedious = false;
        }

        /// <summary>
        /// Create mode selects the first option of every group and turns the gem reward off; modify
        /// mode copies the existing party instead.
        /// </summary>
        void InitPanelData()
        {
            if (isCreate)
            {
                goldInput.value = GoldCount.ToString();
                gemInput.value = GemCount.ToString();
                roomModeArray[0].Set(true);
                hostNameArray[0].Set(true);
                openTimeArray[0].Set(true);
                roomPowerArray[0].Set(true);
                partyCostArray[0].Set(true);
                gameRewardArray.Set(false);
                // Called directly so that partyCostType, roomCostType and roomCost reflect rate 0
                // as soon as the form opens.
                OnPartyCostCheckChange(partyCostArray[0]);
                SetOpenNameLabel();
                StartCoroutine(ShowSelfHeadInfo());
            }
            else
            {
                InitSetPanel();
            }
        }

        /// <summary>
        /// Prefills the form from myParty and returns at once when there is none. Access, room
        /// type, friend list and duration are copied; then the mode, host and duration groups are
        /// locked.
        /// </summary>
        void InitSetPanel()
        {
            if (myParty == null) return;
            goldInput.value = myParty.m_nGold.ToString();
            gemInput.value = myParty.m_nGem.ToString();

            if (myParty.m_nAccess == EPartyAccessType.EPartyAccessType_None)
            {
                roomPowerArray[0].Set(true);
            }
            if (myParty.m_nAccess == EPartyAccessType.EPartyAccessType_Group)
            {
                roomPowerArray[1].Set(true);
            }
            if (myParty.m_nAccess == EPartyAccessType.EPartyAccessType_Friend)
            {
                ePartyPower = myParty.m_nAccess;

                roomPowerArray[2].Set(true);
                // For Friend access, each stored ID found in friendList adds that friend to
                // roomPowerList and appends their name to the label. IDs with no match in
                // friendList are left out of both.
                friendPowerList = myParty.m_setFriend;
                for (int i = 0; i < friendPowerList.Count; i++)
                {
                    for (int j = 0; j < friendList.Count; j++)
                    {
                        if (friendList[j].RoleID == friendPowerList[i])
                        {
                            roomPowerList.Add(friendList[j]);
                            if (j == 0)
                            {
                                m_ChoosePowerLabel.text += friendList[j].Name;
                            }
                            else
                            {
                                m_ChoosePowerLabel.text += "," + friendList[j].Name;
                            }
                        }
                    }
                }
            }

            if (myParty.m_nType == ERoomType.ERoomType_Birthday)
            {
                isBirth = true;
            }
            else
                isBirth = false;

            isSelfRoom = true;
            StartCoroutine(ShowSelfHeadInfo());

            // Duration in seconds taken from the existing party. Example: start 1000 and end 87400
            // give 86400, so a change keeps the room's original length.
            partyCostType = myParty.m_nEndTime - myParty.m_nStartTime;

            SetOpenNameLabel();

            SetReSetAccess();
        }


        /// <summary>
        /// Turns off the colliders of the mode, host and duration check boxes so they ignore
        /// clicks; start time, access, notice and rewards stay editable when modifying.
        /// </summary>
        void SetReSetAccess()
        {
            for (int i = 0; i < roomModeArray.Length; i++)
            {
                roomModeArray[i].gameObject.GetComponent<BoxCollider>().enabled = false;
            }

            for (int i = 0; i < hostNameArray.Length; i++)
            {
                hostNameArray[i].gameObject.GetComponent<BoxCollider>().enabled = false;
            }

            for (int i = 0; i < partyCostArray.Length; i++)
            {
                partyCostArray[i].gameObject.GetComponent<BoxCollider>().enabled = false;
            }
        }

        /// <summary>
        /// Toggles the host popup. It will not open while the access popup is open, and it always
        /// reopens at page 0 with the slots cleared.
        /// </summary>
        void OnClickHostPopList(GameObject go)
        {

            if (m_HostPopPanel.activeSelf)
            {
                m_HostPopPanel.SetActive(false);
                return;
            }

            if (m_FriendPopPanel.activeSelf) return;


            m_HostPopPanel.SetActive(true);
            ClearHostChoose();
            curPage = 0;
            ShowFriendList(0);
        }

        /// <summary>
        /// Same toggle for the access popup, blocked while the host popup is open.
        /// </summary>
        void OnClickPowerPopList(GameObject go)
        {
            if (m_FriendPopPanel.activeSelf)
            {
                m_FriendPopPanel.SetActive(false);
                return;
            }

            if (m_HostPopPanel.activeSelf) return;


            m_FriendPopPanel.SetActive(true);
            ClearFriendPowerChoose();
            powerPage = 0;
            ShowPowerFriendList(0);
        }

        /// <summary>
        /// Strips spaces, caps the length with GetStringByLength, then removes newlines. Because
        /// newlines go after the cap, the result can be shorter than the cap.
        /// </summary>
        void OnSubmitPartyNotice()
        {
            string _str = partyNoticeInput.value;
            _str = _str.Replace(" ", "");
            _str = CommonFunc.GetStringByLength(_str, partyNoticeNum);
            _str = _str.Replace("\n", "");
            partyNoticeInput.value = _str;
        }

        /// <summary>
        /// Binds one handler per radio group and per popup slot; each handler tells the boxes of
        /// its group apart by mIndex, or by object name for the access slots.
        /// </summary>
        void SetCheckBoxOnChange()
        {
            for (int i = 0; i < roomModeArray.Length; i++)
            {
                roomModeArray[i].onChange = OnModeCheckChange;
            }
            for (int i = 0; i < hostNameArray.Length; i++)
            {
                hostNameArray[i].onChange = OnHostNameCheckChange;
            }
            for (int i = 0; i < roomPowerArray.Length; i++)
            {
                roomPowerArray[i].onChange = OnRoomPowerCheckChange;
            }
            for (int i = 0; i < openTimeArray.Length; i++)
            {
                openTimeArray[i].onChange = OnOpenTimeCheckChange;
            }
            for (int i = 0; i < partyCostArray.Length; i++)
            {
                partyCostArray[i].onChange = OnPartyCostCheckChange;
            }
            gameRewardArray.onChange = OnGemRewardChange;

            for (int i = 0; i < friendItem1.Count; i++)
            {
                friendItem1[i].gameObject.GetComponent<UICheckBox>().onChange = OnRoomHostListChange;
                // Uses friendItem1's index, so the two slot lists must line up one to one.
                friendItem2[i].gameObject.GetComponent<UICheckBox>().onChange = OnRoomPowerListChange;
            }
        }

        /// <summary>
        /// Gem amount kept while the reward box is unticked, so that ticking it again restores the
        /// amount.
        /// </summary>
        uint tempgem = 0;
        /// <summary>
        /// Unticking parses the gem input into tempgem, sets GemCount to 0 through the clamp and
        /// shows "0". Ticking restores tempgem through the clamp. Example: input 50, untick shows
        /// 0, tick shows 50 again. uint.Parse throws FormatException when the input is empty or not
        /// a number.
        /// </summary>
        void OnGemRewardChange(UICheckBox checkBox)
        {
            if (checkBox.value)
            {
                GemCount = tempgem;
                gemInput.value = GemCount.ToString();
            }
            else
            {
                tempgem = uint.Parse(gemInput.value);
                GemCount = 0;
                gemInput.value = 0.ToString();
            }
        }

        /// <summary>
        /// Radio groups report both the untick and the tick, so only the tick is handled. The room
        /// type is updated and the head panel is reloaded for the current host.
        /// </summary>
        void OnModeCheckChange(UICheckBox box)
        {
            if (!box.value) return;
            isBirth = box.mIndex == 0 ? true : false;

            if (isSelfRoom)
            {
                StartCoroutine(ShowSelfHeadInfo());
            }
            if (!isSelfRoom)
            {
                StartCoroutine(ShowFriendHeadInfo(hostFriendInfo));
            }
        }

        /// <summary>
        /// Choosing the player as host shows the cost line according to whether a yacht is owned;
        /// choosing a friend hides it. The ticked rate is then applied again because roomCost
        /// depends on isSelfRoom.
        /// </summary>
        void OnHostNameCheckChange(UICheckBox box)
        {
            if (!box.value) return;
            if (box.mIndex == 0)
            {
                isSelfRoom = true;

                SetCostLine(CSingleton<ClientParty>.Singleton.isBuy);

                StartCoroutine(ShowSelfHeadInfo());
            }
            else
            {
                isSelfRoom = false;

                SetCostLine(false);

                StartCoroutine(ShowFriendHeadInfo(hostFriendInfo));
            }
            for (int i = 0; i < partyCostArray.Length; i++)
            {
                if (partyCostArray[i].value)
                {
                    SetPartyCostSet(partyCostArray[i].mIndex);
                }
            }
        }

        /// <summary>
        /// Maps a slot to a friend. Example: page 1, 8 slots and slot 2 give friendList[10]. Both
        /// branches store the host, but only friend-host mode reloads the head panel straight away.
        /// </summary>
        void OnRoomHostListChange(UICheckBox box)
        {
            if (isSelfRoom)
            {
                if (!box.value) return;
                hostFriendInfo = friendList[curPage * perNum + box.mIndex];
                m_ChooseNameLabel.text = hostFriendInfo.Name;
            }
            else
            {
                if (!box.value) return;
                hostFriendInfo = friendList[curPage * perNum + box.mIndex];
                m_ChooseNameLabel.text = hostFriendInfo.Name;

                StartCoroutine(ShowFriendHeadInfo(hostFriendInfo));
            }
        }

        /// <summary>
        /// The slot index is parsed from the GameObject's name, so each access slot must be named
        /// with its slot number or int.Parse throws. Contains stops a friend being added twice or
        /// removed when absent. The label is then rebuilt from the whole list in tick order, for
        /// example "A,B".
        /// </summary>
        void OnRoomPowerListChange(UICheckBox box)
        {
            string _name = box.name;
            int _index = int.Parse(_name);
            if (box.value)
            {
                if (!roomPowerList.Contains(friendList[powerPage * perNum + _index]))
                {
                    roomPowerList.Add(friendList[powerPage * perNum + _index]);
                }
            }
            else
            {
                if (roomPowerList.Contains(friendList[powerPage * perNum + _index]))
                {
                    roomPowerList.Remove(friendList[powerPage * perNum + _index]);
                }
            }

            m_ChoosePowerLabel.text = "";
            for (int i = 0; i < roomPowerList.Count; i++)
            {
                if (i == 0)
                {
                    m_ChoosePowerLabel.text += roomPowerList[i].Name;
                }
                else
                {
                    m_ChoosePowerLabel.text += "," + roomPowerList[i].Name;
                }
            }
        }

        /// <summary>
        /// Friend picked in the host popup; it stays null until a pick, and ShowFriendHeadInfo
        /// exits early on null.
        /// </summary>
        FriendInfo hostFriendInfo;

        EPartyAccessType ePartyPower = EPartyAccessType.EPartyAccessType_None;

        /// <summary>
        /// Maps access indices 0 to 2 to None, Group and Friend; any other index leaves the current
        /// value.
        /// </summary>
        void OnRoomPowerCheckChange(UICheckBox box)
        {
            if (!box.value) return;

            if (box.mIndex == 0)
            {
                ePartyPower = EPartyAccessType.EPartyAccessType_None;
            }
            else if (box.mIndex == 1)
            {
                ePartyPower = EPartyAccessType.EPartyAccessType_Group;
            }
            else if (box.mIndex == 2)
            {
                ePartyPower = EPartyAccessType.EPartyAccessType_Friend;
            }

        }

        /// <summary>
        /// Day offset of the start, 0 to 2. Only day 0 enforces the rule that the chosen time may
        /// not be earlier than now.
        /// </summary>
        int openDay = 0;
        /// <summary>
        /// Resets chooseTime from the current server time to the new base day, then DayTimeChange
        /// applies the typed hour and minute. Example: now 14:20 with index 1 gives tomorrow 14:20;
        /// typed 09:05 then moves it to tomorrow 09:05.
        /// </summary>
        void OnOpenTimeCheckChange(UICheckBox box)
        {
            if (!box.value) return;
            if (box.mIndex == 0)//立即
            {
                chooseTime = CSingleton<ClientPlayer>.Singleton.CurDtServerTime.AddMinutes(3);
                openDay = 0;
            }
            else if (box.mIndex == 1)  //明天
            {
                chooseTime = CSingleton<ClientPlayer>.Singleton.CurDtServerTime.AddDays(1);
                openDay = 1;
            }
            else                       //后天
            {
                chooseTime = CSingleton<ClientPlayer>.Singleton.CurDtServerTime.AddDays(2);
                openDay = 2;
            }

            DayTimeChange();
        }

        /// <summary>
        /// Room duration in seconds, added to the start time to get the end time.
        /// </summary>
        uint partyCostType = 0;
        /// <summary>
        /// Index 0 and 1 pick their own rate; any other index falls to rate 2. SetPartyCostSet then
        /// sets the matching price.
        /// </summary>
        void OnPartyCostCheckChange(UICheckBox box)
        {
            if (!box.value) return;
            if (box.mIndex == 0)
            {
                partyCostType = item_PartyRoom.ListRoomRate[0].timeliness;
            }
            else if (box.mIndex == 1)
            {
                partyCostType = item_PartyRoom.ListRoomRate[1].timeliness;
            }
            else
            {
                partyCostType = item_PartyRoom.ListRoomRate[2].timeliness;
            }

            SetPartyCostSet(box.mIndex);
        }

        /// <summary>
        /// Clamps the page and shows as many slots as that page holds. Example: 17 friends, 8
        /// slots, 3 pages; the remainder is 1, so pages 0 and 1 show 8 slots and page 2 shows only
        /// friendList[16]. With 16 friends the remainder 0 becomes a full page of 8. With no
        /// friends the page becomes -1 and every slot is hidden without reading the list.
        /// </summary>
        void ShowFriendList(int page)
        {
            if (page < 0)
            {
                page = 0;
            }
            if (page > pageCount - 1)
            {
                page = pageCount - 1;
            }
            int lastCount = friendList.Count % perNum;
            if (lastCount == 0 && friendList.Count > 0)
            {
                lastCount = perNum;
            }
            int pageEnd = page < pageCount - 1 ? perNum : lastCount;
            for (int i = 0; i < perNum; i++)
            {
                friendItem1[i].SetShow(i < pageEnd);
                if (i < pageEnd)
                {
                    // Reference comparison ticks the slot that holds the current host when their
                    // page is shown again.
                    if (friendList[page * perNum + i] == hostFriendInfo)
                    {
                        friendItem1[i].gameObject.GetComponent<UICheckBox>().Set(true);
                    }
                    friendItem1[i].SetLabel(friendList[page * perNum + i].Name);
                }
            }
        }

        /// <summary>
        /// Linear search by RoleID; returns null when the list is null, empty or has no match.
        /// </summary>
        FriendInfo SearchFriendInfoFromFriendList(uint id)
        {
            if (friendList != null && friendList.Count != 0)
            {
                for (int i = 0; i < friendList.Count; i++)
                {
                    if (friendList[i].RoleID == id)
                    {
                        return friendList[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Same paging as ShowFriendList, but ticks every slot whose friend is already in
        /// roomPowerList.
        /// </summary>
        void ShowPowerFriendList(int page)
        {
            if (page < 0)
            {
                page = 0;
            }
            if (page > pageCount - 1)
            {
                page = pageCount - 1;
            }
            int lastCount = friendList.Count % perNum;
            if (lastCount == 0 && friendList.Count > 0)
            {
                lastCount = perNum;
            }
            int pageEnd = page < pageCount - 1 ? perNum : lastCount;
            for (int i = 0; i < perNum; i++)
            {
                friendItem2[i].SetShow(i < pageEnd);
                if (i < pageEnd)
                {
                    if (roomPowerList.Contains(friendList[page * perNum + i]))
                    {
                        friendItem2[i].gameObject.GetComponent<UICheckBox>().Set(true);
                    }
                    friendItem2[i].SetLabel(friendList[page * perNum + i].Name);
                }
            }
        }

        /// <summary>
        /// Unticks every host slot before a page is redrawn or the popup opens.
        /// </summary>
        void ClearHostChoose()
        {
            for (int i = 0; i < friendItem1.Count; i++)
            {
                friendItem1[i].gameObject.GetComponent<UICheckBox>().Set(false);
            }
        }

        /// <summary>
        /// Unticks every access slot before a page is redrawn or the popup opens.
        /// </summary>
        void ClearFriendPowerChoose()
        {
            for (int i = 0; i < friendItem2.Count; i++)
            {
                friendItem2[i].gameObject.GetComponent<UICheckBox>().Set(false);
            }
        }

        /// <summary>
        /// Coroutine that fills the head panels for a self-hosted room. Birthday shows the player
        /// alone. Wedding needs a couple id and a married state; otherwise a message box whose OK
        /// runs SetDefSetting reverts the form.
        /// </summary>
        System.Collections.IEnumerator ShowSelfHeadInfo()
        {
            ClearBirthHeadInfo();
            ClearMerryHeadInfo();
            RoleInfoData roleInfo = CSingleton<ClientPlayer>.Singleton.RoleInfo;
            if (isBirth)
            {
                PhotoLoadHelp.instance.LoadPhotoHeadItem(roleInfo.SereverID, roleInfo.RoleID, roleInfo.RoleSex, (PhotoItem _data) =>
                {
                    OnHeadIconChange(_data);
                });
                m_B_VIP.text = "VIP:" + CSingleton<ClientPlayer>.Singleton.RoleInfo.VipLevel.ToString();
                m_B_Sex.spriteName = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Girl ? "y_sign_women" : "y_sign_men";
                m_B_Name.text = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleName;
            }
            else
            {
                uint coupleId = CSingleton<ClientCouple>.Singleton.CoupleId;

                if (coupleId == 0 || !CSingleton<ClientCouple>.Singleton.IsMarried)//没有夫妻，不能选择
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("您还没有结婚哦，快去结婚吧!"), SetDefSetting);
                    yield break;
                }
                else
                {
                    m_M_VIP1.text = "VIP:" + CSingleton<ClientPlayer>.Singleton.RoleInfo.VipLevel.ToString();
                    m_M_Sex1.spriteName = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Girl ? "y_sign_women" : "y_sign_men";
                    m_M_Name1.text = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleName;
                    PhotoLoadHelp.instance.LoadPhotoHeadItem(roleInfo.SereverID, roleInfo.RoleID, roleInfo.RoleSex, (PhotoItem _data) =>
                    {
                        OnHeadIconShow_Merry1(_data);
                    });

                    // The spouse's details arrive later in OnSendOtherInfoRes, which fills the
                    // second wedding slot through ShowMerryInfo2.
                    CSingleton<ClientPlayer>.Singleton.GetOtherPlayerInfoAsync(coupleId);
                }
            }
            yield return null;
        }

        /// <summary>
        /// Coroutine for a friend host. Birthday only requests the friend's info, which
        /// ShowBirthInfo shows. Wedding requests the host, waits one frame at a time until
        /// ShowMerryInfo1 sets isSendOK, then checks myFriend1's couple fields before requesting
        /// the spouse. If no matching reply arrives, it keeps waiting.
        /// </summary>
        System.Collections.IEnumerator ShowFriendHeadInfo(FriendInfo info)
        {
            if (info == null)
            {
                yield break;
            }
            ClearBirthHeadInfo();
            ClearMerryHeadInfo();
            // Cleared before the request so that a flag left from an earlier reply cannot end the
            // wait early.
            isSendOK = false;
            if (isBirth)
            {
                CSingleton<ClientPlayer>.Singleton.GetOtherPlayerInfoAsync(info.RoleID);
            }
            else
            {
                CSingleton<ClientPlayer>.Singleton.GetOtherPlayerInfoAsync(hostFriendInfo.RoleID);

                while (!isSendOK)
                {
                    yield return null;
                }

                isSendOK = false;

                // A friend with no couple id or no couple day is rejected, and OK reverts the form
                // to a self-hosted birthday room.
                if (myFriend1.CoupleID == 0 || myFriend1.CoupleDayData == 0)
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("您的好友还没有结婚！"), SetDefSetting);
                    yield break;
                }
                else
                {
                    CSingleton<ClientPlayer>.Singleton.GetOtherPlayerInfoAsync(myFriend1.CoupleID);
                }
            }
        }

        /// <summary>
        /// Reverts to a self-hosted birthday room. The handlers are also called directly so the
        /// head panel, cost line and roomCost refresh along with the ticks.
        /// </summary>
        void SetDefSetting()
        {
            isSelfRoom = true;
            isBirth = true;
            hostNameArray[0].Set(true);
            roomModeArray[0].Set(true);
            OnModeCheckChange(roomModeArray[0]);
            OnHostNameCheckChange(hostNameArray[0]);
        }

        /// <summary>
        /// Reply caches: myCPInfo holds the player's spouse, myFriend1 the friend host and
        /// myFriend2 that friend's spouse.
        /// </summary>
        ClientData.OtherPlayerInfo myCPInfo;
        ClientData.OtherPlayerInfo myFriend1;
        ClientData.OtherPlayerInfo myFriend2;
        /// <summary>
        /// Handshake between ShowMerryInfo1 or ShowBirthInfo and the waiting ShowFriendHeadInfo
        /// coroutine.
        /// </summary>
        bool isSendOK;

        /// <summary>
        /// Handler for every "GetOtherRoleInfo" reply. The reply is matched by RoleID against the
        /// role the current mode expects, and any other reply is ignored. In self-hosted birthday
        /// mode every reply is ignored.
        /// </summary>
        void OnSendOtherInfoRes(OtherPlayerInfo arg1)
        {
            if (isSelfRoom)
            {
                if (!isBirth)
                {
                    if (arg1.RoleID == CSingleton<ClientCouple>.Singleton.CoupleId)
                    {
                        myCPInfo = arg1;
                        ShowMerryInfo2(myCPInfo);
                    }
                }
            }
            else
            {
                if (hostFriendInfo == null) return;
                if (isBirth)
                {
                    if (arg1.RoleID == hostFriendInfo.RoleID)
                    {
                        myFriend1 = arg1;
                        ShowBirthInfo(myFriend1);
                    }
                }
                else
                {
                    if (arg1.RoleID == hostFriendInfo.RoleID)
                    {
                        myFriend1 = arg1;
                        ShowMerryInfo1(myFriend1);
                    }
                    else if (arg1.RoleID == myFriend1.CoupleID)
                    {
                        myFriend2 = arg1;
                        ShowMerryInfo2(myFriend2);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the birthday panel. isSendOK is set only inside the photo callback, after the
        /// texture has loaded.
        /// </summary>
        void ShowBirthInfo(OtherPlayerInfo info)
        {
            PhotoLoadHelp.instance.LoadPhotoHeadItem(info.SereverID, info.RoleID, info.RoleSex, (PhotoItem _data) =>
            {
                OnHeadIconChange(_data);
                isSendOK = true;
            });
            m_B_VIP.text = "VIP:" + info.VipLevel.ToString();
            m_B_Sex.spriteName = info.RoleSex == Sex_Type.Girl ? "y_sign_women" : "y_sign_men";
            m_B_Name.text = info.Name;
        }

        /// <summary>
        /// Sets isSendOK before the photo load, so a waiting coroutine can check myFriend1's couple
        /// fields at once.
        /// </summary>
        void ShowMerryInfo1(OtherPlayerInfo info)
        {
            isSendOK = true;
            PhotoLoadHelp.instance.LoadPhotoHeadItem(info.SereverID, info.RoleID, info.RoleSex, (PhotoItem _data) =>
            {
                OnHeadIconShow_Merry1(_data);
            });
            m_M_Name1.text = info.Name;
            m_M_VIP1.text = "VIP:" + info.VipLevel.ToString();
            m_M_Sex1.spriteName = info.RoleSex == Sex_Type.Girl ? "y_sign_women" : "y_sign_men";
        }

        /// <summary>
        /// Fills the second wedding slot, which is the spouse of the player or of the friend host.
        /// </summary>
        void ShowMerryInfo2(OtherPlayerInfo info)
        {
            PhotoLoadHelp.instance.LoadPhotoHeadItem(info.SereverID, info.RoleID, info.RoleSex, (PhotoItem _data) =>
            {
                OnHeadIconShow_Merry2(_data);
            }
            );
            m_M_Name2.text = info.Name;
            m_M_VIP2.text = "VIP:" + info.VipLevel.ToString();
            m_M_Sex2.spriteName = info.RoleSex == Sex_Type.Girl ? "y_sign_women" : "y_sign_men";
        }

        #region 头像

        void OnHeadIconChange(PhotoItem _data)
        {
            m_B_HeadTexture.mainTexture = _data.texture;
        }

        void OnHeadIconShow_Merry1(PhotoItem _data)
        {
            m_M_Head1.mainTexture = _data.texture;
        }

        void OnHeadIconShow_Merry2(PhotoItem _data)
        {
            m_M_Head2.mainTexture = _data.texture;
        }

        /// <summary>
        /// Empties the birthday panel so nothing from the previous host stays on screen while the
        /// new host's replies load.
        /// </summary>
        void ClearBirthHeadInfo()
        {
            m_B_HeadTexture.mainTexture = null;
            m_B_Name.text = "";
            m_B_Sex.spriteName = null;
            m_B_VIP.text = "";
        }

        /// <summary>
        /// Empties both wedding slots for the same reason.
        /// </summary>
        void ClearMerryHeadInfo()
        {
            m_M_Head1.mainTexture = null;
            m_M_Head2.mainTexture = null;

            m_M_Name1.text = "";
            m_M_Name2.text = "";

            m_M_Sex1.spriteName = null;
            m_M_Sex2.spriteName = null;

            m_M_VIP1.text = "";
            m_M_VIP2.text = "";
        }
        #endregion


        /// <summary>
        /// Shows the three selectable days as two-digit month/day from serverTime; AddDays rolls
        /// over month and year ends. The time inputs show chooseTime's hour and minute.
        /// </summary>
        void SetOpenNameLabel()
        {
            OneDayShowTime.text = string.Format("{0:D2}/{1:D2}", serverTime.Month, serverTime.Day);
            TwoDayShowTime.text = string.Format("{0:D2}/{1:D2}", serverTime.AddDays(1).Month, serverTime.AddDays(1).Day);
            ThrDayShowTime.text = string.Format("{0:D2}/{1:D2}", serverTime.AddDays(2).Month, serverTime.AddDays(2).Day);
            timeInput_H.value = chooseTime.Hour.ToString();
            timeInput_M.value = chooseTime.Minute.ToString();
        }


        /// <summary>
        /// Strips spaces, and an empty input becomes the current hour. On day 0 an hour earlier
        /// than now is replaced by the current hour and chooseTime is not moved. Otherwise the hour
        /// is clamped and chooseTime is shifted onto the typed hour and minute with seconds zeroed.
        /// Example: 14:23:40 with inputs 18 and 23 gives +4 h, +0 min and -40 s, so 18:23:00.
        /// </summary>
        void OnTimeInput_H_Submit()
        {
            serverTime = CSingleton<ClientPlayer>.Singleton.CurDtServerTime;
            timeInput_H.value = timeInput_H.value.Replace(" ", "");
            if (timeInput_H.value == "")
            {
                timeInput_H.value = serverTime.Hour.ToString();
            }

            if (openDay == 0 && int.Parse(timeInput_H.value) < serverTime.Hour)
            {
                timeInput_H.value = serverTime.Hour.ToString();
                return;
            }

            OpenTime_H = int.Parse(timeInput_H.value);
            timeInput_H.value = OpenTime_H.ToString();

            int offsetValue_H = OpenTime_H - chooseTime.Hour;
            int offsetValue_M = int.Parse(timeInput_M.value) - chooseTime.Minute;
            chooseTime = chooseTime.AddHours(offsetValue_H);
            chooseTime = chooseTime.AddMinutes(offsetValue_M);
            chooseTime = chooseTime.AddSeconds(-chooseTime.Second);
        }

        /// <summary>
        /// On day 0, if the hour input equals the current hour and the minute is earlier than now,
        /// the input is set to now plus 3 and chooseTime is not moved. Example: at 14:20, typing 10
        /// shows 23. Otherwise OpenTime_M clamps and writes back the minute, and chooseTime is
        /// shifted as in the hour handler.
        /// </summary>
        void OnTimeInput_M_Submit()
        {
            serverTime = CSingleton<ClientPlayer>.Singleton.CurDtServerTime;
            timeInput_M.value = timeInput_M.value.Replace(" ", "");
            if (timeInput_M.value == "")
            {
                timeInput_M.value = serverTime.Minute.ToString();
            }

            if (openDay == 0
                && int.Parse(timeInput_H.value) == serverTime.Hour
                && int.Parse(timeInput_M.value) < serverTime.Minute)
            {
                timeInput_M.value = (serverTime.Minute + 3).ToString();
                return;
            }

            OpenTime_M = int.Parse(timeInput_M.value);
            timeInput_M.value = OpenTime_M.ToString();

            int offsetValue_M = OpenTime_M - chooseTime.Minute;
            int offsetValue_H = int.Parse(timeInput_H.value) - chooseTime.Hour;
            chooseTime = chooseTime.AddMinutes(offsetValue_M);
            chooseTime = chooseTime.AddHours(offsetValue_H);
            chooseTime = chooseTime.AddSeconds(-chooseTime.Second);
        }

        /// <summary>
        /// On day 0, inputs earlier than chooseTime (now plus 3 minutes) are raised to chooseTime,
        /// which stays put. Example: chooseTime 14:23 with inputs 13:50 shows 14:23; inputs 14:10
        /// only raise the minute to 23. Otherwise, and always on days 1 and 2, chooseTime moves
        /// onto the typed time with seconds zeroed.
        /// </summary>
        void DayTimeChange()
        {
            if (openDay == 0)
            {
                if (chooseTime.Hour > int.Parse(timeInput_H.value))
                {
                    timeInput_H.value = chooseTime.Hour.ToString();
                    timeInput_M.value = chooseTime.Minute.ToString();
                    return;
                }
                else if (chooseTime.Hour == int.Parse(timeInput_H.value) && chooseTime.Minute > int.Parse(timeInput_M.value))
                {
                    timeInput_M.value = chooseTime.Minute.ToString();
                    return;
                }
            }
            int offsetValue_M = int.Parse(timeInput_M.value) - chooseTime.Minute;
            int offsetValue_H = int.Parse(timeInput_H.value) - chooseTime.Hour;
            chooseTime = chooseTime.AddMinutes(offsetValue_M);
            chooseTime = chooseTime.AddHours(offsetValue_H);
            chooseTime = chooseTime.AddSeconds(-chooseTime.Second);
        }

        /// <summary>
        /// Fills the price and currency of rates 0 to 2 and shows the cost line according to isBuy.
        /// </summary>
        void InitPartyCost()
        {
            bool isBuy = CSingleton<ClientParty>.Singleton.isBuy;
            SetCostLine(isBuy);
            m_OneDayCostLabel.text = item_PartyRoom.ListRoomRate[0].count.ToString();
            m_OneDayCurrencyType.spriteName = CommonClass.GetCurrencySpriteName((MallCurrencyType)item_PartyRoom.ListRoomRate[0].currencyType);
            m_TwoDayCostLabel.text = item_PartyRoom.ListRoomRate[1].count.ToString();
            m_TwoDayCurrencyType.spriteName = CommonClass.GetCurrencySpriteName((MallCurrencyType)item_PartyRoom.ListRoomRate[1].currencyType);
            m_ThreeDayCostLabel.text = item_PartyRoom.ListRoomRate[2].count.ToString();
            m_ThreeDayCurrencyType.spriteName = CommonClass.GetCurrencySpriteName((MallCurrencyType)item_PartyRoom.ListRoomRate[2].currencyType);


            for (int i = 0; i < m_roomKeepTimeLabel.Length; i++)
            {
                // Whole days if the duration is at least one day, otherwise hours. Example: 172800
                // s gives 2 days and 43200 s gives 12 hours; 129600 s shows 1 day because integer
                // division drops the half day.
                uint _time = item_PartyRoom.ListRoomRate[i].timeliness;
                string _hour = (_time / 86400).ToString() + Localization.Get("天");

                if (_time / 86400 < 1)
                {
                    _hour = (_time / 3600 % 24).ToString() + Localization.Get("小时");
                }
                m_roomKeepTimeLabel[i].text = _hour;
            }
        }

        void SetCostLine(bool isShow)
        {
            for (int i = 0; i < m_blackLine.Length; i++)
            {
                m_blackLine[i].SetActive(isShow);
            }
        }

        /// <summary>
        /// Stores the rate's currency, and the price is 0 when a yacht is owned and the player
        /// hosts. Example: rate 1 at 300 gems with no yacht gives roomCost 300 in gems.
        /// </summary>
        void SetPartyCostSet(int n)
        {
            roomCostType = (MallCurrencyType)item_PartyRoom.ListRoomRate[n].currencyType;
            if (CSingleton<ClientParty>.Singleton.isBuy && isSelfRoom)
            {
                roomCost = 0;
            }
            else
            {
                roomCost = item_PartyRoom.ListRoomRate[n].count;
            }
        }

        /// <summary>
        /// When a yacht is already owned only a tip is shown; otherwise the buy window opens, and a
        /// successful buy arrives in GetBuyRes.
        /// </summary>
        void OnClickBuyRoom(GameObject go)
        {

            if (CSingleton<ClientParty>.Singleton.isBuy)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您已经购买过游艇"));
                return;
            }
            UIManager.ShowUISync(UIFlag.ui_select_room, UIFlag.ui_yacht_buyyacht, UIFlag.none, false, null, UIFlag.none);
        }
        /// <summary>
        /// The OK callback sends a set message with m_bCancel true and the form's current values,
        /// with start and end both set to chooseTime; the other callback closes the window. The
        /// reply is handled in ReSetPartyCallBack.
        /// </summary>
        void OnClickCancel(GameObject go)
        {
            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("点击确认将取消房间，取消房间不退还房间费用"), () =>
            {
                GameMsg_C2S_Party_Set _c2s = new GameMsg_C2S_Party_Set();
                _c2s.m_bCancel = true;
                _c2s.m_setting = new PartySetting();
                _c2s.m_setting.m_nAccess = ePartyPower;
                _c2s.m_setting.m_nGem = GemCount;
                _c2s.m_setting.m_nGold = GoldCount;
                _c2s.m_setting.m_nOwnerID = mySelfRoleInfo.RoleID;
                _c2s.m_setting.m_nStartTime = (uint)CommonFunc.ConvertDateTimeInt(chooseTime);
                _c2s.m_setting.m_nEndTime = (uint)CommonFunc.ConvertDateTimeInt(chooseTime);
                _c2s.m_setting.m_nType = ERoomType.ERoomType_Birthday;
                _c2s.m_setting.m_setFriend = friendPowerList;
                _c2s.m_setting.m_strDeclaration = "wowowowo";
                UIMessageMgr.ShowMsgWait(true);
                CSingleton<ClientParty>.Singleton.SendReSetParty(_c2s);
            }, () =>
            {
                Close();
            });
        }

        void OnClickCreate(GameObject go)
        {
            CreateRoom();
        }

        void OnClickClose(GameObject go)
        {
            Close();
        }

        /// <summary>
        /// A background click closes only the host popup; the access popup is closed by its own
        /// button.
        /// </summary>
        void OnClickBG(GameObject go)
        {
            if (m_HostPopPanel.activeSelf) m_HostPopPanel.SetActive(false);
        }
        /// <summary>
        /// Resets both rewards to the configured minimums through the clamps. When a gem minimum
        /// exists, the reward box is ticked and hidden, so the gem reward cannot be turned off.
        /// </summary>
        void InitRewardNum()
        {
            GemCount = 0;
            GoldCount = defnGoldCount;
            GemCount = defnGemCount;
            goldInput.value = GoldCount.ToString();
            gemInput.value = GemCount.ToString();

            if (defnGemCount != 0)
            {
                gameRewardArray.Set(true);
                gameRewardArray.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// An empty input falls back to the gold minimum; the value is then clamped and written
        /// back. Example: minimum 100, maximum 5000, input "7 000" gives 7000 after spaces are
        /// stripped, so 5000 is shown.
        /// </summary>
        void OnGoldRewardSubmit()
        {
            goldInput.value = goldInput.value.Replace(" ", "");
            if (goldInput.value == "")
            {
                goldInput.value = defnGoldCount.ToString();
            }
            GoldCount = uint.Parse(goldInput.value);
            goldInput.value = GoldCount.ToString();
        }

        /// <summary>
        /// An empty input becomes 0, and GemCount then clamps it up to the gem minimum. tempgem
        /// keeps the result so an untick and tick cycle restores it.
        /// </summary>
        void OnGemRewardSubmit()
        {
            gemInput.value = gemInput.value.Replace(" ", "");
            if (gemInput.value == "")
            {
                gemInput.value = 0.ToString();
            }
            GemCount = uint.Parse(gemInput.value);
            gemInput.value = GemCount.ToString();
            tempgem = GemCount;
        }

        /// <summary>
        /// Adds one to the typed gold and clamps it, so at the maximum the value stays the same.
        /// </summary>
        void OnClickAddGold(GameObject go)
        {
            GoldCount = uint.Parse(goldInput.value) + 1;
            goldInput.value = GoldCount.ToString();
        }

        /// <summary>
        /// Adds one gem, clamps it, and keeps the result in tempgem.
        /// </summary>
        void OnClickAddGem(GameObject go)
        {
            GemCount = uint.Parse(gemInput.value) + 1;
            gemInput.value = GemCount.ToString();
            tempgem = GemCount;
        }

        void CreateRoom()
        {
            if (!isCreate && CSingleton<ClientParty>.Singleton.myPartyInfo.m_nChangeTime > 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("无修改次数"), null);
            }
            // The typed rewards take the rule of their submit handlers, as if submitted.
            OnGoldRewardSubmit();
            if (gameRewardArray.value)
            {
                OnGemRewardSubmit();
            }
            // The pay panel totals must be filled here before pay is pressed, because
            // CheckGemIsEnough parses them back from its labels.
            InitPayPanel();
        }

        /// <summary>
        /// After a successful buy the cost labels and line are refreshed and roomCost is set to 0,
        /// so the next pay panel charges nothing for the room.
        /// </summary>
        void GetBuyRes(GameMsg_S2C_Party_BuyRes msg)
        {
            if (msg.m_nMsgCode == 0)
            {
                InitPartyCost();
                roomCost = 0;
            }
        }

        void OnClickPayClose(GameObject go)
        {
            m_PayCostPanel.SetActive(false);
        }

        /// <summary>
        /// OwnID returns 0 when no valid owner can be formed, and a friend-hosted room must use
        /// None access; either case closes the pay panel.
        /// </summary>
        void OnClickPay(GameObject go)
        {
            if (OwnID() == 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("房主设置错误"), () => { m_PayCostPanel.SetActive(false); });
                return;
            }

            if (!isSelfRoom && ePartyPower != EPartyAccessType.EPartyAccessType_None)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("给他人开设房间不能设置权限"), () => { m_PayCostPanel.SetActive(false); });
                return;
            }
            CheckGemIsEnough();
        }

        /// <summary>
        /// Rejects a start in the past, then compares the totals shown in the pay panel with the
        /// player's wallet. Create mode needs every total to be covered.
        /// </summary>
        void CheckGemIsEnough()
        {
            if (CheckIsOutTime())
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("设置的开启时间超过当前时间！"), null);
                return;
            }

            // Rejected only when the gold is below its minimum and there is also no gem reward.
            if (goldCount < defnGoldCount && gemCount == 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("游戏奖励不能低于最低设置！"), null);
                return;
            }

            RoleInfoData roleInfo = CSingleton<ClientPlayer>.Singleton.RoleInfo;
            uint nOwnGem = roleInfo.GemCount;
            uint nOwnGold = roleInfo.GoldCount;
            uint nOwnPt = roleInfo.PtCount;
            uint allgold = uint.Parse(m_AllGoldCost.text);
            uint allgem = uint.Parse(m_AllGemCost.text);
            uint allpt = uint.Parse(m_AllPtCost.text);
            bool isEnoughGem = false;
            bool isEnoughPt = false;
            if (isCreate)//创建
            {
                isEnoughPt = nOwnPt >= allpt ? true : false;
                bool isEnoughGold = nOwnGold >= allgold ? true : false;
                isEnoughGem = nOwnGem >= allgem ? true : false;

                if (isEnoughGold && isEnoughGem && isEnoughPt)
                {
                    uint gem = uint.Parse(m_RewardGemCost.text);
                    uint gold = uint.Parse(m_RewardGlodCost.text);
                    CheckCreateParty(gem, gold);
                }
                else
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("货币不足，请重新设置！"), () => { m_PayCostPanel.SetActive(false); });
                }
            }
            else//修改
            {
                // Modify mode forbids lowering either reward and charges only the increase.
                // Example: old gold 1000 and new gold 1500 need 500 gold in hand. The subtraction
                // cannot wrap because the branch above already rejects any decrease.
                uint oldGold = myParty.m_nGold;
                uint oldGem = myParty.m_nGem;
                uint newGem = uint.Parse(m_RewardGemCost.text);
                uint newGold = uint.Parse(m_RewardGlodCost.text);
                if (newGem < oldGem || newGold < oldGold)
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("不能少于创建时的费用，请重新设置！"), () => { m_PayCostPanel.SetActive(false); });
                }
                else
                {
                    bool isEnoughGold = newGold - oldGold <= nOwnGold ? true : false;
                    isEnoughGem = newGem - oldGem <= nOwnGem ? true : false;
                    if (isEnoughGold && isEnoughGem)
                    {
                        CheckSetParty(newGem, newGold);
                    }
                    else
                    {
                        UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("货币不足，请重新设置！"), null);
                    }
                }
            }
        }

        /// <summary>
        /// An empty notice falls back to a default greeting. The sensitive-word check takes the
        /// notice by ref and shows the matched text when it finds one.
        /// </summary>
        void CheckCreateParty(uint gem, uint gold)
        {
            string str = Localization.Get("快来加入我的派对吧!");
            string partyNotice = string.IsNullOrEmpty(partyNoticeInput.value) ? str : partyNoticeInput.value;
            string outValue = string.Empty;
            if (FilterSensitiveWords.IsContainSensitiveWords(ref partyNotice, out outValue))
            {
                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("ContainSensitiveWords"), outValue));
                return;
            }

            if (FilterSensitiveWords.IsContainSensitiveWords(ref partyNotice, out string validateValue))
            {
                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("ContainSensitiveWords"), validateValue));
                return;
            }
            if (partyNotice != null)
            {

                uint _starttime = (uint)CommonFunc.ConvertDateTimeInt(chooseTime);
                friendPowerList = GetFriendPowerList();

                GameMsg_C2S_Party_Create _c2s = new GameMsg_C2S_Party_Create();
                _c2s.m_setting = new PartySetting();
                // Only a self-hosted room sends the chosen access and friend IDs; a friend-hosted
                // room always sends None and an empty list.
                if (isSelfRoom)
                {
                    _c2s.m_setting.m_nAccess = ePartyPower;
                    _c2s.m_setting.m_setFriend = friendPowerList;
                }
                else
                {
                    _c2s.m_setting.m_nAccess = EPartyAccessType.EPartyAccessType_None;
                    _c2s.m_setting.m_setFriend = new List<uint>();
                }
                _c2s.m_setting.m_nGem = gem;
                _c2s.m_setting.m_nGold = gold;
                _c2s.m_setting.m_strDeclaration = partyNotice;
                _c2s.m_setting.m_nOwnerID = OwnID();
                _c2s.m_setting.m_nStartTime = _starttime;
                // End is start plus the duration. Example: start 1,000,000 with 86400 s gives
                // 1,086,400.
                _c2s.m_setting.m_nEndTime = _starttime + partyCostType;
                _c2s.m_setting.m_nType = isBirth ? ERoomType.ERoomType_Birthday : ERoomType.ERoomType_WeddingDay;
                // The wait indicator stays up until CreatePartyCallBack hides it.
                UIMessageMgr.ShowMsgWait(true);
                CSingleton<ClientParty>.Singleton.SendCreateParty(_c2s);
            }
        }

        /// <summary>
        /// With an empty input the notice falls back to the existing declaration, passed through
        /// Localization.Get. Owner and room type are copied from myParty, while access, rewards,
        /// start time and friend IDs come from the form.
        /// </summary>
        void CheckSetParty(uint gem, uint gold)
        {
            string str = Localization.Get(myParty.m_strDeclaration);
            string partyNotice = partyNoticeInput.value.Equals(string.Empty) ? str : partyNoticeInput.value;

            string outValue = string.Empty;
            if (FilterSensitiveWords.IsContainSensitiveWords(ref partyNotice, out outValue))
            {
                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("ContainSensitiveWords"), outValue));
                return;
            }

            if (FilterSensitiveWords.IsContainSensitiveWords(ref partyNotice, out string validateValue))
            {
                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("ContainSensitiveWords"), validateValue));
                return;
            }

            if (partyNotice != null)
            {
                uint starttime = (uint)CommonFunc.ConvertDateTimeInt(chooseTime);
                friendPowerList = GetFriendPowerList();
                GameMsg_C2S_Party_Set _c2s = new GameMsg_C2S_Party_Set();
                _c2s.m_bCancel = false;
                _c2s.m_setting = new PartySetting();
                _c2s.m_setting.m_nAccess = ePartyPower;
                _c2s.m_setting.m_nGem = gem;
                _c2s.m_setting.m_nGold = gold;
                _c2s.m_setting.m_strDeclaration = partyNotice;
                _c2s.m_setting.m_nOwnerID = myParty.m_nOwnerID;
                _c2s.m_setting.m_nStartTime = starttime;
                _c2s.m_setting.m_nEndTime = starttime + partyCostType;
                _c2s.m_setting.m_nType = myParty.m_nType;
                _c2s.m_setting.m_setFriend = friendPowerList;
                UIMessageMgr.ShowMsgWait(true);
                CSingleton<ClientParty>.Singleton.SendReSetParty(_c2s);
            }
        }

        #region 支付界面
        /// <summary>
        /// Fills the pay panel: room type, host names, the time range
        /// "yyyy.MM.dd.HH.mm-yyyy.MM.dd.HH.mm" and per-currency totals. A friend-hosted room shows
        /// a host name only after myFriend1 has loaded.
        /// </summary>
        void InitPayPanel()
        {
            buyRoomBg.SetMainTexture("CommonTex/", "panel_bg_new", true);

            m_PayCostPanel.SetActive(true);
            m_PayRoomType.text = isBirth ? Localization.Get("生日派对") : Localization.Get("游艇派对");
            if (isBirth)
            {
                if (isSelfRoom)
                {
                    m_PayRoomHoster.text = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleName;
                }
                else if (myFriend1 != null)
                {
                    m_PayRoomHoster.text = myFriend1.Name;
                }
            }
            else
            {
                if (isSelfRoom)
                {
                    m_PayRoomHoster.text = string.Format("{0}&&{1}", CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleName, CSingleton<ClientCouple>.Singleton.coupleName);
                }
                else if (myFriend1 != null)//好友
                {
                    if (myFriend1.CoupleID != 0)//有另一半
                    {
                        m_PayRoomHoster.text = string.Format("{0}&&{1}", myFriend1.Name, myFriend1.CoupleName);
                    }
                }
            }
           
            DateTime endTime = CommonFunc.ConvertIntDateTime((uint)CommonFunc.ConvertDateTimeInt(chooseTime) + partyCostType);
            m_PayRoomTime.text = string.Format("{0}.{1}.{2}.{3}.{4}-{5}.{6}.{7}.{8}.{9}",
                chooseTime.Year.ToString("D4"), chooseTime.Month.ToString("D2"), 
                chooseTime.Day.ToString("D2"), chooseTime.Hour.ToString("D2"), 
                chooseTime.Minute.ToString("D2"), endTime.Year.ToString("D4"),
                endTime.Month.ToString("D2"), endTime.Day.ToString("D2"),
                endTime.Hour.ToString("D2"), endTime.Minute.ToString("D2"));


            m_RoomCost.text = roomCost.ToString();
            m_RoomCostSprite.spriteName = CommonClass.GetCurrencySpriteName(roomCostType);
            // The gem reward counts only when the reward box is ticked; otherwise the total uses
            // "0".
            m_RewardGemCost.text = gameRewardArray.value ? gemInput.value : string.Format("{0}", "0");
            m_RewardGlodCost.text = goldInput.value;

            // These locals hide the fields of the same name; the fields are left unchanged.
            uint goldCount = uint.Parse(m_RewardGlodCost.text);
            uint gemCount = uint.Parse(m_RewardGemCost.text);
            uint ptCount = 0;

            // The room price goes into its own currency's total. Example: gem reward 50, gold 1000
            // and a room at 300 gems give totals of 350 gems, 1000 gold and 0 pt, with the pt row
            // hidden.
            if (roomCostType == MallCurrencyType.MallCurrencyType_Gem)
            {
                gemCount += roomCost;                
            }
            else if (roomCostType == MallCurrencyType.MallCurrencyType_Pt)
            {
                ptCount = roomCost;
            }
            else if (roomCostType == MallCurrencyType.MallCurrencyType_Gold)
            {
                goldCount += roomCost;
            }

            if (ptCount != 0)
            {
                m_AllPtObj.SetActive(true);
            }
            else
            {
                m_AllPtObj.SetActive(false);
            }
               
           
            roomAllCostDic[MallCurrencyType.MallCurrencyType_Gem] = gemCount;
            roomAllCostDic[MallCurrencyType.MallCurrencyType_Gold] = goldCount;
            roomAllCostDic[MallCurrencyType.MallCurrencyType_Pt] = ptCount;

            m_AllGemCost.text = gemCount.ToString();
            m_AllGoldCost.text = goldCount.ToString();
            m_AllPtCost.text = ptCount.ToString();
        }

        #endregion

        #region 返回信息
        /// <summary>
        /// The room list is requested again whatever the result. Success closes the window after
        /// OK; a failure shows the localized text keyed by the code and leaves the window open.
        /// </summary>
        void CreatePartyCallBack(GameMsg_S2C_Party_CreateRes msg)
        {
            UIMessageMgr.ShowMsgWait(false);
            CSingleton<ClientParty>.Singleton.SendGetPartyRoomList(0);
            if (msg.m_nMsgCode == 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("创建成功"),
                    () =>
                    {
                        Close();
                    }
                    );
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null);
            }
        }
        /// <summary>
        /// A successful cancel refreshes the room list before closing; a successful change or any
        /// failure closes after OK.
        /// </summary>
        void ReSetPartyCallBack(GameMsg_S2C_Party_SetRes msg)
        {
            UIMessageMgr.ShowMsgWait(false);

            if (msg.m_nMsgCode == 0)
            {
                if (msg.m_bCancel)
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("取消房间成功"), () =>
                    {
                        CSingleton<ClientParty>.Singleton.SendGetPartyRoomList(0);
                        Close();
                    }
                    );
                }
                else
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("修改成功"),
                    () =>
                    {
                        Close();
                    }
                    );
                }
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()),
                    () =>
                    {
                        Close();
                    }
                    );
            }
        }
        #endregion
        /// <summary>
        /// Returns 0 when no owner can be formed: a self-hosted wedding with no couple id, a friend
        /// host whose info has not arrived, or a friend wedding host with no couple id.
        /// </summary>
        uint OwnID()
        {
            if (isSelfRoom)
            {
                if (isBirth)//自己
                {
                    return CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
                }
                else
                {
                    if (CSingleton<ClientCouple>.Singleton.CoupleId == 0)//房间里只有一个人
                    {
                        return 0;
                    }
                    else
                    {
                        return CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
                    }
                }
            }
            else//好友
            {
                if (isBirth && myFriend1 != null)
                {
                    return myFriend1.RoleID;
                }
                else if (!isBirth && myFriend1 != null)
                {
                    if (myFriend1.CoupleID != 0)
                    {
                        return myFriend1.RoleID;
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                    return 0;
            }
        }

        /// <summary>
        /// Rebuilds friendPowerList in place from roomPowerList in tick order, so any other holder
        /// of the same list object sees the new IDs.
        /// </summary>
        List<uint> GetFriendPowerList()
        {
            if (roomPowerList != null)
            {
                friendPowerList.Clear();
                for (int i = 0; i < roomPowerList.Count; i++)
                {
                    friendPowerList.Add(roomPowerList[i].RoleID);
                }
                return friendPowerList;
            }
            return null;
        }

        /// <summary>
        /// True only when the chosen start is strictly earlier than the current server time in
        /// seconds; an equal time passes.
        /// </summary>
        bool CheckIsOutTime()
        {
            double endTime = CommonFunc.ConvertDateTimeInt(chooseTime);
            double currentTime = CommonFunc.ConvertDateTimeInt(CSingleton<ClientPlayer>.Singleton.CurDtServerTime);
            return (endTime - currentTime) < 0 ? true : false;
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        /// <summary>
        /// Background of the pay panel, set each time InitPayPanel runs.
        /// </summary>
        [SerializeField] UITextureEx buyRoomBg;
    }
}
