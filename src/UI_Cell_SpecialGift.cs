/*
 * Shows one purchasable gift pack from one of two activity kinds and keeps its purchase count and
 * countdown current. One of the two Init overloads stores the shop config, styles the cell by
 * activity type, fills title, purchase count and reward icons, and shows the cell. From Start,
 * RefreshLeftTime runs every 0.3 s and writes the remaining time until the activity ends or only
 * whole days are left. A buy click goes either to ClientVIP.Charge with the recharge ID or to
 * ClientActivity.BuySpecialGift with the row ID, then passes the recharge ID to the owning
 * UI_SpecialGiftWidget. RefreshUI can be called again later to update the count and optionally
 * open a reward window.
 */
using UnityEngine; using GameHelper = JallaRa.GameHelper;
using Modules.UI;
using System.Collections.Generic;
using Analysis;
using JallaRa.Network.Utility;
using ClientData;
using System;

public class UI_Cell_SpecialGift : UI_BaseWidget
{
    [SerializeField]
    UITextureEx texBg;
    [SerializeField]
    UITextureEx texIcon;
    [SerializeField]
    UISprite spTime;
    [SerializeField]
    UISprite spLeftTimes;
    [SerializeField]
    UILabel lblTitle;
    [SerializeField]
    UILabel lblTime;
    [SerializeField]
    UILabel lblLeftTimes;
    [SerializeField]
    UISprite btnBuy;
    [SerializeField]
    UILabel lblBuy;
    [SerializeField]
    UIScrollView scrollView;
    [SerializeField]
    Transform m_NodeScrollView;
    [SerializeField]
    UIGrid grid;

    /// <summary>
    /// True only for the SpecialGift activity type; it chooses the purple styling, the buy path in
    /// OnClickBuy and the countdown source in RefreshLeftTime.
    /// </summary>
    bool isSpecial = false;
    /// <summary>
    /// Stays 0 until Init runs, so timer ticks before Init do nothing.
    /// </summary>
    uint rechargeId;
    /// <summary>
    /// Only one of the two configs is normally set; RefreshUI checks this one first.
    /// </summary>
    Item_t_activity_recharge_shopping shopConfig;
    Item_t_activity_recharge_shopping1 shopConfig1;

    UI_SpecialGiftWidget baseWnd;
    /// <summary>
    /// Filled by the active countdown source; it holds the seconds left at the last tick.
    /// </summary>
    int leftSeconds;
    string leftTimeString;
    bool notEnded;
    /// <summary>
    /// True when the remaining time is shown as whole days; it stops the timer.
    /// </summary>
    bool isOutDays;

    public uint RechargeID
    {
        get {
            return rechargeId;
        }
    }

    void Awake()
    {
        // The listener is attached in Awake, so the cell reacts to clicks as soon as it exists;
        // OnClickBuy then relies on Init having stored baseWnd and a config.
        UIEventListener.Get(btnBuy.gameObject).onClick = OnClickBuy;
    }

    void Start()
    {
        // The check prevents a second 0.3 s repeating call if one is already scheduled on this
        // component.
        if (!IsInvoking("RefreshLeftTime"))
        {
            InvokeRepeating("RefreshLeftTime", 0, 0.3f);
        }
    }

