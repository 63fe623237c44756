/*
 * One list entry for a couple posture card, or a mount card through ResetMount. It shows name,
 * icon, remaining time or mall price, and buy/use/stop buttons. Clicks are forwarded to an
 * IHandler together with this widget, so the handler can read Data and CoupleActionItem. The
 * loaded icon asset is released in OnDisable.
 */
using UnityEngine; using GameHelper = JallaRa.GameHelper;
using Common;
using JallaRa.Network.Utility;
using ClientData;
using Modules.UI;

public class UI_CouplePostureItem : UI_BaseWidget
{    
    /// <summary>
    /// Each callback receives the clicked widget; the clicks are ignored while no handler has been
    /// set through Reset or ResetMount.
    /// </summary>
    public interface IHandler
    {
        void OnClickBuy(UI_CouplePostureItem w);
        void OnClickUse(UI_CouplePostureItem w);
        void OnClickStop(UI_CouplePostureItem w);
    }


    [SerializeField]
    private UITextureEx m_spriteBG;
    [SerializeField]
    private UILabel m_labelName;
    [SerializeField]
    private UITexture m_textureIcon;
    [SerializeField]
    private UILabel m_labelTime;
    [SerializeField]
    private UILabel m_labelPrice;
    [SerializeField]
    private GameObject m_btnBuy;
    [SerializeField]
    private GameObject m_btnUse;
    [SerializeField]
    private GameObject m_btnStop;
    [SerializeField]
    private GameObject m_objUsing;

    /// <summary>
    /// Icon asset kept only so OnDisable can destroy it; it is set when the icon load callback
    /// fires.
    /// </summary>
    private MainImageAssetItem m_iconAsset;
    Item_t_animation_card m_data;
    /// <summary>
    /// Couple action owned for this card, or null when the card is not owned; set only by Reset.
    /// </summary>
    JallaRa.CoupleAction m_coupleAction;
    UI_CouplePostureItem.IHandler m_handler;

    public Item_t_animation_card Data { get { return m_data; } }
    public JallaRa.CoupleAction CoupleActionItem { get { return m_coupleAction; } }
    
    void Start()
    {
        // The shared item background texture is loaded once, when the widget starts.
        m_spriteBG.SetMainTexture("CommonTex/", "ItemBG_9", true, false, false);
        UIEventListener.Get(m_btnBuy).onClick = OnClickBuy;
        UIEventListener.Get(m_btnUse).onClick = OnClickUse;
        UIEventListener.Get(m_btnStop).onClick = OnClickStop;
    }

    void OnClickBuy(GameObject go)
    {
        if (m_handler != null)
            m_handler.OnClickBuy(this);
    }
    void OnClickUse(GameObject go)
    {
        if (m_handler != null)
            m_handler.OnClickUse(this);
    }
    void OnClickStop(GameObject go)
    {
        if (m_handler != null)
            m_handler.OnClickStop(this);
    }


    /// <summary>
    /// Gives this template one drag-scroll component, adding it only if absent, expecting parent's
    /// parent to hold the scroll view, then clones it. Copies therefore carry the component too.
    /// </summary>
    public UI_CouplePostureItem Instantiate(Transform parent)
    {
        var drag = gameObject.GetComponent<UIDragScrollView>();
        if (drag == null)
            drag = gameObject.AddComponent<UIDragScrollView>();
        drag.scrollView = parent.transform.parent.GetComponent<UIScrollView>();
        return Instantiate<UI_CouplePostureItem>(parent);
    }
    public void Reset(Item_t_animation_card data, UI_CouplePostureItem.IHandler handler)
    {        
        m_handler = handler;
        m_data = data;
        // A null result means the player does not own this card, and that choice picks between the
        // time and price displays.
        m_coupleAction = CSingleton<ClientCouple>.Singleton.GetCoupleAction(data.f_item);
        var itemCfg = Config_t_item.Singleton.GetConfig(data.f_item);

        var owning = m_coupleAction != null;
        var isUsing = owning && m_coupleAction.m_bUsed;


        m_labelName.text = itemCfg.f_Name;
        GameHelper.LoadItemIcon(itemCfg, delegate(Texture2D tex, MainImageAssetItem asset)
        {
            m_textureIcon.mainTexture = tex;
            m_iconAsset = asset;
        });

        m_labelTime.gameObject.SetActive(owning);
        m_labelPrice.gameObject.SetActive(!owning);
        if (owning)
        {
            // Remaining time is the expiry minus server time, shown in the largest whole unit. For
            // example, 1 day 5 hours shows 1 day, 3 hours 20 minutes shows 3 hours, and 45 minutes
            // shows 45 minutes. An expiry already in the past falls through to the minutes branch.
            var ts = CommonFunc.ConvertIntDateTime(m_coupleAction.m_nExpiredTime) - CSingleton<ClientPlayer>.Singleton.CurDtServerTime;
            int days = (int)ts.TotalDays;
            int hours = (int)ts.TotalHours;
            int mins = (int)ts.TotalMinutes;
            if (days > 0)
            {
                m_labelTime.text = string.Format(Localization.Get("{0}天"), days);
            }
            else if (hours > 0)
            {
                m_labelTime.text = string.Format(Localization.Get("{0}小时"), hours);
            }
            else
            {
                m_labelTime.text = string.Format(Localization.Get("{0}分钟"), mins);
            }
        }
        else
        {
            // A card missing from the mall shows price 0; otherwise it shows the original price of
            // HighestPrices.
            var goods = CSingleton<ClientMall>.Singleton.GetGoodsByID(data.f_id);
            uint price = (uint)(goods != null ? goods.HighestPrices.OriginalPrice : 0);
            m_labelPrice.text = price.ToString();
        }

        // Buy shows when the card is not owned, and use when it is owned but idle. Stop and the
        // in-use marker show when it is owned and in use.
        m_btnBuy.SetActive(!owning);
        m_btnUse.SetActive(owning && !isUsing);
        m_btnStop.SetActive(owning & isUsing);
        m_objUsing.SetActive(owning & isUsing);
    }

    /// <summary>
    /// Mount variant. It hides the price and buy button, moves use and stop to a fixed spot, and
    /// leaves m_coupleAction unchanged.
    /// </summary>
    public void ResetMount(Item_t_animation_card data, UI_CouplePostureItem.IHandler handler)
    {
        m_handler = handler;
        m_data = data;
        
        m_labelPrice.cachedGameObject.SetActive(false);
        m_btnBuy.SetActive(false);

        this.m_btnUse.transform.localPosition = new Vector3(4f, -99f, 0f);
        this.m_btnStop.transform.localPosition = new Vector3(4f, -99f, 0f);

        var itemCfg = Config_t_item.Singleton.GetConfig(data.f_item);


        m_labelName.text = itemCfg.f_Name;
        GameHelper.LoadItemIcon(itemCfg, delegate(Texture2D tex, MainImageAssetItem asset)
        {
            m_textureIcon.mainTexture = tex;
            m_iconAsset = asset;
        });
        // The card counts as in use when its id equals the player's current horse card id.
        bool isUsing = CSingleton<ClientPlayer>.Singleton.CurSetHorseCardID == data.f_id;
        this.m_objUsing.SetActive(isUsing);

        this.m_btnUse.SetActive(!isUsing);
        this.m_btnStop.SetActive(isUsing);
    }

    /// <summary>
    /// Releases the icon asset on disable; Reset or ResetMount loads a new one.
    /// </summary>
    void OnDisable()
    {
        if (m_iconAsset != null)
        {
            m_iconAsset.Destroy();
            m_iconAsset = null;
        }
    }
}
