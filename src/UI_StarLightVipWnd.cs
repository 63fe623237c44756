/*
 * Builds and runs a pop-up window that offers two paid tiers of a star-light activity. Each time
 * it is shown, and on each star avenue info message, OnShowWndAsync reads the recharge configs and
 * the player's ClientActivity.Light value. It then fills the labels, the generated description
 * rows and two recycled reward lists, and restarts a UI effect. The click handlers use the same
 * Light value to decide whether to start a charge. The super VIP config cached by OnShowWndAsync
 * must be loaded before either recharge button is handled.
 */
using UnityEngine;
using System.Collections.Generic;
using Modules.UI;
using ClientData;
using System;
using Common;
using Common.Messenger;
using JallaRa;

public class UI_StarLightVipWnd : UIWndBase
{
    public static void Create()
    {
        // Shows the window synchronously under the ui_star_light group.
        UIManager.ShowUISync(UIFlag.ui_star_light, UIFlag.ui_star_light_vip);
    }

    protected override void SetWndFlag()
    {
        m_UIID = UIFlag.ui_star_light_vip;
    }

    [SerializeField] private UIWidget m_effectParent;

    [SerializeField] private UITexture m_TxBG;

    [SerializeField] private GameObject m_BtnClose;

    [SerializeField] private UILabel m_LabelTime;

    [SerializeField] private UILabel m_LabelNoVipDec;
    [SerializeField] private UILabel m_LabelNoVipTitle;
    [SerializeField] private UILabel m_LabelNoVipPrice;
    [SerializeField] private GameObject m_BtnRechargeVIP;

    [SerializeField] private UILabel m_LabelVipDec;
    [SerializeField] private UILabel m_LabelVipTitle;
    [SerializeField] private UILabel m_LabelVipPrice;
    [SerializeField] private UISprite m_SpriteVipBottom;

    [SerializeField] private GameObject m_BtnRechargeSuperVIP;
    [SerializeField] private UILabel m_LabelSuperVipDec;
    [SerializeField] private UILabel m_LabelSuperVipTitle;
    [SerializeField] private UILabel m_LabelSuperVipPrice;
    [SerializeField] private UILabel m_LabelSuperVipSellPrice;
    [SerializeField] private UISprite m_SpriteSuperVipBottom;

    [SerializeField] private Transform m_transRoot;
    [SerializeField] private BackAndForthWindow m_anim;

    [SerializeField] private UIWrapContentHelper contentHelper;
    [SerializeField] private UIWrapContentHelper sVipContentHelper;
    [SerializeField] private GameObject itemPrefab;

    [SerializeField] private UITable m_descTable;
    [SerializeField] private GameObject m_descLabelItem;
    /// <summary>
    /// Label rows cloned from m_descLabelItem, one per line of the super VIP content; they are
    /// rebuilt on every refresh and destroyed on hide.
    /// </summary>
    private List<GameObject> m_allDescObj;

    /// <summary>
    /// Data lists feeding the two wrap helpers; the matching cell lists hold the pooled cells that
    /// show them, indexed by wrapIndex.
    /// </summary>
    private List<GameHelper.RewardItem> normalAwardItemList = new List<GameHelper.RewardItem>();
    private List<GameHelper.RewardItem> sVipAwardItemList = new List<GameHelper.RewardItem>();
    private List<UI_CellBuyVipAwardItem> normalItemList = new List<UI_CellBuyVipAwardItem>();
    private List<UI_CellBuyVipAwardItem> sVipItemList = new List<UI_CellBuyVipAwardItem>();

    MainImageAssetItem m_BGElem;
    /// <summary>
    /// Recharge config with f_ID 3, set by OnShowWndAsync; both click handlers compare Light
    /// against its f_RechargeID, so they depend on a prior refresh.
    /// </summary>
    Item_t_activity_starlight_recharge m_SVipConfig;

