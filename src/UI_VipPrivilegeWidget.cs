/*
 * Shows the VIP privilege page for one selected VIP level at a time. `Reset(uint)` stores the
 * level, refreshes everything tied to it, then builds the left, top and center cell lists from
 * config tables; those lists are built only on the first call. `Reset()` does the per-level
 * refresh: the privilege text, the upgrade, daily and super-gift item grids with their claim
 * buttons, and the gift price and buy button. Paging buttons and network reply handlers all funnel
 * back into `Reset`, so local VIP state changes first and the view is redrawn after.
 * `SelectedLevel` is the shared state; it wraps at both ends and falls back to the player's own
 * VIP level when unset or out of range.
 */
using Common;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using JallaRa;
using Modules.UI;

public class UI_VipPrivilegeWidget : UI_BaseWidget
{
    #region Privilege Content

    #region Variables

    //左边竖区域的UI_Item
    private List<UI_Cell_VipContent> m_ArryLeftItem = new List<UI_Cell_VipContent>();
    //上方VIP信息的UI_Item
    private List<UI_Cell_TopVipLevel> m_ArryTopItem = new List<UI_Cell_TopVipLevel>();
    //中间横条的Item
    private List<UI_Cell_CenterRow> m_ArryCenterRowItem = new List<UI_Cell_CenterRow>();
    /// <summary>
    /// Pools of item views, one per grid. `UpdateRewards` and `UpdateSuperGiftRewards` reuse them
    /// across levels, only adding views when a level has more rewards than any level shown before.
    /// </summary>
    private List<GoodsItemCtrl> m_upgradeRewards = new List<GoodsItemCtrl>();
    private List<GoodsItemCtrl> m_dailyRewards = new List<GoodsItemCtrl>();
    private List<GoodsItemCtrl> m_giftNormalRewards = new List<GoodsItemCtrl>();

    private Vector2 initOffset = Vector2.zero;
    /// <summary>
    /// One-shot flag, so `SwitchTag` scrolls the top level strip only the first time a non-zero tag
    /// is chosen.
    /// </summary>
    private bool isInitOffset = true;

    /// <summary>
    /// Recharge ID of the selected level's super gift, filled by `ResetGiftButtonInfo` and sent by
    /// `OnClickGiftBuy`. It stays 0 until the first `Reset`.
    /// </summary>
    private uint m_SelcetGiftChargeID;
    #endregion

    #region UI References
    [SerializeField]
    GameObject obj_Power;

    //-----通用----
    [SerializeField]
    GameObject m_Btn_GiftBuy;                   // VIP特权礼包购买按钮

    //---礼包----
    [SerializeField]
    UITextureEx m_topBg;                        // 背景

    [SerializeField]
    UI_TagManager m_tagManager;

    [SerializeField]
    UILabel m_superGiftTitle;                   // VIP等级标题
    [SerializeField]
    UIGrid m_giftNormalRewardsParent;           // 普通道具容器
    [SerializeField]
    UIScrollView m_giftNormalScrollView;        // 普通道具ScrollView

    [SerializeField]
    UILabel m_giftCurPrice;                     // 现价
    [SerializeField]
    UILabel m_giftOriPrice;                     // 原价
    [SerializeField]
    UILabel m_salePercent;                      // 折扣
    [SerializeField]
    GameObject m_SaleObj;                       // 没开放的时候 打折图片的状态处理

    //----权益----
    [SerializeField]
    UILabel m_privilegeDescription;
    [SerializeField]
    UILabel m_upgradeRewardsTitle;
    [SerializeField]
    UIGrid m_upgradeRewardsParent;
    [SerializeField]
    UILabel m_dailyRewardsTitle;
    [SerializeField]
    UILabel m_receiveLable;                     // 领取/已领取文字
    [SerializeField]
    UIGrid m_dailyRewardsParent;
    [SerializeField]
    UISprite m_btnLevelUpReward;
    [SerializeField]
    GameObject m_btnPageDown;
    [SerializeField]
    GameObject m_btnPageUp;
    [SerializeField]
    UIScrollView m_levelupScrollView;         // 升级奖励ScrollView
    [SerializeField]
    UIScrollView m_dailyScrollView;           // 每日奖励ScrollView

    //----服务组件----
    [SerializeField]
    UIGrid m_leftGrid;
    [SerializeField]
    GameObject m_leftCell;

    [SerializeField]
    UIGrid m_topGrid;
    [SerializeField]
    UIScrollView m_topScroll;
    [SerializeField]
    GameObject m_topCell;

    [SerializeField]
    UIScrollView m_centerScroll;
    [SerializeField]
    UIGrid m_centerRowGrid;
    [SerializeField]
    GameObject m_centerRowCell;

    [SerializeField]
    UISlider m_Slider_X;                     // 服务组件Slider

