/*
 * Displays one slot in a list of baby sex-change items. ShowAndReset takes an item ID and handler,
 * then ResetSelf fills the name, icon, owned count or price, use/buy buttons, background, sex
 * sprite and rate label from the item config and the client inventory. Clicks on any of the three
 * wired buttons go to the handler's OnClick with this slot, so ShowAndReset has to run before a
 * click arrives. The icon texture is cached so ResetSelf can refresh without reloading, and the
 * image asset is released in OnDestroy.
 */
using Common; using GameHelper = JallaRa.GameHelper;
using UnityEngine;

public class UI_BabyChangeSexItem : UI_BaseWidget
{
    public interface IHandler
    {
        void OnClick(UI_BabyChangeSexItem self);
    }


    [SerializeField]
    private GameObject m_button;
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
    private UISprite m_spritePrice;
    [SerializeField]
    private UITextureEx m_background;
    [SerializeField]
    private UISprite m_spriteSex;
    [SerializeField]
    private UILabel m_labelValue;
    private MainImageAssetItem m_imgAsset;
    private Texture2D m_textureIcon;
    private uint m_itemId;
    private IHandler m_handler;


    public uint ItemId { get { return m_itemId; } }

    void Start()
    {
        UIEventListener.Get(m_button).onClick = OnClickButton;
        UIEventListener.Get(m_btnUse).onClick = OnClickButton;
        UIEventListener.Get(m_btnBuy).onClick = OnClickButton;
    }

    public void ShowAndReset(uint itemId, IHandler handler)
    {
        m_itemId = itemId;
        m_handler = handler;
        gameObject.SetActive(true);
        // Clearing the cached texture forces ResetSelf to load the icon for the new item instead
        // of reusing the previous item's texture.
        m_textureIcon = null;
        ResetSelf();
    }

    public void ResetSelf()
    {
        var config = Config_t_item.Singleton.GetConfig(m_itemId);
        m_name.text = config.f_Name;
        // A cached texture is reused directly; otherwise an asset load starts and the icon is set
        // in its callback, so the icon may appear after this method returns.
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
        // A total count of zero switches the slot to buy mode: price instead of count, buy button
        // instead of use button, and the alternate background.
        var hasItem = allCount != 0;

        m_count.gameObject.SetActive(hasItem);
        m_labelPrice.gameObject.SetActive(!hasItem);
        if (hasItem)
        {
            m_count.text = string.Format("x{0}", allCount);
        }
        else
        {
            uint price;
            string spriteName;
            GameHelper.TryGetPrice(m_itemId, out price, out spriteName);
            m_spritePrice.spriteName = spriteName;
            m_labelPrice.text = price.ToString();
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

        // Only the boy-rate item ID shows Sex_0; every other item ID shows Sex_1.
        m_spriteSex.spriteName = ItemId == Modules.UI.UI_BabyChangeSexWnd.ChangeBoyBornRateItemID ? "Sex_0" : "Sex_1";
        // f_Assignment is shown as a percentage, e.g. a value of 10 gives "+10%".
        m_labelValue.text = string.Format("+{0}%", config.f_Assignment);
    }

    //点击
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