    public override void InitWndOnAwake()
    {
        base.InitWndOnAwake();
        UIEventListener.Get(m_BtnClose).onClick = ClickClose;
        UIEventListener.Get(m_BtnRechargeVIP).onClick = ClickRechargeVIP;
        UIEventListener.Get(m_BtnRechargeSuperVIP).onClick = ClickRechargeSuperVIP;
        // The root starts at y 720 before OnShowWnd calls m_anim.Show.
        m_transRoot.localPosition = new Vector3(0, 720);
        SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_24/Anchor_TL"), ESafeArea.Left);
        // The right anchor also passes a child path to SafeArea, while the left anchor passes
        // none.
        SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_24/Anchor_TR"), ESafeArea.Right, new List<string> { "CurrencyRoot/Sprite_TopCurrencyBG" });

        // The item callbacks are bound once here, before any ResetNormalVipAward or ResetSVipAward
        // call sets item ranges that trigger them.
        contentHelper.onInitItem = OnInitializeItem;
        sVipContentHelper.onInitItem = OnSVipInitializeItem;
    }

    public override void OnHideWnd()
    {
        base.OnHideWnd();
        // Clearing m_BGElem here makes the next OnShowWndAsync load the background again.
        if (m_BGElem != null)
        {
            m_BGElem.Destroy();
            m_BGElem = null;
            m_TxBG.mainTexture = null;
        }
        GameHelper.UnLoadEffect(m_CdRotationEffect, m__CdRotationObj);
        ClearDescObj();
    }

    public override void RegisterMessage()
    {
        base.RegisterMessage();
        // Any star avenue info response triggers a full rebuild; the payload itself is not read.
        Messenger<ActivityStarAvenue>.AddListener(ClientActivity.Activity_GetStarAvenueInfo, Activity_GetStarAvenueInfoRes);
    }

    public override void RemoveMessage()
    {
        base.RemoveMessage();
        Messenger<ActivityStarAvenue>.RemoveListener(ClientActivity.Activity_GetStarAvenueInfo, Activity_GetStarAvenueInfoRes);
    }

    public void Activity_GetStarAvenueInfoRes(ActivityStarAvenue res)
    {
        OnShowWndAsync();
    }

    public override void OnShowWnd(UIWndData wndData)
    {
        base.OnShowWnd(wndData);
        OnShowWndAsync();
        m_anim.Show();
    }

    private void SortAwardItem(ref List<GameHelper.RewardItem> awards)
    {
        // Backpack items and equipment sort ahead of other rewards; within a group the order falls
        // to f_FirstOrder. The ternary returns 1 when a's order is lower or equal, so larger
        // values come first: with a at 5 and b at 3, 5 <= 3 is false, -1 is returned, and a is
        // placed first.
        awards.Sort((GameHelper.RewardItem a, GameHelper.RewardItem b) =>
        {
            Item_t_item aConfig = Config_t_item.Singleton.GetConfig(a.ItemID);
            Item_t_item bConfig = Config_t_item.Singleton.GetConfig(b.ItemID);
            bool isBackpack = aConfig.f_Type1 == (uint)BackpackItemType.Backpack_Item || aConfig.f_Type1 == (uint)BackpackItemType.Backpack_Equip;
            bool isbBackpack = bConfig.f_Type1 == (uint)BackpackItemType.Backpack_Item || bConfig.f_Type1 == (uint)BackpackItemType.Backpack_Equip;
            if (isBackpack)
            {
                if (!isbBackpack)
                {
                    return -1;
                }
            }
            else
            {
                if (isbBackpack)
                {
                    return 1;
                }
            }
            return aConfig.f_FirstOrder <= bConfig.f_FirstOrder ? 1 : -1;
        });
    }