    [SerializeField]
    GameObject root_SuperReward;
    [SerializeField]
    GameObject btn_DailyReward_Receive;
    [SerializeField]
    GameObject root_Buy;
    [SerializeField]
    GameObject root_Receive;

    #endregion

    #region 函数接口

    #region 生命周期

    /// <summary>
    /// Wires the tag callback and every button click here, so handlers exist before any `Reset`
    /// call can enable the buttons.
    /// </summary>
    private void Awake()
    {
        m_tagManager.onChooseHandle += new UI_TagManager.OnChooseHandle(m_tagManager_onChooseHandle);

        /**--- 增加事件处理 ---**/
        UIEventListener.Get(m_btnLevelUpReward.gameObject).onClick = OnClickReceiveUpgradeRewards;
        UIEventListener.Get(m_btnPageDown).onClick = OnClickPageDown;
        UIEventListener.Get(m_btnPageUp).onClick = OnClickPageUp;
        UIEventListener.Get(this.m_Btn_GiftBuy).onClick = OnClickGiftBuy;
        UIEventListener.Get(btn_DailyReward_Receive).onClick = OnClickReceiveDailyVipReward;
    }

    private void Start()
    {
        m_topBg.SetMainTexture("Activity/Bg/", "bg_vipTop");

        // On the audit build the whole super gift area is hidden. `UpdateSuperGiftRewards`
        // likewise skips creating and showing the large reward model.
        if (GameDefine.IsVN_AuditHide)
        {
            this.root_SuperReward.SetActive(false);
        }
    }

    #endregion

    #region UI Event

    private void OnClickGiftBuy(GameObject go)
    {
        // Charges with whatever ID the last `ResetGiftButtonInfo` stored, so the price shown and
        // the ID charged come from the same recharge row.
        JallaRa.Network.Utility.CSingleton<ClientData.ClientVIP>.Singleton.Charge(m_SelcetGiftChargeID);
    }

    private void OnClickReceiveUpgradeRewards(GameObject go)
    {
        ClientData.ClientVIP.CanGetVIPLevelUpReward result;
        string cause;
        // Checks locally first and only contacts the server when the level-up reward is claimable.
        // Otherwise the reason text returned by the check is shown as a tip.
        if (JallaRa.Network.Utility.CSingleton<ClientData.ClientVIP>.Singleton.CanGetLevelUpReward((byte)this.SelectedLevel, out result, out cause))
        {
            // The wait indicator stays up until `OnLevelUpRewardReturn` hides it.
            UIMessageMgr.ShowMsgWait(true, "");
            Common.AppInterface.ClientHandle.SendMsgGetVIPLevelUpReward((byte)this.SelectedLevel, this.OnLevelUpRewardReturn);
        }
        else
        {
            UIMessageMgr.ShowMessageTips(cause);
        }
    }

    private void OnLevelUpRewardReturn(JallaRa.GameMsg_S2C_VIPLevelUpRewardResult r)
    {
        UIMessageMgr.ShowMsgWait(false, "");
        // A message code of 0 means success; any other code shows the generic failure tip.
        if (r.m_nMsgCode == 0U)
        {
            //添加领取记录
            byte vipLevel = (byte)this.SelectedLevel;
            // Records the level in the local claimed list once. The `Contains` check keeps
            // repeated successes from adding duplicates, and `CanReceive` can then report it as
            // received on the redraw.
            if (!JallaRa.Network.Utility.CSingleton<ClientData.ClientVIP>.Singleton.VIPInfo.m_listRecord.Contains(vipLevel))
                JallaRa.Network.Utility.CSingleton<ClientData.ClientVIP>.Singleton.VIPInfo.m_listRecord.Add(vipLevel);

            // 显示美术的领取动画效果
            var localVIPInfo = SelectedLevelInfo;
            // The popup lists the same sex-specific upgrade items that were previewed, parsed
            // again from the config row of the selected level.
            var victory = GameHelper.ParseRewardItems(((ClientData.Sex_Type.Boy == JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex) ? localVIPInfo.f_VIPRewardM : localVIPInfo.f_VIPRewardF));
            UIManager.ShowUISync(UIFlag.ui_item_reward, UIFlag.ui_vip, victory);
        }
        else
        {
            UIMessageMgr.ShowMessageTips(Localization.Get("未知原因，领取失败。"));
        }
        // Redraws in both branches so the claim button reflects the new record or the unchanged
        // state.
        Reset();
    }

    private void OnClickPageDown(GameObject go)
    {
        // At level 1 this passes 0, which the `SelectedLevel` setter wraps to the maximum level.
        // `SelectedLevel` is never below 1 here, so the unsigned subtraction cannot underflow.
        Reset(SelectedLevel - 1);
    }

    private void OnClickPageUp(GameObject go)
    {
        // At the maximum level this passes max + 1, which the setter wraps back to level 1.
        Reset(SelectedLevel + 1);
    }

