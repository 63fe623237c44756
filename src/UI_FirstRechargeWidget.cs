/*
 * Shows the first-recharge offer as two tiers taken from Config_t_RechargeFirst rows of the first
 * kind: the free row (price 0) on the left and the priced row on the right. Awake fills both
 * descriptions, builds reward icons for the player's sex and sets the button states; Start loads
 * the background textures. Init must supply the UI_VIPWnd that the click handlers use to switch to
 * the recharge page. A click either sends the player to recharge when the tier's level is not
 * reached or claims the reward through ClientVIP; its callback shows the items and refreshes both
 * buttons. Reset logs an analytics event and refreshes the buttons when the panel is shown again.
 */
using UnityEngine; using GameHelper = JallaRa.GameHelper;
using System.Collections.Generic;
using JallaRa.Network.Utility;
using ClientData;

public class UI_FirstRechargeWidget : UI_BaseWidget
{
    [SerializeField]
    UITextureEx texBg;
    [SerializeField]
    UITextureEx texRole;
    // left
    [SerializeField]
    UITextureEx texLeftBg;
    [SerializeField]
    UITextureEx texLeftText;
    [SerializeField]
    UITextureEx texRightBg;
    [SerializeField]
    UITextureEx texRightText;

    [SerializeField]
    UISprite btnConfirm1;
    [SerializeField]
    UISprite btnConfirm2;
    [SerializeField]
    UILabel lblConfirm1;
    [SerializeField]
    UILabel lblConfirm2;
    [SerializeField]
    UILabel lblLeftContent;
    [SerializeField]
    UILabel lblRightContent;
    [SerializeField]
    UIGrid gridL;
    [SerializeField]
    UIGrid gridR;
    [SerializeField]
    UIScrollView scrollViewL;
    [SerializeField]
    UIScrollView scrollViewR;


    /// <summary>
    /// Set only by Init; both click handlers call SwitchWidget on it when a tier is not yet
    /// reached.
    /// </summary>
    Modules.UI.UI_VIPWnd vipWnd;

    /// <summary>
    /// False once a tier's reward has been claimed, so further clicks on that button do nothing.
    /// </summary>
    bool isOpenLeftBtn;
    bool isOpenRightBtn;

    private void Awake()
    {
        UIEventListener.Get(btnConfirm1.gameObject).onClick = OnClickConfirm1;
        UIEventListener.Get(btnConfirm2.gameObject).onClick = OnClickConfirm2;
        // Each tier is the first row matching its price rule; Array.Find returns null when no row
        // matches.
        Item_t_RechargeFirst[] array = System.Array.FindAll(Config_t_RechargeFirst.Singleton.Array, (Item_t_RechargeFirst s) => s.f_type == (uint)RechargeFirstKind.first);
        Item_t_RechargeFirst cfg_1 = System.Array.Find(array, (Item_t_RechargeFirst s) => s.f_price == 0);
        Item_t_RechargeFirst cfg_2 = System.Array.Find(array, (Item_t_RechargeFirst s) => s.f_price != 0);
        lblLeftContent.text = cfg_1.f_description;
        lblRightContent.text = cfg_2.f_description;
        RefreshButton();

        var rewardcfg_1 = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == (byte)ClientData.Sex_Type.Boy ? cfg_1.f_MaleRewardItem : cfg_1.f_FeMaleRewardItem;
        var rewardcfg_2 = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == (byte)ClientData.Sex_Type.Boy ? cfg_2.f_MaleRewardItem : cfg_2.f_FeMaleRewardItem;

        List<GameHelper.RewardItem> leftReawrd = GameHelper.ParseRewards(rewardcfg_1);
        List<GameHelper.RewardItem> rightReward = GameHelper.ParseRewards(rewardcfg_2);

        // Four or more rewards use 80-wide cells instead of 90, so four items take 320 units
        // rather than 360.
        gridL.cellWidth = leftReawrd.Count >= 4 ? 80 : 90;
        gridR.cellWidth = rightReward.Count >= 4 ? 80 : 90;

        //-------添加奖励-----
        #region
        for (int i = 0, iCount = leftReawrd.Count; i < iCount; i++)
        {
            // Each parsed reward becomes a ClientItemData holding its ID, count and hold time
            // before being shown.
            ClientItemData itemInfo = ClientItemData.CreateItem(leftReawrd[i].ItemID,
                (uint)leftReawrd[i].ItemCount, (int)leftReawrd[i].HoldTime);
            GoodsItemCtrl ctrl = GoodsItemCtrl.Create(gridL.gameObject);
            ctrl.Show(itemInfo);
            // Icons are scaled to 0.6 and linked to their side's scroll view so the row can be
            // dragged.
            ctrl.SetScale(0.6f);
            ctrl.AddScrollView(scrollViewL);
        }
        gridL.Reposition();

        //-------添加奖励-----
        for (int i = 0, iCount = rightReward.Count; i < iCount; i++)
        {
            ClientItemData itemInfo = ClientItemData.CreateItem(rightReward[i].ItemID,
                (uint)rightReward[i].ItemCount, (int)rightReward[i].HoldTime);
            GoodsItemCtrl ctrl = GoodsItemCtrl.Create(gridR.gameObject);
            ctrl.Show(itemInfo);
            ctrl.SetScale(0.6f);
            ctrl.AddScrollView(scrollViewR);
        }
        #endregion
        // Both grids are laid out only after every icon has been added.
        gridL.Reposition();
        gridR.Reposition();
    }