    void OnClickBuy(GameObject go)
    {
        if (!isSpecial)
        {
            CSingleton<ClientVIP>.Singleton.Charge(rechargeId);
        }
        else
        {
            CSingleton<ClientActivity>.Singleton.BuySpecialGift(shopConfig1.f_ID);
        }
        // This runs after either buy request is sent, so the parent learns which recharge ID was
        // attempted.
        baseWnd.SetRechargeID(rechargeId);
    }
    /// <summary>
    /// RechargeGift 充值活动  
    /// </summary>
    public void Init(uint activityType, Item_t_activity_recharge_shopping shopConfig, UI_SpecialGiftWidget wnd)
    {
        baseWnd = wnd;
        this.shopConfig = shopConfig;
        rechargeId = shopConfig.f_RechargeID;
        InitUI(activityType);
        ShowTitle(shopConfig.f_Title);
        // The outline colour of the time label differs by overload: (248,164,99) here and
        // (202,136,236) for the SpecialGift rows.
        lblTime.effectColor = new Color32(248, 164, 99, 255);
        // RefreshUI runs before ShowReward with showRewardUI false, so it only sets the count and
        // buy button here.
        RefreshUI(rechargeId);

        ShowReward(shopConfig.f_RewardM, shopConfig.f_RewardF);
        gameObject.SetActive(true);
    }
    /// <summary>
    /// SpecialGift 充值活动
    /// </summary>
    public void Init(uint activityType, Item_t_activity_recharge_shopping1 shopConfig, UI_SpecialGiftWidget wnd)
    {
        baseWnd = wnd;
        shopConfig1 = shopConfig;
        rechargeId = shopConfig.f_RechargeID;
        InitUI(activityType);
        ShowTitle(shopConfig.f_Title);
        lblTime.effectColor = new Color32(202, 136, 236, 255);
        RefreshUI(rechargeId);

        ShowReward(shopConfig.f_RewardM, shopConfig.f_RewardF);
        gameObject.SetActive(true);
    }
    /// <summary>
    /// 初始化UI
    /// </summary>
    void InitUI(uint activityType)
    {
        // Any activity type other than SpecialGift gets the yellow sprites and the recharge-gift
        // behaviour.
        isSpecial = activityType == (uint)ActivityTypeTable.Lst.SpecialGift;
        texBg.SetMainTexture("UI_BG/", isSpecial ? "bg_gift1" : "bg_gift2");
        texIcon.SetMainTexture("UI_BG/", isSpecial ? "icon_gift1" : "icon_gift2");
        spTime.spriteName = isSpecial ? "bg_gift_left_purple" : "bg_gift_left_yellow";
        spLeftTimes.spriteName = isSpecial ? "bg_gift_buy_purple" : "bg_gift_buy_yellow";
        lblLeftTimes.color = isSpecial ? new Color32(193, 66, 240, 255) : new Color32(242, 120, 68, 255);
    }
    /// <summary>
    /// 显示标题
    /// </summary>
    void ShowTitle(string title)
    {
        lblTitle.text = title;
    }
    /// <summary>
    /// 购买剩余次数
    /// </summary>
    void ShowLeftTimes(uint times, uint purchaseTimes)
    {
        string txt_buyCount = Localization.Get("购买数量:");
        // The label reads bought/limit, not remaining; for example 1 bought of 3 shows "1/3".
        lblLeftTimes.text = string.Format("{0}{1}/{2}",
            txt_buyCount,
            times,
            purchaseTimes);
        // With 1 of 3 bought, the button is white, outlined and shows the recharge config's price;
        // at 3 of 3 it turns black, loses the outline and shows the sold-out text.
        btnBuy.color = times < purchaseTimes ? Color.white : Color.black;
        lblBuy.effectStyle = times < purchaseTimes ? UILabel.Effect.Outline8 : UILabel.Effect.None;
        // The price always comes from the recharge config of rechargeId, for both activity kinds.
        Item_t_Recharge config = Config_t_Recharge.Singleton.GetConfig(rechargeId);
        lblBuy.text = times < purchaseTimes ? config.f_ShowPrice : Localization.Get("售罄");
    }
    /// <summary>
    /// 显示奖励
    /// </summary>
    void ShowReward(string strMaleReward, string strFemaleReward)
    {
        UIPanel panel = scrollView.GetComponent<UIPanel>();
        // The male reward string is used when the role's sex is Boy, and the female string in
        // every other case.
        List<GameHelper.RewardItem> rewardItems = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == (byte)ClientData.Sex_Type.Boy ? GameHelper.ParseRewards(strMaleReward) : GameHelper.ParseRewards(strFemaleReward);
        // Up to three rewards get a large icon (300x312) and a 90-high clip area. Four or more
        // move the scroll node up 45, halve the icon to 150x156 and double the clip height to 180
        // so the extra items fit.
        if (rewardItems.Count <= 3)
        {
            m_NodeScrollView.localPosition = Vector3.zero;
            spLeftTimes.transform.localPosition = new Vector3(-1.4f, -23.8f, 0);
            lblLeftTimes.transform.localPosition = new Vector3(0, -24, 0);
            texIcon.transform.localPosition = new Vector3(0, 98, 0);
            scrollView.transform.localPosition = Vector3.zero;
            texIcon.width = 300;
            texIcon.height = 312;
            panel.clipOffset = new Vector2(0, 4);
            // The clip starts from the panel's base region with its centre moved to (0,-90). It is
            // assigned, then resized to 270 wide before being assigned again.
            Vector4 v4 = panel.baseClipRegion;
            v4.x = 0;
            v4.y = -90;
            panel.clipRange = v4;
            v4.w = 90;
            v4.z = 270;
            panel.clipRange = v4;
        }
        else
        {
            m_NodeScrollView.localPosition = new Vector3(0, 45, 0);
            spLeftTimes.transform.localPosition = new Vector3(-1.4f, 68.2f, 0);
            lblLeftTimes.transform.localPosition = new Vector3(0, 68, 0);
            texIcon.transform.localPosition = new Vector3(0, 127f, 0);
            texIcon.width = 150;
            texIcon.height = 156;
            scrollView.transform.localPosition = new Vector3(0, 45, 0);
            panel.clipOffset = new Vector2(0, -41);
            Vector4 v4 = panel.baseClipRegion;
            v4.x = 0;
            v4.y = -90;
            panel.clipRange = v4;
            v4.w = 180;
            v4.z = 270;
            panel.clipRange = v4;

        }

        int n = 0;
        while (n < rewardItems.Count)
        {
            // Each reward becomes a GoodsItemCtrl under the grid at 0.6 scale and is linked to the
            // scroll view for dragging; Reposition then lays the children out.
            GoodsItemCtrl ctrl = GoodsItemCtrl.Create(grid.gameObject);
            ctrl.Show(rewardItems[n], false, false, true);
            ctrl.SetScale(0.6f);
            ctrl.AddScrollView(scrollView);
            n++;
        }
        grid.Reposition();
    }
    /// <summary>
    /// 刷新UI
    /// </summary>
    public void RefreshUI(uint chargerID, bool showRewardUI = false)
    {
        string strReward = "";
        uint times = 0;
        if (shopConfig != null)
        {
            // A recharge ID with no entry in m_mapChargeCount counts as 0 bought. The chargerID
            // parameter is read only in this branch.
            times = CSingleton<ClientActivity>.Singleton.m_mapChargeCount.ContainsKey(chargerID) ? CSingleton<ClientActivity>.Singleton.m_mapChargeCount[chargerID] : 0;
            ShowLeftTimes(times, shopConfig.f_PurchaseTimes);
            if (showRewardUI)
            {
                strReward = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == (byte)ClientData.Sex_Type.Boy ? shopConfig.f_RewardM : shopConfig.f_RewardF;
            }
        }
        else if (shopConfig1 != null)
        {
            // SpecialGift rows take their count from ClientActivity by the row's f_ID instead of
            // the recharge ID.
            times = CSingleton<ClientActivity>.Singleton.GetSpecialGiftChargeCount(shopConfig1.f_ID);
            ShowLeftTimes(times, shopConfig1.f_PurchaseTimes);
            if (showRewardUI)
            {
                strReward = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == (byte)ClientData.Sex_Type.Boy ? shopConfig1.f_RewardM : shopConfig1.f_RewardF;
            }
        }

        if (showRewardUI)
        {
            // When neither config is set, strReward is still empty here.
            UI_ItemRewardWnd.Create(GameHelper.ParseRewardItems(strReward), UIFlag.none);
        }
    }
    /// <summary>
    /// 刷新剩余时间
    /// </summary>
    void RefreshLeftTime()
    {
        // Skips all work until Init has given the cell a nonzero recharge ID.
        if (rechargeId > 0)
        {
            if (!isSpecial)
            {
                (notEnded, isOutDays) = RechargeGiftNotEnded();
            }
            else
            {
                // Both localized format strings are passed in, so ClientActivity builds the same
                // day or clock text as RechargeGiftNotEnded.
                string strBack = Localization.Get("{0}天");
                string strFormat = Localization.Get("{0:D2}:{1:D2}:{2:D2}");
                (notEnded, isOutDays) = CSingleton<ClientActivity>.Singleton.SpecialGiftNotEnded(strBack, strFormat, out leftSeconds, out leftTimeString);
            }


            // When the activity has ended, the localized no-time-left text replaces the countdown.
            lblTime.text = notEnded ? leftTimeString : Localization.Get("剩余时间无");
            if (isOutDays || !notEnded)
            {
                // Once cancelled, nothing in this class schedules the timer again, so a days-only
                // or ended label stays as it was last written.
                CancelInvoke("RefreshLeftTime");
            }
        }
    }