    /// <summary>
    /// 领取每日奖励
    /// </summary>
    /// <param name="go"></param>
    private void OnClickReceiveDailyVipReward(GameObject go)
    {
        UIMessageMgr.ShowMsgWait(true, "");
        // Same request the auto-claim in `InitVipContentLeftInfo` sends; both replies arrive in
        // `OnRewardReturn`.
        Common.AppInterface.ClientHandle.SendMsgGetVIPDailyReward(this.OnRewardReturn);
    }

    #endregion

    #region Logic Function

    /// <summary>
    /// Tag选择的回调
    /// </summary>
    /// <param name="index">选中的Tag序号</param>
    private void m_tagManager_onChooseHandle(int index)
    {
        this.SwitchTag(index);
    }

    #region Privilege Tag

    private void SwitchTag(int index)
    {
        switch (index)
        {
            // Tag 0 needs no scrolling.
            case 0:
                break;
            default:
                {
                    uint idx = 0;
                    if (isInitOffset)
                    {
                        isInitOffset = false;
                        // The number of levels is taken as the count of '|'-separated entries in
                        // the first content row's `f_VIPSubstance` field.
                        uint total = (uint)Config_t_vipcontent.Singleton.Array[0].f_VIPSubstance.Split('|').Length;
                        float width;
                        // Levels 1 and 2 use a fixed small offset. Higher levels scroll so the
                        // selected cell sits about two cells from the left, but never past `total
                        // - 2`, which keeps the strip from scrolling beyond its end.
                        if (SelectedLevel <= 2)
                        {
                            width = 18.3f;
                        }
                        else
                        {
                            if (SelectedLevel > total - 2)
                            {
                                idx = total - 2;
                            }
                            else
                            {
                                idx = SelectedLevel;
                            }

                            // Example: with `total` 12 and `SelectedLevel` 5, `idx` is 5 and the
                            // width is 3 cell widths. With `SelectedLevel` 11, 11 > 10 clamps
                            // `idx` to 10, giving 8 cell widths.
                            width = m_topGrid.cellWidth * (idx - 2);
                        }
                        // NGUI scrolls a clipped panel by moving it one way and its `clipOffset`
                        // the other by the same amount. Changing only one of them would shift the
                        // visible window instead of the content.
                        m_topScroll.panel.transform.localPosition = new Vector3(-width, m_topScroll.panel.transform.localPosition.y);
                        m_topScroll.panel.clipOffset = new Vector2(width, m_topScroll.panel.clipOffset.y);
                    }
                }
                break;
        }
    }


    #endregion

    #region Privilege Content

    public void Reset(uint selectedLevel)
    {
        // The level is set before `Reset()` because every text, reward and price in the refresh
        // reads `SelectedLevel`.
        this.SelectedLevel = selectedLevel;
        this.Reset();
        #region 初始化左上角VIP特权表
        // The three init calls below only build cells when their lists are empty, so calling
        // `Reset(uint)` again just changes the level.
        this.InitVipContentLeftInfo();
        #endregion

        #region 初始化导航栏
        this.InitVipContentTopInfo();
        #endregion

        #region 中间横条
        this.InitCenterRowCell();
        #endregion
    }

    private void InitVipContentLeftInfo()
    {
        //1.通过配置表初始化各个级别的特权信息
        var count = Config_t_vipcontent.Singleton.Array.Length;
        var equipConfigItem = Config_t_vipcontent.Singleton.Array;
        // Cells are created once, one per content config row, and passed their row index. The
        // template cell itself stays as it is.
        if (m_ArryLeftItem.Count == 0)
        {
            for (uint i = 0; i < count; ++i)
            {
                var item = GameObject.Instantiate(m_leftCell.gameObject, m_leftGrid.transform).GetComponent<UI_Cell_VipContent>();
                item.gameObject.SetActive(true);
                m_ArryLeftItem.Add(item);
                item.Show(equipConfigItem[i], i);
            }
        }

        //2.如果有可领取的每日奖励,自动领取
        int index; ClientData.ClientVIP.CanGetVipDailyReward cant; string cause;
        // Checks the player's actual VIP level, not the previewed one. If a daily reward is
        // claimable, it is requested automatically each time this runs.
        if (JallaRa.Network.Utility.CSingleton<ClientData.ClientVIP>.Singleton.CanGetDailyReward(JallaRa.Network.Utility.CSingleton<ClientData.ClientVIP>.Singleton.VIPInfo.m_nLevel, out index, out cant, out cause))
        {
            UIMessageMgr.ShowMsgWait(true, "");
            Common.AppInterface.ClientHandle.SendMsgGetVIPDailyReward(this.OnRewardReturn);
        }
    }

