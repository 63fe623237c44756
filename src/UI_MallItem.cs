/*
 * Fills one sticker-pack entry in the symbol mall from an Item_t_sticker config. It marks the
 * entry as bought or buyable by checking the pack's group ID against the chat data's owned list.
 * The buy button and the contents button each open another UI window through UIManager, passing
 * the stored config as the window payload.
 */
using System.Collections.Generic;
using Modules.UI;
using JallaRa.Network.Utility;
using UnityEngine;

public class UI_MallItem : MonoBehaviour
{
    [SerializeField] private UISprite itemPic;
    [SerializeField] private UILabel itemName;
    [SerializeField] private UILabel itemDescribe;
    [SerializeField] private UILabel itemPrice;
    [SerializeField] private GameObject BtnBuy;
    [SerializeField] private GameObject BtnContains;
    [SerializeField] private UILabel m_LabelBuy;
    [SerializeField] private UILabel m_LabelHadSymbol;

    //表情包组
    private List<int> hadSymbolList = new List<int>();
    /// <summary>
    /// Group ID of the pack, used both as the owned-list key and as the prefix of the icon sprite
    /// name.
    /// </summary>
    private int symbolID;

    private Item_t_sticker symbolData;

    private void Awake()
    {
        UIEventListener.Get(BtnBuy).onClick = OnClickBtnBuy;
        UIEventListener.Get(BtnContains).onClick = OnClickBtnCon;
    }
    public void InitUI(Item_t_sticker config)
    {
        m_LabelBuy.text = Localization.Get("购买");
        m_LabelHadSymbol.text = Localization.Get("已购买");
        gameObject.SetActive(true);
        itemName.text = config.f_Name;
        itemDescribe.text = config.f_Desc;
        symbolID = (int) config.f_GroupID;
        symbolData = config;
        // For example, group 12 gives the sprite "12_1".
        itemPic.spriteName = symbolID + "_1";
        // Replaces the field's initial empty list with the shared list from ClientChat, so
        // ownership is read fresh on every InitUI.
        hadSymbolList = CSingleton<ClientData.ClientChat>.Singleton.hadSymbolList;
        if (hadSymbolList.Contains(symbolID))
        {
            m_LabelHadSymbol.gameObject.SetActive(true);
            BtnBuy.SetActive(false);
            m_LabelBuy.gameObject.SetActive(false);
        }
        else
        {
            m_LabelHadSymbol.gameObject.SetActive(false);
            BtnBuy.SetActive(true);
            m_LabelBuy.gameObject.SetActive(true);
        }
    }
    
    #region 购买按钮点击
    
    private void OnClickBtnBuy(GameObject go)
    {
        UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_shopping_symbol, UIFlag.ui_chat,false, symbolData, UIFlag.none);
    }

    #endregion
    
    #region 包含表情查询

    private void OnClickBtnCon(GameObject go)
    {
        UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_chat_symbol_information, UIFlag.ui_chat, false, symbolData,UIFlag.ui_symbol_mall);
    }

    #endregion
}
