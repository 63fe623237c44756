/*
 * Shows one recharge option as a cell with a gem icon, diamond amount, price, an optional
 * daily-extra badge and an optional first-purchase bonus. Reset(config) stores the row and draws
 * it; Reset() redraws from the stored row, so it needs Reset(config) to have run first. A click
 * anywhere on the cell asks ClientVIP to charge the row's ID. Instantiate clones this cell under a
 * parent for list owners.
 */
using UnityEngine;
using JallaRa.Network.Utility;
using ClientData;
/**
/// @Description：充值界面Item
*/
public class UI_RechargeItemWidget : UI_BaseWidget
{
    [SerializeField]
    UILabel m_labelGem;
    [SerializeField]
    UILabel m_labelPrice;
    [SerializeField]
    UILabel m_labelFirstGift;
    [SerializeField]
    GameObject m_objFirstGift;
    [SerializeField]
    GameObject m_objFirstSign;
    [SerializeField]
    UISprite m_spriteIcon;
    [SerializeField]
    UILabel m_labelExtraGem;

    /// <summary>
    /// Null until Reset(config) runs; Charge and both Reset overloads read it.
    /// </summary>
    Item_t_Recharge m_config;
    public Item_t_Recharge Config => m_config;

    private void Start()
    {
        // The listener sits on the cell's own GameObject, so the whole cell works as the button.
        UIEventListener.Get(gameObject).onClick = OnClickRechargeBtn;
    }
    
    void OnClickRechargeBtn(GameObject go)
    {
        Charge();
    }

    void Charge()
    {
        CSingleton<ClientVIP>.Singleton.Charge(Config.f_ID);
    }

    public UI_RechargeItemWidget Instantiate(Transform parent)
    {
        return Instantiate<UI_RechargeItemWidget>(parent);
    }

    public void Reset(Item_t_Recharge config)
    {
        m_config = config;
        Reset();
    }

    public void Reset()
    {
        // The icon level is capped at 4: level 2 uses "gem_2" and level 6 uses "gem_4".
        // MakePixelPerfect then sizes the sprite to its native size.
        m_spriteIcon.spriteName = string.Format("gem_{0}",Mathf.Min(4, m_config.f_RechargeLv));
        m_spriteIcon.MakePixelPerfect();
        m_labelGem.text = string.Format(Localization.Get("{0}钻石"), m_config.f_RechargeDiamonds);
        m_labelPrice.text = m_config.f_ShowPrice;

        // An extra-diamond value of 0 hides the badge's parent object.
        var isExtraGift = m_config.f_DailyRechargeExtraDiamonds != 0;
        m_labelExtraGem.transform.parent.gameObject.SetActive(isExtraGift);
        if (isExtraGift)
        {
            m_labelExtraGem.text = m_config.f_DailyRechargeExtraDiamonds.ToString();
        }
        //点卡
        var isDianKa = m_config.f_GsType == (uint)ChargeType.ProxyCharge;
        //首冲
        bool isFirstGift;
        // Proxy-charge rows use one account-wide charged flag, while the others ask ClientVIP
        // about this particular config.
        if (isDianKa)
        {
            isFirstGift = !CSingleton<ClientVIP>.Singleton.DianKaHasCharged;
        }
        else
        {
            isFirstGift = CSingleton<ClientVIP>.Singleton.ThisIsFirstCharge(Config);
        }

        m_objFirstGift.SetActive(isFirstGift);
        m_objFirstSign.SetActive(isFirstGift);
        if (isFirstGift)
        {
            // The first-purchase bonus shown is f_dianka for proxy-charge rows and the
            // first-recharge extra diamonds for the others.
            uint extra = isDianKa ? m_config.f_dianka : m_config.f_FirstRechargeExtraDiamonds;
            m_labelFirstGift.text = extra.ToString();
        }
    }
}