    private void InitVipContentTopInfo()
    {
        List<Item_t_vip> topConfig = Config_t_vip.Singleton.Array.ToList();
        // The first row of the VIP table is dropped, so the top cells are labelled 1, 2, … in
        // config order.
        topConfig.RemoveAt(0);
        if (m_ArryTopItem.Count == 0)
        {
            for (int i = 0; i < topConfig.Count; ++i)
            {
                var item = GameObject.Instantiate(m_topCell.gameObject, m_topGrid.transform).GetComponent<UI_Cell_TopVipLevel>();
                item.gameObject.SetActive(true);
                m_ArryTopItem.Add(item);
                item.Show(topConfig[i], (ushort)(i + 1));
            }
            // `Reposition` lays the new children out once after all are added.
            m_topGrid.Reposition();
        }
    }

    private void InitCenterRowCell()
    {
        var array = Config_t_vipcontent.Singleton.Array;
        if (m_ArryCenterRowItem.Count == 0)
        {
            for (int i = 0; i < array.Length; ++i)
            {
                var item = GameObject.Instantiate(m_centerRowCell.gameObject, m_centerRowGrid.transform).GetComponent<UI_Cell_CenterRow>();
                m_ArryCenterRowItem.Add(item);
                item.Show(array[i], (uint)i);
                item.gameObject.SetActive(true);
            }
            m_centerRowGrid.Reposition();
        }
    }

    public void Reset()
    {
        // Shows the wait indicator for the duration of the refresh; it is hidden again at the end
        // of this method.
        UIMessageMgr.ShowMsgWait(true, "");

        // 设置每日奖励按钮是否可领取状态
        this.btn_DailyReward_Receive.SetActive(this.SelectedLevel == JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.VipLevel);

        //Tip：如果想要文字上的操作更丰富，可考虑使用RichTextEx组件
        this.m_privilegeDescription.text = this.VipPrivilegeDescription;
        // The three titles all embed the selected level number, e.g. level 3 puts 3 into each
        // localized format string.
        this.m_upgradeRewardsTitle.text = string.Format(Localization.Get("VIP{0} 升级奖励物品"), this.SelectedLevel);
        this.m_dailyRewardsTitle.text = string.Format(Localization.Get("VIP{0} 每日奖励"), this.SelectedLevel);
        this.m_superGiftTitle.text = string.Format(Localization.Get("VIP{0} 超级礼包"), this.SelectedLevel);

        // 预览奖励
        var localVIPInfo = this.SelectedLevelInfo;
        // Every reward string is chosen by the player's sex: the M and Man fields for boys, the F
        // and Woman fields otherwise.
        bool isBoy = ClientData.Sex_Type.Boy == JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex;
        List<RewardItemElem> vipRewardList = GameHelper.ParseRewardItems(isBoy ? localVIPInfo.f_VIPRewardM : localVIPInfo.f_VIPRewardF);
        List<RewardItemElem> dailyRewardList = GameHelper.ParseRewardItems(isBoy ? localVIPInfo.f_DailyRewardM : localVIPInfo.f_DailyRewardF);
        // Parsed reward entries are turned into item data one to one, so each array is exactly as
        // long as its parsed list.
        ClientData.ClientItemData[] upgradeRewards = new ClientData.ClientItemData[vipRewardList.Count];
        ClientData.ClientItemData[] dailyRewards = new ClientData.ClientItemData[dailyRewardList.Count];

        for (var i = 0; i < vipRewardList.Count; ++i)
        {
            upgradeRewards[i] = ClientData.ClientItemData.CreateItem(vipRewardList[i].m_nItemID, vipRewardList[i].m_nCount);
        }
        for (var i = 0; i < dailyRewardList.Count; ++i)
        {
            dailyRewards[i] = ClientData.ClientItemData.CreateItem(dailyRewardList[i].m_nItemID, dailyRewardList[i].m_nCount);
        }

        var localGiftInfo = this.SelectedGiftInfo;
        string stressParams = isBoy ? localGiftInfo.f_GiftStressMan : localGiftInfo.f_GiftStressWoman;
        List<RewardItemElem> giftBasicRewardList = GameHelper.ParseRewardItems(isBoy ? localGiftInfo.f_GiftBasicMan : localGiftInfo.f_GiftBasicWoman);
        // The stress field is parsed as a single item and becomes the large featured reward. The
        // basic field's items fill the normal gift grid.
        var rewardInfo = GameHelper.ParseRewardItem(stressParams);
        ClientData.ClientItemData[] superRewards = new ClientData.ClientItemData[giftBasicRewardList.Count];
        var giftRewardWithStress = new ClientData.ClientItemData();

        giftRewardWithStress = ClientData.ClientItemData.CreateItem(rewardInfo.m_nItemID, rewardInfo.m_nCount);
        for (var j = 0; j < giftBasicRewardList.Count; ++j)
        {
            superRewards[j] = ClientData.ClientItemData.CreateItem(giftBasicRewardList[j].m_nItemID, giftBasicRewardList[j].m_nCount);
        }

        // 设置奖励
        UpdateRewards(upgradeRewards, false);
        UpdateRewards(dailyRewards, true);
        // This call also refreshes the buy and receive buttons at its end.
        UpdateSuperGiftRewards(superRewards, giftRewardWithStress);

        // 刷新礼包充值按钮的文字
        ResetGiftButtonInfo();

        UIMessageMgr.ShowMsgWait(false, "");
    }

