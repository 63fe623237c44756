/*
 * Shows a recharge option for an activity using two config rows: the normal recharge row for icon,
 * diamonds, price and charge ID, and an activity row for buy count and discount. Reset fills all
 * labels at once. When the activity row allows no more buys, the cell's collider is disabled and
 * the cell is darkened, so clicks stop reaching Charge. A click asks ClientVIP to charge the
 * recharge row's ID.
 */
using UnityEngine;
using JallaRa.Network.Utility;
using ClientData;
/**
/// @Description：充值界面Item以旧换新和老玩家回归
*/
public class UI_RechargeItemWidget_CN_activity : UI_BaseWidget
{
    [SerializeField]
    UILabel m_labelGem;
    [SerializeField]
    UILabel m_labelPrice;
    [SerializeField]
    UILabel m_labelFirstGift;
    [SerializeField]
    GameObject m_objFirstSign;
    [SerializeField]
    UILabel m_labelFirstSign;
    [SerializeField]
    UISprite m_spriteIcon;
    [SerializeField]
    UILabel m_labelExtraGem;

    Item_t_Recharge m_config;
    /// <summary>
    /// Supplies f_Buyfrequency and f_Discount; the recharge row in m_config supplies everything
    /// else.
    /// </summary>
    Item_t_Recharge_CN_activity m_config_Official;
    public Item_t_Recharge Config => m_config;

    private void Start()
    {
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
    

    public UI_RechargeItemWidget_CN_activity Instantiate(Transform parent)
    {
        return Instantiate<UI_RechargeItemWidget_CN_activity>(parent);
    }

    public void Reset(Item_t_Recharge config,Item_t_Recharge_CN_activity config2)
    {
        m_config = config;
        m_config_Official = config2;
        // The icon level is capped at 4, so level 6 shows "gem_4".
        m_spriteIcon.spriteName = string.Format("gem_{0}", Mathf.Min(4, m_config.f_RechargeLv));
        m_spriteIcon.MakePixelPerfect();
        m_labelGem.text = string.Format(Localization.Get("{0}钻石"), m_config.f_RechargeDiamonds);
        m_labelPrice.text = m_config.f_ShowPrice;

        // A buy count above 0 shows the daily extra-diamond badge taken from the recharge row,
        // even when that value is 0.
        if (m_config_Official.f_Buyfrequency > 0) {
            //显示每日赠送钻石小标签
            m_labelExtraGem.transform.parent.gameObject.SetActive(true);
            m_labelExtraGem.text = m_config.f_DailyRechargeExtraDiamonds.ToString();
        }
        else
        {
            m_labelExtraGem.transform.parent.gameObject.SetActive(false);
            //变灰，禁用
            var btn = UIEventListener.Get(gameObject).GetComponent<BoxCollider>();
            btn.enabled = false;
            GetComponent<UIWidget>().color = Color.black;

        }
        
        // Both values get a localized-style suffix; for example a discount of 8 shows "8折".
        m_labelFirstGift.text = m_config_Official.f_Buyfrequency.ToString()+"次";
        m_labelFirstSign.text = m_config_Official.f_Discount.ToString()+"折";
        // A discount of exactly 10 hides the discount badge; any other value shows it.
        if (m_config_Official.f_Discount != 10)
        {
            m_objFirstSign.SetActive(true);
        }
        else
        {
            m_objFirstSign.SetActive(false);
        }

    }
}