    private void OnShowWndAsync()
    {
        // Cached for the click handlers as well as for the super VIP id choice below.
        m_SVipConfig = Array.Find(Config_t_activity_starlight_recharge.Singleton.Array, (Item_t_activity_starlight_recharge i) => i.f_ID == 3);

        // The background loads once per show; the texture is assigned in the load callback.
        if (m_BGElem == null)
        {
            m_BGElem = new MainImageAssetItem("UI_BG/", "BG_StarLight", false);
            m_BGElem.Load(() =>
            {
                m_TxBG.mainTexture = m_BGElem.TexObject;
            });
        }

        Item_t_activity t_Activity = null;
        // Activity 45 supplies the time text; if it is missing, the label keeps its previous text.
        Config_t_activity.Singleton.configDic.TryGetValue(45, out t_Activity);
        if (t_Activity != null)
        {
            m_LabelTime.text = string.Format("{0}{1}", t_Activity.f_Detail, t_Activity.f_StartTime);
        }


        //VIP
        Item_t_activity_starlight_recharge m_VIPConfig = Array.Find(Config_t_activity_starlight_recharge.Singleton.Array, (Item_t_activity_starlight_recharge i) => i.f_ID == 2);
        m_LabelVipDec.text = m_VIPConfig.f_Content;
        m_LabelVipTitle.text = m_VIPConfig.f_Title;

        // t_Recharge is also used further down to tell which tier Light refers to.
        Item_t_Recharge t_Recharge = Array.Find(Config_t_Recharge.Singleton.Array, (Item_t_Recharge i) => i.f_ID == m_VIPConfig.f_RechargeID);
        m_LabelVipPrice.text = string.Format(Localization.Get("{0}激活"), t_Recharge.f_ShowPrice);
        normalAwardItemList = new List<GameHelper.RewardItem>();
        // Rewards from every starlight level are merged by item ID, so the VIP list shows totals.
        // For example, if one level gives item 100 x2 and another gives item 100 x3, one entry
        // with count 5 results. The male or female reward string is chosen by RoleSex == 0.
        Dictionary<uint, GameHelper.RewardItem> checkDic = new Dictionary<uint, GameHelper.RewardItem>();
        foreach (var element in Config_t_activity_starlight_level.Singleton.Array)
        {
            List<GameHelper.RewardItem> lst = GameHelper.ParseRewards(
                ClientPlayer.Singleton.RoleInfo.RoleSex == 0 ? element.f_StarlightRewardM : element.f_StarlightRewardF);
            for (int i = 0; i < lst.Count; i++)
            {
                uint mKey = lst[i].ItemID;
                if (checkDic.ContainsKey(mKey))
                {
                    // The updated entry is written back to the dictionary after its count is
                    // raised.
                    GameHelper.RewardItem temp = checkDic[mKey];
                    temp.ItemCount += lst[i].ItemCount;
                    checkDic[mKey] = temp;
                }
                else
                {
                    checkDic.Add(mKey, lst[i]);
                }
            }
        }
        foreach (var item in checkDic)
        {
            normalAwardItemList.Add(item.Value);
        }

        SortAwardItem(ref normalAwardItemList);
        ResetNormalVipAward(true);

        //超级VIP
        int superVipId = 0;
        // With nothing bought (Light 0), or with Light equal to config 3's recharge ID, config 3
        // is shown; any other non-zero Light selects config 4.
        if (ClientActivity.Singleton.Light == 0)
        {
            superVipId = 3;
        }
        else
        {
            superVipId = ClientActivity.Singleton.Light == m_SVipConfig.f_RechargeID ? 3 : 4;
        }

        Item_t_activity_starlight_recharge m_SuperVIPConfig = Array.Find(Config_t_activity_starlight_recharge.Singleton.Array, (Item_t_activity_starlight_recharge i) => i.f_ID == superVipId);
        // Old rows are removed first so repeated refreshes do not pile up description lines.
        ClearDescObj();
        // Each newline-separated line of the content gets its own cloned label in the table, and
        // the table is asked to reposition afterwards.
        string[] sArray = m_SuperVIPConfig.f_Content.Split(new[] { "\n" }, StringSplitOptions.None);
        m_allDescObj = new List<GameObject>();
        for (int i = 0; i < sArray.Length; i++)
        {
            GameObject obj = GameObject.Instantiate(m_descLabelItem, m_descTable.transform);
            obj.GetComponent<UILabel>().text = sArray[i];
            obj.gameObject.SetActive(true);
            m_allDescObj.Add(obj);
        }
        m_descTable.repositionNow = true;

        // The single description label is emptied because the text is shown through the table rows
        // instead.
        m_LabelSuperVipDec.text = "";
        m_LabelSuperVipTitle.text = m_SuperVIPConfig.f_Title;

        Item_t_Recharge s_t_Recharge = Array.Find(Config_t_Recharge.Singleton.Array, (Item_t_Recharge i) => i.f_ID == m_SuperVIPConfig.f_RechargeID);
        // Config 3 shows only its own price. Config 4 also shows config 3's price as a
        // struck-through original price, using NGUI's [s] markup.
        if (m_SuperVIPConfig.f_ID == 3)
        {
            m_LabelSuperVipPrice.text = string.Format(Localization.Get("{0}激活"), s_t_Recharge.f_ShowPrice);
            m_LabelSuperVipSellPrice.text = "";
        }
        else
        {
            var oldConfig = Array.Find(Config_t_activity_starlight_recharge.Singleton.Array, (Item_t_activity_starlight_recharge i) => i.f_ID == 3);
            var old_t_Recharge = Array.Find(Config_t_Recharge.Singleton.Array, (Item_t_Recharge i) => i.f_ID == oldConfig.f_RechargeID);

            m_LabelSuperVipPrice.text = string.Format(Localization.Get("{0}激活"), s_t_Recharge.f_ShowPrice);
            m_LabelSuperVipSellPrice.text = string.Format(Localization.Get("[s]原价：{0}[/s]"), old_t_Recharge.f_ShowPrice);
        }

        sVipAwardItemList = GameHelper.ParseRewards(m_SuperVIPConfig.f_Reward);
        SortAwardItem(ref sVipAwardItemList);
        ResetSVipAward(true);

        // When Light equals the VIP recharge ID, only the VIP price becomes the purchased text and
        // its bottom sprite turns black. Any other non-zero Light marks both tiers as purchased
        // with black bottoms. Light 0 leaves both bottoms white.
        if (ClientActivity.Singleton.Light != 0)
        {
            if (t_Recharge.f_ID == ClientActivity.Singleton.Light)
            {
                m_LabelVipPrice.text = Localization.Get("已购买");
                m_SpriteVipBottom.color = GameHelper.HexToColor("#000000");
                m_SpriteSuperVipBottom.color = GameHelper.HexToColor("#FFFFFF");
            }
            else
            {
                m_LabelVipPrice.text = Localization.Get("已购买");
                m_LabelSuperVipPrice.text = Localization.Get("已购买");
                m_SpriteVipBottom.color = GameHelper.HexToColor("#000000");
                m_SpriteSuperVipBottom.color = GameHelper.HexToColor("#000000");
            }
        }
        else
        {
            m_SpriteVipBottom.color = GameHelper.HexToColor("#FFFFFF");
            m_SpriteSuperVipBottom.color = GameHelper.HexToColor("#FFFFFF");
        }

        LoadEffect();
    }
    EffectAssetItem m_CdRotationEffect;
    GameObject m__CdRotationObj;
    private void LoadEffect()
    {
        // Any previous effect instance is unloaded first, so repeated refreshes keep at most one
        // stored effect.
        if (m_CdRotationEffect != null || m__CdRotationObj != null)
        {
            GameHelper.UnLoadEffect(m_CdRotationEffect, m__CdRotationObj);
            m_CdRotationEffect = null;
            m__CdRotationObj = null;
        }
        GameHelper.LoadEffect(EffectAssetHelp.Subfolder_UI, "UIFX_CD_Rotation", m_effectParent.transform, (asset, obj) =>
        {
            m_CdRotationEffect = asset;
            m__CdRotationObj = obj;
            obj.transform.localPosition = new Vector3(0, 12.61f, 0);
            obj.AddComponent<EffectClip>();

            // The sorter places the effect one render-queue step relative to m_effectParent.
            var sorter = obj.AddComponent<UIRenderQueueSorterCheckOrder>();
            sorter.Source = m_effectParent;
            sorter.Offset = 1;
            sorter.Initialize();
            m__CdRotationObj.SetActive(true);
        });
    }