    /// <summary>
    /// 充值活动是否结束
    /// </summary>
    private (bool, bool) RechargeGiftNotEnded()
    {
        // Both values are Unix seconds; f_EndDate is parsed as a date string, and DateTimeOffset
        // treats a parsed time with no zone as local time.
        int serverTime = CSingleton<ClientPlayer>.Singleton.SavedServerTime;
        long time = new DateTimeOffset(DateTime.Parse(shopConfig.f_EndDate)).ToUnixTimeSeconds();
        leftSeconds = (int)time - serverTime;
        if (leftSeconds > 0)
        {
            TimeSpan span = TimeSpan.FromSeconds(leftSeconds);
            int day = span.Days;
            // Hours come from TotalHours, so a full day carries into the hour field; for example
            // 3700 s shows "01:01:40".
            int hours = (int)span.TotalHours;
            int mins = span.Minutes;
            int seconds = span.Seconds;
            // Above one day only whole days are shown; e.g. 200000 s is 2 days and shows "2天",
            // while 90000 s is 1 day and shows "25:00:00" from the total hours.
            if (day > 1)
            {
                leftTimeString = string.Format(Localization.Get("{0}天"), day);
            }
            else
            {
                leftTimeString = string.Format(Localization.Get("{0:D2}:{1:D2}:{2:D2}"), hours, mins, seconds);
            }
            return (true, day > 1);
        }
        else
        {
            // The null string is never displayed, because RefreshLeftTime shows the no-time text
            // whenever notEnded is false.
            leftTimeString = null;
            return (false, false);
        }
    }
}
