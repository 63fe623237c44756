/*
 * Drives one advert button for the advert type chosen in the inspector. Start asks ClientActivity
 * for that advert's data and works out the uses left and the countdown, then shows or hides the
 * button. The reply also places some layout transforms for certain types. Update counts the
 * countdown down once per second and makes the button clickable again when it reaches zero. A
 * click plays a video advert through the SDK and, if it succeeds, requests the reward. The
 * server's reply comes back through the messenger listener ADRewardRes, which updates the counts,
 * restarts the countdown and opens gift or reward windows. Listeners are added in Awake and
 * removed in OnDestroy, and the static m_Option is shared by every instance.
 */
using System;
using Common.Messenger;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_AdWnd : UnityEngine.MonoBehaviour
    {

        /// <summary>
        /// With EADType_None, Start returns at once: no request is sent, no click handler is
        /// attached, and the button hidden in Awake stays hidden.
        /// </summary>
        [UnityEngine.SerializeField]
        private ClientData.EADType m_Type = new ClientData.EADType();


        [UnityEngine.SerializeField]
        private global::UISprite m_Btn = null;


        [UnityEngine.SerializeField]
        private global::UISprite m_SpriteAd = null;

        /// <summary>
        /// 显示剩余时间刷新广告开关
        /// </summary>
        [UnityEngine.SerializeField]
        private bool m_ShowLeftTime = true;


        /// <summary>
        /// When true, RefreshButtomColor also switches the outline effect of m_LblReward on or off
        /// along with the button state.
        /// </summary>
        [UnityEngine.SerializeField]
        private bool m_ShowRewardColor = false;


        [UnityEngine.SerializeField]
        private global::UILabel m_LblLeftTime = null;


        [UnityEngine.SerializeField]
        private global::UILabel m_LblReward = null;
        /// <summary>
        /// 显示VIP特权开关
        /// </summary>
        [UnityEngine.SerializeField]
        private bool m_ShowCheck = true;

        [UnityEngine.SerializeField]
        private global::UICheckBox m_Check = null;


        [UnityEngine.SerializeField]
        private global::UILabel m_LblVipLeftTime = null;
        /// <summary>
        /// UI_Wnd_FuncButton调整UI位置的Trans
        /// </summary>
        [UnityEngine.SerializeField]
        private UnityEngine.Transform[] m_TransPos;

        /// <summary>
        /// Used only for EADType_Star, both when the reply arrives in Start and when the countdown
        /// ends in Update, to decide whether the button becomes clickable; it is set from outside
        /// this class.
        /// </summary>
        [UnityEngine.HideInInspector]
        public bool m_CanClickEx = true;

        /// <summary>
        /// Collects frame time for the one-second countdown tick; it keeps growing while no
        /// countdown runs.
        /// </summary>
        private float m_Interval = 0.0f;

        /// <summary>
        /// Seconds left on the countdown; Update lowers it only while it is above zero.
        /// </summary>
        private uint m_LeftTime = 0;//剩余刷新时间

        /// <summary>
        /// Absolute difference between server time and the configured next refresh time, so it
        /// stays positive even if that time has passed.
        /// </summary>
        private int m_NextTime = 0;//刷新下次广告时间

        /// <summary>
        /// Uses left today: limit minus uses. It is clamped at zero in Start but not in
        /// ADRewardRes.
        /// </summary>
        private int m_LeftNum = 0;//自身今天的剩余次数，自己方法计算

        private uint m_Hours = 0;

        private uint m_Minutes = 0;
        
        private uint m_Seconds = 0;

        /// <summary>
        /// Last gift item picked in the mall, copied into m_Option when an Egg advert is clicked.
        /// </summary>
        private uint m_EggId = 0;

        private bool m_IsOpen = false;

        private int m_ServermTime = 0;

        /// <summary>
        /// Static, so every advert button shares it; it is sent as the option of every reward
        /// request, and only the Egg type writes it here.
        /// </summary>
        public static uint m_Option = 0;

        private System.Action<uint> m_Action = null;

        private System.Action<bool> m_ActionOpen = null;

        /// <summary>
        /// Gates OnClickAd; only RefreshButtomColor writes it.
        /// </summary>
        private bool m_CanClick = true;

        #region 生命周期
        /// <summary>
        /// Both mall gift messages go to the same handler; the button and timer label stay hidden
        /// until the reply in Start or OnRefreshRoleExp decides whether the advert is open.
        /// </summary>
        void Awake()
        {
            Common.Messenger.Messenger<JallaRa.GameMsg_S2C_GetActivityADRewardRes>.AddListener("Str_GetActivityADRewardRes", this.ADRewardRes);
            Common.Messenger.Messenger<UInt32>.AddListener("Str_OnMallGiftClickItem", OnMallGiftClickItem);
            Common.Messenger.Messenger<uint>.AddListener("Str_OnMallGiftItemId", OnMallGiftClickItem);
            Common.Messenger.Messenger.AddListener("OnRefreshExp", OnRefreshRoleExp);
            Common.Messenger.Messenger.AddListener("OnRefreshVIPInfo", this.UpdateVIPInfo);
            this.m_Btn.gameObject.SetActive(false);
            this.m_LblLeftTime.gameObject.SetActive(false);
            UpdateVIPInfo();
        }

        void OnDestroy()
        {
            Common.Messenger.Messenger<JallaRa.GameMsg_S2C_GetActivityADRewardRes>.RemoveListener("Str_GetActivityADRewardRes", this.ADRewardRes);
            Common.Messenger.Messenger<UInt32>.RemoveListener("Str_OnMallGiftClickItem", OnMallGiftClickItem);
            Common.Messenger.Messenger<uint>.RemoveListener("Str_OnMallGiftItemId", OnMallGiftClickItem); 
            Common.Messenger.Messenger.RemoveListener("OnRefreshExp", OnRefreshRoleExp);
            Common.Messenger.Messenger.RemoveListener("OnRefreshVIPInfo", this.UpdateVIPInfo);
        }

        /// <summary>
        /// Unity calls OnEnable before Start, so on the first enable m_IsOpen is still false and
        /// nothing runs; later enables rebuild the countdown from cached data.
        /// </summary>
        void OnEnable()
        {
            bool isContains = CSingleton<ClientActivity>.Singleton.ContainsAd(m_Type);
            //执行倒计时
            if (m_IsOpen && isContains)
            {
                AdDataInfo data = CSingleton<ClientActivity>.Singleton.GetAdInfo(m_Type);
                uint cd = data.m_AdConfig.m_nCD;
                m_ServermTime = JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.SavedServerTime;
                // Seconds since the last refresh. Example: CD 300, last update at 1000, server
                // time 1120 gives an interval of 120 and curTime 180.
                int intervalTime = m_ServermTime - (int)(data.m_RoleData != null ? data.m_RoleData.m_nUpdateTime : 0);
                int nextTime = Math.Abs(m_NextTime);
                int curTime = (int)(cd - intervalTime > 0 ? (cd - intervalTime) : 0);
                // With uses left, count down the cooldown; with none left, count down to the next
                // refresh.
                m_LeftTime = (uint)(m_LeftNum > 0 ? curTime : nextTime);
                if (m_LeftNum == 0 || curTime > 0)
                {
                    RefreshButtomColor(false);
                }

                if (m_Type == ClientData.EADType.EADType_HotSpring)
                {
                    Common.Messenger.Messenger<ClientData.EADType>.Broadcast("Str_ActivityADRes", m_Type);
                }
            }

        }
        #endregion

        /// <summary>
        /// 刷新角色的经验或等级
        /// </summary>
        void OnRefreshRoleExp()
        {
            bool isContains = CSingleton<ClientActivity>.Singleton.ContainsAd(m_Type);
            // Can only switch the advert on, never off: once the role's level reaches the
            // configured level, the button and label are shown.
            if (!m_IsOpen && isContains && m_Type != EADType.EADType_None)
            {
                this.m_IsOpen = JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.Level >= CSingleton<ClientActivity>.Singleton.GetAdInfo(m_Type).m_AdConfig.m_nLevel;

                //按钮显示
                this.m_Btn.gameObject.SetActive(m_IsOpen);
                this.m_LblLeftTime.gameObject.SetActive(m_IsOpen && m_ShowLeftTime);
            }
        }


        #region 数据刷新
		private void UpdateVIPInfo()
		{
			// The VIP checkbox appears only if m_ShowCheck is set and the role's VIP level is
			// above zero.
			this.m_Check.gameObject.SetActive(this.m_ShowCheck && JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.VipLevel > 0);
		}
		/// <summary>
		/// 启动时发送一个广告信息请求
		/// 刷新当前广告结构（m_nLeftTime和m_nNextTime）
		/// </summary>
		void Start()
        {

            // 获取后台广告信息
            if (m_Type == EADType.EADType_None)
                return;

            // Server time is read once here, and the reply callback computes the countdown from
            // this value, not from the time the reply arrives.
            m_ServermTime = JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.SavedServerTime;

            byte vipLeft = 0;//vip剩余刷新值

            uint configTime = 0;
            if (CSingleton<ClientActivity>.Singleton.ContainsAd(m_Type))
            {
                // The cached config time goes with the request; it stays 0 when nothing is cached
                // for this type.
                configTime = CSingleton<ClientActivity>.Singleton.GetAdInfo(m_Type).m_nConfigTime;
            }

            // The four placeholders are hours, minutes, seconds and uses left, which CustomTime
            // fills.
            m_StrContentLeftTime = Localization.Get("{0}:{1}:{2}(剩余{3}次)");
            // The reply is stored in the shared cache first, then read back; the advert counts as
            // open only if data for this type now exists.
            CSingleton<ClientActivity>.Singleton.SendGetActivityADTypeRes((byte)m_Type, configTime, (JallaRa.GameMsg_S2C_GetActivityADTypeRes msg) =>
            {
                CSingleton<ClientActivity>.Singleton.AddAdInfo(msg);
                AdDataInfo data = CSingleton<ClientActivity>.Singleton.GetAdInfo(m_Type);
                this.m_IsOpen = data != null;
                //按钮显示
                this.m_Btn.gameObject.SetActive(m_IsOpen);
                this.m_LblLeftTime.gameObject.SetActive(m_IsOpen && m_ShowLeftTime);

                if (m_IsOpen)
                {
                    //已经刷新的次数

                    int curNum = 0;
                    // Uses are summed over every role data entry. Example: limit 5 with entries of
                    // 2 and 1 gives curNum 3 and m_LeftNum 2.
                    for (int i = 0, count = msg.m_listRoleData.Count; i < count; i++)
                    {
                        curNum += msg.m_listRoleData[i].m_nNum;
                    }
                    //自己方法计算剩余次数
                    m_LeftNum = data.m_AdConfig.m_nLimit - curNum;
                    if (m_LeftNum < 0)
                    {
                        m_LeftNum = 0;
                    }

                    uint updateTime = data.m_RoleData != null ? data.m_RoleData.m_nUpdateTime : 0;
                    int intervalTime = (int)(m_ServermTime - updateTime);//距离上次刷新时间
                    // Example: server time 1000 and next time 1600 give 600; a next time of 400
                    // also gives 600.
                    m_NextTime = Math.Abs((int)(m_ServermTime - data.m_AdConfig.m_nNextTime));//距离下次刷新广告界面的时间
                    // Cooldown left, floored at zero. Example: CD 600 with the last update 200 s
                    // ago gives 400; 700 s ago gives 0.
                    int curTime = (int)(data.m_AdConfig.m_nCD - intervalTime > 0 ? (data.m_AdConfig.m_nCD - intervalTime) : 0);
                    m_LeftTime = (uint)(m_LeftNum > 0 ? curTime : m_NextTime);
                    // The button is greyed when no uses are left or a cooldown is running;
                    // otherwise m_CanClick keeps its earlier value, true at first.
                    if (m_LeftNum <= 0 || curTime > 0)
                    {
                        RefreshButtomColor(false);
                    }

                    vipLeft = msg.m_nVIPLeft;
                    // Writes both the VIP label and the uses-left label from the current
                    // m_LeftNum.
                    ShowLabel(vipLeft);

                    m_LblReward.text = data.m_AdConfig.m_strName;

                    // Egg, Wishing, Pray and HatchSprite move m_TransPos entries, so the array
                    // must hold at least as many elements as the case uses (three for Wishing).
                    // Star overrides the greying above with m_CanClickEx.
                    switch (m_Type)
                    {
                        case ClientData.EADType.EADType_Gift:
                            break;
                        case ClientData.EADType.EADType_LuckyRoulette:
                            break;
                        case ClientData.EADType.EADType_PinenutsCollect:
                            break;
                        case ClientData.EADType.EADType_HotSpring:
                            Common.Messenger.Messenger<ClientData.EADType>.Broadcast("Str_ActivityADRes", m_Type);
                            break;
                        case ClientData.EADType.EADType_Egg:
                            m_TransPos[0].localPosition = UnityEngine.Vector3.zero;
                            break;
                        case ClientData.EADType.EADType_Wishing:
                            m_TransPos[0].localPosition = new UnityEngine.Vector3(-112f, 193f, 0f);
                            m_TransPos[1].localPosition = new UnityEngine.Vector3(141f, 201f, 0f);
                            m_TransPos[2].localPosition = new UnityEngine.Vector3(376f, 304f, 0f);
                            break;
                        case ClientData.EADType.EADType_Pray:
                            m_TransPos[0].localPosition = new UnityEngine.Vector3(45f, 60f, 0f);
                            m_TransPos[1].localPosition = new UnityEngine.Vector3(251f, 60f, 0f);
                            break;
                        case ClientData.EADType.EADType_Star:
                            RefreshButtomColor(m_CanClickEx);
                            break;
                        case ClientData.EADType.EADType_HatchSprite:
                            m_TransPos[0].localPosition = new UnityEngine.Vector3(54f, -277f, 0f);
                            m_TransPos[1].localPosition = new UnityEngine.Vector3(320f, -277f, 0f);
                            break;
                        default:
                            break;
                    }
                }

                //附加逻辑
                if (m_ActionOpen != null)
                {
                    // Called after every reply with the open state, whether or not the advert
                    // opened.
                    this.m_ActionOpen(this.m_IsOpen);
                }
            });

            // The click handler is attached right after the request is sent, without waiting for
            // the reply.
            global::UIEventListener.Get(this.m_Btn.gameObject).onClick = this.OnClickAd;
        }
		#endregion


		/// <summary>
		/// Only one callback is kept; a new call replaces the old one. ADRewardRes calls it with
		/// the option from the reply.
		/// </summary>
		public void SetAction(Action<uint> act)
        {
            this.m_Action = act;
        }

        /// <summary>
        /// To receive the open state, this must be set before Start's reply arrives.
        /// </summary>
        public void SetActionOpen(Action<bool> act)
        {
            this.m_ActionOpen = act;
        }

        /// <summary>
        /// 点击刷新广告界面按钮
        /// </summary>
        /// <param name="go"></param>
        public void OnClickAd(UnityEngine.GameObject go)
        {
            // Flow: the DanceSign limit check, then the Egg option, then either the description
            // window or a video advert followed by a reward request.
            if (m_CanClick)
            {
                AdDataInfo data = JallaRa.Network.Utility.CSingleton<ClientActivity>.Singleton.GetAdInfo(m_Type);
                //签到打卡
                if (m_Type == EADType.EADType_DanceSign)
                {
                    // For DanceSign, uses left are recomputed from the single cached role entry,
                    // not from the sum used in Start.
                    m_LeftNum = data.m_AdConfig.m_nLimit - (data.m_RoleData != null ? data.m_RoleData.m_nNum : 0);
                    if (m_LeftNum <= 0)
                    {
                        UIMessageMgr.ShowMessageTips(Localization.Get("今日已进行过额外打卡"));
                        return;
                    }
                }
                if (m_Type == EADType.EADType_Egg)
                {
                    // The gift the player picked is put in the shared option so the reward request
                    // carries it.
                    m_Option = m_EggId;
                }

                // A config with a description opens UI_AdPrayWnd instead of playing a video here.
                if(!string.IsNullOrEmpty(data.m_AdConfig.m_strDesc))
                {
                    UI_AdPrayWnd.Create(data);
                    return;
                }

                // The wait indicator stays up until the SDK reports a result. The advert type's
                // enum name is passed to the SDK.
                UIMessageMgr.ShowMsgWait(true, "");
                DraritoSDKManager.Singleton.ShowVideoAds(m_Type.ToString());
                DraritoSDKManager.Singleton.ListenAdVideoShow((result) =>
                {
                    if (result)
                    {
                        // The VIP skip applies only if the checkbox is ticked and VIP uses are
                        // left.
                        CSingleton<ClientActivity>.Singleton.SendGetActivityADReward(data.m_AdConfig.m_nID, m_Check.value && data.m_nVIPLeft > 0, m_Option);
                    }
                    // The listener is cleared after its first result so it fires once per click,
                    // and the wait indicator is hidden whether or not the video succeeded.
                    DraritoSDKManager.Singleton.ListenAdVideoShow(null);
                    UIMessageMgr.ShowMsgWait(false, "");
                });
                
            }

        }

        /// <summary>
        /// 刷新按钮剩余次数
        /// </summary>
        /// <param name="msg"></param>
        void ADRewardRes(JallaRa.GameMsg_S2C_GetActivityADRewardRes msg)
        {
            // Each instance listening for the reply calls UpdateAdInfo on the shared cache before
            // the type filter below.
            CSingleton<ClientActivity>.Singleton.UpdateAdInfo(msg);

            //剩余刷新时间，下次刷新时间所需要参数同UIADRewardWnd
            m_ServermTime = JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.SavedServerTime;
            AdDataInfo data = JallaRa.Network.Utility.CSingleton<ClientData.ClientActivity>.Singleton.GetAdInfo(m_Type);
            // Every advert button hears the reply; only the one whose advert was claimed takes it.
            if (data == null || data.m_AdConfig.m_nID != msg.m_nID)
            {
                return;
            }
            data.m_nVIPLeft = msg.m_nVIPLeft;
            // Not clamped here, so ShowLabel can show a negative count if msg.m_nNum is above the
            // limit.
            m_LeftNum = data.m_AdConfig.m_nLimit - msg.m_nNum;

            // m_nVIPLeft was just copied from the reply, so the comparison holds and cdTime is the
            // configured CD.
            int cdTime = data.m_nVIPLeft == msg.m_nVIPLeft ? (int)data.m_AdConfig.m_nCD : 0;
            m_LeftTime = (uint)(m_LeftNum > 0 ? cdTime : m_NextTime);
            // Clickable at once only if the new countdown is zero. Example: CD 0 with uses left.
            bool canClick = m_LeftTime == 0;
            ShowLabel(data.m_nVIPLeft);
            //刷新UI_Wnd_FuncBtn
            Common.Messenger.Messenger<ClientData.EADType>.Broadcast("Str_ActivityADRes", (ClientData.EADType)data.m_nType);

            // Only Egg opens a gift window, and only Home and Power open the reward window; every
            // other type does nothing here.
            switch ((ClientData.EADType)data.m_nType)
            {
                case ClientData.EADType.EADType_Egg:
                    EggType(msg.m_nOption);
                    break;
                case ClientData.EADType.EADType_Home:
                case ClientData.EADType.EADType_Power:
                    RewardItem(msg.m_nOption);
                    break;
                case ClientData.EADType.EADType_HotSpring:
                    break;
                case ClientData.EADType.EADType_Wishing:
                    break;
                case ClientData.EADType.EADType_DanceSign:
                    break;
                case ClientData.EADType.EADType_SevenSign:
                    break;
                case ClientData.EADType.EADType_Pray:
                    break;
                case ClientData.EADType.EADType_Star:
                    break;
                case ClientData.EADType.EADType_LoveTree:
                    break;
                case ClientData.EADType.EADType_CatchSprite:
                    break;
                case ClientData.EADType.EADType_HatchSprite:
                    break;
                case ClientData.EADType.EADType_Gift:
                    break;
                case ClientData.EADType.EADType_LuckyRoulette:
                    break;
                case ClientData.EADType.EADType_PinenutsCollect:
                    break;
                default:
                    break;
            }
            // Applied after the type-specific windows; Update changes the state again when the
            // countdown ends.
            RefreshButtomColor(canClick);
            if (this.m_Action != null)
            {
                // Passes the option from the reply to the callback set through SetAction.
                this.m_Action(msg.m_nOption);
            }
        }

        /// <summary>
        /// 打开礼包
        /// </summary>
        /// <param name="itemId"></param>
        void EggType(uint itemId)
        {
            // Looks up the mall goods, then the gift config and the bag item by the goods' item
            // ID; f_Type 0, 1 and 2 open the common, random and optional gift windows.
            ClientData.ClientGoodsData goodsData = CSingleton<ClientData.ClientMall>.Singleton.GetGoodsByID(itemId);
            if (goodsData != null)
            {
                global::Item_t_gift csv = global::Config_t_gift.Singleton.GetConfig(goodsData.ItemData.ItemID);
                ClientData.ClientItemData itemData = CSingleton<ClientData.ClientItem>.Singleton.GetItemByItemID(goodsData.ItemData.ItemID);
                // If the item is not in the bag, or f_Type is some other value, no window opens.
                if (itemData != null)
                {
                    if (csv.f_Type == 0)
                    {
                        UI_Bag_UseCommonGift.CreateWnd(itemData);
                    }
                    else if (1 == csv.f_Type)
                    {
                        UI_Bag_UseRandomGift.CreateWnd(itemData);
                    }
                    else if (2 == csv.f_Type)
                    {
                        UI_Bag_UseOptionalGift.CreateWnd(itemData);
                    }
                }

            }
        }

        /// <summary>
        /// 奖励物品
        /// </summary>
        /// <param name="id"></param>
        void RewardItem(uint id)
        {
            //获取数据
            AdDataInfo data = JallaRa.Network.Utility.CSingleton<ClientActivity>.Singleton.GetAdInfo(m_Type);
            if (data != null)
            {
                // A sex value of 0 shows the male reward list; any other value shows the female
                // list.
                byte sex = (byte)JallaRa.Network.Utility.CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex;
                UI.UI_ItemRewardWnd.Create(sex == 0 ? data.m_AdConfig.m_listRewardMale : data.m_AdConfig.m_listRewardFemale);
            }

            //体力达到上限失败
            if (m_Type == ClientData.EADType.EADType_Power && JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.Apt >= JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.TotalAptUpperLimit)
            {
                // For Power, this tip appears in addition to the reward window when stamina is at
                // or above the total cap.
                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("体力已达到上限：{0}"), JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.TotalAptUpperLimit));
                return;
            }
        }

        /// <summary>
        /// 刷新Label显示
        /// </summary>
        /// <param name="vipLeft"></param>
        void ShowLabel(byte vipLeft)
        {
            // Reads the m_LeftNum field, so callers must update it before calling.
            this.m_LblVipLeftTime.text = string.Format(Localization.Get("VIP特权免广告({0}次)"), vipLeft.ToString());
            this.m_LblLeftTime.text = string.Format(Localization.Get("剩余{0}次"), m_LeftNum.ToString());
        }

        /// <summary>
        /// 礼包选择物品
        /// </summary>
        /// <param name="itemId"></param>
        void OnMallGiftClickItem(uint itemId)
        {
            // Only the latest choice is kept; it matters only when an Egg advert is clicked.
            m_EggId = itemId;
        }

        /// <summary>
        /// Update刷新时间
        /// </summary>
        void Update()
        {
            // The collected time is not reset while idle, so a new countdown makes its first tick
            // on the next frame. Example: 300 shows 299 at once.
            m_Interval += UnityEngine.Time.deltaTime;
            if (m_LeftTime > 0)
            {
                if (m_Interval >= 1.0f)
                {
                    // At zero the label shows 00:00:00, and from the next frame on the else branch
                    // runs.
                    m_LeftTime--;

                    CustomTime(m_LeftTime);

                    m_Interval = 0;
                }
            }else
            {
                // Runs every frame while greyed: Pray follows ClientDanceRegiment.NowCanPay and
                // Star follows m_CanClickEx; other types become clickable. A false flag is checked
                // again each frame.
                if (!m_CanClick)
                {
                    bool flag = true;
                    switch (m_Type)
                    {
                        case EADType.EADType_Pray:
                            flag = CSingleton<ClientDanceRegiment>.Singleton.NowCanPay;
                            break;
                        case EADType.EADType_Star:
                            flag = m_CanClickEx;
                            break;
                    }
                    RefreshButtomColor(flag);
                    // After the countdown, the label shows only the uses left.
                    this.m_LblLeftTime.text = string.Format(Localization.Get("（剩余{0}次）"), this.m_LeftNum.ToString());
                }
            }
        }
        /// <summary>
        /// 时间转换显示
        /// </summary>
        /// <param name="seconds"></param>
        void CustomTime(uint seconds)
        {
            // Example: 3725 s gives 1 hour, 125 s left over gives 2 minutes, and 5 seconds remain,
            // shown as 01:02:05.
            m_Hours = seconds / (60 * 60);
            seconds -= m_Hours * (60 * 60);
            m_Minutes = seconds / 60;
            m_Seconds = seconds % 60;
            // SevenSign shows only the time; other types also show uses left through the format
            // that Start loads.
            if (m_Type == EADType.EADType_SevenSign)
            {
                this.m_LblLeftTime.text = string.Format("{0}:{1}:{2}", m_Hours.ToString("D2"), m_Minutes.ToString("D2"), m_Seconds.ToString("D2"));
                return;
            }
            this.m_LblLeftTime.text = string.Format(m_StrContentLeftTime, m_Hours.ToString("D2"), m_Minutes.ToString("D2"), m_Seconds.ToString("D2"), m_LeftNum.ToString());
        }

        /// <summary>
        /// 设置按钮颜色
        /// </summary>
        public void RefreshButtomColor(bool isWhite)
        {
            // White means clickable and black means greyed. The advert sprite is optional, and the
            // reward label's outline changes only when m_ShowRewardColor is set.
            m_CanClick = isWhite;
            this.m_Btn.color = isWhite ? UnityEngine.Color.white : UnityEngine.Color.black;
            if (m_ShowRewardColor)
                this.m_LblReward.effectStyle = isWhite ? UILabel.Effect.Outline8 : UILabel.Effect.None;
            if (m_SpriteAd != null)
                this.m_SpriteAd.color = isWhite ? UnityEngine.Color.white : UnityEngine.Color.black;
        }
        /// <summary>
        /// Localised once in Start and read by CustomTime each tick.
        /// </summary>
        private string m_StrContentLeftTime;
    }
}
