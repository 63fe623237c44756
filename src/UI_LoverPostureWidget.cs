/*
 * Shows one couple posture card from an Item_t_animation_card. Reset asks ClientCouple for the
 * matching action to learn whether the player owns it. An owned card shows the time left plus a
 * use or stop button, depending on whether the action is in use. An unowned card shows its mall
 * price and a buy button. Buy opens the purchase confirm window with the card data, and use and
 * stop ask ClientCouple to switch the action's state by its id. The icon asset loaded in Reset is
 * released in OnDisable.
 */
using System; using GameHelper = JallaRa.GameHelper;
using Common;
using UnityEngine;
using JallaRa.Network.Utility;

public class UI_LoverPostureWidget : UI_BaseWidget
{
    [SerializeField] UISprite m_spriteBG;

    [SerializeField] UILabel m_labelName;

    [SerializeField] UITexture m_textureIcon;

    [SerializeField] UILabel m_labelTime;

    [SerializeField] UILabel m_labelPrice;

    [SerializeField] GameObject m_btnBuy;

    [SerializeField] GameObject m_btnUse;

    [SerializeField] GameObject m_btnStop;

    [SerializeField] GameObject m_objUsing;

    private MainImageAssetItem m_iconAsset;
    private Item_t_animation_card m_data;

    /// <summary>
    /// Null when the player does not own the posture; the use and stop buttons are shown only when
    /// it is owned.
    /// </summary>
    private JallaRa.CoupleAction m_coupleAction;

    void Start()
    {
        UIEventListener.Get(m_btnBuy).onClick = OnClickBuy;
        UIEventListener.Get(m_btnUse).onClick = OnClickUse;
        UIEventListener.Get(m_btnStop).onClick = OnClickStop;
    }

    private void OnClickBuy(GameObject go)
    {
        Modules.UI.UIManager.ShowUISync(Modules.UI.UIFlag.ui_personal_info_new, 
            Modules.UI.UIFlag.ui_confirm_buy_posture, 
            Modules.UI.UIFlag.ui_select_couple_posture, false, m_data);
    }

    private void OnClickUse(GameObject go)
    {
        CSingleton<ClientData.ClientCouple>.Singleton.ChangeCoupleActionState(m_coupleAction.m_nID, true);
    }

    private void OnClickStop(GameObject go)
    {
        CSingleton<ClientData.ClientCouple>.Singleton.ChangeCoupleActionState(m_coupleAction.m_nID, false);
    }

    /// <summary>
    /// Hides the base Instantiate and forwards to its generic form, so callers get this widget type
    /// back.
    /// </summary>
    public new UI_LoverPostureWidget Instantiate(Transform parent)
    {
        return Instantiate<UI_LoverPostureWidget>(parent);
    }

    public void Reset(Item_t_animation_card data)
    {
        m_data = data;
        m_coupleAction = CSingleton<ClientData.ClientCouple>.Singleton.GetCoupleAction(data.f_item);

        Item_t_item t_Item = Config_t_item.Singleton.GetConfig(data.f_item);

        // An owned posture is in use only when its action reports m_bUsed.
        bool bOwn = m_coupleAction != null;
        bool bInUse = bOwn && m_coupleAction.m_bUsed;

        m_spriteBG.spriteName = bOwn ? "new/ItemBG_1" : "new/ItemBG_2";
        m_labelName.text = t_Item.f_Name;
        // The callback stores the asset so that OnDisable can destroy it.
        GameHelper.LoadItemIcon(t_Item, (tex, asset) =>
        {
            m_textureIcon.mainTexture = tex;
            m_iconAsset = asset;
        });
        m_labelTime.gameObject.SetActive(bOwn);
        m_labelPrice.gameObject.SetActive(!bOwn);

        if (bOwn)
        {
            // Both times are converted to DateTime, so the difference is the real time remaining.
            TimeSpan spanLeft = CommonFunc.ConvertIntDateTime(m_coupleAction.m_nExpiredTime)
                - CSingleton<ClientData.ClientPlayer>.Singleton.CurDtServerTime;

            // Each value is truncated toward zero. 1 day 5 hours shows 1 in the day format. 23
            // hours 30 minutes gives 0 days, so it shows 23 in the hour format. 45 minutes falls
            // through to the minute format.
            int nLeftDay = (int)spanLeft.TotalDays;
            int nLeftHour = (int)spanLeft.TotalHours;
            int nLeftMinute = (int)spanLeft.TotalMinutes;

            if (nLeftDay > 0)
                m_labelTime.text = string.Format(Localization.Get("{0}天"), nLeftDay);
            else if (nLeftHour > 0)
                m_labelTime.text = string.Format(Localization.Get("{0}小时"), nLeftHour);
            else
                m_labelTime.text = string.Format(Localization.Get("{0}分钟"), nLeftMinute);
        }
        else
        {
            ClientData.ClientGoodsData goodsClientData = CSingleton<ClientData.ClientMall>.Singleton.GetGoodsByID(data.f_id);
            // The price falls back to 0 when the mall has no goods with the card's id.
            uint nPrice = goodsClientData != null ? goodsClientData.HighestPrices.OriginalPrice : 0u;
            m_labelPrice.text = nPrice.ToString();
        }

        // Unowned shows only buy. Owned and idle shows use. Owned and in use shows stop and the
        // in-use marker.
        m_btnBuy.SetActive(!bOwn);
        m_btnUse.SetActive(bOwn && !bInUse);
        m_btnStop.SetActive(bOwn && bInUse);
        m_objUsing.SetActive(bOwn && bInUse);
    }

    private void OnDisable()
    {
        if(m_iconAsset != null)
        {
            m_iconAsset.Destroy();
            m_iconAsset = null;
        }
    }
}