    public void ClickClose(GameObject go)
    {
        Close();
    }

    private void ClearDescObj()
    {
        if (m_allDescObj != null)
        {
            // Safe before the first refresh because the list is null until OnShowWndAsync creates
            // it.
            for (int i = m_allDescObj.Count - 1; i >= 0; i--)
            {
                GameObject.Destroy(m_allDescObj[i]);
            }
            m_allDescObj.Clear();
        }
    }

    public void ClickRechargeVIP(GameObject go)
    {
        Item_t_activity_starlight_recharge m_VIPConfig = Array.Find(Config_t_activity_starlight_recharge.Singleton.Array, (Item_t_activity_starlight_recharge i) => i.f_ID == 2);

        // A charge starts only when nothing is bought. If Light is at or above config 3's recharge
        // ID, a tip is shown. Any other non-zero Light does nothing here.
        if (ClientActivity.Singleton.Light == 0)
        {
            ClientVIP.Singleton.Charge(m_VIPConfig.f_RechargeID);
        }
        else
        {
            if (ClientActivity.Singleton.Light >= m_SVipConfig.f_RechargeID)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您已经充值过了"));
            }
        }
    }

    public void ClickRechargeSuperVIP(GameObject go)
    {
        //超级VIP
        int superVipId = 0;
        // This repeats OnShowWndAsync's choice, so the charged config matches the one displayed.
        if (ClientActivity.Singleton.Light == 0)
        {
            superVipId = 3;
        }
        else
        {
            superVipId = ClientActivity.Singleton.Light == m_SVipConfig.f_RechargeID ? 3 : 4;
        }

        Item_t_activity_starlight_recharge m_SuperVIPConfig = Array.Find(Config_t_activity_starlight_recharge.Singleton.Array, (Item_t_activity_starlight_recharge i) => i.f_ID == superVipId);
        if (ClientActivity.Singleton.Light == 0)
        {
            //立即充值
            ClientVIP.Singleton.Charge(m_SuperVIPConfig.f_RechargeID);
        }
        else
        {
            // Light below config 3's recharge ID but non-zero always selects config 4 above, so
            // this branch charges the upgrade recharge.
            if (ClientActivity.Singleton.Light >= m_SVipConfig.f_RechargeID)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您已经充值过了"));
                return;
            }
            else
            {
                //升级充值
                ClientVIP.Singleton.Charge(m_SuperVIPConfig.f_RechargeID);
            }
        }
    }

    private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
    {
        // minIndex is used as the index into the data list; pooled cells past the data count are
        // hidden instead of filled.
        if (normalAwardItemList.Count > minIndex)
        {
            normalItemList[wrapIndex].gameObject.SetActive(true);
            normalItemList[wrapIndex].InitAward(normalAwardItemList[minIndex]);
        }
        else
        {
            normalItemList[wrapIndex].gameObject.SetActive(false);
        }
    }

    private void ResetNormalVipAward(bool isResetPanel)
    {
        // Cells are cloned from itemPrefab only on the first reset; later resets reuse
        // normalItemList.
        if (!contentHelper.WasInitPrefab)
        {
            List<GameObject> duplicatedGos = contentHelper.PrepareCell(itemPrefab);
            for (int i = 0; i < duplicatedGos.Count; i++)
            {
                UI_CellBuyVipAwardItem awardCell = duplicatedGos[i].GetComponent<UI_CellBuyVipAwardItem>();
                normalItemList.Add(awardCell);
            }
        }
        contentHelper.SetScrollBarValue(0);
        // Resetting the scroll bar and item range re-runs OnInitializeItem for the visible cells.
        // Both callers pass true, which resets the panel as well as the child positions.
        contentHelper.SetItemRange(normalAwardItemList.Count);
        if (isResetPanel)
        {
            contentHelper.ResetPanelAndClildPos();
        }
        else
        {
            contentHelper.ResetChildPositions();
        }
    }

    private void OnSVipInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
    {
        // Mirrors OnInitializeItem for the super VIP list, using the super VIP data and cell
        // lists.
        if (sVipAwardItemList.Count > minIndex)
        {
            sVipItemList[wrapIndex].gameObject.SetActive(true);
            sVipItemList[wrapIndex].InitAward(sVipAwardItemList[minIndex]);
        }
        else
        {
            sVipItemList[wrapIndex].gameObject.SetActive(false);
        }
    }

    private void ResetSVipAward(bool isResetPanel)
    {
        // Uses the same itemPrefab as the VIP list, but keeps a separate cell pool in
        // sVipItemList.
        if (!sVipContentHelper.WasInitPrefab)
        {
            List<GameObject> duplicatedGos = sVipContentHelper.PrepareCell(itemPrefab);
            for (int i = 0; i < duplicatedGos.Count; i++)
            {
                UI_CellBuyVipAwardItem awardCell = duplicatedGos[i].GetComponent<UI_CellBuyVipAwardItem>();
                sVipItemList.Add(awardCell);
            }
        }
        sVipContentHelper.SetScrollBarValue(0);
        sVipContentHelper.SetItemRange(sVipAwardItemList.Count);
        if (isResetPanel)
        {
            sVipContentHelper.ResetPanelAndClildPos();
        }
        else
        {
            sVipContentHelper.ResetChildPositions();
        }
    }
}