    void ResetGiftButtonInfo()
    {
        // 打折按钮是否显示
        if (SelectedGiftInfo.f_GiftOpen == 0)
        {
            m_SaleObj.SetActive(false);
        }
        else
        {
            m_SaleObj.SetActive(true);
        }

        // Finds the recharge row whose ID equals the gift's `f_GiftRechage`. Its ID and display
        // price feed the buy button.
        var rechargeInfo = Config_t_Recharge.Singleton.Array.FirstOrDefault(c => c.f_ID == SelectedGiftInfo.f_GiftRechage);

        m_SelcetGiftChargeID = rechargeInfo.f_ID;

        m_giftCurPrice.text = rechargeInfo.f_ShowPrice;
        // The original price is taken as text straight from the gift config; the current price
        // comes from the recharge row.
        m_giftOriPrice.text = SelectedGiftInfo.f_GiftPrice;   
        m_salePercent.text = string.Format("{0}%", SelectedGiftInfo.f_GiftDiscount);
    }

    /// <summary>
    /// Large featured reward model, created once on first use and reused for every level
    /// afterwards.
    /// </summary>
    private GoodsItemCtrl m_superReward;
    /// <summary>
    /// 设置超级礼包奖励
    /// </summary>
    /// <param name="normalRewards">常规奖励</param>
    /// <param name="superReward">超级奖励</param>
    void UpdateSuperGiftRewards(ClientData.ClientItemData[] normalRewards, ClientData.ClientItemData superReward)
    {
        // With no normal items the method returns before touching any view, including the buy and
        // receive buttons refreshed at its end.
        if (superReward == null || normalRewards.Length < 1)
        {
            return;
        }

        var rewards = m_giftNormalRewards;
        if (m_superReward == null && !GameDefine.IsVN_AuditHide)                   // 审核服没有钻石魔力扭蛋套，会显示空模型
        {
            // Created under the super reward root at a fixed spot and at 0.76 scale, slightly
            // smaller than the normal gift items.
            m_superReward = GoodsItemCtrl.Create(this.root_SuperReward.gameObject);
            m_superReward.gameObject.transform.localPosition = new Vector3(-123f, 108f, 0f);
            m_superReward.SetScale(0.76f);            // 中大型模型，scale比下方3大模型要略小一些
        }

        // 超级礼包资源有问题，不显示此资源
        if (!GameDefine.IsVN_AuditHide)
        {
            m_superReward.Show(superReward, false, false, true, false, 0, false, false, GoodsItemCtrl.goodItemStyle.VIP_Privilege);
        }

        // Reuses pooled views by index and creates new ones only past the pool's end, registering
        // each with the gift scroll view. Example: a pool of 4 and 3 items reuses views 0–2 and
        // hides view 3 in the next loop.
        for (int i = 0; i < normalRewards.Length; ++i)
        {
            var reward = normalRewards[i];
            var ctrl = i < rewards.Count ? rewards[i] : null;
            if (null == ctrl)
            {
                ctrl = GoodsItemCtrl.Create(this.m_giftNormalRewardsParent.gameObject);
                ctrl.AddScrollView(m_giftNormalScrollView);
                rewards.Add(ctrl);
            }
            ctrl.Show(reward, false, false, true, false, 0, false, false, GoodsItemCtrl.goodItemStyle.VIP_Privilege);
            ctrl.SetScale(0.65f);
        }
        // Hides, rather than destroys, views left over from a level with more items, so they can
        // be reused later.
        for (int i = normalRewards.Length; i < rewards.Count; ++i)
        {
            rewards[i].Hide();
        }
        // All three lists are reset to their start so a new level is not shown scrolled partway.
        m_dailyScrollView.ResetPosition();
        m_levelupScrollView.ResetPosition();
        m_giftNormalRewardsParent.Reposition();

        SetSuperGiftBuyBtnState();
    }

