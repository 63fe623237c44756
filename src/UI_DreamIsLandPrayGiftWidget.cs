/*
 * Gift widget that shows either a present item (ShowAndReset) or a goods entry (ShowClothGoods).
 * It shows the name, price, currency sprite, icon and owned count, and every button passes the
 * widget to one callback. Each Show call clears the cached icon, so the Reset method loads a fresh
 * one asynchronously and caches it for later refreshes. The last loaded asset is released in
 * OnDestroy.
 */
using System;
using ClientData;
using Common;
using Modules.UI;
using UnityEngine;
using JallaRa;

public class UI_DreamIsLandPrayGiftWidget : MonoBehaviour
{
    [SerializeField]
    private GameObject m_button;
    [SerializeField]
    private GameObject m_btnPresent;
    [SerializeField]
    private GameObject m_btnBuy;
    [SerializeField]
    private UILabel m_name;
    [SerializeField]
    private UITexture m_icon;
    [SerializeField]
    private UILabel m_count;
    [SerializeField]
    private UILabel m_popValue;
    [SerializeField]
    private UISprite m_costIcon;

    [SerializeField]
    private UITextureEx texIconBg;

    [SerializeField]
    private GameObject m_nodeNew;

    [SerializeField]
    private GameObject m_btnInfo;

    [SerializeField]
    private GameObject m_nodeDay;
    [SerializeField]
    private UILabel m_dayLabel;

    /// <summary>
    /// The Show methods set one of these two and null the other, so the caller can tell which kind
    /// of entry was clicked.
    /// </summary>
    private Item_t_present m_data;
    private ClientGoodsData m_goodsData;
    private MainImageAssetItem m_imgAsset;
    private Texture2D m_textureIcon;

    /// <summary>
    /// Invoked with this widget by both the present and buy buttons; the caller decides what to do
    /// from the widget's data.
    /// </summary>
    private Action<UI_DreamIsLandPrayGiftWidget> m_onClick;

    public Texture2D Icon { get { return m_textureIcon; } }

    public Item_t_present Present { get { return m_data; } }
    public ClientGoodsData GoodsData { get { return m_goodsData; } }


    private void Start()
    {
        UIEventListener.Get(m_button).onClick = OnClickButton;
        UIEventListener.Get(m_btnPresent).onClick = OnClickButton;
        UIEventListener.Get(m_btnBuy).onClick = OnClickBuy;
        texIconBg.SetMainTexture("CommonTex/", "bg_icon_pink");
    }

    public void ShowAndReset(Item_t_present data, Action<UI_DreamIsLandPrayGiftWidget> onClick)
    {
        m_data = data;
        m_goodsData = null;
        m_onClick = onClick;

        gameObject.SetActive(true);
        m_textureIcon = null;

        ResetSelf();
    }

    /// <summary>
    /// Requires m_data. Reuses the cached texture when present; otherwise it starts a load whose
    /// callback sets both the icon and the cache. An owned count of 3 shows "x3" and the present
    /// button; 0 hides the count and shows the buy button.
    /// </summary>
    public void ResetSelf()
    {
        uint price; string priceid;
        GameHelper.TryGetPrice(m_data.f_ItemID, out price, out priceid);
        m_name.text = UI_CellGiftItem.GetGiftName(m_data);

        m_popValue.text = price.ToString();
        m_costIcon.spriteName = priceid;
        if (m_textureIcon)
        {
            m_icon.mainTexture = m_textureIcon;
        }
        else
        {
            m_imgAsset = new MainImageAssetItem("ItemIcon/", m_data.f_Icon);
            m_imgAsset.Load(() =>
            {
                m_icon.mainTexture = m_imgAsset.TexObject;
                m_textureIcon = m_imgAsset.TexObject;
            });
        }

        uint count = ClientItem.Singleton.GetItemAllCount(m_data.f_ItemID);
        bool has = count != 0;
        m_count.gameObject.SetActive(has);
        if (has)
        {
            m_count.text = string.Format("x{0}", count);
        }

        m_btnPresent.gameObject.SetActive(has);
        m_btnBuy.gameObject.SetActive(!has);
    }

    public void ShowClothGoods(ClientGoodsData data, Action<UI_DreamIsLandPrayGiftWidget> onClick)
    {
        m_goodsData = data;
        m_data = null;
        m_onClick = onClick;

        gameObject.SetActive(true);
        m_textureIcon = null;

        ResetSellGoodsSelf();
    }

    /// <summary>
    /// Requires m_goodsData. It works like ResetSelf, but has is fixed at false, so the count label
    /// and present button stay hidden and the buy button is always shown.
    /// </summary>
    public void ResetSellGoodsSelf()
    {
        uint price; string priceid;
        GameHelper.TryGetPrice(m_goodsData.ItemID, out price, out priceid);
        m_name.text = m_goodsData.ItemData.ConfigData.f_Name;

        m_popValue.text = price.ToString();
        m_costIcon.spriteName = priceid;
        if (m_textureIcon)
        {
            m_icon.mainTexture = m_textureIcon;
        }
        else
        {
            m_imgAsset = new MainImageAssetItem("ItemIcon/", m_goodsData.ItemData.ConfigData.f_IconName);
            m_imgAsset.Load(() =>
            {
                m_icon.mainTexture = m_imgAsset.TexObject;
                m_textureIcon = m_imgAsset.TexObject;
            });
        }

        uint count = ClientItem.Singleton.GetItemAllCount(m_goodsData.ItemID);
        bool has = false;
        m_count.gameObject.SetActive(has);
        if (has)
        {
            m_count.text = string.Format("x{0}", count);
        }

        m_btnPresent.gameObject.SetActive(has);
        m_btnBuy.gameObject.SetActive(!has);
    }

    void OnClickButton(GameObject go)
    {
        m_onClick(this);
    }
    void OnClickBuy(GameObject go)
    {
        m_onClick(this);
    }

    /// <summary>
    /// Releases the most recently created image asset.
    /// </summary>
    private void OnDestroy()
    {
        if (m_imgAsset != null)
        {
            m_imgAsset.Destroy();
            m_imgAsset = null;
        }
    }
}