    void Start()
    {
        // The two text textures are loaded with three extra flags that the background and role
        // textures do not pass.
        texBg.SetMainTexture("UI_BG/", "bg_first_recharge");
        texRole.SetMainTexture("UI_BG/", "first_recharge1");
        texLeftBg.SetMainTexture("UI_BG/", "first_recharge2");
        texLeftText.SetMainTexture("UI_BG/", "first_recharge_text1", true, true, false);
        texRightBg.SetMainTexture("UI_BG/", "first_recharge3");
        texRightText.SetMainTexture("UI_BG/", "first_recharge_text2", true, true, false);
    }

    /// <summary>
    /// Call this before any click, because both confirm handlers use vipWnd.
    /// </summary>
    public void Init(Modules.UI.UI_VIPWnd wnd)
    {
        vipWnd = wnd;
    }

    void OnClickConfirm1(GameObject go)
    {
        if (isOpenLeftBtn)
        {
            // The tier is looked up again by the same rule used in Awake instead of being cached.
            Item_t_RechargeFirst cfg_1 = System.Array.Find(Config_t_RechargeFirst.Singleton.Array,
                (Item_t_RechargeFirst s) => s.f_type == (uint)RechargeFirstKind.first && s.f_price == 0);
            // When the tier's level is not reached, the click opens the recharge page and no claim
            // is sent.
            if (!CSingleton<ClientVIP>.Singleton.FirstChargeLevel(cfg_1.f_id))
            {
                vipWnd.SwitchWidget(Modules.UI.UI_VIPWnd.Widget.Recharge);
                return;
            }
            CSingleton<ClientVIP>.Singleton.ReceiveFirstChargeReward(cfg_1.f_id, delegate
            {
                // The reward string matches the one shown in the grid for the player's sex.
                Modules.UI.UI_ItemRewardWnd.ShowItemRewardWnd(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == (byte)ClientData.Sex_Type.Boy ? cfg_1.f_MaleRewardItem : cfg_1.f_FeMaleRewardItem, Modules.UI.UIFlag.ui_vip);
                // Only the free tier logs this analytics event, and only when sign-in time is
                // under 48 hours.
                if (CSingleton<ClientPlayer>.Singleton.GetSignInTime().TotalHours < 48.0f)
                    Analysis.AnalysisManager.TrackCommonEvent(Analysis.AnalysisEventType.TWODAYS_FIRST_RECHARGE);
                // The refresh runs inside the callback, so the button changes only after the claim
                // has completed.
                RefreshButton();
            });
        }
    }

    void OnClickConfirm2(GameObject go)
    {
        if (isOpenRightBtn)
        {
            Item_t_RechargeFirst cfg_2 = System.Array.Find(Config_t_RechargeFirst.Singleton.Array, (Item_t_RechargeFirst s) => s.f_type == (uint)RechargeFirstKind.first && s.f_price != 0);
            if (!CSingleton<ClientVIP>.Singleton.FirstChargeLevel(cfg_2.f_id))
            {
                vipWnd.SwitchWidget(Modules.UI.UI_VIPWnd.Widget.Recharge);
                return;
            }
            CSingleton<ClientVIP>.Singleton.ReceiveFirstChargeReward(cfg_2.f_id, delegate
            {
                Modules.UI.UI_ItemRewardWnd.ShowItemRewardWnd(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == (byte)ClientData.Sex_Type.Boy ? cfg_2.f_MaleRewardItem : cfg_2.f_FeMaleRewardItem, Modules.UI.UIFlag.ui_vip);
                RefreshButton();
            });
        }
    }

    /// <summary>
    /// Called from outside when the panel is reopened; it logs a click event and re-reads both
    /// claim states.
    /// </summary>
    public void Reset()
    {
        Analysis.AnalysisManager.TrackCommonEvent(Analysis.AnalysisEventType.CLICL_RECHARGE);
        RefreshButton();
    }

    /// <summary>
    /// Each button has three states: claimed (black, no outline, disabled), level reached (white,
    /// claim text) and level not reached (white, recharge-now text).
    /// </summary>
    void RefreshButton()
    {
        Item_t_RechargeFirst cfg_1 = System.Array.Find(Config_t_RechargeFirst.Singleton.Array, (Item_t_RechargeFirst s) => s.f_type == (uint)RechargeFirstKind.first && s.f_price == 0);
        if (CSingleton<ClientVIP>.Singleton.FirstChargeReward(cfg_1.f_id))
        {
            isOpenLeftBtn = false;
            btnConfirm1.color = Color.black;
            lblConfirm1.effectStyle = UILabel.Effect.None;
            lblConfirm1.text = Localization.Get("已领取");
        }
        else
        {
            isOpenLeftBtn = true;
            btnConfirm1.color = Color.white;
            lblConfirm1.effectStyle = UILabel.Effect.Outline8;
            lblConfirm1.text = CSingleton<ClientVIP>.Singleton.FirstChargeLevel(cfg_1.f_id) ? Localization.Get("领取") : Localization.Get("立即充值");
        }

        Item_t_RechargeFirst cfg_2 = System.Array.Find(Config_t_RechargeFirst.Singleton.Array, (Item_t_RechargeFirst s) => s.f_type == (uint)RechargeFirstKind.first && s.f_price != 0);
        if (CSingleton<ClientVIP>.Singleton.FirstChargeReward(cfg_2.f_id))
        {
            isOpenRightBtn = false;
            btnConfirm2.color = Color.black;
            lblConfirm2.effectStyle = UILabel.Effect.None;
            lblConfirm2.text = Localization.Get("已领取");
        }
        else
        {
            isOpenRightBtn = true;
            btnConfirm2.color = Color.white;
            lblConfirm2.effectStyle = UILabel.Effect.Outline8;
            lblConfirm2.text = CSingleton<ClientVIP>.Singleton.FirstChargeLevel(cfg_2.f_id) ? Localization.Get("领取") : Localization.Get("立即充值");
        }
    }
}