    /// <summary>
    /// 设置奖励
    /// </summary>
    /// <param name="rewards">奖励</param>
    /// <param name="isDaily">是否为每日奖励</param>
    void UpdateRewards(ClientData.ClientItemData[] rewards, bool isDaily)
    {
        if (rewards == null || rewards.Length < 1)
        {
            return;
        }
        //奖励长度等于0说明物品配置出错了
        var grid = isDaily ? this.m_dailyRewardsParent : this.m_upgradeRewardsParent;
        var ctrls = isDaily ? this.m_dailyRewards : this.m_upgradeRewards;
        bool received;
        // Claim state is computed once per call for the selected level.
        bool canReceive = CanReceive(isDaily, out received);
        for (int i = 0; i < rewards.Length; ++i)
        {
            var reward = rewards[i];
            // Same pooling as the gift grid: reuse by index, create and register with the matching
            // scroll view when the pool is short.
            var ctrl = i < ctrls.Count ? ctrls[i] : null;
            if (null == ctrl)
            {
                ctrl = GoodsItemCtrl.Create(grid.gameObject);
                ctrl.AddScrollView(isDaily ? this.m_dailyScrollView : this.m_levelupScrollView);
                ctrls.Add(ctrl);
            }
            ctrl.Show(reward, false, false, true, false, 0, false, false, GoodsItemCtrl.goodItemStyle.VIP_Privilege);
            ctrl.SetScale(0.65f);
        }
        //我也不知道该怎么称呼这类按钮的状态
        if (!isDaily)
        {
            // Turning off the collider stops the claim click from reaching
            // `OnClickReceiveUpgradeRewards`. The sprite is drawn black when the reward is not
            // claimable.
            var btnBoxCollider = m_btnLevelUpReward.transform.GetComponent<BoxCollider>();
            btnBoxCollider.enabled = canReceive;
            m_btnLevelUpReward.color = canReceive ? Color.white : new Color(0, 0, 0, 1);
            m_receiveLable.text = received ? Localization.Get("已领取") : Localization.Get("领 取");
            m_receiveLable.color = received ? new Color32(255, 255, 255, 255) : new Color32(255, 255, 255, 255);
            // The outline colour tells the states apart: grey when already received, blue when
            // not.
            m_receiveLable.effectColor = received ? new Color32(0x5d, 0x5d, 0x5d, 255) : new Color32(0x45, 0xb4, 0xe9, 255);

            // 这里还有新的情况，当vip等级比当前页面预览的等级低，领取按钮要显示“未达成”状态
            if (JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.VipLevel < SelectedLevel)
            {
                m_receiveLable.text = Localization.Get("未达成");
                m_receiveLable.color = new Color32(255, 255, 255, 255);
                m_receiveLable.effectColor = new Color32(0x5d, 0x5d, 0x5d, 255);
            }
        }
        else
        {
            // The daily button is driven by the player's actual VIP level. `Reset` only makes it
            // visible when that level is the one being previewed.
            SetDailyRewardBtnState();
        }
        // Hides views beyond this level's count, e.g. 5 pooled views and 2 rewards hides views
        // 2–4.
        for (int i = rewards.Length; i < ctrls.Count; ++i)
        {
            ctrls[i].Hide();
        }
        m_dailyScrollView.ResetPosition();
        m_levelupScrollView.ResetPosition();
        grid.Reposition();
    }

    /// <summary>
    /// 是否可领取
    /// </summary>
    /// <param name="isDaily"></param>
    /// <param name="received"></param>
    /// <returns></returns>
    bool CanReceive(bool isDaily, out bool received)
    {
        // Returns the claim check result for the selected level. `received` is true only when the
        // check reports `HaveReceived`, which is how the label tells "received" apart from "not
        // claimable yet".
        bool result;
        if (isDaily)
        {
            ClientData.ClientVIP.CanGetVipDailyReward response;
            string description;
            int dailyRewardIndex;
            result = JallaRa.Network.Utility.CSingleton<ClientData.ClientVIP>.Singleton.CanGetDailyReward(
                (ushort)this.SelectedLevel, out dailyRewardIndex,out response, out description);
            received = response == ClientData.ClientVIP.CanGetVipDailyReward.HaveReceived;
        }
        else
        {
            ClientData.ClientVIP.CanGetVIPLevelUpReward response;
            string description;
            result = JallaRa.Network.Utility.CSingleton<ClientData.ClientVIP>.Singleton.CanGetLevelUpReward((ushort)this.SelectedLevel, out response, out description);
            received = response == ClientData.ClientVIP.CanGetVIPLevelUpReward.HaveReceived;
        }
        return result;
    }

