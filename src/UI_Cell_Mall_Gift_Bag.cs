/*
 * Shows one mall gift-bag item as a list cell. Show fills the icon, which loads asynchronously,
 * along with price, currency sprite, limited-sale countdown, new and hot badges and name, and
 * stores the goods and callback. A click broadcasts the item's config ID and passes the goods to
 * that callback, and reFreshSelect toggles the highlight by matching config ID. Show must run
 * before any click, since the click handler reads the fields Show sets.
 */
using System;
using System.Collections.Generic;
using ClientData;
using Common;
using Modules.UI;
using UnityEngine;
using JallaRa.Network.Utility;

public class UI_Cell_Mall_Gift_Bag : MonoBehaviour
{
    [SerializeField]
    private UITexture m_Icon;
    [SerializeField]
    private GameObject m_Sel;
    [SerializeField]
    private GameObject m_Hot;// hot
    [SerializeField]
    private GameObject m_New;// new
    [SerializeField]
    private GameObject m_Time;//LimitSell
    [SerializeField]
    private UILabel m_LblTime;//LimitSell time
    [SerializeField]
    private GameObject m_Item;  // Item
    [SerializeField]
    private UILabel m_LblPrice;  //Price
    [SerializeField]
    private UISprite m_SpriteCoin;// coinType
    [SerializeField]
    private GameObject m_WelfareIcon;
    [SerializeField]
    private UILabel m_Label_Name;

    private MainImageAssetItem m_IconAsset;
    private Action<ClientGoodsData> m_Action;
    private ClientGoodsData m_Goods = null;

    private List<ClientGoodsData> _listData;


    public void Awake()
    {
        // The click is bound once in Awake; Show only swaps the goods and callback the handler
        // uses.
        UIEventListener.Get(m_Item).onClick = OnClickItemBtn;
    }

    private void OnClickItemBtn(GameObject go)
    {
        Common.Messenger.Messenger<uint>.Broadcast("Str_OnMallGiftClickItem", m_Goods.ItemData.ConfigData.f_ItemID);
        m_Action(m_Goods);
    }

    public void reFreshSelect(uint id)
    {
        if (null != m_Goods && m_Goods.ItemData.ConfigData.f_ItemID == id)
        {
            m_Sel.SetActive(true);
        }
        else
        {
            m_Sel.SetActive(false);
        }
    }

    public void Show(bool show, uint selectItemId, ClientGoodsData goods, string iconName, List<ClientGoodsData> allData, Action<ClientGoodsData> action)
    {
        m_WelfareIcon.SetActive(CSingleton<ClientActivity>.Singleton.IsOpenMailGift(goods.ItemID));
        _listData = allData;

        m_IconAsset = new MainImageAssetItem("ItemIcon/",iconName, true, false);

        // A new asset is created on every Show, and the texture is assigned only when loading
        // completes.
        m_IconAsset.Load(() =>
        {
            m_Icon.mainTexture = m_IconAsset.TexObject;
        });
     
        m_Goods = goods;

        // The price shown is the current price for the goods' first listed price type.
        ePriceType priceType = goods.FirstPrice.PriceType;
        ClientGoodsPrices r = goods.GetGoodsPrices(priceType);
        m_LblPrice.text = r.CurrentPrice.ToString();

        // coinType
        string spriteName = BagWndData_Def.GetUICurrencySpriteName(goods.CurrencyType);
        m_SpriteCoin.spriteName = spriteName;

        m_Action = action;

        // When show is true, the cell announces its item and selects itself by simulating a click;
        // this comes after m_Goods and m_Action are assigned because the handler needs both.
        if (show)
        {
            Common.Messenger.Messenger<uint>.Broadcast("Str_OnMallGiftItemId", goods.ItemID);
            OnClickItemBtn(null);
        }

        //reset sel
        reFreshSelect(selectItemId);

        gameObject.SetActive(true);

        m_Time.SetActive(goods.IsLimitSell);
        if (goods.IsLimitSell)
        {
            bool isequal = false;
            m_LblTime.text = string.Format(Localization.Get("{0}后下架"),
                BagWndData_Def.GetStringOfLeftTime((int)goods.CloseSellTime, ref isequal));
        }
        m_New.SetActive(goods.IsNew);
        // The hot badge appears only when the item is not also new, so the two badges never show
        // together.
        m_Hot.SetActive(!goods.IsNew && goods.IsHot);


        m_Label_Name.text = Config_t_item.Singleton.GetConfig(goods.ItemID).f_Name;
    }


    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
