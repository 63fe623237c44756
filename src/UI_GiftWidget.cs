/*
 * One gift entry that shows the present's name, a price figure, an icon and the owned count. It
 * shows the present button when the item is owned and the buy button otherwise. Every button calls
 * the single callback given to ShowAndReset, so that callback must be set before any click. The
 * icon texture is cached in m_textureIcon, and the loaded asset is destroyed on OnDestroy or when
 * a reload replaces it.
 */
using System; using GameHelper = JallaRa.GameHelper;
using UnityEngine;
using ClientData;
using Common;
using JallaRa.Network.Utility;
using Modules.UI;

public class UI_GiftWidget : MonoBehaviour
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
    private UITextureEx texIconBg;

    Item_t_present m_data;
    MainImageAssetItem m_imgAsset;
    Texture2D m_textureIcon;

    System.Action<UI_GiftWidget> m_onClick;

    /// <summary>
    /// Clones the template under parent with unit scale; local position is left as the clone gets
    /// it.
    /// </summary>
    public static UI_GiftWidget Instantiate(UnityEngine.GameObject template, Transform parent)
    {
        UnityEngine.GameObject go = GameObject.Instantiate(template);
        go.transform.parent = parent;
        go.transform.localScale = Vector3.one;
        return go.GetComponent<UI_GiftWidget>();
    }


    void Start()
    {
        UIEventListener.Get(m_button).onClick = OnClickButton;
        UIEventListener.Get(m_btnPresent).onClick = OnClickButton;
        UIEventListener.Get(m_btnBuy).onClick = OnClickBuy;
        texIconBg.SetMainTexture("CommonTex/", "bg_icon_pink", true, false, false);
    }

    /// <summary>
    /// Clearing the cached texture makes ResetSelf load the icon again for the new data.
    /// </summary>
    public void ShowAndReset(Item_t_present data, System.Action<UI_GiftWidget> onClick)
    {
        m_data = data;
        m_onClick = onClick;
        gameObject.SetActive(true);
        this.m_textureIcon = null;
        ResetSelf();
    }

    public void ResetSelf()
    {
        uint goldType;
        string currnecy;
        // The popularity label shows goldType from TryGetPrice; the currency output is not used.
        GameHelper.TryGetPrice(m_data.f_ItemID, out goldType, out currnecy);
        m_name.text = UI_CellGiftItem.GetGiftName(m_data);
        m_popValue.text = goldType.ToString();
        // Without a cached texture a new asset is loaded. The previous m_imgAsset is
        // destroyed before it is replaced.
        if (m_textureIcon == null)
        {
            if (m_imgAsset != null)
            {
                m_imgAsset.Destroy();
                m_imgAsset = null;
            }
            m_imgAsset = new MainImageAssetItem("ItemIcon/", m_data.f_Icon, true, false);
            m_imgAsset.Load(delegate () {
                m_icon.mainTexture = m_imgAsset.TexObject;
                m_textureIcon = m_imgAsset.TexObject;
            });
        }
        else
        {
            m_icon.mainTexture = m_textureIcon;
        }

        // The count label reads "x3" for three owned items and is hidden at zero.
        uint allCnt = CSingleton<ClientItem>.Singleton.GetItemAllCount(m_data.f_ItemID);
        bool hasItem = allCnt != 0;
        m_count.gameObject.SetActive(hasItem);
        if (hasItem)
        {
            m_count.text = string.Format("x{0}", allCnt);
        }
        m_btnPresent.gameObject.SetActive(hasItem);
        m_btnBuy.gameObject.SetActive(!hasItem);
    }

    /// <summary>
    /// The main button and the present button share this handler.
    /// </summary>
    void OnClickButton(GameObject go)
    {
        m_onClick(this);
    }
    void OnClickBuy(GameObject go)
    {
        m_onClick(this);
    }

    void OnDestroy()
    {
        if (m_imgAsset != null)
        {
            m_imgAsset.Destroy();
            m_imgAsset = null;
        }
    }

    /// <summary>
    /// Null until the icon load has completed.
    /// </summary>
    public Texture2D Icon
    {
        get { return m_textureIcon; }
    }
    public Item_t_present Present
    {
        get { return m_data; }
    }
}