    /// <summary>
    /// VIP特权信息
    /// </summary>
    private string VipPrivilegeDescription
    {
        get
        {
            // `order` increases only when a line is added, so the privilege numbers stay
            // consecutive. Example: `f_PhotoNum` 0 and `f_EnergyBuyNum` 3 makes the energy line
            // privilege 1.
            int order = 1;
            var info = this.SelectedLevelInfo;
            System.Text.StringBuilder builder = new System.Text.StringBuilder();

            if (info.f_PhotoNum > 0)
            {
                // The `[42FC64]…[-]` pair is NGUI colour markup around the value.
                builder.AppendLine(string.Format(Localization.Get("特权{0}：可使用的相册格子数：[42FC64]{1}[-]"), order++, info.f_PhotoNum));
            }

            if (info.f_EnergyBuyNum > 0)
            {
                builder.AppendLine(string.Format(Localization.Get("特权{0}：体力的每日购买次数：[42FC64]{1}[-]"), order++, info.f_EnergyBuyNum));
            }

            if (info.f_RandomTaskNum > 0)
            {
                builder.AppendLine(string.Format(Localization.Get("特权{0}：随机任务的每日重置次数：[42FC64]{1}[-]"), order++, info.f_RandomTaskNum));
            }

            // Shown only when both the gold and the EXP bonus are positive. EXP is filled in
            // before gold.
            if (info.f_GoldGain > 0 && info.f_EXPGain > 0)
            {
                builder.AppendLine(string.Format(Localization.Get("特权{0}: 舞蹈大厅，与您共舞的所有人，经验奖励+{1}%、金币奖励+{2}%"), order++, info.f_EXPGain.ToString(), info.f_GoldGain.ToString()));
            }

            if (info.f_FashionCollocationNum > 0)
            {
                builder.AppendLine(string.Format(Localization.Get("特权{0}：可使用的时装搭配位：[42FC64]{1}[-]"), order++, info.f_FashionCollocationNum));
            }

            if (info.f_BuildingNumOfDance > 0)
            {
                builder.AppendLine(string.Format(Localization.Get("特权{0}：舞团基地的建设次数：[42FC64]{1}[-]"), order++, info.f_BuildingNumOfDance));
            }
            if (info.f_CultureNumOfDanceTree > 0)
            {
                builder.AppendLine(string.Format(Localization.Get("特权{0}：舞团神树的培育次数：[42FC64]{1}[-]"), order++, info.f_CultureNumOfDanceTree));
            }
            if (info.f_CleanNumOfDanceHotSpring > 0)
            {
                builder.AppendLine(string.Format(Localization.Get("特权{0}：舞团温泉的清洁次数：[42FC64]{1}[-]"), order++, info.f_CleanNumOfDanceHotSpring));
            }
            if (info.f_RefreshNumOfWishPoolExchange > 0)
            {
                builder.AppendLine(string.Format(Localization.Get("特权{0}：许愿池商店的刷新次数：[42FC64]{1}[-]"), order++, info.f_RefreshNumOfWishPoolExchange));
            }
            if (info.f_RefreshNumOfSpiritExchange > 0)
            {
                // The number shown is the sum of the paid and free refresh counts.
                builder.AppendLine(string.Format(Localization.Get("特权{0}：精灵孵化商店的刷新次数：[42FC64]{1}[-]"), order++, info.f_RefreshNumOfSpiritExchange + info.f_RefreshNumOfSpiritExchange_Free));
            }
            int preVIPLevel = (int)this.SelectedLevel - 1;
            // From level 2 up, a line says the level includes everything from the level below,
            // e.g. level 4 refers to level 3.
            if (preVIPLevel > 0)
            {
                builder.AppendLine(string.Format(Localization.Get("特权{0}：含有VIP{1}的全部内容"), order++, preVIPLevel));
            }
            // These level numbers are matched in code, not read from the config row.
            if (this.SelectedLevel == 5)
            {
                builder.AppendLine(string.Format(Localization.Get("特权{0}：解锁新的大喇叭效果"), order++));
            }
            if (this.SelectedLevel == 1 || this.SelectedLevel == 4 || this.SelectedLevel == 7 || this.SelectedLevel == 10 || this.SelectedLevel == 11)
            {
                builder.AppendLine(string.Format(Localization.Get("特权{0}：解锁新的进房动作（详见个人信息界面的“美化”功能）"), order++));
                builder.AppendLine(string.Format(Localization.Get("特权{0}：解锁新的选美特效（详见个人信息界面的“美化”功能）"), order++));
            }

            // Strictly greater than the configured anti-kick level, so a level equal to it gets no
            // such line.
            if (info.f_VIP > Config_t_system_config.Singleton.VipLevelAntiKick)
            {
                builder.AppendLine(string.Format(Localization.Get("特权{0}：舞蹈大厅，不会被低于您VIP等级的玩家踢出房间"), order++));
            }

            if (info.f_InvitationTickets > 0)
            {
                builder.AppendLine(string.Format(Localization.Get("特权{0}：环球之旅，购买入场券后，在入场券的有效期内，每天可获得的邀请券数量：[42FC64]{1}[-]"), order++, info.f_InvitationTickets));
            }

            return builder.ToString();
        }
    }

