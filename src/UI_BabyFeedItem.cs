/*
 * Shows one feeding item in a list. ShowAndReset stores the item ID and handler, activates the
 * widget and calls ResetSelf, which reads the item config and client inventory to fill the name,
 * icon, count or price, use/buy buttons, background and an effect label. Clicks on the whole
 * widget or on either button all reach the handler's OnClick with this instance. The icon texture
 * is cached across ResetSelf calls, and the image asset is released in OnDestroy.
 */
using Common; using GameHelper = JallaRa.GameHelper;
using UnityEngine;

public class UI_BabyFeedItem : UI_BaseWidget
{
    public interface IHandler
    {
        void OnClick(UI_BabyFeedItem self);
    }
    

    [SerializeField]
    private GameObject m_btnUse;
    [SerializeField]
    private GameObject m_btnBuy;
    [SerializeField]
    private UILabel m_name;
    [SerializeField]
    private UITexture m_icon;
    [SerializeField]
    private UILabel m_count;
    [SerializeField]
    private UILabel m_labelPrice;
    [SerializeField]
    private UITextureEx m_background;
    [SerializeField]
    private UILabel m_labelValue;
    [SerializeField]
    private UISprite m_priceIcon;
    private MainImageAssetItem m_imgAsset;
    private Texture2D m_textureIcon;
    private uint m_itemId;
    private IHandler m_handler;

    public uint ItemId { get { return m_itemId; } }

    void Start()
    {
        // The widget's own GameObject is wired as well, so a click anywhere on the item reaches
        // the handler, not only the two buttons.
        UIEventListener.Get(gameObject).onClick = OnClickButton;
        UIEventListener.Get(m_btnUse).onClick = OnClickButton;
        UIEventListener.Get(m_btnBuy).onClick = OnClickButton;
    }

    public void ShowAndReset(uint itemId, IHandler handler)
    {
        m_itemId = itemId;
        m_handler = handler;
        gameObject.SetActive(true);
        // Dropping the cached texture makes ResetSelf load the icon for the new item.
        m_textureIcon = null;
        ResetSelf();
    }

    public void ResetSelf()
    {
        uint price;
        string spriteName;
        // Price is fetched before ownership is known. The price sprite is set in every case, but
        // the price text only when the item is not owned.
        GameHelper.TryGetPrice(m_itemId, out price, out spriteName);
        m_priceIcon.spriteName = spriteName;


        var config = Config_t_item.Singleton.GetConfig(m_itemId);

        m_name.text = config.f_Name;

        // Without a cached texture the load is asynchronous, and the callback both assigns the
        // icon and caches it.
        if (m_textureIcon)
        {
            m_icon.mainTexture = m_textureIcon;
        }
        else
        {
            m_imgAsset = new MainImageAssetItem("ItemIcon/", config.f_IconName);
            m_imgAsset.Load(delegate
            {
                m_icon.mainTexture = m_imgAsset.TexObject;
                m_textureIcon = m_imgAsset.TexObject;
            });
        }
        var allCount = JallaRa.Network.Utility.CSingleton<ClientData.ClientItem>.Singleton.GetItemAllCount(m_itemId);
        // Zero owned means buy mode: price and buy button shown, count and use button hidden,
        // alternate background.
        var hasItem = allCount != 0;

        m_labelPrice.gameObject.SetActive(!hasItem);
        if (!hasItem)
        {
            m_labelPrice.text = price.ToString();
        }

        m_count.gameObject.SetActive(hasItem);
        if (hasItem)
        {
            m_count.text = string.Format("x{0}", allCount);
        }

        m_btnUse.gameObject.SetActive(hasItem);
        m_btnBuy.gameObject.SetActive(!hasItem);
        if (hasItem)
        {
            m_background.SetMainTexture("CommonTex", Modules.UI.BagWndData_Def.SpriteName_ItemBG[0]);
        }
        else
        {
            m_background.SetMainTexture("CommonTex", Modules.UI.BagWndData_Def.SpriteName_ItemBG[3]);
        }

        // Regression uses the growth-value format and Stamina the vigor format, each filled with
        // f_Assignment, e.g. 5 gives "+5". Any other type logs an error and hides the label.
        switch ((Config.EnumAssigmentType)config.f_AssignmentType)
        {
            case Config.EnumAssigmentType.Regression:
                var txt = Localization.Get("成长值 +{0}");
                m_labelValue.text = string.Format(txt, config.f_Assignment);
                break;
            case Config.EnumAssigmentType.Stamina:
                txt = Localization.Get("活力值 +{0}");
                m_labelValue.text = string.Format(txt, config.f_Assignment);
                break;
            default:
                Debug.LogError("Unexpected assignment type: " + config.f_AssignmentType);
                m_labelValue.gameObject.SetActive(false);
                break;
        }
    }

    void OnClickButton(GameObject go)
    {
        m_handler.OnClick(this);
    }

    void OnDestroy()
    {
        if (m_imgAsset != null)
        {
            m_imgAsset.Destroy();
            m_imgAsset = null;
        }
    }
}