    private uint m_selectedLevel;
    /// <summary>
    /// 当前选择的等级
    /// </summary>
    private uint SelectedLevel
    {
        get
        {
            // Any stored value outside 1..`MaxVIPLevel`, including the initial 0, is replaced on
            // read by the player's VIP level, raised to at least 1.
            if (this.m_selectedLevel < 1 || this.m_selectedLevel > ClientData.ClientVIP.MaxVIPLevel)
            {
                var vipLevel = JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.VipLevel;
                SelectedLevel = (uint)(vipLevel < 1 ? 1 : vipLevel);
            }

            return this.m_selectedLevel;
        }
        set
        {
            var max = ClientData.ClientVIP.MaxVIPLevel;
            // Out-of-range writes wrap around instead of clamping: above the maximum becomes 1,
            // and 0 becomes the maximum. This is what makes paging loop in both directions.
            if (value > max)//最大值时再翻页到了0级时就会异常
            {
                this.m_selectedLevel = 1;
            }
            else if (value < 1)
            {
                this.m_selectedLevel = max;
            }
            else
            {
                this.m_selectedLevel = value;
            }
        }
    }

    /// <summary>
    /// 当前选择的等级信息
    /// </summary>
    Item_t_vip SelectedLevelInfo
    {
        get
        {
            // Looks up the VIP config row keyed by the selected level number.
            return Config_t_vip.Singleton.GetConfig(this.SelectedLevel);
        }
    }

    /// <summary>
    /// 当前选择的超级礼包
    /// </summary>
    Item_t_VIPgift SelectedGiftInfo
    {
        get
        {
            // Looks up the super gift config row keyed by the selected level number.
            return Config_t_VIPgift.Singleton.GetConfig(this.SelectedLevel);
        }
    }

    /// <summary>
    /// 刷新领取每日vip礼包
    /// </summary>
    void SetDailyRewardBtnState()
    {
        //如果达到天数了时候，也就在没有领取的时候，可以领取
        int dailyRewardIndex; ClientData.ClientVIP.CanGetVipDailyReward response; string description;
        // Checks the player's own level from `VIPInfo`, not the previewed one.
        bool canReward = JallaRa.Network.Utility.CSingleton<ClientData.ClientVIP>.Singleton.CanGetDailyReward(JallaRa.Network.Utility.CSingleton<ClientData.ClientVIP>.Singleton.VIPInfo.m_nLevel, out dailyRewardIndex, out response, out description);

        BoxCollider btnBoxCollider = btn_DailyReward_Receive.GetComponent<BoxCollider>();
        btnBoxCollider.enabled = canReward;
        btn_DailyReward_Receive.GetComponent<UISprite>().color = canReward ? Color.white : new Color(0, 0, 0, 1);
        // The label is taken from the first child of the button object.
        UILabel receiveLabel = btn_DailyReward_Receive.transform.GetChild(0).GetComponent<UILabel>();
        // This button shows only "claim" or "received", and disables its collider when no claim is
        // possible.
        receiveLabel.text = canReward ? Localization.Get("领 取") : Localization.Get("已领取");
        receiveLabel.color = canReward ? new Color32(255, 255, 255, 255) : new Color32(255, 255, 255, 255);
        receiveLabel.effectColor = canReward ? new Color32(0x45, 0xb4, 0xe9, 255) : new Color32(0x5d, 0x5d, 0x5d, 255);
    }

    #endregion

    #endregion

    #region UI接收网络消息响应

    /// <summary>
    /// 领取每日奖励的返回
    /// </summary>
    /// <param name="r"></param>
    private void OnRewardReturn(JallaRa.GameMsg_S2C_GetVIPDailyRewardResult r)
    {
        UIMessageMgr.ShowMsgWait(false, "");
        // On success the last reward time from the server is stored locally, so the next
        // `CanGetDailyReward` check can use it.
        if (r.m_nMsgCode == 0U)
        {
            JallaRa.Network.Utility.CSingleton<ClientData.ClientVIP>.Singleton.VIPInfo.m_nRewardTime = r.m_nLastRewardTime;
            // 显示美术的领取动画效果
            Item_t_vip config = Config_t_vip.Singleton.GetConfig(JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.VipLevel);
            var victory = GameHelper.ParseRewardItems(((ClientData.Sex_Type.Boy == JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex) ? config.f_DailyRewardM : config.f_DailyRewardF));
            UIManager.ShowUISync(UIFlag.ui_item_reward, UIFlag.ui_vip, victory);
        }
        else
        {
            UIMessageMgr.ShowMessageTips(Localization.Get("未知原因，领取失败。"));
        }
        // Redraws in both branches so the daily button reflects the outcome.
        Reset();
    }

    #endregion

    public void SetSuperGiftBuyBtnState()
    {
        ushort VIPLevel = JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.VipLevel;
        
        // vip等级大于等于当前查看特权的等级，启用
        if (SelectedLevel <= VIPLevel)
        {
            var bCharged = JallaRa.Network.Utility.CSingleton<ClientData.ClientVIP>.Singleton.VIPInfo.m_listCharge.Exists(x => x == (byte)SelectedLevel);
                                                
            root_Buy.SetActive(!bCharged);
            root_Receive.SetActive(bCharged);
        }
        // vip等级不足
        else
        {
            root_Buy.SetActive(false);
            root_Receive.SetActive(false);
        }
    }

    #endregion

    #endregion
}
